/*
 * Renders a pigeon's pedigree onto a GDI+ Graphics surface in one of four layouts and returns the
 * pigeons it drew. DrawLineage is the entry point: it creates the pens, brushes and fonts held in
 * fields and builds a Node tree of ancestors from the pair records in d with CreateLineage. It
 * then passes the tree to DrawRectangular, DrawRectangularHeader or DrawPyramidal, or draws one
 * pigeon with DrawSingle. Each recursive drawer places its node's box, computes its two parents'
 * boxes from its own position, recurses, and joins them with lines labelled "10" and "01". The
 * field d must be assigned before DrawLineage is called, and width, height and dcount are read by
 * every drawer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;

namespace Obmero
{
    public class Lineage
    {
        /// <summary>
        /// Page size in pixels; every layout derives box sizes and positions from these, and the
        /// header layout lowers height while its tree is drawn.
        /// </summary>
        public int width, height;
        /// <summary>
        /// Deepest generation drawn, where 0 is the subject; DrawLineage resets it to 3, or to 2
        /// for the header layout, whatever the constructor received.
        /// </summary>
        public int dcount = 3;
        /// <summary>
        /// Spacing in pixels: sright is the gap between a box and its parents' boxes, topspace the
        /// outer margin, topspace2 the small gap between sibling boxes, and sr the stub length,
        /// half of sright, so the stubs from child and parent meet midway.
        /// </summary>
        private int sright = 50, topspace = 50, topspace2 = 10, sr=25;
        /// <summary>
        /// Store whose pigeons and pairs are read; the constructor leaves it unset.
        /// </summary>
        public db d;
        /// <summary>
        /// Pictures of the subject; the layouts use indexes 0, 1 and 2 only as far as the list
        /// holds them.
        /// </summary>
        public List<Image> photos;
        /// <summary>
        /// This and the resources below are created again on each DrawLineage call and are null
        /// before the first one.
        /// </summary>
        private Pen rectPen;
        private Pen bigRectPen;
        private Brush brushWhite;
        private Brush rectBrush;
        private Brush brushFont;
        private Pen linePen;
        private Font ringFont;
        private Font licenceFont, footerFont, raceFont, noteFont, noteFont2, headerFont;

        /// <summary>
        /// Built once when the class is first initialised, so it keeps the language string in
        /// effect at that moment.
        /// </summary>
        private static string footerStr = Langs.Inst.GetString("generatedUsing") + " " + Props.appName + " v" + Props.appVersion + " © www.pedigree-app.example";

        /// <summary>
        /// Only sets size and depth; d still has to be assigned, and DrawLineage overwrites dcount.
        /// </summary>
        public Lineage(int _width, int _height, int _dcount)
        {
            width = _width; 
            height = _height;
            dcount = _dcount;
            photos = new List<Image>();
        }

        /// <summary>
        /// Returns the male of the first non-archived pair, in d.pairs enumeration order, whose
        /// pigeons list contains id; an empty string means no sire was found, which CreateLineage
        /// reads as no parent.
        /// </summary>
        public string GetMaleParentID(string id)
        {
            foreach (KeyValuePair<string, Pair> p in d.pairs)
            {
               // Offspring recorded only under archived pairs therefore appear without parents.
               if(!p.Value.archived)
               foreach (string s in p.Value.pigeons)
               {
                   if (s == id)
                       return p.Value.male;
               }
            }
            return "";
        }

        /// <summary>
        /// Same search as GetMaleParentID but returns the female; the two scan d.pairs separately.
        /// </summary>
        public string GetFemaleParentID(string id)
        {
            foreach (KeyValuePair<string, Pair> p in d.pairs)
            {
                if (!p.Value.archived)
                foreach (string s in p.Value.pigeons)
                {
                    if (s == id)
                        return p.Value.female;
                }
            }
            return "";
        }

        /// <summary>
        /// Builds the ancestor tree. A node is made for every reachable depth up to maxDepth even
        /// when the pigeon has no parents; past maxDepth null is returned. With maxDepth 3 the tree
        /// holds at most 1 + 2 + 4 + 8 = 15 nodes.
        /// </summary>
        private Node CreateLineage(string id, int depth, int maxDepth)
        {
            // This bound also stops recursion if pair records lead back to a descendant.
            if (depth > maxDepth)
            {
                return null;
            }
            string male = GetMaleParentID(id);
            string female = GetFemaleParentID(id);

            Node n = new Node();
            n.id = id;
            if (male != "")
            {
                n.male = CreateLineage(male, depth + 1, maxDepth);
            }
            if (female != "")
            {
                n.female = CreateLineage(female, depth + 1, maxDepth);
            }
            return n;
        }

        public void GetImageSize(Image img, int maxWidth, int maxHeight, out int newWidth, out int newHeight)
        {
            double ratio;
            // Portrait images are fitted to maxHeight, all others, squares included, to maxWidth;
            // only that one bound is applied and the other side follows the aspect ratio. Example:
            // 300x600 with limits 100x200 gives ratio 200/600, so 100x200; a 400x400 icon with
            // 25x25 gives 25x25.
            if (img.Size.Width < img.Size.Height)
            {
                ratio = (double)maxHeight / img.Size.Height;
                newWidth = (int)(ratio * img.Size.Width);
                newHeight = maxHeight;
            }            
            else
            {
                ratio = (double)maxWidth / img.Size.Width;
                newWidth = maxWidth;
                newHeight = (int)(ratio * img.Size.Height);
            }
        }

        /// <summary>
        /// Writes each Props.lic line from (lx, ly). The ls argument is replaced by 30, so with
        /// four lines they start at ly, ly+30, ly+60 and ly+90.
        /// </summary>
        private void DrawLicence(Graphics g, int lx, int ly, int ls)
        {
            ls = 30;
            for (int i = 0; i < Props.lic.Count; i++)
            {
                g.DrawString(Props.lic[i], licenceFont, brushFont, lx, ly + (ls*i));
            }
        }

        /// <summary>
        /// Draws one box of the left-to-right pedigree, subject in the first column and each
        /// generation a column further right, after recursing for its parents. A null node still
        /// gets an empty box, so every slot of a generation is shown. Depth chooses the parents'
        /// placement: at 0 they take the top and bottom of the page, at 1 they start 40 px above
        /// the child box, at 2 they split the child's height.
        /// </summary>
        private void DrawRectangular(Graphics g, Node node, int depth, int rx, int ry, int rwidth, int rheight)
        {
            if (depth > dcount) return;
          
            // Right stub only when another column follows; the left stub below is drawn by every
            // box except the subject.
            if (depth < dcount)
            {
                g.DrawLine(linePen, rx + rwidth, ry + rheight / 2, rx + rwidth + sr, ry + rheight / 2);            
            }

            if (depth > 0)
            {
               g.DrawLine(linePen, rx - sr, ry + rheight / 2, rx, ry + rheight / 2);
            }

            Node np = null, nm = null;
            if (node != null)
            {
                np = node.male;
                nm = node.female;
            }
            if (depth == 0)
            {
                // With height 900 the subject box is 300 high at y 300, so parents are 270 high,
                // the sire at y 50 and the dam at y 900 - 50 - 270 = 580.
                int parentHeight = (int)(rheight * 0.9);

                DrawRectangular(g, np, depth + 1, rx + rwidth + sright, topspace, rwidth, parentHeight);
                DrawRectangular(g, nm, depth + 1, rx + rwidth + sright, this.height - topspace - parentHeight, rwidth, parentHeight);

                
                // "10" sits above the sire's branch and "01" beside the dam's; the vertical line
                // joins both parents' midlines at the stub junction.
                g.DrawString("10", raceFont, brushFont, rx + rwidth + sr, topspace + parentHeight / 2 - 20);
                g.DrawString("01", raceFont, brushFont, rx + rwidth + sr, this.height - topspace - parentHeight / 2);
                g.DrawLine(linePen, rx + rwidth + sr, this.height - topspace - parentHeight / 2, rx + rwidth + sr, topspace + parentHeight / 2);

                if (photos.Count != 0)
                {
                    int newWidth2, newHeight2;
                    int py = ry + rheight / 2;
                    int px = rx + rwidth + sright + rwidth / 2 + topspace2;
                    // The photo fits the vertical gap between the two depth-1 boxes: height -
                    // 2*topspace - 2*parentHeight - 10. It is centred on the subject's midline, one
                    // column to the right.
                    GetImageSize(photos[0], rwidth + sr + sright - 30, this.height - topspace - parentHeight - (topspace + parentHeight + 10), out newWidth2, out newHeight2);
                    g.DrawImage(photos[0], px - newWidth2 / 2, py - newHeight2 / 2, newWidth2, newHeight2);
                    g.DrawRectangle(rectPen, px - newWidth2 / 2, py - newHeight2 / 2, newWidth2, newHeight2);
                }

                // Page text belongs to depth 0 only. The root node exists here because
                // CreateLineage always returns a node at depth 0, so bigNote is read directly and
                // fills the area below the subject box, bottom-aligned.
                DrawLicence(g, 15, 15, 20);
                Drawer.DrawNote(g, 10, ry + rheight + topspace , rx + rwidth + sr, this.height - (ry + rheight + topspace ) - topspace2, Obmero.TextJustifyX.Center, Obmero.TextJustifyY.Bottom, d.pigeons[node.id].bigNote, licenceFont, brushFont);
                
                StringFormat drawFormat = new StringFormat(StringFormatFlags.DirectionVertical);
                // Vertical text at the right edge; the measured horizontal width serves as its
                // vertical extent, so it ends about 10 px above the bottom.
                g.DrawString(footerStr, footerFont, brushFont, width - 20, height - (int)g.MeasureString(footerStr, footerFont).Width - 10, drawFormat);
            }
            else if (depth == 1)
            {
                // Continuing the example: a parent box 270 high at y 50 gives grandparents 162
                // high, with ty = 50 - 40 = 10, so one sits at y 10 and the other at 10 + 162 + 10
                // = 182.
                int parentHeight = (int)(rheight * 0.6);
                int ty = ry - topspace + topspace2;

                DrawRectangular(g, np, depth + 1, rx + rwidth + sright, ty, rwidth, parentHeight);
                DrawRectangular(g, nm, depth + 1, rx + rwidth + sright, ty + parentHeight + topspace2, rwidth, parentHeight);
                // Each line runs from the parent's midline to one grandparent's midline along the
                // junction x.
                g.DrawLine(linePen, rx + rwidth + sr, ry + rheight / 2, rx + rwidth + sr, ty + parentHeight / 2);
                g.DrawLine(linePen, rx + rwidth + sr, ry + rheight / 2, rx + rwidth + sr, ty + parentHeight + parentHeight / 2 + topspace2);
                g.DrawString("10", raceFont, brushFont, rx + rwidth + sr, ty + parentHeight / 2 - 20);
                g.DrawString("01", raceFont, brushFont, rx + rwidth + sr, ty + parentHeight + parentHeight / 2 + topspace2);
            }
            else if (depth == 2)
            {
                // Great-grandparents share the box's own height with a topspace2 gap: 162 gives
                // two boxes of 76, at ry and ry + 86, ending at ry + 162.
                int parentHeight = (rheight-topspace2)/2;

                DrawRectangular(g, np, depth + 1, rx + rwidth + sright, ry, rwidth, parentHeight);
                DrawRectangular(g, nm, depth + 1, rx + rwidth + sright, ry + parentHeight + topspace2, rwidth, parentHeight);
                g.DrawString("10", raceFont, brushFont, rx + rwidth + sr, ry + parentHeight / 2 - 20);
                g.DrawString("01", raceFont, brushFont, rx + rwidth + sr, ry + parentHeight + parentHeight / 2 + topspace2);
                g.DrawLine(linePen, rx + rwidth + sr, ry + rheight / 2, rx + rwidth + sr, ry + parentHeight / 2);
                g.DrawLine(linePen, rx + rwidth + sr, ry + rheight / 2, rx + rwidth + sr, ry + parentHeight + parentHeight / 2 + topspace2);
            }

            // Filled after the parents and lines, so the box paints over anything drawn earlier
            // inside its rectangle.
            g.FillRectangle(rectBrush, rx, ry, rwidth, rheight);
            g.DrawRectangle(rectPen, rx, ry, rwidth, rheight);

            if (node != null)
            {
                // Ring number is centred horizontally from its measured width, 5 px below the top
                // edge.
                SizeF size = g.MeasureString(d.pigeons[node.id].ringNumber, ringFont);
                int strWidth = (int)size.Width;

                g.DrawString(d.pigeons[node.id].ringNumber, ringFont, brushFont, rx + rwidth/2 - strWidth/2, ry + topspace2 / 2);
                
                // The race line is shown only when the pigeon has a race key that db.Inst.races
                // contains.
                if (d.pigeons[node.id].race != null && db.Inst.races.ContainsKey(d.pigeons[node.id].race))
                {
                    strWidth = (int)g.MeasureString(db.Inst.races[d.pigeons[node.id].race].name, raceFont).Width;
                    g.DrawString("(" + db.Inst.races[d.pigeons[node.id].race].name + ")", raceFont, brushFont, rx + rwidth / 2 - strWidth / 2, ry + topspace2*2+10);
                }

                // The sex icon is scaled to at most 25 px and set 5 px inside the top-left corner.
                Image img = d.pigeons[node.id].GetSexImage();
                int newWidth, newHeight;
                if (img != null)
                {
                    GetImageSize(img, 25, 25, out newWidth, out newHeight);
                    g.DrawImage(img, 5 + rx, 5 + ry, newWidth, newHeight);
                }

                // The small note starts 50 px down, below the ring number and race lines.
                Drawer.DrawNote(g, rx + 5, ry + 50, rwidth - 10, rheight - 50, Obmero.TextJustifyX.Center, Obmero.TextJustifyY.Top, d.pigeons[node.id].smallNote, noteFont, brushFont);
            }
        }

        /// <summary>
        /// Same column layout as DrawRectangular, drawn into the shortened bitmap of the header
        /// layout. There dcount is 2, so only three columns exist and no depth-2 branch is needed.
        /// The subject's parents get 0.7 of its height, up to three photos are placed at depth 0,
        /// and the race name comes from d.races.
        /// </summary>
        private void DrawRectangularHeader(Graphics g, Node node, int depth, int rx, int ry, int rwidth, int rheight)
        {
            if (depth > dcount) return;

            if (depth < dcount)
            {
                g.DrawLine(linePen, rx + rwidth, ry + rheight / 2, rx + rwidth + sr, ry + rheight / 2);
            }

            if (depth > 0)
            {
                g.DrawLine(linePen, rx - sr, ry + rheight / 2, rx, ry + rheight / 2);
            }

            Node np = null, nm = null;
            if (node != null)
            {
                np = node.male;
                nm = node.female;
            }
            if (depth == 0)
            {//ramka 1
                int parentHeight = (int)(rheight * 0.7);

                DrawRectangularHeader(g, np, depth + 1, rx + rwidth + sright, topspace, rwidth, parentHeight);
                DrawRectangularHeader(g, nm, depth + 1, rx + rwidth + sright, this.height - topspace - parentHeight, rwidth, parentHeight);


                g.DrawString("10", raceFont, brushFont, rx + rwidth + sr, topspace + parentHeight / 2 - 20);
                g.DrawString("01", raceFont, brushFont, rx + rwidth + sr, this.height - topspace - parentHeight / 2);
                g.DrawLine(linePen, rx + rwidth + sr, this.height - topspace - parentHeight / 2, rx + rwidth + sr, topspace + parentHeight / 2);

                for (int i = 0; i < photos.Count; i++)
                {
                    if (i == 0)
                    {//photo 1

                        int newWidth2, newHeight2;
                        // Photo 1 is centred in the space above the subject box, from y 0 to ry,
                        // at most one box wide and ry - 30 high, near the middle of the subject's
                        // column.
                        int py = ry / 2;
                        int px = 30 + (rwidth + (sr*2)) / 2;
                        GetImageSize(photos[0], rwidth, ry - 30, out newWidth2, out newHeight2);
                        g.DrawImage(photos[0], px - newWidth2 / 2, py - newHeight2 / 2, newWidth2, newHeight2);
                        g.DrawRectangle(rectPen, px - newWidth2 / 2, py - newHeight2 / 2, newWidth2, newHeight2);
                    }
                    if (i == 1)//photo 2
                    {
                        int newWidth2, newHeight2;
                        // Photo 2 fills the gap between the two parent boxes with the same formula
                        // as in DrawRectangular.
                        int py = ry + rheight / 2;
                        int px = rx + rwidth + sright + rwidth / 2 + topspace2;
                        GetImageSize(photos[1], rwidth + sr + sright - 30, this.height - topspace - parentHeight - (topspace + parentHeight + 10), out newWidth2, out newHeight2);
                        g.DrawImage(photos[1], px - newWidth2 / 2, py - newHeight2 / 2, newWidth2, newHeight2);
                        g.DrawRectangle(rectPen, px - newWidth2 / 2, py - newHeight2 / 2, newWidth2, newHeight2);
                    }
                    if (i == 2)
                    {//photo 3
                        int newWidth2, newHeight2;
                        // Photo 3 mirrors photo 1 below the box; the box is vertically centred, so
                        // the space below is also ry high and its centre is ry + rheight + ry/2.
                        int py = ry + rheight + ry / 2;
                        int px = 30 + (rwidth + (sr*2)) / 2;
                        GetImageSize(photos[2], rwidth, ry - 30, out newWidth2, out newHeight2);
                        g.DrawImage(photos[2], px - newWidth2 / 2, py - newHeight2 / 2, newWidth2, newHeight2);
                        g.DrawRectangle(rectPen, px - newWidth2 / 2, py - newHeight2 / 2, newWidth2, newHeight2);
                    }
                }
            }
            else if (depth == 1)
            {
                // Grandparents are placed exactly as in DrawRectangular at depth 1.
                int parentHeight = (int)(rheight * 0.6);
                int ty = ry - topspace + topspace2;

                DrawRectangularHeader(g, np, depth + 1, rx + rwidth + sright, ty, rwidth, parentHeight);
                DrawRectangularHeader(g, nm, depth + 1, rx + rwidth + sright, ty + parentHeight + topspace2, rwidth, parentHeight);
                g.DrawLine(linePen, rx + rwidth + sr, ry + rheight / 2, rx + rwidth + sr, ty + parentHeight / 2);
                g.DrawLine(linePen, rx + rwidth + sr, ry + rheight / 2, rx + rwidth + sr, ty + parentHeight + parentHeight / 2 + topspace2);
                g.DrawString("10", raceFont, brushFont, rx + rwidth + sr, ty + parentHeight / 2 - 20);
                g.DrawString("01", raceFont, brushFont, rx + rwidth + sr, ty + parentHeight + parentHeight / 2 + topspace2);
            }

            g.FillRectangle(rectBrush, rx, ry, rwidth, rheight);
            g.DrawRectangle(rectPen, rx, ry, rwidth, rheight);

            if (node != null)
            {
                int strWidth;
                SizeF size = g.MeasureString(d.pigeons[node.id].ringNumber, ringFont);
                strWidth = (int)size.Width;
                g.DrawString(d.pigeons[node.id].ringNumber, ringFont, brushFont, rx + rwidth / 2 - strWidth / 2, ry + topspace2 / 2);

                // Here the width is measured with the parentheses, so the text is centred as
                // drawn.
                if (d.pigeons[node.id].race != null && d.races.ContainsKey(d.pigeons[node.id].race))
                {
                    strWidth = (int)g.MeasureString("(" + d.races[d.pigeons[node.id].race].name + ")", raceFont).Width;
                    g.DrawString("(" + d.races[d.pigeons[node.id].race].name + ")", raceFont, brushFont, rx + rwidth / 2 - strWidth / 2, ry + topspace2 + 20);
                }
                int newWidth, newHeight;
                Image img = d.pigeons[node.id].GetSexImage();
                if (img != null)
                {
                    GetImageSize(img, 25, 25, out newWidth, out newHeight);
                    g.DrawImage(img, 5 + rx, 5 + ry, newWidth, newHeight);
                }

                // The note starts 55 px down and stops 10 px above the box bottom.
                Drawer.DrawNote(g, rx + 5, ry + 55, rwidth - 10, rheight - 65, Obmero.TextJustifyX.Center, Obmero.TextJustifyY.Top, d.pigeons[node.id].smallNote, noteFont, brushFont);
            }
        }

        /// <summary>
        /// Draws the pedigree top to bottom: subject centred in the top row, each generation one
        /// row lower, sire to the right and dam to the left. Rows are sright apart with equal box
        /// heights; boxes keep the subject's width at depth 1 and narrow from depth 2 on so the
        /// last row fits across the page.
        /// </summary>
        private void DrawPyramidal(Graphics g, Node node, int depth, int rx, int ry, int rwidth, int rheight)
        {
            if (depth > dcount) return;

            Node np = null, nm = null;

            if (node != null)
            {
                np = node.male;
                nm = node.female;
            }

            // Stub up to the child on every box but the subject, stub down to the parents on every
            // row but depth 3, matching the dcount DrawLineage sets.
            if (depth != 0)
            {
                g.DrawLine(linePen, rx + rwidth / 2, ry, rx + rwidth / 2, ry - sr);                             
            }
            if (depth != 3)
            {
                g.DrawLine(linePen, rx + rwidth / 2, ry + rheight, rx + rwidth / 2, ry + rheight + sr);
            }

            if (depth == 0)
            {//ramka 1
                // Depth 0 alone draws the licence at top-left, the subject's bigNote to the right
                // of its box up to a 15 px margin, and the footer at bottom-right.
                DrawLicence(g, 15, 15, 20);
                Drawer.DrawNote(g, rx + rwidth + sright, 15, width - (rx + rwidth + sright) - 15, rheight + sright, Obmero.TextJustifyX.Center, Obmero.TextJustifyY.Center, d.pigeons[node.id].bigNote, noteFont, brushFont);

                g.DrawString(footerStr, footerFont, brushFont, width - (int)g.MeasureString(footerStr, footerFont).Width-5, height - 20);

                // Parents sit 175 px (3.5 * topspace) from the page edges, sire on the right and
                // dam on the left, one row down.
                DrawPyramidal(g, np, depth + 1, width - rwidth - (int)(topspace*3.5), ry + rheight + sright, rwidth, rheight);
                DrawPyramidal(g, nm, depth + 1, (int)(topspace * 3.5), ry + rheight + sright, rwidth, rheight);

                // "01" marks the dam side and "10" the sire side, both 20 px above the connecting
                // line.
                g.DrawString("01", raceFont, brushFont, (int)(topspace*3.5)+rwidth/2, ry + rheight + sr - 20);
                g.DrawString("10", raceFont, brushFont, (rx + rwidth + (int)(topspace * 3.5) + (topspace2*3) + 2 - 20), ry + rheight + sr - 20);
                g.DrawLine(linePen, (int)(topspace * 3.5) + rwidth / 2, ry + rheight + sr, rx + rwidth + (int)(topspace * 3.5) + (topspace2 * 3) + 2, ry + rheight + sr);
                // The first photo goes between the two parent boxes in their row, centred under
                // the subject and fitted within the box size minus 20.
                if (photos.Count != 0)
                {
                    int newWidth, newHeight;
                    int px = rx + rwidth / 2;
                    int py = ry + rheight + sright + rheight / 2;
                    GetImageSize(photos[0], rwidth - 20, rheight - 20, out newWidth, out newHeight);
                    g.DrawImage(photos[0], px - newWidth / 2, py - newHeight / 2, newWidth, newHeight);
                    g.DrawRectangle(rectPen, px - newWidth / 2, py - newHeight / 2, newWidth, newHeight);
                }
            }
            else if (depth == 1)
            {//ramka 2
                // Grandparents are 0.85 as wide and start 20 px either side of this box's centre;
                // with rw 300 each is 255 px, so the pair spans 550 px around the parent's centre
                // line.
                int parentWidth = (int)(rwidth * 0.85);
                g.DrawLine(linePen, rx + rwidth / 2 + (topspace2*2) + (parentWidth/2), ry + rheight + sr, rx + rwidth/2 - (topspace2 * 2) -  (parentWidth / 2), ry + rheight + sr);
                DrawPyramidal(g, np, depth + 1, rx + rwidth / 2 + (topspace2*2), ry + rheight + sright, parentWidth, rheight);
                DrawPyramidal(g, nm, depth + 1, rx + rwidth / 2 - (topspace2*2) - parentWidth, ry + rheight + sright, parentWidth, rheight);
                g.DrawString("01", raceFont, brushFont, rx + rwidth / 2 - (topspace2 * 2) - (parentWidth / 2), ry + rheight + sr - 20);
                g.DrawString("10", raceFont, brushFont, rx + rwidth / 2 + (topspace2 * 2) + (parentWidth / 2)-20, ry + rheight + sr - 20);
            }
            else if (depth == 2)
            {//ramka 3
                // Great-grandparents are half as wide with 5 px either side of the centre: 255
                // gives 127 each, 264 px for the pair.
                int parentWidth = (int)(rwidth * 0.5);
                g.DrawLine(linePen, rx + rwidth / 2 + topspace2 / 2 + parentWidth / 2, ry + rheight + sr, rx + rwidth / 2 - topspace2 / 2 - parentWidth / 2, ry + rheight + sr);
                DrawPyramidal(g, np, depth + 1, rx + rwidth / 2 + topspace2/2, ry + rheight + sright,parentWidth, rheight);
                DrawPyramidal(g, nm, depth + 1, rx + rwidth / 2 - topspace2/2 - parentWidth, ry + rheight + sright, parentWidth, rheight);
                g.DrawString("01", raceFont, brushFont, rx + rwidth / 2 - topspace2 / 2 - parentWidth / 2, ry + rheight + sr - 20);
                g.DrawString("10", raceFont, brushFont, rx + rwidth / 2 + topspace2 / 2 + parentWidth / 2 - 20, ry + rheight + sr - 20);
            }

            g.FillRectangle(rectBrush, rx, ry, rwidth, rheight);
            g.DrawRectangle(rectPen, rx, ry, rwidth, rheight);

            if (node != null)
            {
                // Ring number is laid out by DrawNote centred along the top of the box.
                Drawer.DrawNote(g, rx, ry + topspace2/2, rwidth, rheight, Obmero.TextJustifyX.Center, Obmero.TextJustifyY.Top, d.pigeons[node.id].ringNumber, ringFont, brushFont);

                Image img = d.pigeons[node.id].GetSexImage();
                int newWidth, newHeight;
                if (img != null)
                {
                    GetImageSize(img, 25, 25, out newWidth, out newHeight);
                    g.DrawImage(img, 5 + rx, 5 + ry, newWidth, newHeight);
                }

                // The last row omits the race line, so its note starts higher, 35 px down.
                if (depth != 3)
                {

                    if (d.pigeons[node.id].race != null && db.Inst.races.ContainsKey(d.pigeons[node.id].race))
                    {
                        int strWidth2 = (int)g.MeasureString(db.Inst.races[d.pigeons[node.id].race].name, raceFont).Width;
                        g.DrawString("(" + db.Inst.races[d.pigeons[node.id].race].name + ")", raceFont, brushFont, rx + rwidth / 2 - strWidth2 / 2, ry + sr + 5);
                    }
                    Drawer.DrawNote(g, rx + 5, ry + 50, rwidth-10, rheight-50, Obmero.TextJustifyX.Center, Obmero.TextJustifyY.Top, d.pigeons[node.id].smallNote, noteFont, brushFont);
                }
                else
                {
                    Drawer.DrawNote(g, rx + 5, ry + 35, rwidth - 10, rheight - 45, Obmero.TextJustifyX.Center, Obmero.TextJustifyY.Top, d.pigeons[node.id].smallNote, noteFont, brushFont);
                }
            }
        }
		
		/// <summary>
		/// Portrait page for one pigeon: sex and ring number as headings, up to two photos, the
		/// licence and the big note, then the footer.
		/// </summary>
		private void DrawSingle(Graphics g, Pigeon p)
		{
			Font f1 = new Font("Verdana", 20.0f);
			Font f2 = new Font("Verdana", 35.0f);
			
			g.DrawString(p.GetSexString() + " - " + p.sex, f1, brushFont, width/2 - (int)g.MeasureString(p.GetSexString() + " - " + p.sex, f1).Width / 2, 20);
			g.DrawString(p.ringNumber, f2, brushFont, width/2 - (int)g.MeasureString(p.ringNumber, f2).Width / 2, 50);
			
			// Starting at half the width and a third of the height, without photos the licence and
			// note are placed as if a photo of that size were shown; after the loop they hold the
			// size of the last photo drawn.
			int newWidth = width/2, newHeight = height/3, i;
			for(i=0;i<photos.Count;i++)
			{
				if(i==0)
				{
					// A single photo is centred; with two or more, the first goes left of width/3
					// and the second right of it, and photos after index 1 are ignored.
					if(photos.Count == 1)
					{
						GetImageSize(photos[0], width/2, height/3, out newWidth, out newHeight);
						g.DrawImage(photos[0], width/2-newWidth/2, 140, newWidth, newHeight);
						g.DrawRectangle(rectPen, width/2-newWidth/2, 140, newWidth, newHeight);
					} else
					{
						GetImageSize(photos[0], width/3, height/3, out newWidth, out newHeight);
						g.DrawImage(photos[0], width/3-newWidth/2-30, 140, newWidth, newHeight);
						g.DrawRectangle(rectPen, width/3-newWidth/2-30, 140, newWidth, newHeight);
					}
				}
				
				if(i==1)
				{
					GetImageSize(photos[1], width/3, height/3, out newWidth, out newHeight);
					g.DrawImage(photos[1], width/3+newWidth/2+30, 140, newWidth, newHeight);
					g.DrawRectangle(rectPen, width/3+newWidth/2+30, 140, newWidth, newHeight);
				}
			}
			
			// Example, page 1200x1600 without photos: newHeight 533, so the licence starts at y
			// 693 and the note box spans x 300 to 900 from y 783 with height 1600 - 290 - 533 =
			// 777.
			DrawLicence(g, width/4, 140+newHeight+20, 20);

			Drawer.DrawNote(g, width/4, 100+newHeight+150, width-2*(width/4), height-140-newHeight-150, TextJustifyX.Center, TextJustifyY.Center, p.bigNote, noteFont, brushFont);
            g.DrawString(footerStr, footerFont, brushFont, width - (int)g.MeasureString(footerStr, footerFont).Width - 5, height - 20);
		}

        /// <summary>
        /// Collects the tree's pigeons depth first: a node, then its sire's whole branch, then its
        /// dam's. Empty slots add nothing, and an ancestor reached by two paths is added once per
        /// path.
        /// </summary>
        private void GetPigeonList(Node node, ref List<Pigeon> list)
        {
            if (node != null)
            {
                list.Add(db.Inst.pigeons[node.id]);
                if (node.male != null)
                {
                    GetPigeonList(node.male, ref list);
                }
                if (node.female != null)
                {
                    GetPigeonList(node.female, ref list);
                }
            }
        }

        /// <summary>
        /// Returns null when pid is unknown in d.pigeons or the layout is Single; otherwise the
        /// pigeons of the drawn tree.
        /// </summary>
        public List<Pigeon> DrawLineage(string pid, Graphics g, LineageType lt, Color rc)
        {
            if (!this.d.pigeons.ContainsKey(pid))
            {
                return null;
            }
            rectPen = new Pen(new SolidBrush(Color.Black));
            rectBrush = new SolidBrush(rc);
            brushFont = new SolidBrush(Color.Black);
            linePen = new Pen(new SolidBrush(Color.Silver), 1);

            ringFont = new Font("Arial", 17.5f, FontStyle.Bold);
            licenceFont = new Font("Arial", 17.0f);
            footerFont = new Font("Arial", 11.0f);

            raceFont = new Font("Verdana", 11.0f, FontStyle.Italic);
            noteFont = new Font("Verdana", 11.0f, FontStyle.Regular);
            noteFont2 = new Font("Verdana", 14.0f, FontStyle.Regular);
            
            bigRectPen = new Pen(new SolidBrush(Color.Beige), 2);
            headerFont = new Font("Bradley Hand ITC", 40f, FontStyle.Bold);
            brushWhite = new SolidBrush(Color.White);
            
            // Every call starts from three ancestor generations, regardless of the constructor's
            // value.
            dcount = 3;
            Node n = null;

			// The Single layout needs no tree, so n stays null for it.
			if(lt != LineageType.Single)
			{
            	 n = this.CreateLineage(pid, 0, dcount);
			}
            if (lt == LineageType.Rectangular)
            {
                // rw is the box width. With width 1200: (1200 - 100 - 150) / 4 = 237 px for each
                // of the four columns.
                int rw = (width - (2 * sright) - (dcount * sright)) / (1 + dcount);
                // The subject box occupies the middle third of the page height, starting at the
                // left margin sright.
                this.DrawRectangular(g, n, 0, sright, (height / 2) - (height / 3 / 2), rw, height / 3);
            }
            else if (lt == LineageType.Pyramidal)  
            {
                int rw = (width / 4);
                // Example, height 1600: rh = (1600 - 150 - 100) / 4 = 337, so rows start at y 50,
                // 437, 824 and 1211, the last ending at 1548.
                int rh = (height - (dcount * sright) - (2 * topspace)) / 4;
                DrawPyramidal(g, n, 0, (width / 2) - (rw / 2), topspace, rw, rh);
            }
            else if (lt == LineageType.RectangularWithHeader)
            {
                // Only two ancestor generations fit beside the header, note and footer bands;
                // dcount stays 2 until the next call.
                dcount = 2;
                int pageHeight = height; int pageWidth = width;
                // Reserves 150 px for the header band, 150 for the footer band, 250 for the note
                // box and 20 spare; a 1700 page gives a 1130 high tree bitmap.
                // DrawRectangularHeader reads this.height, so the reduction must come first and be
                // undone before the page-level drawing below.
                height = height - 150 - 150 - 250 - 20;
                Image img = new Bitmap(width, height);
                Graphics g2 = Graphics.FromImage(img);
                // With width 1200 and two generations: (1200 - 100 - 100) / 3 = 333 px per box.
                int rw = (width - (2 * sright) - (dcount * sright)) / (dcount + 1);
                this.DrawRectangularHeader(g2, n, 0, sright, (height / 2) - (height / 3 / 2), rw, height / 3);
                width = pageWidth; height = pageHeight;
                // The tree bitmap is placed right below the 150 px header band, then it and its
                // Graphics are released.
                g.DrawImage(img, 0, 150);
                g2.Dispose(); img.Dispose();

                // The header, note and footer images are loaded from curDir on every call and
                // released once drawn.
                Image headerImg = Image.FromFile(db.Inst.curDir + "data/gfx/header.png");
                Image noteImg = Image.FromFile(db.Inst.curDir + "data/gfx/note.png");
                Image footerImg = Image.FromFile(db.Inst.curDir + "data/gfx/footer.png");

                // Header and footer images are stretched to full width at their own heights; the
                // note image sits 50 px in from each side and 410 px (150 + 250 + 10) above the
                // bottom.
                g.DrawImage(headerImg, 0, 0, width, headerImg.Height);
                g.DrawImage(footerImg, 0, height - 150, width, footerImg.Height);
                g.DrawImage(noteImg, 50, height - 150 - 250-10, width-100, 250);
                headerImg.Dispose(); noteImg.Dispose(); footerImg.Dispose();

                // The subject's bigNote is written over the note image area, centred both ways.
                Drawer.DrawNote(g, 50, height - 150 - 250-10, width-100, 250, Obmero.TextJustifyX.Center, Obmero.TextJustifyY.Center, db.Inst.pigeons[pid].bigNote, noteFont2, brushFont);

                //teksty na header i footer
                Drawer.DrawNote(g, 0, 0, width, 150, Obmero.TextJustifyX.Center, Obmero.TextJustifyY.Center, Props.lic[0], headerFont, brushWhite);
                // Props.lic[0] becomes the header title and entries 1 to 5 fill two footer lines,
                // so this layout reads at least six licence entries.
                Drawer.DrawNote(g, 0, height - 150, width, 150, Obmero.TextJustifyX.Center, Obmero.TextJustifyY.Center, Props.lic[1] + "  " + Props.lic[2] + "  " + Props.lic[3] + "\n" + Props.lic[4] + "  " + Props.lic[5], noteFont2, brushWhite);

                // Decorative frame 30 px inside the page edges.
                g.DrawRectangle(bigRectPen, new Rectangle(30, 30, width-60, height-60));

                // Vertical footer at the right edge, positioned as in DrawRectangular.
                StringFormat drawFormat = new StringFormat(StringFormatFlags.DirectionVertical);
                g.DrawString(footerStr, footerFont, brushFont, width - 20, height - (int)g.MeasureString(footerStr, footerFont).Width - 10, drawFormat);
            }
            else if(lt == LineageType.Single)
			{
				// Reads the pigeon from db.Inst.pigeons, while the existence check above used d.
				this.DrawSingle(g, db.Inst.pigeons[pid]);
			}
			
			// Tree layouts return their pigeons; Single falls through to null.
			if(lt != LineageType.Single)
			{
                List<Pigeon> plist = new List<Pigeon>();
                GetPigeonList(n, ref plist);
                return plist;
			}
            return null;
        }
    }
}
