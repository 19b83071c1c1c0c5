/*
 * Tests for sorting pigeons and filling combo boxes: pigeon lists under each filter, the
 * ring-number order, and keeping or resetting the selection on refill. Items reads back what a
 * ComboBox shows through each item's ToString.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Obmero.Tests
{
    public class FillingTests
    {
        /// <summary>
        /// Pigeon items show their ring number and race items their name, through ToString.
        /// </summary>
        static string Items(ComboBox cb)
        {
            List<string> items = new List<string>();
            foreach (object o in cb.Items)
                items.Add(o.ToString());
            return string.Join(" ", items);
        }

        [Fact]
        public void PigeonsAreOrderedByNationalityRingSizeYearAndNumber()
        {
            List<Pigeon> list = new List<Pigeon>
            {
                TestDb.NewPigeon("DE", "0900", 2010, "1", ""),
                TestDb.NewPigeon("PL", "0123", 2014, "20", ""),
                TestDb.NewPigeon("PL", "0123", 2014, "100", ""),
                TestDb.NewPigeon("PL", "0123", 2012, "5", ""),
                TestDb.NewPigeon("PL", "0456", 2014, "1", ""),
                TestDb.NewPigeon("BE", "0100", 2010, "1", "")
            };
            // The full expected order pins down how nationality, ring size, year and number
            // compare, so any change to the comparison shows up here.
            Sorting.SortPigeonListByRingNumber(list, SortType.Descending);
            Assert.Equal("PL-0456-2014-1 PL-0123-2012-5 PL-0123-2014-100 PL-0123-2014-20 BE-0100-2010-1 DE-0900-2010-1", string.Join(" ", list));
            Sorting.SortPigeonListByRingNumber(list, SortType.Ascending);
            Assert.Equal("DE-0900-2010-1", list[0].ringNumber);

            // Ring sizes with a decimal comma sort the same on a locale with a decimal dot.
            List<Pigeon> sizes = new List<Pigeon> { TestDb.NewPigeon("PL", "1,5", 2014, "1", ""), TestDb.NewPigeon("PL", "10", 2014, "1", "") };
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Sorting.SortPigeonListByRingNumber(sizes, SortType.Descending);
            Thread.CurrentThread.CurrentCulture = culture;
            // Under en-US, "1,5" parsed in the current culture would be 15 and come first. The
            // expected order has 10 above it, so ring sizes are compared as 1.5 and 10 with the
            // comma read as a decimal mark.
            Assert.Equal("PL-10-2014-1 PL-1,5-2014-1", string.Join(" ", sizes));
        }

        [Fact]
        public void PigeonListsFollowTheirFilters()
        {
            db d = TestDb.Reset();
            Race race = new Race("Homer");
            d.AddRace(race);
            Pigeon male = TestDb.NewPigeon("PL", "0123", 2014, "1", "1.0");
            male.race = race.id;
            Pigeon female = TestDb.NewPigeon("PL", "0456", 2015, "2", "0.1");
            female.archived = true;
            Pigeon hidden = TestDb.NewPigeon("NL", "0123", 2014, "3", "");
            hidden.visible = false;
            d.AddPigeon(male);
            d.AddPigeon(female);
            d.AddPigeon(hidden);
            ComboBox cb = new ComboBox();

            // With both flags false only the bird that is neither archived nor hidden is listed.
            Filling.FillWithPigeons(cb, false, false);
            Assert.Equal("PL-0123-2014-1", Items(cb));
            // With both flags true all three birds appear, in the order they were added.
            Filling.FillWithPigeons(cb, true, true);
            Assert.Equal("PL-0123-2014-1 PL-0456-2015-2 NL-0123-2014-3", Items(cb));
            Filling.FillWithPigeons(cb, true, true, Sex.female);
            Assert.Equal("PL-0456-2015-2", Items(cb));
            Filling.FillWithPigeons(cb, true, true, "0123");
            Assert.Equal("PL-0123-2014-1 NL-0123-2014-3", Items(cb));
            Filling.FillWithPigeons(cb, true, true, "0123", race);
            Assert.Equal("PL-0123-2014-1", Items(cb));
            // The female and the NL bird never had a race set, yet both are expected under the
            // "unknown" race.
            Filling.FillWithPigeons(cb, true, true, new List<Race> { d.races["unknown"] });
            Assert.Equal("PL-0456-2015-2 NL-0123-2014-3", Items(cb));
            // Sex, the "NL" text and the race list together are expected to leave only the NL
            // bird.
            Filling.FillWithPigeons(cb, true, true, Sex.unknown, "NL", new List<Race> { d.races["unknown"] });
            Assert.Equal("NL-0123-2014-3", Items(cb));
        }

        [Fact]
        public void RefillKeepsTheSelectedItem()
        {
            db d = TestDb.Reset();
            d.AddRace(new Race("Homer"));
            ComboBox cb = new ComboBox();
            Filling.FillWithRaces(cb);
            // The first fill is expected to select the first item, the "unknown" race, whose name
            // is "Nieznana".
            Assert.Equal("Nieznana", cb.SelectedItem.ToString());
            cb.SelectedIndex = 1;
            // Homer is still in the refilled list, so the earlier selection is expected to be
            // kept.
            Filling.FillWithRaces(cb);
            Assert.Equal("Homer", cb.SelectedItem.ToString());
            // Empty and null strings are expected to be dropped and the duplicate "a" shown once,
            // after the leading "wszystkie" item.
            Filling.FillWithStrings(cb, new List<string> { "", null, "a", "a", "b" }, "wszystkie");
            Assert.Equal("wszystkie a b", Items(cb));
            // The previous selection, Homer, isn't in the new list, so the selection is expected
            // to fall back to the first item.
            Assert.Equal(0, cb.SelectedIndex);
        }
    }
}
