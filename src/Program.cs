/*
 * Starts the program. With no arguments it opens the main window. With a verb and its arguments it
 * does one job and returns an exit code: 0 on success, or 1 after printing a message when the
 * verb, the argument count or an id doesn't match. Each verb checks its ids against db.Inst before
 * using them, so an unknown id goes to the error branch and not to a lookup.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Obmero
{
    static class Program
    {
        /// <summary>
        /// Without arguments opens the races window. The verbs eggs, pedigree, card and backup open
        /// or write what their names say.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string verb = args.Length > 0 ? args[0] : "";
            if (verb == "")
            {
                Application.Run(new frmRaces());
            }
            else if (verb == "eggs" && args.Length == 2 && db.Inst.pairs.ContainsKey(args[1]))
            {
                // The pair is saved only when the dialog closes with OK, so a cancelled edit
                // leaves the files as they were.
                if (new frmEditEggs(db.Inst.pairs[args[1]]).ShowDialog() == DialogResult.OK)
                    db.Inst.SavePairs();
            }
            else if (verb == "pedigree" && args.Length == 4 && db.Inst.pigeons.ContainsKey(args[1]) && Enum.IsDefined(typeof(LineageType), args[2]))
            {
                // The arguments are pigeon id, layout name and output path; Enum.IsDefined with a
                // string matches names only, and matches them case-sensitively, so "rectangular"
                // or "0" is rejected.
                Lineage lineage = new Lineage(1200, 1000, 3);
                lineage.d = db.Inst;
                foreach (string photo in db.Inst.pigeons[args[1]].photos)
                    lineage.photos.Add(Image.FromFile(db.Inst.curDir + photo));
                // The bitmap takes its size from the lineage, so the image and the drawing area
                // always match.
                Bitmap bmp = new Bitmap(lineage.width, lineage.height);
                Graphics g = Graphics.FromImage(bmp);
                g.Clear(Color.White);
                lineage.DrawLineage(args[1], g, (LineageType)Enum.Parse(typeof(LineageType), args[2]), Color.LightYellow);
                bmp.Save(args[3], ImageFormat.Png);
            }
            else if (verb == "card" && args.Length == 4 && db.Inst.exhibitions.ContainsKey(args[1]))
            {
                // The card is found by pigeon id inside the given exhibition; args[3] is the PNG
                // output path.
                PigeonExhibitionInfo info = db.Inst.exhibitions[args[1]].pigeons.Find(p => p.id == args[2]);
                if (info == null)
                {
                    Console.WriteLine("Nie ma gołębia " + args[2] + " na wystawie " + args[1] + ".");
                    return 1;
                }
                RatingCardGenerator.Inst.GenerateCard(info.card).Save(args[3], ImageFormat.Png);
            }
            else if (verb == "backup" && args.Length == 2)
            {
                db.Inst.CreateBackup(args[1]);
            }
            else
            {
                Console.WriteLine("Nieznane polecenie lub identyfikator: " + string.Join(" ", args));
                return 1;
            }
            return 0;
        }
    }
}
