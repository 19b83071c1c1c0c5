/*
 * Describes one flight: its id, archive flag, time and race, the date kept as separate day, month
 * and year fields, and the pigeons that took part. Pigeons are found by id with a linear scan of
 * the list.
 */
using System.Collections.Generic;

namespace Obmero
{
    //==========================================================================================
    // LOTY
    //==========================================================================================
    public class Flight
    {
        public string id;
        /// <summary>
        /// Day and month are zero-padded to two digits and the year is appended as-is, so day 5,
        /// month 3 gives "05-03-" followed by the year.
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
        public int pigeonsCount;
        public bool archived;
        public string time;
        public string race;
        public int day;
        public int month;
        public int year;
        public List<PigeonFlightInfo> pigeons;
        public Flight()
        {
            // The id comes from dbHelper.GetID() when the object is built. Day, month, year and
            // time stay at their defaults until the caller sets them.
            id = dbHelper.GetID();
            archived = false;
            race = "unknown";
            pigeons = new List<PigeonFlightInfo>();
        }
        public override string ToString()
        {
            return date;
        }
        public bool PigeonExists(string pid)
        {
            foreach (var v in pigeons)
                if (v.id == pid) return true;
            return false;
        }

        /// <summary>
        /// Returns the first entry whose id matches, or null if no pigeon in the list has that id.
        /// </summary>
        public PigeonFlightInfo GetPFIOfPigeonID(string pid)
        {
            foreach (var v in pigeons)
                if (v.id == pid) return v;
            return null;
        }
    }
}
