/*
 * Keeps all of the program's data in memory as one shared object and mirrors it to XML files, and
 * to plain-text note files, under the application's base folder. The first read of Inst builds the
 * object. Its constructor sets the file paths, creates empty collections and calls LoadAll, so
 * every collection is filled before any caller can use it. Each Load method reads one file into a
 * dictionary keyed by id, giving missing elements defaults through the SetIfNotNull overloads;
 * LoadAll then points every empty race reference at the built-in "unknown" race. While
 * autoSaveAndSort is true, most Add, Delete and Archive methods change the collections and then
 * rewrite the affected files through the Save methods, which rebuild whole files from memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.IO;
using System.Globalization;


namespace Obmero
{
    /// <summary>
    /// Holds one collection per kind of record, exposed as public fields that callers change in
    /// place. The methods below keep those collections and the files in step.
    /// </summary>
    public class db
    {
        /// <summary>
        /// Lock object used only for the first creation in Inst. It is static, so all threads share
        /// the same lock.
        /// </summary>
        static object syncRoot = new Object();

        /// <summary>
        /// Volatile, so a thread whose unlocked check in Inst sees a non-null value also sees the
        /// fully built object.
        /// </summary>
        private static volatile db instance;

        /// <summary>
        /// Creates the object lazily with double-checked locking. The outer test skips the lock
        /// once the object exists, and the inner test stops two threads that both passed the outer
        /// test from each building one. Creation runs LoadAll, so the first caller pays for reading
        /// every file. If loading throws, instance stays null and the next read tries again.
        /// </summary>
        public static db Inst
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new db();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Full paths of the XML files, each built in the constructor from curDir. catsFile sits in
        /// data/, while the others sit in data/db/.
        /// </summary>
        private string yearsFile;
        private string pigeonsFile;
        private string racesFile;
        private string exhibitionsFile;
        private string pairsFile;
        /// <summary>
        /// A folder, not a file: it holds one .ttn text file per note.
        /// </summary>
        private string timeTablePath;
        private string breedersFile;
        /// <summary>
        /// Kept relative to curDir, unlike the other paths. AddPhoto builds the value it returns
        /// from this, and DeletePigeon joins stored photo paths with curDir again before deleting.
        /// </summary>
        private string photosPath;
        private string achievesFile;
        private string catsFile;
        private string costRevenuesFile;
        private string flightsFile;

        /// <summary>
        /// Record collections keyed by each record's id. Dictionary.Add throws ArgumentException on
        /// a repeated id, both while loading and in the Add methods.
        /// </summary>
        public Dictionary<string, Pigeon> pigeons;
        public Dictionary<string, Exhibition> exhibitions;
        public Dictionary<string, Race> races;
        /// <summary>
        /// AddYear keeps this list in ascending order; LoadYears keeps the order found in the file.
        /// </summary>
        public List<int> years;
        public Dictionary<string, Breeder> breeders;
        /// <summary>
        /// Note text keyed by the note's file name without the .ttn extension.
        /// </summary>
        public Dictionary<string, string> timeTable;
        public Dictionary<string, Pair> pairs;
        public Dictionary<string, Achievement> achieves;
        public Dictionary<string, Category> categories;
        public Dictionary<string, Flight> flights;

        public Dictionary<string, CostRevenue> costRevenues;

        /// <summary>
        /// When true, every change method writes the affected files at once. When false, changes
        /// stay in memory until a Save method is called.
        /// </summary>
        public bool autoSaveAndSort;

        /// <summary>
        /// Base folder of the application domain, used as the prefix of every stored path.
        /// DeletePigeon and CreateBackup read it, DeletePigeon through Inst.
        /// </summary>
        public string curDir;

        /// <summary>
        /// Paths and collections must be set before LoadAll, because every Load method reads a path
        /// field and adds into a collection.
        /// </summary>
        public db()
        {
            curDir = AppDomain.CurrentDomain.BaseDirectory;

            yearsFile = curDir + "data/db/years.xml";
            pigeonsFile = curDir + "data/db/pigeons.xml";
            racesFile = curDir + "data/db/races.xml";
            exhibitionsFile = curDir + "data/db/exhibitions.xml";
            pairsFile = curDir + "data/db/pairs.xml";
            breedersFile = curDir + "data/db/breeders.xml";
            photosPath = "data/db/photos/";
            achievesFile = curDir + "data/db/achieves.xml";
            catsFile = curDir + "data/cats.xml";
            costRevenuesFile = curDir + "data/db/costRevenues.xml";
            flightsFile = curDir + "data/db/flights.xml";

            timeTablePath = curDir + "data/db/notes/";

            pigeons = new Dictionary<string, Pigeon>();
            exhibitions = new Dictionary<string, Exhibition>();
            races = new Dictionary<string, Race>();
            years = new List<int>();
            timeTable = new Dictionary<string, string>();
            pairs = new Dictionary<string, Pair>();
            breeders = new Dictionary<string, Breeder>();
            achieves = new Dictionary<string, Achievement>();
            categories = new Dictionary<string, Category>();
            costRevenues = new Dictionary<string, CostRevenue>();
            flights = new Dictionary<string, Flight>();

            autoSaveAndSort = true;

            LoadAll();
        }

        /// <summary>
        /// Creates the folder part of the given path, along with any missing parents; an existing
        /// folder is left as it is. A folder path must end with a separator, because
        /// GetDirectoryName drops the last segment: "a/b/" yields "a/b", while "a/b" yields only
        /// "a".
        /// </summary>
        public static void CheckPath(string fileName)
        {
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(fileName));
        }

        /// <summary>
        /// Reads the text trimmed and passed through Filtering.CheckNewLinesChars. A missing
        /// element gives an empty string, never null.
        /// </summary>
        private void SetIfNotNull(XElement x, ref string s)
        {
            if (x != null)
                s = Filtering.CheckNewLinesChars(x.Value.Trim());
            else
                s = "";
        }

        /// <summary>
        /// A missing element gives true. A present element must parse as a Boolean, or Convert
        /// throws FormatException and the load stops.
        /// </summary>
        private void SetIfNotNull(XElement x, ref bool s)
        {
            if (x != null)
                s = Convert.ToBoolean(x.Value);
            else
                s = true;
        }

        /// <summary>
        /// A missing element gives 0. Text that is not an integer, an empty element included,
        /// throws FormatException, which aborts the whole load.
        /// </summary>
        private void SetIfNotNull(XElement x, ref int s)
        {
            if (x != null)
                s = Convert.ToInt32(x.Value.Trim());
            else
                s = 0;
        }

        /// <summary>
        /// The text goes through Filtering.DotsToCommas and is then parsed with the pl-PL culture,
        /// whose decimal separator is a comma. A missing element gives 0.
        /// </summary>
        private void SetIfNotNull(XElement x, ref double s)
        {
            if (x != null)
                s = Convert.ToDouble(Filtering.DotsToCommas(x.Value.Trim()), CultureInfo.GetCultureInfo("pl-PL"));
            else
                s = 0;
        }

        /// <summary>
        /// Same rules as the double overload, used for decimal fields such as CostRevenue.value.
        /// </summary>
        private void SetIfNotNull(XElement x, ref decimal s)
        {
            if (x != null)
                s = Convert.ToDecimal(Filtering.DotsToCommas(x.Value.Trim()), CultureInfo.GetCultureInfo("pl-PL"));
            else
                s = 0;
        }

        /// <summary>
        /// Casts the integer to CategoryType without checking that it names a defined member. A
        /// missing element gives CategoryType.Cost.
        /// </summary>
        private void SetIfNotNull(XElement x, ref CategoryType s)
        {
            if (x != null)
                s = (CategoryType)Convert.ToInt32(x.Value.Trim());
            else
                s = CategoryType.Cost;
        }

        /// <summary>
        /// With no years file, the list gets a single default year and nothing is read. Otherwise
        /// each year element, at any depth, adds one entry, duplicates included.
        /// </summary>
        public void LoadYears()
        {
            if (!File.Exists(yearsFile))
            {
                years.Add(2014);
                return;
            }
            XElement xml = XElement.Load(yearsFile);
            foreach (XElement node in xml.Descendants("year"))
            {
                int year = 0;
                // The year element itself is passed in, so its own text is parsed.
                SetIfNotNull(node, ref year);
                years.Add(year);
            }
        }

        /// <summary>
        /// A missing file leaves the dictionary empty. Each pigeon element becomes one Pigeon, and
        /// absent child elements take the SetIfNotNull defaults.
        /// </summary>
        public void LoadPigeons()
        {
            if (!File.Exists(pigeonsFile))
                return;
            XElement xml = XElement.Load(pigeonsFile);
            IEnumerable<XElement> nodes = xml.Descendants("pigeon");
            foreach (XElement node in nodes)
            {
                Pigeon newPigeon = new Pigeon();
                SetIfNotNull(node.Element("id"), ref newPigeon.id);
                SetIfNotNull(node.Element("archived"), ref newPigeon.archived);
                SetIfNotNull(node.Element("visible"), ref newPigeon.visible);
                SetIfNotNull(node.Element("nationality"), ref newPigeon.nationality);
                SetIfNotNull(node.Element("ringSize"), ref newPigeon.ringSize);
                SetIfNotNull(node.Element("year"), ref newPigeon.year);
                SetIfNotNull(node.Element("number"), ref newPigeon.number);
                SetIfNotNull(node.Element("sex"), ref newPigeon.sex);
                SetIfNotNull(node.Element("color"), ref newPigeon.color);
                SetIfNotNull(node.Element("race"), ref newPigeon.race);
                SetIfNotNull(node.Element("smallNote"), ref newPigeon.smallNote);
                SetIfNotNull(node.Element("bigNote"), ref newPigeon.bigNote);
                SetIfNotNull(node.Element("note"), ref newPigeon.note);

                // Each photo element adds its text to the photos list in file order, exactly as
                // SavePigeons wrote it.
                IEnumerable<XElement> photos = node.Descendants("photo");
                foreach (XElement phNode in photos)
                {
                    string tmp = "";
                    SetIfNotNull(phNode, ref tmp);
                    newPigeon.photos.Add(tmp);
                }
                // Two pigeons with the same id throw ArgumentException here and stop the load.
                pigeons.Add(newPigeon.id, newPigeon);
            }
        }

        /// <summary>
        /// Unlike the other loaders, this one carries on when the file is missing, so the "unknown"
        /// race is present in every case. LoadAll and DeleteRace rely on that key.
        /// </summary>
        public void LoadRaces()
        {
            if (File.Exists(racesFile))
            {
                XElement xml = XElement.Load(racesFile);
                IEnumerable<XElement> nodes = xml.Descendants("race");
                foreach (XElement node in nodes)
                {
                    Race newRace = new Race();
                    SetIfNotNull(node.Element("name"), ref newRace.name);
                    SetIfNotNull(node.Element("id"), ref newRace.id);
                    races.Add(newRace.id, newRace);
                }
            }
            // The race is added only when the file has no race with this id, so saving and
            // reloading keeps exactly one.
            if (!races.ContainsKey("unknown"))
            {
                Race unknown = new Race("Nieznana");
                unknown.id = "unknown";
                races.Add(unknown.id, unknown);
            }
        }

        /// <summary>
        /// Reads exhibitions together with their per-pigeon entries and score cards; a missing file
        /// leaves the dictionary empty.
        /// </summary>
        public void LoadExhibitions()
        {
            if (!File.Exists(exhibitionsFile))
                return;

            XElement xml = XElement.Load(exhibitionsFile);
            IEnumerable<XElement> nodes = xml.Descendants("exhibition");

            foreach (XElement node in nodes)
            {
                Exhibition newExhibition = new Exhibition();
                SetIfNotNull(node.Element("id"), ref newExhibition.id);
                SetIfNotNull(node.Element("archived"), ref newExhibition.archived);
                SetIfNotNull(node.Element("location"), ref newExhibition.location);
                SetIfNotNull(node.Element("day"), ref newExhibition.day);
                SetIfNotNull(node.Element("month"), ref newExhibition.month);
                SetIfNotNull(node.Element("year"), ref newExhibition.year);
                SetIfNotNull(node.Element("pigeonsCount"), ref newExhibition.pigeonsCount);
                SetIfNotNull(node.Element("race"), ref newExhibition.race);
                SetIfNotNull(node.Element("collectionPosition"), ref newExhibition.collectionPosition);
                SetIfNotNull(node.Element("collectionPoints"), ref newExhibition.collectionPoints);

                // Descendants finds pigeon elements at any depth, here the ones inside the pigeons
                // wrapper that SaveExhibitions writes.
                IEnumerable<XElement> pigeonsNodes = node.Descendants("pigeon");

                foreach (XElement pNode in pigeonsNodes)
                {
                    PigeonExhibitionInfo pInfo = new PigeonExhibitionInfo();
                    SetIfNotNull(pNode.Element("id"), ref pInfo.id);
                    SetIfNotNull(pNode.Element("inCollection"), ref pInfo.inCollection);
                    SetIfNotNull(pNode.Element("points"), ref pInfo.points);
                    SetIfNotNull(pNode.Element("position"), ref pInfo.position);
                    // Each pigeon entry must have a card child. Element returns null when the
                    // child is absent, and the calls below then throw NullReferenceException.
                    XElement card = pNode.Element("card");
                    SetIfNotNull(card.Element("archived"), ref pInfo.card.archived);
                    SetIfNotNull(card.Element("birdCage"), ref pInfo.card.birdCage);
                    SetIfNotNull(card.Element("exhibitor"), ref pInfo.card.exhibitor);
                    SetIfNotNull(card.Element("generalRate"), ref pInfo.card.generalRate);
                    SetIfNotNull(card.Element("id"), ref pInfo.card.id);
                    SetIfNotNull(card.Element("negativePts"), ref pInfo.card.negativePts);
                    SetIfNotNull(card.Element("note"), ref pInfo.card.note);
                    SetIfNotNull(card.Element("race"), ref pInfo.card.race);
                    SetIfNotNull(card.Element("ringNumber"), ref pInfo.card.ringNumber);
                    // Each rate is stored at the index given by its pos attribute, so the order of
                    // rate elements in the file does not matter. pos must be a valid index into
                    // card.rates, and a missing pos attribute makes the int cast throw.
                    IEnumerable<XElement> rates = card.Descendants("rate");
                    foreach (XElement ch in rates)
                        pInfo.card.rates[(int)ch.Attribute("pos")] = ch.Value;

                    newExhibition.pigeons.Add(pInfo);
                }

                exhibitions.Add(newExhibition.id, newExhibition);
            }
        }

        /// <summary>
        /// Makes sure the notes folder exists, then loads every .ttn file whose name fits the key
        /// pattern below. Other .ttn files are ignored.
        /// </summary>
        public void LoadNotes()
        {
            CheckPath(timeTablePath);
            string[] files = Directory.GetFiles(timeTablePath, "*.ttn");
            foreach (string file in files)
            {
                string date = Path.GetFileNameWithoutExtension(file);
                // A name passes only if it is 10 characters long with '-' at index 2 and index 5:
                // "ab-cd-efgh" is loaded, "abcd-efgh" is not.
                if (date[2] == '-' && date[5] == '-' && date.Length == 10)
                {
                    StreamReader sr = new StreamReader(file);
                    timeTable.Add(date, sr.ReadToEnd());
                    sr.Close();
                }
            }
        }

        /// <summary>
        /// The monitor element fills monitorEggs. The s- and e-prefixed fields are read separately
        /// as year, month and day numbers; a missing file leaves pairs empty.
        /// </summary>
        public void LoadPairs()
        {
            if (!File.Exists(pairsFile))
                return;

            XElement xml = XElement.Load(pairsFile);
            IEnumerable<XElement> nodes = xml.Descendants("pair");

            foreach (XElement node in nodes)
            {
                Pair newPair = new Pair();
                XElement el;
                el = node.Element("id");
                SetIfNotNull(el, ref newPair.id);
                el = node.Element("archived");
                SetIfNotNull(el, ref newPair.archived);
                el = node.Element("visible");
                SetIfNotNull(el, ref newPair.visible);
                el = node.Element("male");
                SetIfNotNull(el, ref newPair.male);
                el = node.Element("female");
                SetIfNotNull(el, ref newPair.female);
                el = node.Element("pairNumber");
                SetIfNotNull(el, ref newPair.pairNumber);
                el = node.Element("year");
                SetIfNotNull(el, ref newPair.year);
                el = node.Element("note");
                SetIfNotNull(el, ref newPair.note);
                el = node.Element("monitor");
                SetIfNotNull(el, ref newPair.monitorEggs);
                el = node.Element("syear");
                SetIfNotNull(el, ref newPair.syear);
                el = node.Element("smonth");
                SetIfNotNull(el, ref newPair.smonth);
                el = node.Element("sday");
                SetIfNotNull(el, ref newPair.sday);
                el = node.Element("eyear");
                SetIfNotNull(el, ref newPair.eyear);
                el = node.Element("emonth");
                SetIfNotNull(el, ref newPair.emonth);
                el = node.Element("eday");
                SetIfNotNull(el, ref newPair.eday);

                // Member ids are kept as plain strings in file order.
                IEnumerable<XElement> pigeonsNodes = node.Descendants("pigeon");

                foreach (XElement pNode in pigeonsNodes)
                {
                    newPair.pigeons.Add(pNode.Value);
                }

                pairs.Add(newPair.id, newPair);
            }
        }

        /// <summary>
        /// The surname element fills the surName field, and SaveBreeders writes it back under the
        /// same element name.
        /// </summary>
        public void LoadBreeders()
        {
            if (!File.Exists(breedersFile))
                return;

            XElement xml = XElement.Load(breedersFile);
            IEnumerable<XElement> nodes = xml.Descendants("breeder");

            foreach (XElement node in nodes)
            {
                Breeder newBreeder = new Breeder();
                XElement el;
                el = node.Element("id");
                SetIfNotNull(el, ref newBreeder.id);
                el = node.Element("archived");
                SetIfNotNull(el, ref newBreeder.archived);
                el = node.Element("name");
                SetIfNotNull(el, ref newBreeder.name);
                el = node.Element("surname");
                SetIfNotNull(el, ref newBreeder.surName);
                el = node.Element("email");
                SetIfNotNull(el, ref newBreeder.email);
                el = node.Element("note");
                SetIfNotNull(el, ref newBreeder.note);
                el = node.Element("phone");
                SetIfNotNull(el, ref newBreeder.phone);

                breeders.Add(newBreeder.id, newBreeder);
            }
        }

        /// <summary>
        /// Reads achievement elements; day, month and year are separate integers that default to 0
        /// when absent.
        /// </summary>
        public void LoadAchieve()
        {
            if (!File.Exists(achievesFile))
                return;

            XElement xml = XElement.Load(achievesFile);
            IEnumerable<XElement> nodes = xml.Descendants("achievement");

            foreach (XElement node in nodes)
            {
                Achievement newAchieve = new Achievement();
                XElement el;
                el = node.Element("id");
                SetIfNotNull(el, ref newAchieve.id);
                el = node.Element("archived");
                SetIfNotNull(el, ref newAchieve.archived);
                el = node.Element("day");
                SetIfNotNull(el, ref newAchieve.day);
                el = node.Element("month");
                SetIfNotNull(el, ref newAchieve.month);
                el = node.Element("year");
                SetIfNotNull(el, ref newAchieve.year);
                el = node.Element("note");
                SetIfNotNull(el, ref newAchieve.note);

                achieves.Add(newAchieve.id, newAchieve);
            }
        }

        /// <summary>
        /// Reads data/cats.xml, the only file here outside data/db. The type element becomes the
        /// category's CategoryType.
        /// </summary>
        public void LoadCategories()
        {
            if (!File.Exists(catsFile))
                return;

            XElement xml = XElement.Load(catsFile);
            IEnumerable<XElement> nodes = xml.Descendants("category");

            foreach (XElement node in nodes)
            {
                Category cat = new Category();
                XElement el;
                el = node.Element("id");
                SetIfNotNull(el, ref cat.id);
                el = node.Element("name");
                SetIfNotNull(el, ref cat.name);
                el = node.Element("type");
                SetIfNotNull(el, ref cat.ct);

                categories.Add(cat.id, cat);
            }
        }

        /// <summary>
        /// catid is read as text and value as a decimal under the pl-PL rules of the decimal
        /// overload.
        /// </summary>
        public void LoadCostRevenues()
        {
            if (!File.Exists(costRevenuesFile))
                return;

            XElement xml = XElement.Load(costRevenuesFile);
            IEnumerable<XElement> nodes = xml.Descendants("costRevenue");

            foreach (XElement node in nodes)
            {
                CostRevenue cr = new CostRevenue();
                XElement el;
                el = node.Element("id");
                SetIfNotNull(el, ref cr.id);
                el = node.Element("catid");
                SetIfNotNull(el, ref cr.catid);
                el = node.Element("value");
                SetIfNotNull(el, ref cr.value);
                el = node.Element("year");
                SetIfNotNull(el, ref cr.year);

                costRevenues.Add(cr.id, cr);
            }
        }

        /// <summary>
        /// Reads each flight and its pigeon entries. Every field goes through the SetIfNotNull
        /// overload that matches its type.
        /// </summary>
        public void LoadFlights()
        {
            if (!File.Exists(flightsFile))
                return;

            XElement xml = XElement.Load(flightsFile);
            IEnumerable<XElement> nodes = xml.Descendants("flight");

            foreach (XElement node in nodes)
            {
                Flight newFlight = new Flight();
                SetIfNotNull(node.Element("id"), ref newFlight.id);
                SetIfNotNull(node.Element("pigeonsCount"), ref newFlight.pigeonsCount);
                SetIfNotNull(node.Element("time"), ref newFlight.time);
                SetIfNotNull(node.Element("day"), ref newFlight.day);
                SetIfNotNull(node.Element("month"), ref newFlight.month);
                SetIfNotNull(node.Element("year"), ref newFlight.year);
                SetIfNotNull(node.Element("race"), ref newFlight.race);
                SetIfNotNull(node.Element("archived"), ref newFlight.archived);

                IEnumerable<XElement> pigeonsNodes = node.Descendants("pigeon");

                foreach (XElement pNode in pigeonsNodes)
                {
                    PigeonFlightInfo pInfo = new PigeonFlightInfo();
                    SetIfNotNull(pNode.Element("id"), ref pInfo.id);
                    SetIfNotNull(pNode.Element("flightTime"), ref pInfo.flightTime);
                    SetIfNotNull(pNode.Element("flightMins"), ref pInfo.flightMins);

                    newFlight.pigeons.Add(pInfo);
                }

                flights.Add(newFlight.id, newFlight);
            }
        }

        /// <summary>
        /// Adds to the existing collections without clearing them, so calling this again on a
        /// loaded object duplicates years and throws on the first repeated id. LoadRaces must run
        /// before the race fix-ups below so the "unknown" key exists. The fix-ups change memory
        /// only and reach the files at the next save of each collection.
        /// </summary>
        public void LoadAll()
        {
            LoadCategories();
            LoadYears();
            LoadRaces();
            LoadPigeons();
            LoadExhibitions();
            LoadNotes();
            LoadPairs();
            LoadBreeders();
            LoadAchieve();
            LoadCostRevenues();
            LoadFlights();

            foreach (var p in pigeons)
                if (string.IsNullOrEmpty(p.Value.race))
                    p.Value.race = "unknown";

            foreach (var ex in exhibitions)
            {
                if (string.IsNullOrEmpty(ex.Value.race))
                    ex.Value.race = "unknown";
                // Cards get the same default as their exhibition when their own race is empty.
                foreach (PigeonExhibitionInfo pei in ex.Value.pigeons)
                    if (pei.card != null && string.IsNullOrEmpty(pei.card.race))
                        pei.card.race = "unknown";
            }

            foreach (var f in flights)
                if (string.IsNullOrEmpty(f.Value.race))
                    f.Value.race = "unknown";
        }

        /// <summary>
        /// Writes the years list in its current order under a root carrying version 1.0, replacing
        /// the file.
        /// </summary>
        public void SaveYears()
        {
            XElement xml = new XElement("years",
                                    new XAttribute("version", "1.0")
                                    );
            foreach(int year in years)
            {
                xml.Add(new XElement("year", year));
            }
            CheckPath(yearsFile);
            xml.Save(yearsFile);
        }

        /// <summary>
        /// Sorts the shared instance's pigeons with Sorting.DefaultSort before writing. Each
        /// pigeon's photos go inside a photos wrapper, which LoadPigeons reaches through
        /// Descendants.
        /// </summary>
        public void SavePigeons()
        {
            Sorting.SortPigeons(Inst.pigeons, Sorting.DefaultSort);
            XElement xml = new XElement("pigeons",
                                    new XAttribute("version", "1.0")
                                    );
            foreach (KeyValuePair<string, Pigeon> pair in pigeons)
            {
                XElement photosElement = new XElement("photos");
                for (int i = 0; i < pair.Value.photos.Count; i++)
                {
                    photosElement.Add(new XElement("photo", pair.Value.photos[i]));
                }
                xml.Add(new XElement("pigeon", 
                    new XElement("id", pair.Value.id), 
                    new XElement("archived", pair.Value.archived), 
                    new XElement("visible", pair.Value.visible), 
                    new XElement("nationality", pair.Value.nationality), 
                    new XElement("ringSize", pair.Value.ringSize), 
                    new XElement("year", pair.Value.year), 
                    new XElement("number", pair.Value.number),
                    new XElement("sex", pair.Value.sex),
                    new XElement("color", pair.Value.color),
                    new XElement("race", pair.Value.race),
                    new XElement("smallNote", pair.Value.smallNote),
                    new XElement("bigNote", pair.Value.bigNote),
                    new XElement("note", pair.Value.note),
                    photosElement));
            }
            CheckPath(pigeonsFile);
            xml.Save(pigeonsFile);
        }

        /// <summary>
        /// The "unknown" race is written like any other, so the next load finds it and LoadRaces
        /// does not add it again.
        /// </summary>
        public void SaveRaces()
        {
            XElement xml = new XElement("races",
                                    new XAttribute("version", "1.0")
                                    );
            foreach (KeyValuePair<string, Race> pair in races)
            {
                xml.Add(new XElement("race", 
                    new XElement("name", pair.Value.name),
                    new XElement("id", pair.Value.id)));
            }
            CheckPath(racesFile);
            xml.Save(racesFile);
        }

        /// <summary>
        /// Writes each exhibition followed by a pigeons wrapper; every entry carries its card and
        /// the card's rates.
        /// </summary>
        public void SaveExhibitions()
        {
            XElement xml = new XElement("exhibitions",
                                    new XAttribute("version", "1.0")
                                    );
            foreach (KeyValuePair<string, Exhibition> pair in exhibitions)
            {
                XElement exhibition = new XElement("exhibition",
                    new XElement("id", pair.Value.id),
                    new XElement("archived", pair.Value.archived),
                    new XElement("location", pair.Value.location),
                    new XElement("day", pair.Value.day),
                    new XElement("month", pair.Value.month),
                    new XElement("year", pair.Value.year),
                    new XElement("pigeonsCount", pair.Value.pigeonsCount),
                    new XElement("race", pair.Value.race),
                    new XElement("collectionPosition", pair.Value.collectionPosition),
                    new XElement("collectionPoints", pair.Value.collectionPoints));
                
                XElement pigeons = new XElement("pigeons");

                foreach (PigeonExhibitionInfo pInfo in pair.Value.pigeons)
                {
                    // Every entry must have a card here; a null card throws
                    // NullReferenceException.
                    XElement card = new XElement("card",
                        new XElement("birdCage", pInfo.card.birdCage),
                        new XElement("exhibitor", pInfo.card.exhibitor),
                        new XElement("generalRate", pInfo.card.generalRate),
                        new XElement("id", pInfo.card.id),
                        new XElement("negativePts", pInfo.card.negativePts),
                        new XElement("archived", pInfo.card.archived),
                        new XElement("note", pInfo.card.note),
                        new XElement("race", pInfo.card.race),
                        new XElement("ringNumber", pInfo.card.ringNumber));
                    XElement rates = new XElement("rates");
                    // Positions are written as 0, 1, 2 and so on in the enumeration order of
                    // card.rates, and LoadExhibitions uses them as indexes. A card with rates A,
                    // B, C therefore reloads with A at 0 and C at 2.
                    int pos = 0;
                    foreach (string r in pInfo.card.rates)
                    {
                        rates.Add(new XElement("rate", 
                                new XAttribute("pos", pos),
                                r));
                        pos++;
                    }
                    card.Add(rates);

                    pigeons.Add(new XElement("pigeon",
                        new XElement("id", pInfo.id),
                        new XElement("inCollection", pInfo.inCollection.ToString()),
                        new XElement("points", pInfo.points),
                        new XElement("position", pInfo.position),
                        card));
                }
                exhibition.Add(pigeons);
                xml.Add(exhibition);
            }
            CheckPath(exhibitionsFile);
            xml.Save(exhibitionsFile);
        }

        /// <summary>
        /// The date parts are written through ToString. The element order differs from LoadPairs,
        /// which reads by name, so the order does not matter.
        /// </summary>
        public void SavePairs()
        {
            XElement xml = new XElement("pairs",
                                    new XAttribute("version", "1.0")
                                    );
            foreach (KeyValuePair<string, Pair> pair in pairs)
            {
                XElement newPair = new XElement("pair",
                    new XElement("id", pair.Value.id),
                    new XElement("archived", pair.Value.archived),
                    new XElement("visible", pair.Value.visible),
                    new XElement("male", pair.Value.male),
                    new XElement("female", pair.Value.female),
                    new XElement("pairNumber", pair.Value.pairNumber),
                    new XElement("year", pair.Value.year),
                    new XElement("note", pair.Value.note),
                    new XElement("monitor", pair.Value.monitorEggs),
                    new XElement("syear", pair.Value.syear.ToString()),
                    new XElement("smonth", pair.Value.smonth.ToString()),
                    new XElement("sday", pair.Value.sday.ToString()),
                    new XElement("emonth", pair.Value.emonth.ToString()),
                    new XElement("eday", pair.Value.eday.ToString()),
                    new XElement("eyear", pair.Value.eyear.ToString()));

                XElement pigeons = new XElement("pigeons");

                foreach (string pInfo in pair.Value.pigeons)
                {
                    pigeons.Add(new XElement("pigeon", pInfo));
                }
                newPair.Add(pigeons);
                xml.Add(newPair);
            }
            CheckPath(pairsFile);
            xml.Save(pairsFile);
        }

        public void SaveBreeders()
        {
            XElement xml = new XElement("breeders",
                                    new XAttribute("version", "1.0")
                                    );
            foreach (KeyValuePair<string, Breeder> breeder in breeders)
            {
                xml.Add(new XElement("breeder",
                    new XElement("id", breeder.Value.id),
                    new XElement("archived", breeder.Value.archived),
                    new XElement("name", breeder.Value.name),
                    new XElement("surname", breeder.Value.surName),
                    new XElement("phone", breeder.Value.phone),
                    new XElement("note", breeder.Value.note),
                    new XElement("email", breeder.Value.email)));
            }
            CheckPath(breedersFile);
            xml.Save(breedersFile);
        }

        /// <summary>
        /// Overwrites the file named after the key plus ".ttn" with the text stored under that key.
        /// The key must already be in timeTable, or the indexer throws KeyNotFoundException;
        /// EditNote avoids this by storing the note first.
        /// </summary>
        public void SaveNote(string date)
        {
            CheckPath(timeTablePath);
            StreamWriter sr = new StreamWriter(timeTablePath + date + ".ttn", false);
            sr.Write(timeTable[date]);
            sr.Close();
        }

        /// <summary>
        /// Root "achieves" with one "achievement" child per record, the element name LoadAchieve
        /// looks for.
        /// </summary>
        public void SaveAchieves()
        {
            XElement xml = new XElement("achieves",
                                    new XAttribute("version", "1.0")
                                    );
            foreach (KeyValuePair<string, Achievement> ach in achieves)
            {
                xml.Add(new XElement("achievement",
                        new XElement("id", ach.Value.id),
                        new XElement("archived", ach.Value.archived),
                        new XElement("day", ach.Value.day),
                        new XElement("month", ach.Value.month),
                        new XElement("year", ach.Value.year),
                        new XElement("note", ach.Value.note)));
            }
            CheckPath(achievesFile);
            xml.Save(achievesFile);
        }

        /// <summary>
        /// XElement writes a decimal with invariant formatting, using a dot as separator.
        /// LoadCostRevenues reads it back through the DotsToCommas and pl-PL parse in SetIfNotNull.
        /// </summary>
        public void SaveCostRevenues()
        {
            XElement xml = new XElement("costRevenues", new XAttribute("version", "1.0"));
            foreach (KeyValuePair<string, CostRevenue> cr in costRevenues)
            {
                xml.Add(new XElement("costRevenue",
                        new XElement("id", cr.Value.id),
                        new XElement("catid", cr.Value.catid),
                        new XElement("value", cr.Value.value),
                        new XElement("year", cr.Value.year)));
            }
            CheckPath(costRevenuesFile);
            xml.Save(costRevenuesFile);
        }

        /// <summary>
        /// Writes flights in dictionary order, with each pigeon's flightTime and flightMins inside
        /// a pigeons wrapper.
        /// </summary>
        public void SaveFlights()
        {
            XElement xml = new XElement("flights", new XAttribute("version", "1.0"));

            foreach (KeyValuePair<string, Flight> pair in flights)
            {
                XElement fl = new XElement("flight",
                    new XElement("id", pair.Value.id),
                    new XElement("archived", pair.Value.archived),
                    new XElement("day", pair.Value.day),
                    new XElement("month", pair.Value.month),
                    new XElement("year", pair.Value.year),
                    new XElement("pigeonsCount", pair.Value.pigeonsCount),
                    new XElement("race", pair.Value.race),
                    new XElement("time", pair.Value.time));

                XElement pigeons = new XElement("pigeons");

                foreach (PigeonFlightInfo pInfo in pair.Value.pigeons)
                {
                    pigeons.Add(new XElement("pigeon",
                        new XElement("id", pInfo.id),
                        new XElement("flightTime", pInfo.flightTime),
                        new XElement("flightMins", pInfo.flightMins)));
                }
                fl.Add(pigeons);
                xml.Add(fl);
            }
            CheckPath(flightsFile);
            xml.Save(flightsFile);
        }

        /// <summary>
        /// Linear search of the values using Pigeon's equality, which is reference equality unless
        /// Pigeon overrides Equals.
        /// </summary>
        public bool PigeonExists(Pigeon pigeon)
        {
            return pigeons.ContainsValue(pigeon);
        }

        /// <summary>
        /// Scans every pigeon and compares ringNumber exactly, case included; an empty collection
        /// gives false.
        /// </summary>
        public bool PigeonExists(string ring)
        {
            foreach (KeyValuePair<string, Pigeon> pair in pigeons)
                if (pair.Value.ringNumber == ring)
                    return true;
            return false;
        }

        public bool ExhibitionExists(Exhibition exhibition)
        {
            return exhibitions.ContainsValue(exhibition);
        }

        /// <summary>
        /// Matches the race name, not the id, ignoring case; ToLower uses the current culture.
        /// </summary>
        public bool RaceExists(string race)
        {
            foreach (KeyValuePair<string, Race> pair in races)
                if (pair.Value.name.ToLower() == race.ToLower())
                    return true;
            return false;
        }

        /// <summary>
        /// Same test that CheckYear uses; its cost grows linearly with the number of years.
        /// </summary>
        public bool YearExists(int year)
        {
            return years.IndexOf(year) != -1;
        }

        /// <summary>
        /// The match is ordered: a pair stored with male X and female Y is not found by
        /// PairExists(Y, X).
        /// </summary>
        public bool PairExists(string male, string female)
        {
            foreach (KeyValuePair<string, Pair> pair in pairs)
                if (pair.Value.male == male && pair.Value.female == female)
                    return true;
            return false;
        }

        /// <summary>
        /// With three or more pigeons already stored, shows the frmDemo dialog modally and returns
        /// without adding anything. Otherwise adds by id, throwing on a repeated id, and saves when
        /// autoSaveAndSort is set.
        /// </summary>
        public void AddPigeon(Pigeon pigeon)
        {
            if (pigeons.Count >= 3)
            {
                new frmDemo().ShowDialog();
                return;
            }
            pigeons.Add(pigeon.id, pigeon);
            if(autoSaveAndSort) SavePigeons();
        }

        /// <summary>
        /// The count includes the "unknown" race that LoadRaces always adds, so after a load only
        /// one more race can be added before frmDemo appears.
        /// </summary>
        public void AddRace(Race race)
        {
            if (races.Count >= 2)
            {
                new frmDemo().ShowDialog();
                return;
            }
            races.Add(race.id, race);
            if (autoSaveAndSort) SaveRaces();
        }

        /// <summary>
        /// An exhibition is added only while the collection is empty; a second one brings up
        /// frmDemo instead.
        /// </summary>
        public void AddExhibition(Exhibition ex)
        {
            if (exhibitions.Count >= 1)
            {
                new frmDemo().ShowDialog();
                return;
            }
            exhibitions.Add(ex.id, ex);
            if (autoSaveAndSort) SaveExhibitions();
        }

        /// <summary>
        /// Adds without a duplicate check, so callers that may repeat a year should go through
        /// CheckYear. The list is sorted ascending before saving.
        /// </summary>
        public void AddYear(int year)
        {
            years.Add(year);
            Sorting.SortIntList(ref years, SortType.Ascending);
            if (autoSaveAndSort) SaveYears();
        }

        /// <summary>
        /// A pair is added only while the collection is empty; otherwise frmDemo is shown.
        /// </summary>
        public void AddPair(Pair p)
        {
            if (pairs.Count >= 1)
            {
                new frmDemo().ShowDialog();
                return;
            }
            pairs.Add(p.id, p);
            if (autoSaveAndSort) SavePairs();
        }

        /// <summary>
        /// No count limit applies here, unlike pigeons, races, exhibitions, pairs and flights.
        /// </summary>
        public void AddBreeder(Breeder b)
        {
            breeders.Add(b.id, b);
            if (autoSaveAndSort) SaveBreeders();
        }

        /// <summary>
        /// Copies a picture into the photos folder under the given name, keeping the source
        /// extension, and returns the stored relative path. Either argument blank gives "". If the
        /// source already is that stored path, nothing is copied: photo "data/db/photos/p1.jpg"
        /// with name "p1" gives dest curDir + "data/db/photos/p1.jpg", which equals curDir + photo.
        /// An existing file at dest is overwritten.
        /// </summary>
        public string AddPhoto(string photo, string name)
        {
            string ext = Path.GetExtension(photo);
            string dest = curDir + photosPath + name + ext;
            if (photo.Trim() == "" || name.Trim() == "") return "";

            CheckPath(curDir + photosPath);
            if (dest != curDir + photo)
            {
                CheckPath(photosPath);
                File.Copy(photo, dest, true);
            }

            return photosPath + name + ext;
        }

        /// <summary>
        /// Inserts or replaces the note, then writes only that one note file.
        /// </summary>
        public void EditNote(string date, string note)
        {
            if (!timeTable.ContainsKey(date))
                timeTable.Add(date, note);
            else
                timeTable[date] = note;
            if (autoSaveAndSort) SaveNote(date);
        }

        /// <summary>
        /// Adds by id and rewrites achieves.xml when autoSaveAndSort is set; no count limit
        /// applies.
        /// </summary>
        public void AddAchievement(Achievement ach)
        {
            achieves.Add(ach.id, ach);
            if (autoSaveAndSort) SaveAchieves();
        }

        /// <summary>
        /// Adds by id and rewrites costRevenues.xml when autoSaveAndSort is set; no count limit
        /// applies.
        /// </summary>
        public void AddCostRevenue(CostRevenue cr)
        {
            costRevenues.Add(cr.id, cr);
            if (autoSaveAndSort) SaveCostRevenues();
        }

        /// <summary>
        /// A flight is added only while the collection is empty; otherwise frmDemo is shown.
        /// </summary>
        public void AddFlight(Flight f)
        {
                if (flights.Count >= 1)
            {
                new frmDemo().ShowDialog();
                return;
            }
            flights.Add(f.id, f);
            if (autoSaveAndSort) SaveFlights();
        }

        /// <summary>
        /// Removes the race and points every pigeon, exhibition, exhibition card and flight that
        /// used its id at "unknown". It then saves those four files, so none of them keeps a race
        /// id that no longer exists.
        /// </summary>
        public void DeleteRace(Race race)
        {
            races.Remove(race.id);
            foreach (var p in pigeons)
            {
                if (p.Value.race == race.id)
                    p.Value.race = "unknown";
            }
            foreach (var ex in exhibitions)
            {
                if (ex.Value.race == race.id)
                    ex.Value.race = "unknown";
                foreach (PigeonExhibitionInfo pei in ex.Value.pigeons)
                    if (pei.card != null && pei.card.race == race.id)
                        pei.card.race = "unknown";
            }
            foreach (var f in flights)
            {
                if (f.Value.race == race.id)
                    f.Value.race = "unknown";
            }
            if (autoSaveAndSort)
            {
                SavePigeons();
                SaveExhibitions();
                SaveFlights();
                SaveRaces();
            }
        }

        /// <summary>
        /// Removing an id that is not present does nothing, but the file is still rewritten.
        /// </summary>
        public void DeleteExhibition(Exhibition ex)
        {
            exhibitions.Remove(ex.id);
            if (autoSaveAndSort) SaveExhibitions();
        }

        /// <summary>
        /// Removes the pigeon's entries from exhibitions and pairs, deletes its photo files,
        /// removes the pigeon itself, then saves the pigeons, exhibitions and pairs files.
        /// </summary>
        public void DeletePigeon(Pigeon p)
        {
            foreach (KeyValuePair<string, Exhibition> ptemp in exhibitions)
            {
                // Indexes of matching entries are collected first, because a list cannot be
                // changed while foreach walks it.
                List<int> idxs = new List<int>();
                int i = 0;
                foreach (PigeonExhibitionInfo pInfo in ptemp.Value.pigeons)
                {
                    if (pInfo.id == p.id)
                        idxs.Add(i);
                    i++;
                }
                // Removed from the end, so the earlier indexes stay valid.
                idxs.Reverse();
                foreach (int idx in idxs)
                    ptemp.Value.pigeons.RemoveAt(idx);
            }
            foreach (KeyValuePair<string, Pair> ptemp in pairs)
            {
                // An emptied male or female slot is kept as an empty string; the pair itself
                // stays.
                if (ptemp.Value.male == p.id) ptemp.Value.male = "";
                if (ptemp.Value.female == p.id) ptemp.Value.female = "";
                ptemp.Value.pigeons.Remove(p.id);
            }
            // Each photo path is joined with curDir. A file that cannot be deleted is skipped, so
            // the pigeon is still removed.
            foreach(string tmpPath in p.photos)
            {
                try
                {
                    File.Delete(Inst.curDir + tmpPath);
                }
                catch (Exception){};
            }

            pigeons.Remove(p.id);

            if (autoSaveAndSort)
            {
                SavePigeons();
                SaveExhibitions();
                SavePairs();
            }
        }

        /// <summary>
        /// List.Remove drops only the first matching year; records carrying that year are left
        /// unchanged.
        /// </summary>
        public void DeleteYear(int year)
        {
            years.Remove(year);
            if (autoSaveAndSort) SaveYears();
        }

        /// <summary>
        /// Removes only the pair record; the pigeons it refers to stay.
        /// </summary>
        public void DeletePair(Pair p)
        {
            pairs.Remove(p.id);
            if (autoSaveAndSort) SavePairs();
        }

        public void DeleteBreeder(Breeder b)
        {
            breeders.Remove(b.id);
            if (autoSaveAndSort) SaveBreeders();
        }

        public void DeleteAchievement(Achievement ach)
        {
            achieves.Remove(ach.id);
            if (autoSaveAndSort) SaveAchieves();
        }

        public void DeleteCostRevenue(CostRevenue cr)
        {
            costRevenues.Remove(cr.id);
            if (autoSaveAndSort) SaveCostRevenues();
        }

        public void DeleteFlight(Flight f)
        {
            flights.Remove(f.id);
            if (autoSaveAndSort) SaveFlights();
        }

        /// <summary>
        /// Adds the year only when it is absent. Through AddYear, this also sorts the list and
        /// saves it when autoSaveAndSort is set.
        /// </summary>
        public void CheckYear(int year)
        {
            if (years.IndexOf(year) == -1)
                AddYear(year);
        }

        /// <summary>
        /// Sets the flag first. A pigeon whose visible is false is then deleted outright through
        /// DeletePigeon, which does its own saving; a visible one only has the pigeons file saved.
        /// </summary>
        public void ArchivePigeon(Pigeon p, bool value)
        {
            p.archived = value;
            if (!p.visible)
                DeletePigeon(p);
            else
                if (autoSaveAndSort) SavePigeons();
        }

        public void ArchiveBreeder(Breeder b, bool value)
        {
            b.archived = value;
            if (autoSaveAndSort) SaveBreeders();
        }

        /// <summary>
        /// When archiving, makes sure the pair's year is listed and writes the years file even if
        /// autoSaveAndSort is false. An invisible pair is then removed through DeletePair.
        /// </summary>
        public void ArchivePair(Pair p, bool value)
        {
            p.archived = value;
            if (value)
            {
                CheckYear(p.year);
                SaveYears();
            }
            if (!p.visible)
                DeletePair(p);
            else
                if (autoSaveAndSort) SavePairs();
        }

        /// <summary>
        /// Marks every exhibition and pair of the given year as archived, then drops the year from
        /// the list.
        /// </summary>
        public void ArchiveYear(int year)
        {
            // The flag is turned off around the marking loops and restored to its earlier value
            // before the save decision below.
            bool savedAutoSave = autoSaveAndSort;
            autoSaveAndSort = false;
            foreach (var ex in exhibitions)
            {
                if (ex.Value.year == year)
                    ex.Value.archived = true;
            }
            foreach (var p in pairs)
            {
                if (p.Value.year == year)
                    p.Value.archived = true;
            }
            autoSaveAndSort = savedAutoSave;

            // The year is removed after the marking, and the three files are written together at
            // the end.
            years.Remove(year);
            if (autoSaveAndSort)
            {
                SaveExhibitions();
                SavePairs();
                SaveYears();
            }
        }

        /// <summary>
        /// Makes sure the exhibition's year is listed, whichever way the flag is set. An exhibition
        /// whose year was removed therefore brings that year back.
        /// </summary>
        public void ArchiveExhibition(Exhibition ex, bool value)
        {
            ex.archived = value;
            CheckYear(ex.year);
            if (autoSaveAndSort)
            {
                SaveYears();
                SaveExhibitions();
            }
        }

        /// <summary>
        /// Same steps as ArchiveExhibition, applied to an achievement and its year.
        /// </summary>
        public void ArchiveAchievement(Achievement ach, bool value)
        {
            ach.archived = value;
            CheckYear(ach.year);
            if (autoSaveAndSort)
            {
                SaveAchieves();
                SaveYears();
            }
        }

        /// <summary>
        /// Same steps as ArchiveExhibition, applied to a flight and its year.
        /// </summary>
        public void ArchiveFlight(Flight f, bool value)
        {
            f.archived = value;
            CheckYear(f.year);
            if (autoSaveAndSort)
            {
                SaveFlights();
                SaveYears();
            }
        }

        /// <summary>
        /// Copies every file under data/db, subfolders included, into destFolder with the same
        /// relative layout, overwriting existing copies. It also writes data/backup.txt there,
        /// holding a header line and each copied source path.
        /// </summary>
        public void CreateBackup(string destFolder)
        {
            CheckPath(curDir + "data/db/");
            string[] files = Directory.GetFiles(curDir + "data/db/", "*.*", SearchOption.AllDirectories);


            // A separator is appended when missing, so the plain concatenation below yields paths
            // inside the folder; destFolder must not be empty.
            if (destFolder[destFolder.Length - 1] != '\\' && destFolder[destFolder.Length - 1] != '/')
                destFolder += '/';

            CheckPath(destFolder + "data/");
            using (StreamWriter sw = new StreamWriter(destFolder + "data/backup.txt"))
            {
                sw.WriteLine("Backup from " + DateTime.Now.ToShortDateString());

                foreach (string file in files)
                {
                    // GetFiles returns paths that start with the searched folder text, so cutting
                    // off curDir's length leaves the relative part. With curDir "C:\app\" and file
                    // "C:\app\data/db/pigeons.xml", s is "data/db/pigeons.xml" and the copy goes
                    // to destFolder + "data/db/pigeons.xml".
                    string s = file.Substring(curDir.Length);
                    // The trailing slash makes CheckPath create the folder itself rather than only
                    // its parent.
                    CheckPath(destFolder + Path.GetDirectoryName(s) + "/");
                    File.Copy(curDir + s, destFolder + s, true);
                    sw.WriteLine(curDir + s);
                }
            }
        }

    }

}
