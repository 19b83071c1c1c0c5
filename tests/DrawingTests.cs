/*
 * Drawing tests: they draw pedigrees in each layout, a judging card and wrapped text, and check
 * the results through sampled pixels and returned values. The pedigree test links three birds
 * through a pair so that the lineage has parents to draw.
 */
using System.Collections.Generic;
using System.Drawing;
using Xunit;

namespace Obmero.Tests
{
    public class DrawingTests
    {
        /// <summary>
        /// Samples every seventh pixel in both directions and stops at the first one that isn't
        /// white, so a blank image scans only the sampled pixels.
        /// </summary>
        static bool Drawn(Bitmap bmp)
        {
            for (int x = 0; x < bmp.Width; x += 7)
                for (int y = 0; y < bmp.Height; y += 7)
                    if (bmp.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
                        return true;
            return false;
        }

        /// <summary>
        /// Compares every pixel of a against b, so b must be at least as large as a or GetPixel
        /// throws.
        /// </summary>
        static bool Same(Bitmap a, Bitmap b)
        {
            for (int x = 0; x < a.Width; x++)
                for (int y = 0; y < a.Height; y++)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y))
                        return false;
            return true;
        }

        [Fact]
        public void PedigreeIsDrawnInEveryLayout()
        {
            db d = TestDb.Reset();
            Pigeon father = TestDb.NewPigeon("PL", "0123", 2012, "1", "1.0");
            Pigeon mother = TestDb.NewPigeon("PL", "0123", 2012, "2", "0.1");
            Pigeon bird = TestDb.NewPigeon("PL", "0123", 2014, "3", "1.0");
            bird.bigNote = "Zwycięzca lotu z Berlina";
            d.AddPigeon(father);
            d.AddPigeon(mother);
            d.AddPigeon(bird);
            Pair pair = new Pair();
            pair.male = father.id;
            pair.female = mother.id;
            pair.pigeons.Add(bird.id);
            d.AddPair(pair);

            Lineage lineage = new Lineage(1200, 1000, 3);
            lineage.d = d;
            // A blank bitmap is enough as a photo; the test checks only that something is drawn.
            lineage.photos.Add(new Bitmap(300, 200));
            foreach (LineageType lt in new[] { LineageType.Rectangular, LineageType.Pyramidal, LineageType.RectangularWithHeader, LineageType.Single })
            {
                Bitmap bmp = new Bitmap(1200, 1000);
                Graphics g = Graphics.FromImage(bmp);
                g.Clear(Color.White);
                // The layout name is passed as the assertion message, so a failure shows which
                // layout drew nothing.
                List<Pigeon> birds = lineage.DrawLineage(bird.id, g, lt, Color.LightYellow);
                Assert.True(Drawn(bmp), lt.ToString());
                // Single is expected to return null; the other layouts return the drawn birds, the
                // bird first and then its father and mother.
                if (lt == LineageType.Single)
                    Assert.Null(birds);
                else
                    Assert.Equal(new[] { bird, father, mother }, birds);
            }
            // An id that isn't in the database is expected to draw nothing and return null.
            Assert.Null(lineage.DrawLineage("nieznany", Graphics.FromImage(new Bitmap(10, 10)), LineageType.Rectangular, Color.LightYellow));
        }

        [Fact]
        public void JudgingCardIsDrawn()
        {
            db d = TestDb.Reset();
            Race race = new Race("Kryska");
            d.AddRace(race);
            RatingCard card = new RatingCard();
            card.race = race.id;
            card.birdCage = "12";
            card.ringNumber = "PL-0123-2014-3";
            card.generalRate = 95.5;
            card.rates[0] = "0,5";
            card.note = "Dobra postawa";
            Bitmap bmp = (Bitmap)RatingCardGenerator.Inst.GenerateCard(card);
            // The card image is expected to have this fixed size whatever the card holds.
            Assert.Equal(new Size(1180, 1536), bmp.Size);
            Assert.True(Drawn(bmp));
            // The card stores only the race id, so renaming the race afterwards is expected to
            // change the drawn pixels; the name is looked up each time a card is drawn.
            race.name = "Garłacz";
            Bitmap renamed = (Bitmap)RatingCardGenerator.Inst.GenerateCard(card);
            Assert.False(Same(bmp, renamed));
        }

        [Fact]
        public void DivideTextWrapsAtTheWidth()
        {
            Graphics g = Graphics.FromImage(new Bitmap(10, 10));
            Font font = new Font("Arial", 12);
            string text = "Bardzo dobry lotnik po parze z Holandii";
            Assert.Equal("", Drawer.DivideText(g, "", 100, font));
            Assert.Equal(text, Drawer.DivideText(g, text, 2000, font));
            // At 120 pixels the text must wrap; replacing each "\n" with a space gives the
            // original text back, so breaks replace spaces one for one.
            string wrapped = Drawer.DivideText(g, text, 120, font);
            Assert.Contains("\n", wrapped);
            Assert.Equal(text, wrapped.Replace('\n', ' '));
        }
    }
}
