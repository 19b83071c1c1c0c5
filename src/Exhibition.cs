/*
 * Describes one exhibition: where and when it was held, its race and the collection result, plus
 * an entry per shown pigeon. A new exhibition gets a fresh id and an empty entry list, so pigeons
 * is never null for one built here.
 */
using System.Collections.Generic;

namespace Obmero
{
    //==========================================================================================
    // WYSTAWY
    //==========================================================================================
    public class Exhibition
    {
        public string id;
        public bool archived;
        public string location;
        public int day;
        public int month;
        public int year;
        public int pigeonsCount;
        public string race;
        public int collectionPosition;
        public double collectionPoints;
        public List<PigeonExhibitionInfo> pigeons;

        /// <summary>
        /// Pads day and month to two digits but not the year, so day 5, month 3, year 2014 gives
        /// "05-03-2014", the same form the tests use for notes and achievements.
        /// </summary>
        public string date
        {
            get
            {
                string d = day < 10 ? "0" + day.ToString() : day.ToString();
                string m = month < 10 ? "0" + month.ToString() : month.ToString();
                return d + "-" + m + "-" + year.ToString();
            }
        }

        public Exhibition()
        {
            id = dbHelper.GetID();
            pigeons = new List<PigeonExhibitionInfo>();
        }

        public override string ToString()
        {
            return date;
        }
    }
}
