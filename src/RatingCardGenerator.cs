/*
 * Draws a rating card onto a new 1180x1536 white bitmap. The card has header fields with dotted
 * leader lines, a title, a dashed box for the rate, and a table of ten rating elements with three
 * penalty cells each. Below the table come the commission lines, a classification list and a
 * footer. GenerateCard lays everything out top to bottom at fixed pixel offsets and calls
 * DrawTable at y 560, using the height it returns to place the lower section. Label text comes
 * from Langs.Inst.GetString, and some keys also supply an extra value that is parsed as an integer
 * to set how many cells or classes to draw.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Obmero
{
    //==========================================================================================
    // KARTY OCENY
    //==========================================================================================
    public class RatingCardGenerator
    {
        private static RatingCardGenerator inst;
        /// <summary>
        /// The shared instance is created on first access and reused, so the fonts and pens below
        /// live as long as it does.
        /// </summary>
        public static RatingCardGenerator Inst
        {
            get
            {
                if (inst == null) inst = new RatingCardGenerator();
                return inst;
            }
        }
        public int width = 1180, height = 1536;
        Font h2 = new Font("Cambria", 45, FontStyle.Bold);
        Font h4 = new Font("Times New Roman", 24);
        Font h5 = new Font("Times New Roman", 18);
        Font h6 = new Font("Times New Roman", 15);
        Font rateFont = new Font("Times New Roman", 18, FontStyle.Bold);
        /// <summary>
        /// GenerateCard sets a dash pattern on this pen each time it runs, so it is always drawn
        /// dashed.
        /// </summary>
        Pen ratePen = new Pen(new SolidBrush(Color.Black), 2);
        Font h7 = new Font("Times New Roman", 13);
        Font rateValueFont = new Font("Arial", 40, FontStyle.Bold);
        Font boldedTableFont = new Font("Arial Black", 20);
        Font tableFont = new Font("Times New Roman", 18);
        Pen crossPen = new Pen(new SolidBrush(Color.Black), 3);
        Pen framePen = new Pen(new SolidBrush(Color.Black), 2);
        Brush brushFont = new SolidBrush(Color.Black);
        /// <summary>
        /// margin insets the outer frame and margin2 is twice margin, so the frame spans both
        /// sides. mar and mar2 do the same for the content inside the frame.
        /// </summary>
        int margin = 40, margin2 = 80, mar = 30, mar2 = 60;
        /// <summary>
        /// Static, so the text is built once with the language active when the class is first used.
        /// </summary>
        static string footer = Langs.Inst.GetString("generatedUsing") + " " + Props.appName + " v" + Props.appVersion + " © www.pigeonbook.example";

        /// <summary>
        /// Appends '.' until the measured width reaches maxWidth, giving a label followed by a dot
        /// leader. An empty string yields a line of dots only, and text already wider than maxWidth
        /// comes back unchanged.
        /// </summary>
        string AddDots(Graphics g, string text, int maxWidth, Font font)
        {
            while (g.MeasureString(text, font).Width < maxWidth) text += '.';
            return text;
        }

        /// <summary>
        /// Draws an X inset 40 px horizontally and 20 px vertically inside the cell. It strikes out
        /// penalty cells that do not apply to a row.
        /// </summary>
        void DrawCross(Graphics g, int x, int y, int width, int height)
        {
            g.DrawLine(crossPen, x + 40, y + 20, x + width - 40, y + height - 20);
            g.DrawLine(crossPen, x + width - 40, y + 20, x + 40, y + height - 20);
        }

        int DrawTable(Graphics g, int y, RatingCard card)
        {
            // With the default sizes, w = 1180 - 80 - 60 = 1040 and w / 10 is integer 104. That
            // gives col1 72, col2 416, col3 291 and col4 260, which sum to 1039.
            int w = width - margin2 - mar2;
            int col1 = (int) (w / 10 * (7.0/10));
            int col2 = (int) (w / 10 * 4.0);
            int col3 = (int) (w / 10 * 2.8);
            int col4 = (int) (w / 10 * 2.5);
            g.DrawLine(framePen, margin + mar, y, width - margin - mar, y);
            int k = 0;
            // The header row is 50 px tall and each body row is 60 px.
            int y2 = y + 50;
            // Rows 0-9 are drawn in full. Passes 10 and 11 only draw the horizontal lines at
            // y2+600 and y2+660 that close the body and the sum row. For rows 1-9, cr shortens the
            // line so it stops before col4, which leaves the notes column as one merged cell.
            for (int i = 0; i < 12; i++)
            {
                int cr = (i != 0 && i < 10) ? col4 : 0;
                if (i < 10)
                {
                    string externVal;
                    // The key's extra value is the number of usable penalty cells, and cells from
                    // that index to 2 are crossed out. For example, 1 crosses cells 1 and 2. A
                    // non-numeric value makes Convert.ToInt32 throw.
                    string name = Langs.Inst.GetString("col" + (i + 1).ToString(), out externVal);
                    int pre = Convert.ToInt32(externVal);
                    Drawer.DrawNote(g, margin + mar + col1 + 10, y2 + i * 60, col2, 60, TextJustifyX.Left, TextJustifyY.Center, name, tableFont, brushFont);
                    for (int j = pre; j < 3; j++)
                    {
                        DrawCross(g, margin + mar + col1 + col2 + col3 / 3 * j, y2 + i * 60, col3 / 3, 60);
                    }
                    // Rates are read in order through k, three per row, whether or not a cell is
                    // crossed, so entry row*3+cell fills that cell. Empty strings are skipped but
                    // still advance k. If the list is short, the remaining cells stay blank.
                    for (int j = 0; j < 3; j++)
                    {
                        if (k >= card.rates.Count) break;
                        if (card.rates[k] != "")
                            Drawer.DrawNote(g, margin + mar + col1 + col2 + col3 / 3 * j, y2 + i * 60, col3 / 3, 60, TextJustifyX.Center, TextJustifyY.Center, card.rates[k], tableFont, brushFont);
                        k++;
                    }
                    Drawer.DrawNote(g, margin + mar, y2 + i * 60, col1, 60, TextJustifyX.Center, TextJustifyY.Center, (1 + i).ToString(), tableFont, brushFont);
                }
                g.DrawLine(framePen, margin + mar, y2 + i * 60, width - margin - mar - cr, y2 + i * 60);
            }
            // These two lines split col3 into thirds over the 600 px body only.
            g.DrawLine(framePen, margin + mar + col1 + col2 + col3 / 3, y + 50, margin + mar + col1 + col2 + col3 / 3, y + 50 + 600);
            g.DrawLine(framePen, margin + mar + col1 + col2 + col3 / 3 * 2, y + 50, margin + mar + col1 + col2 + col3 / 3 * 2, y + 50 + 600);
            // The outer edges and the col3/col4 border run to y+710 through the sum row. The inner
            // dividers stop at y+650, so the sum label spans col1 through col3.
            g.DrawLine(framePen, margin + mar, y, margin + mar, y + 50 + 600 + 60);
            g.DrawLine(framePen, margin + mar + col1, y, margin + mar + col1, y + 50 + 600);
            g.DrawLine(framePen, margin + mar + col2 + col1, y, margin + mar + col2 + col1, y + 50 + 600);
            g.DrawLine(framePen, margin + mar + col2 + col1 + col3, y, margin + mar + col2 + col1 + col3, y + 50 + 600 + 60);
            g.DrawLine(framePen, width - margin - mar, y, width - margin - mar, y + 50 + 600 + 60);
            Drawer.DrawNote(g, margin + mar, y, col1, 50, TextJustifyX.Center, TextJustifyY.Center, Langs.Inst.GetString("ordinal"), tableFont, brushFont);
            Drawer.DrawNote(g, margin + mar + col1, y, col2, 50, TextJustifyX.Center, TextJustifyY.Center, Langs.Inst.GetString("ratingElements"), tableFont, brushFont);
            Drawer.DrawNote(g, margin + mar + col1 + col2, y, col3, 50, TextJustifyX.Center, TextJustifyY.Center, Langs.Inst.GetString("negativePoints"), tableFont, brushFont);
            Drawer.DrawNote(g, margin + mar + col1 + col2 + col3, y + 50 + 600, col4, 60, TextJustifyX.Center, TextJustifyY.Center, card.negativePts.ToString(), boldedTableFont, brushFont);
            Drawer.DrawNote(g, margin + mar + 10, y + 50 + 600, col1 + col2 + col3, 60, TextJustifyX.Left, TextJustifyY.Center, Langs.Inst.GetString("negativePointsSum"), tableFont, brushFont);
            Drawer.DrawNote(g, margin + mar + col1 + col2 + col3, y, col4, 50, TextJustifyX.Center, TextJustifyY.Center, Langs.Inst.GetString("attentions"), tableFont, brushFont);
            // The note is drawn once, centred in col4 across the full 600 px body.
            Drawer.DrawNote(g, width - margin - mar - col4, y + 50, col4, 600, TextJustifyX.Center, TextJustifyY.Center, card.note, tableFont, brushFont);
            // Fixed height: 50 header + 10 × 60 rows + 60 sum row = 710, whatever the card holds.
            return 710;
        }

        /// <summary>
        /// The Graphics object is disposed before returning, and the caller receives the bitmap.
        /// </summary>
        public Image GenerateCard(RatingCard c)
        {
            Image bmp = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(Color.White);
            g.DrawRectangle(framePen, margin, margin, width - margin2, height - margin2);

            // The header block starts at x = 1180 - 40 - 472 = 668, with dots 402 px wide. Each
            // value is drawn 5 px higher at a fixed offset, over the dots.
            string text = AddDots(g, Langs.Inst.GetString("birdcageNum"), (width / 5) * 2 - margin - mar, h4);
            g.DrawString(text, h4, brushFont, width - margin - (width / 5) * 2, 100);
            g.DrawString(c.birdCage, h4, brushFont, width - margin - (width / 5) * 2 + 130, 95);

            text = AddDots(g, Langs.Inst.GetString("pigeonRingNum"), (width / 5) * 2 - margin - mar, h4);
            g.DrawString(text, h4, brushFont, width - margin - (width / 5) * 2, 170);
            g.DrawString(c.ringNumber, h4, brushFont, width - margin - (width / 5) * 2 + 170, 165);

            Drawer.DrawNote(g, margin + mar, 250, width - margin2 - mar2, 100, TextJustifyX.Center, TextJustifyY.Center, Langs.Inst.GetString("cardTitle"), h2, brushFont);

            float[] dashValues = { 2, 2 };
            ratePen.DashPattern = dashValues;
            // The rate box is 180 px square at x 930, y 350, with its caption in the 30 px above
            // it.
            g.DrawRectangle(ratePen, width - margin - mar - 180, 350, 180, 180);
            Drawer.DrawNote(g, width - margin - mar - 180, 320, 180, 30, TextJustifyX.Center, TextJustifyY.Bottom, Langs.Inst.GetString("rate"), rateFont, brushFont);
            Drawer.DrawNote(g, width - margin - mar - 180, 350, 180, 180, TextJustifyX.Center, TextJustifyY.Center, c.generalRate.ToString(), rateValueFont, brushFont);

            // The dots reach 70 + 864 = 934, about the left edge of the rate box.
            text = AddDots(g, Langs.Inst.GetString("exhibitor"), width - margin2 - width / 5, h4);
            g.DrawString(text, h4, brushFont, margin + mar, 400);
            g.DrawString(c.exhibitor, h4, brushFont, margin + mar + 165, 395);

            text = AddDots(g, Langs.Inst.GetString("race"), width - margin2 - width / 5, h4);
            g.DrawString(text, h4, brushFont, margin + mar, 470);
            // The race name is looked up in db.Inst.races. A null or unknown key prints nothing.
            g.DrawString(c.race != null && db.Inst.races.ContainsKey(c.race) ? db.Inst.races[c.race].name : "", h4, brushFont, margin + mar + 90, 465);

            int tableHeight = DrawTable(g, 560, c);

            // The lower section starts below the table at 560 + 710. The two dotted lines are
            // blank signature lines.
            g.DrawString(Langs.Inst.GetString("comission"), h5, brushFont, margin + mar, 560 + tableHeight + 20);
            g.DrawString(AddDots(g, "", (width / 5) * 3, h4), h4, brushFont, margin + mar, 560 + tableHeight + 70);
            g.DrawString(AddDots(g, "", (width / 5) * 3, h4), h4, brushFont, margin + mar, 560 + tableHeight + 120);
            Drawer.DrawNote(g, margin + mar, 560 + tableHeight + 160, (width / 5) * 3, 50, TextJustifyX.Center, TextJustifyY.Center, Langs.Inst.GetString("sealSignatures"), h7, brushFont);

            // The extra value gives how many cls1, cls2… entries to list. They are drawn 20 px
            // apart from x = 1180 - 40 - 295.
            string externVal;
            text = Langs.Inst.GetString("classification", out externVal);
            int classCount = Convert.ToInt32(externVal);
            int classMargin = width / 4;
            int z = width - margin - classMargin;
            g.DrawString(text, h4, brushFont, z, 560 + tableHeight + 30);
            for (int i = 0; i < classCount; i++)
                g.DrawString(Langs.Inst.GetString("cls" + (i + 1).ToString()), h6, brushFont, z + 20, 560 + tableHeight + 30 + 35 + i * 20);

            // The footer sits in the bottom margin strip, right-aligned.
            Drawer.DrawNote(g, margin, height - margin, width - margin2, margin, TextJustifyX.Right, TextJustifyY.Top, footer, h7, brushFont);
            g.Dispose();
            return bmp;
        }
    }
}
