using System.Collections.Generic;

namespace Obmero
{
    public class Pair
    {
        public string id;
        public bool archived;
        public bool visible;
        public string male;
        public string female;
        public string pairNumber;
        public int year;
        public string note;
        public bool monitorEggs;
        // Laying date (s) and expected hatching date (e) of the monitored eggs.
        public int syear;
        public int smonth;
        public int sday;
        public int eyear;
        public int emonth;
        public int eday;
        /// <summary>
        /// Ids of the offspring.
        /// </summary>
        public List<string> pigeons;

        public Pair()
        {
            id = dbHelper.GetID();
            visible = true;
            pigeons = new List<string>();
        }
    }
}
