/*
 * Round-trip tests for the database: each test starts from TestDb.Reset, changes records through
 * db's methods, then uses TestDb.Reload to check what comes back from the files. They cover every
 * record type and its fields, the list of years, trial limits, clearing references on delete,
 * archiving, and photos and backup. Some tests switch the thread culture or the working folder for
 * one call and restore it right after, so later assertions run under the original settings.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Obmero.Tests
{
    public class DbTests
    {
        [Fact]
        public void EveryRecordTypeIsSavedAndReadBack()
        {
            // Builds one record of every type, each linked to the same race and pigeon, so one
            // reload checks all the files and the ids between them.
            db d = TestDb.Reset();
            Race race = new Race("Homer");
            d.AddRace(race);
            Pigeon p = TestDb.NewPigeon("PL", "0123", 2014, "456", "1.0");
            p.race = race.id;
            p.color = "niebieska";
            p.smallNote = "po Asie";
            p.bigNote = "linia 1\nlinia 2";
            p.note = "uwagi";
            p.photos.Add("data/db/photos/1.jpg");
            d.AddPigeon(p);

            Exhibition ex = new Exhibition();
            ex.location = "Poznań";
            ex.day = 5;
            ex.month = 3;
            ex.year = 2014;
            ex.race = race.id;
            ex.pigeonsCount = 120;
            ex.collectionPosition = 2;
            ex.collectionPoints = 285.5;
            PigeonExhibitionInfo info = new PigeonExhibitionInfo();
            info.id = p.id;
            info.inCollection = true;
            info.points = 95.5;
            info.position = 1;
            info.card.birdCage = "12";
            info.card.exhibitor = "Jan Nowak";
            info.card.generalRate = 95.5;
            info.card.negativePts = 1.5;
            info.card.race = race.id;
            info.card.ringNumber = p.ringNumber;
            // Sets a single cell (row 1, middle column) so the reload can show that set and unset
            // cells are both kept.
            info.card.rates[4] = "0,5";
            ex.pigeons.Add(info);
            d.AddExhibition(ex);

            Pair pair = new Pair();
            pair.male = p.id;
            pair.pairNumber = "7";
            pair.year = 2014;
            pair.pigeons.Add("potomek");
            d.AddPair(pair);

            Breeder b = new Breeder();
            b.id = "b1";
            b.name = "Jan";
            b.surName = "Nowak";
            b.phone = "600 000 000";
            d.AddBreeder(b);

            Achievement ach = new Achievement();
            ach.day = 1;
            ach.month = 6;
            ach.year = 2014;
            ach.note = "I miejsce";
            d.AddAchievement(ach);

            CostRevenue cr = new CostRevenue();
            cr.catid = "feed";
            cr.value = 12.34m;
            cr.year = 2014;
            d.AddCostRevenue(cr);

            Flight f = new Flight();
            f.time = "12:30";
            f.race = race.id;
            // Each flight entry pairs a pigeon id with its flight time; GetPFIOfPigeonID finds it
            // again after the reload.
            f.pigeons.Add(new PigeonFlightInfo(p.id, "3:15"));
            d.AddFlight(f);

            // Notes are keyed by a date string in the same dd-MM-yyyy form as Exhibition.date.
            d.EditNote("05-03-2014", "Szczepienie");

            // Saved numbers read back the same on a locale with a decimal dot.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            d = TestDb.Reload();
            // The culture is restored straight after the reload, so the formatting in the
            // assertions below uses the original culture.
            Thread.CurrentThread.CurrentCulture = culture;
            Pigeon p2 = d.pigeons[p.id];
            Assert.Equal("PL-0123-2014-456", p2.ringNumber);
            Assert.Equal(Sex.male, p2.GetSex());
            // The bare "\n" put in bigNote is expected back as Environment.NewLine.
            Assert.Equal(new[] { "niebieska", "po Asie", "linia 1" + Environment.NewLine + "linia 2", "uwagi", race.id }, new[] { p2.color, p2.smallNote, p2.bigNote, p2.note, p2.race });
            Assert.Equal(new[] { "data/db/photos/1.jpg" }, p2.photos);
            Assert.True(p2.visible);
            Assert.False(p2.archived);
            Assert.Equal("Homer", d.races[race.id].name);

            Exhibition ex2 = d.exhibitions[ex.id];
            // The numbers are formatted in the restored culture, so the expected "285,5" matches
            // only when that culture writes a decimal comma.
            Assert.Equal("05-03-2014 Poznań 120 2 285,5", ex2 + " " + ex2.location + " " + ex2.pigeonsCount + " " + ex2.collectionPosition + " " + ex2.collectionPoints);
            PigeonExhibitionInfo info2 = ex2.pigeons.Single();
            Assert.Equal("True 95,5 1", info2.inCollection + " " + info2.points + " " + info2.position);
            // The card keeps its own id across the reload, and rates[5], never set, is still an
            // empty string and not null.
            Assert.Equal(new object[] { info.card.id, "12", "Jan Nowak", 95.5, 1.5, race.id, p.ringNumber, "0,5", "" },
                new object[] { info2.card.id, info2.card.birdCage, info2.card.exhibitor, info2.card.generalRate, info2.card.negativePts, info2.card.race, info2.card.ringNumber, info2.card.rates[4], info2.card.rates[5] });

            Pair pair2 = d.pairs.Values.Single();
            // female was never set, yet is expected back as an empty string rather than null.
            Assert.Equal(new object[] { p.id, "", "7", 2014, "potomek" }, new object[] { pair2.male, pair2.female, pair2.pairNumber, pair2.year, pair2.pigeons.Single() });
            Assert.Equal("Jan Nowak 600 000 000", d.breeders["b1"].name + " " + d.breeders["b1"].surName + " " + d.breeders["b1"].phone);
            // The achievement date is padded like an exhibition's: day 1, month 6 gives
            // "01-06-2014".
            Assert.Equal("01-06-2014 I miejsce", d.achieves[ach.id].date + " " + d.achieves[ach.id].note);
            Assert.Equal(12.34m, d.costRevenues[cr.id].value);
            // Neither category is added here; the test expects the reset database to already hold
            // "sales" as a revenue category and "feed" named "Pasza".
            Assert.Equal(CategoryType.Revenue, d.categories["sales"].ct);
            Assert.Equal("Pasza", d.categories[d.costRevenues[cr.id].catid].ToString());
            Flight f2 = d.flights[f.id];
            Assert.Equal("12:30 3:15", f2.time + " " + f2.GetPFIOfPigeonID(p.id).flightTime);
            Assert.Equal("Szczepienie", d.timeTable["05-03-2014"]);
        }

        [Fact]
        public void YearsAreReadBackFromTheirFile()
        {
            db d = TestDb.Reset();
            // A reset database is expected to list one year, 2014.
            Assert.Equal(new[] { 2014 }, d.years);
            d.AddYear(2020);
            // The newly added year is expected first after the reload, so years read back newest
            // first.
            Assert.Equal(new[] { 2020, 2014 }, TestDb.Reload().years);
        }

        [Fact]
        public void ArchivedFlightComesBackArchived()
        {
            db d = TestDb.Reset();
            Flight f = new Flight();
            f.year = 2015;
            d.AddFlight(f);
            // The archived flag is set through db, not on the object, so the reload shows whether
            // db saved it.
            d.ArchiveFlight(f, true);
            Assert.True(TestDb.Reload().flights[f.id].archived);
        }

        [Fact]
        public void PairKeepsItsIdAfterReload()
        {
            db d = TestDb.Reset();
            Pair pair = new Pair();
            d.AddPair(pair);
            // The id comes from the Pair constructor; the reload is expected to keep it as the
            // dictionary key.
            Assert.True(TestDb.Reload().pairs.ContainsKey(pair.id));
        }

        [Fact]
        public void TrialLimitsRefuseAndShowTheNotice()
        {
            db d = TestDb.Reset();
            // Fills the trial limits: three pigeons, one added race and one each of exhibition,
            // pair and flight.
            for (int i = 1; i <= 3; i++)
                d.AddPigeon(TestDb.NewPigeon("PL", "0123", 2014, i.ToString(), "1.0"));
            d.AddRace(new Race("Homer"));
            d.AddExhibition(new Exhibition());
            d.AddPair(new Pair());
            d.AddFlight(new Flight());

            // Each addition here goes one past a limit and is expected to be refused with a
            // notice.
            var shown = TestDb.Answer(DialogResult.OK, delegate
            {
                d.AddPigeon(TestDb.NewPigeon("PL", "0123", 2014, "4", "1.0"));
                d.AddRace(new Race("Garłacz"));
                d.AddExhibition(new Exhibition());
                d.AddPair(new Pair());
                d.AddFlight(new Flight());
            });
            // Five refused additions give five frmDemo notices, one per record type.
            Assert.Equal(5, shown.Count(frm => frm is frmDemo));

            d = TestDb.Reload();
            // The races count is 2 because the reset database already holds the "unknown" race
            // besides "Homer".
            Assert.Equal(new[] { 3, 2, 1, 1, 1 }, new[] { d.pigeons.Count, d.races.Count, d.exhibitions.Count, d.pairs.Count, d.flights.Count });
        }

        [Fact]
        public void DeletingRaceOrPigeonClearsTheirReferences()
        {
            db d = TestDb.Reset();
            Race race = new Race("Homer");
            d.AddRace(race);
            Pigeon p = TestDb.NewPigeon("PL", "0123", 2014, "1", "1.0");
            p.race = race.id;
            d.AddPigeon(p);
            Exhibition ex = new Exhibition();
            ex.race = race.id;
            PigeonExhibitionInfo info = new PigeonExhibitionInfo();
            info.id = p.id;
            info.card.race = race.id;
            ex.pigeons.Add(info);
            d.AddExhibition(ex);
            Flight f = new Flight();
            f.race = race.id;
            d.AddFlight(f);
            Pair pair = new Pair();
            pair.male = p.id;
            pair.pigeons.Add(p.id);
            d.AddPair(pair);

            // The race is linked from a pigeon, an exhibition, a judging card and a flight, so one
            // delete checks that every kind of link is reset.
            d.DeleteRace(race);
            d = TestDb.Reload();
            // Each reference to the deleted race is expected to become "unknown", not empty.
            Assert.Equal(new[] { "unknown", "unknown", "unknown", "unknown" }, new[] { d.pigeons[p.id].race, d.exhibitions[ex.id].race, d.exhibitions[ex.id].pigeons[0].card.race, d.flights[f.id].race });

            // Deleting the pigeon is expected to remove its exhibition entry, clear the pair's
            // male to "" and drop it from the offspring list.
            d.DeletePigeon(d.pigeons[p.id]);
            d = TestDb.Reload();
            Assert.Empty(d.pigeons);
            Assert.Empty(d.exhibitions[ex.id].pigeons);
            Assert.Equal("", d.pairs[pair.id].male);
            Assert.Empty(d.pairs[pair.id].pigeons);
        }

        [Fact]
        public void ArchivingRules()
        {
            db d = TestDb.Reset();
            Pigeon shown = TestDb.NewPigeon("PL", "0123", 2014, "1", "1.0");
            Pigeon hidden = TestDb.NewPigeon("PL", "0123", 2014, "2", "1.0");
            // One bird is visible and one hidden, so archiving can show that the two are handled
            // differently.
            hidden.visible = false;
            d.AddPigeon(shown);
            d.AddPigeon(hidden);
            d.ArchivePigeon(shown, true);
            d.ArchivePigeon(hidden, true);
            Pair pair = new Pair();
            pair.visible = false;
            pair.year = 2016;
            d.AddPair(pair);
            d.ArchivePair(pair, true);
            // Adding a pair from 2016 is expected to add that year to the list, newest first.
            Assert.Equal(new[] { 2016, 2014 }, d.years);
            Exhibition ex = new Exhibition();
            ex.year = 2016;
            d.AddExhibition(ex);
            // An exhibition from 2016 still exists, so the year is expected to stay after
            // CheckYear.
            d.CheckYear(2016);
            Assert.Equal(new[] { 2016, 2014 }, d.years);

            // After archiving 2016 and reloading, the visible archived bird stays with archived
            // set, while the hidden bird and the hidden pair are gone.
            d.ArchiveYear(2016);
            d = TestDb.Reload();
            Assert.True(d.pigeons[shown.id].archived);
            Assert.False(d.pigeons.ContainsKey(hidden.id));
            Assert.Empty(d.pairs);
            Assert.True(d.exhibitions[ex.id].archived);
            Assert.Equal(new[] { 2014 }, d.years);
        }

        [Fact]
        public void PhotoIsCopiedAndDatabaseIsBackedUp()
        {
            db d = TestDb.Reset();
            string source = Path.Combine(Path.GetTempPath(), "pigeon-photo.png");
            new Bitmap(40, 30).Save(source, ImageFormat.Png);
            // A name of only whitespace is expected to be refused, with an empty string returned.
            Assert.Equal("", d.AddPhoto(source, " "));
            string stored = d.AddPhoto(source, "PL-0123-2014-1");
            // The stored path is relative, named after the given name, with the source file's
            // extension kept.
            Assert.Equal("data/db/photos/PL-0123-2014-1.png", stored);
            Assert.Equal(new Size(40, 30), Image.FromFile(d.curDir + stored).Size);

            d.AddRace(new Race("Homer"));
            string dest = Path.Combine(Path.GetTempPath(), "pigeons-backup-" + Guid.NewGuid().ToString("N"));
            // A file dialog may have moved the working folder.
            string workingFolder = Directory.GetCurrentDirectory();
            // The working folder is moved before the backup, so the test shows that CreateBackup
            // still finds the files through curDir.
            Directory.SetCurrentDirectory(Path.GetTempPath());
            d.CreateBackup(dest);
            Directory.SetCurrentDirectory(workingFolder);
            Assert.Equal(File.ReadAllText(d.curDir + "data/db/races.xml"), File.ReadAllText(dest + "/data/db/races.xml"));
            Assert.True(File.Exists(dest + "/data/db/photos/PL-0123-2014-1.png"));
            // backup.txt is expected to list the full source path of each copied file, such as
            // races.xml.
            Assert.Contains(d.curDir + "data/db/races.xml", File.ReadAllText(dest + "/data/backup.txt"));
        }
    }
}
