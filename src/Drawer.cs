/*
 * Wraps text into lines that fit a pixel width and draws it as a note inside a box. DivideText
 * cuts the text into words and explicit line breaks, then joins them again, starting a new line
 * with '\n' whenever the measured line would pass maxWidth. DrawNote calls DivideText again with
 * ever smaller fonts until the wrapped text fits maxHeight, then places and aligns it in the box
 * by tjx and tjy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace Obmero
{
    public static class Drawer
    {
        /// <summary>
        /// Podziela tekst na lini.
        /// </summary>
        /// <param name="g">Obiekt Graphics.</param>
        /// <param name="text">Tekst.</param>
        /// <param name="maxWidth">Maksmalna szerokość tekstu.</param>
        /// <param name="font">Czcionka.</param>
        /// <returns></returns>
        public static string DivideText(Graphics g, string text, int maxWidth, Font font)
        {
            if (text == null || text == "") return "";
            List<string> words = new List<string>();

            // Dropping a space just before a line break keeps that break from producing an empty
            // word in the loop below.
            text = text.Replace(" " + Environment.NewLine, Environment.NewLine);
            int spaceIndex, sIndex;
            while (true)
            {
                // Each pass cuts off the text before whichever comes first, a space or a line
                // break; a break found first also adds Environment.NewLine as its own word, so the
                // caller's breaks survive.
                spaceIndex = text.IndexOf(' ');
                sIndex = text.IndexOf(Environment.NewLine);
                if (sIndex < spaceIndex && sIndex != -1)
                {
                    words.Add(text.Substring(0, sIndex).Trim());
                    words.Add(Environment.NewLine);
                    text = text.Remove(0, sIndex + 1);
                }
                else if (spaceIndex == -1)
                {
                    words.Add(text.Trim());
                    break;
                }
                else
                {
                    words.Add(text.Substring(0, spaceIndex).Trim());
                    text = text.Remove(0, spaceIndex + 1);
                }
            }

            StringBuilder rebuild = new StringBuilder();
            for (int i = 0; i < words.Count; i++)
            {
                // Each word is measured against the current line, the text after the last break.
                string built = rebuild.ToString();
                // Example: with maxWidth 100, if the current line is "aa bb" and "aa bb cc"
                // measures 120, cc starts a new line; at 90 it follows a space. A NewLine word
                // ends in '\n', so the next word is measured from an empty line. A word wider than
                // maxWidth is never split.
                int w = (int)g.MeasureString(built.Substring(built.LastIndexOf('\n') + 1) + ' ' + words[i], font).Width;
                if (w > maxWidth)
                    rebuild.Append('\n' + words[i]);
                else if (i != 0)
                    rebuild.Append(' ' + words[i]);
                else
                    rebuild.Append(words[i]);
            }
            return rebuild.ToString();
        }

        /// <summary>
        /// Tworzy notatki.
        /// </summary>
        /// <param name="g">Obiekt Graphics.</param>
        /// <param name="nx">Lokalizacja x.</param>
        /// <param name="ny">Lokalizacja y.</param>
        /// <param name="maxWidth">Maksymalna szerokość tekstu.</param>
        /// <param name="maxHeight">Maksymalna wysokość tekstu.</param>
        /// <param name="tjx">Justowanie w osi X.</param>
        /// <param name="tjy">Justowanie w osi Y.</param>
        /// <param name="note">Notatka.</param>
        /// <param name="font">Czcionka.</param>
        /// <param name="brushFont">Pędzel czcionki.</param>
        public static void DrawNote(Graphics g, int nx, int ny, int maxWidth, int maxHeight, TextJustifyX tjx, TextJustifyY tjy, string note, Font font, Brush brushFont)
        {
            Font fo = font;
            string orgNote = note;//zachowuje oryginalną notatkę

            int height;
            // Each pass wraps the original note with the current font but measures it with one 0.5
            // points smaller, so even the first pass draws below the caller's size, with lines
            // wrapped for the larger font. Example: a 10-point font wraps at 10 and measures at
            // 9.5; if too tall, the next pass wraps at 9.5 and measures at 9.
            do//zmniejszenie głównej czcionki aby cały tekst mieścił się w maxHeight
            {
                note = DivideText(g, orgNote, maxWidth, fo);
                Font smaller = new Font(font.FontFamily, fo.Size - 0.5f, font.Style);
                // Only the fonts made here are released, never the caller's.
                if (fo != font)
                    fo.Dispose();
                fo = smaller;
                // At 5 points or below the loop stops even if the text is still taller than
                // maxHeight, so Bottom and Center placement can then start above ny.
                height = (int)g.MeasureString(note, fo).Height;
            } while (height > maxHeight && !(fo.Size <= 5));

            SizeF sizeText = g.MeasureString(note, fo);//wielkość tekstu

            // A justify value matching none of the cases leaves its position at 0.
            int posX = 0, posY = 0;
            if (tjx == TextJustifyX.Left)
                posX = nx;
            else if (tjx == TextJustifyX.Right)
                posX = nx + maxWidth - (int)sizeText.Width;
            else if (tjx == TextJustifyX.Center)
                posX = nx + maxWidth / 2 - (int)sizeText.Width / 2;


            if (tjy == TextJustifyY.Top)
                posY = ny;
            else if (tjy == TextJustifyY.Bottom)
                posY = ny + maxHeight - (int)sizeText.Height;
            else if (tjy == TextJustifyY.Center)
                posY = ny + maxHeight / 2 - (int)sizeText.Height / 2;


            // The point is moved from the block's left edge to the anchor the alignment needs, so
            // each line, not just the block, is centred or right-aligned; in the example Center
            // draws at 70 + 40.3 = 110.3, about the box middle.
            if (tjx == TextJustifyX.Center)
            {
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                g.DrawString(note, fo, brushFont, posX + sizeText.Width / 2, posY, sf);
            }
            else if (tjx == TextJustifyX.Left)
            {
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Near;
                g.DrawString(note, fo, brushFont, posX, posY, sf);
            }
            else if (tjx == TextJustifyX.Right)
            {
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Far;
                g.DrawString(note, fo, brushFont, posX + sizeText.Width, posY, sf);
            }
            // fo is always a font made in the loop, which runs at least once, so this never
            // disposes the caller's font.
            fo.Dispose();
        }
    }
}
