/*
 * Holds a judging card for one bird. Its point cells are kept as text, so values such as "0,5"
 * stay as typed.
 */
using System.Collections.Generic;

namespace Obmero
{
    public class RatingCard
    {
        public string id;
        public bool archived;
        public string birdCage;
        public string exhibitor;
        public string note;
        public string race;
        public string ringNumber;
        public double generalRate;
        public double negativePts;
        /// <summary>
        /// Ten rows of three point cells; row i holds rates[3i..3i+2].
        /// </summary>
        public List<string> rates;

        public RatingCard()
        {
            id = dbHelper.GetID();
            rates = new List<string>();
            // Thirty empty cells are created up front, so any index from 0 to 29 can be set
            // without growing the list.
            for (int i = 0; i < 30; i++)
                rates.Add("");
        }
    }
}
