/*
 * Holds one achievement record: an identifier from dbHelper.GetID, an archived flag, a
 * day-month-year date and a note. The date property pads a day or month below 10 with a zero, so
 * day 5, month 3 gives "05-03-" followed by the year.
 */
using System.Windows.Forms;

namespace Obmero
{
    #region Achievement

    public class Achievement
    {
        public string id;
        public bool archived;
        public int day;
        public int month;
        public int year;
        public string note;

        public string date
        {
            get
            {
                string d, m;
                if (day < 10)
                    d = '0' + day.ToString();
                else
                    d = day.ToString();
                if (month < 10)
                    m = '0' + month.ToString();
                else
                    m = month.ToString();
                return d + '-' + m + '-' + year.ToString();
            }
        }

        /// <summary>
        /// A new record starts unarchived with day, month and year all zero, so date reads
        /// "00-00-0" until they are set.
        /// </summary>
        public Achievement()
        {
            archived = false;
            id = dbHelper.GetID();
            day = 0;
            month = 0;
            year = 0;
        }
    }

    #endregion
}
