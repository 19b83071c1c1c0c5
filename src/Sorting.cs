/*
 * Sorts list-view rows, int lists and pigeons. A list-view sort snapshots each row's texts and tag
 * into lvItem objects, sorts the snapshots, clears the view and rebuilds it with the first column
 * renumbered from 1. Each comparer is multiplied by the SortType value: Descending (1) keeps the
 * comparer's own order, Ascending (-1) reverses it, and Inactive returns before anything is
 * touched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Globalization;

namespace Obmero
{
    /// <summary>
    /// The numeric values are used directly as multipliers on comparer results.
    /// </summary>
    enum SortType
    {
        Inactive = 0,
        Descending = 1,
        Ascending = -1
    }

    static class Sorting
    {
        /// <summary>
        /// Holds a detached copy of a row's sub-item texts and tag, so rows can be sorted and then
        /// rebuilt after the view is cleared.
        /// </summary>
        public class lvItem
        {
            public List<string> subItems;
            public object tag;

            public lvItem()
            {
                subItems = new List<string>();
                tag = null;
            }

            public lvItem(ListViewItem item)
            {
                this.tag = item.Tag;
                this.subItems = new List<string>();
                for (int i = 0; i < item.SubItems.Count; ++i)
                {
                    this.subItems.Add(item.SubItems[i].Text);
                }
            }

            /// <summary>
            /// Swaps as many columns as list[i] has, so list[j] must have at least that many
            /// sub-items.
            /// </summary>
            public static void Swap(List<lvItem> list, int i, int j)
            {
                for (int col = 0; col < list[i].subItems.Count; ++col)
                {
                    string tmp = list[i].subItems[col];
                    list[i].subItems[col] = list[j].subItems[col];
                    list[j].subItems[col] = tmp;
                }
                object o = list[i].tag;
                list[i].tag = list[j].tag;
                list[j].tag = o;
            }
        }

        /// <summary>
        /// Starts as Inactive (0), so callers that sort with DefaultSort leave their data unsorted
        /// until it is set.
        /// </summary>
        private static SortType defaultSort;

        public static SortType DefaultSort
        {
            get
            {
                return defaultSort;
            }
            set
            {
                defaultSort = value;
            }
        }

        static Sorting()
        {
        }

        /// <summary>
        /// Swaps the text of every column plus the tag; both rows need a sub-item for each column.
        /// </summary>
        public static void SwapListViewItems(ref ListView list, int i, int j)
        {
            for (int col = 0; col < list.Columns.Count; ++col)
            {
                string tmp = list.Items[i].SubItems[col].Text;
                list.Items[i].SubItems[col].Text = list.Items[j].SubItems[col].Text;
                list.Items[j].SubItems[col].Text = tmp;
            }
            object o = list.Items[i].Tag;
            list.Items[i].Tag = list.Items[j].Tag;
            list.Items[j].Tag = o;
        }

        /// <summary>
        /// The loop starts at 1 because the first column is replaced by a running number (1, 2, 3…)
        /// rather than copied from the snapshot.
        /// </summary>
        private static void FillListView(ref ListView lv, List<lvItem> items)
        {
            int lp = 1;
            foreach(var item in items)
            {
                ListViewItem tmp = new ListViewItem();
                tmp.Text = (lp++).ToString();
                for(int i = 1; i < item.subItems.Count; ++i)
                {
                    tmp.SubItems.Add(item.subItems[i]);
                }
                tmp.Tag = item.tag;
                lv.Items.Add(tmp);
            }
        }

        /// <summary>
        /// Throws for a column outside the view. CompareOrdinal compares character codes, so on the
        /// number column "10" sorts before "2", and uppercase letters sort before lowercase.
        /// </summary>
        public static void SortListViewByAlphabet(ref ListView list, int colNumber, SortType sortType)
        {
            if (colNumber < 0 || colNumber >= list.Columns.Count)
                throw new IndexOutOfRangeException();

            if (sortType == SortType.Inactive)
                return;

            list.BeginUpdate();

            List<lvItem> items = new List<lvItem>();
            foreach (ListViewItem item in list.Items)
            {
                items.Add(new lvItem(item));
            }
            items.Sort(delegate(lvItem first, lvItem second)
            {
                return string.CompareOrdinal(first.subItems[colNumber], second.subItems[colNumber]) * (int)sortType;
            });
            list.Items.Clear();
            FillListView(ref list, items);

            list.EndUpdate();
        }
        
        /// <summary>
        /// Orders by nationality with "PL" first and the rest compared ordinally, then by larger
        /// ring size first, then by earlier year, then by ordinal number.
        /// </summary>
        private static int ComparePigeons(Pigeon first, Pigeon second)
        {
             if (first.nationality != second.nationality)
            {
                if (first.nationality == "PL")
                    return -1;
                if (second.nationality == "PL")
                    return 1;
                if (string.CompareOrdinal(first.nationality, second.nationality) > 0)
                    return 1;
                return -1;
            }
            
            double firstSize = Convert.ToDouble(first.ringSize.Replace('.', ','), CultureInfo.GetCultureInfo("pl-PL"));
            double secondSize = Convert.ToDouble(second.ringSize.Replace('.', ','), CultureInfo.GetCultureInfo("pl-PL"));
            if (firstSize > secondSize)
                return -1;
            if (firstSize < secondSize)
                return 1;
            
            if (first.year < second.year)
                return -1;
            if (first.year > second.year)
                return 1;
            
            int ordinal = string.CompareOrdinal(first.number, second.number);
            
            if (ordinal > 0)
                return 1;
            if (ordinal < 0)
                return -1;

            return 0;
        }

        /// <summary>
        /// Rewrites the first column as 1..n in current row order.
        /// </summary>
        public static void CheckOrdinal(ref ListView list)
        {
            for (int i = 0; i < list.Items.Count; ++i)
            {
                list.Items[i].Text = (i + 1).ToString();
            }
        }

        public static int CompareInts(int first, int second)
        {
            if (first < second)
                return -1;
            if (first > second)
                return 1;
            return 0;
        }

        /// <summary>
        /// Because CompareInts is ascending, Descending leaves the list smallest-first: {3,1,2}
        /// becomes {1,2,3}.
        /// </summary>
        public static void SortIntList(ref List<int> list, SortType st)
        {
            if (st == SortType.Inactive)
                return;

            list.Sort(delegate(int first, int second)
            {
                return CompareInts(first, second) * (int)st;
            });
        }

        public static void SortPigeonListByRingNumber(List<Pigeon> list, SortType sortType)
        {
            if (sortType == SortType.Inactive)
                return;
            
            list.Sort(delegate(Pigeon first, Pigeon second)
            {
                return ComparePigeons(first, second) * (int)sortType;
            });
        }

        /// <summary>
        /// A dictionary cannot be sorted directly, so its pairs are copied to a list and sorted
        /// there.
        /// </summary>
        public static void SortPigeons(Dictionary<string, Pigeon> dict, SortType sortType)
        {
            if (sortType == SortType.Inactive)
                return;

            List<KeyValuePair<string, Pigeon>> pigeons = dict.ToList();
            pigeons.Sort(
                delegate(KeyValuePair<string, Pigeon> firstPair,
                KeyValuePair<string, Pigeon> nextPair)
                {
                    return ComparePigeons(firstPair.Value, nextPair.Value) * (int)sortType;
                }
            );

            // Clearing and re-adding in sorted order is what makes later enumeration of this same
            // dictionary instance follow the new order.
            dict.Clear();
            foreach (KeyValuePair<string, Pigeon> pair in pigeons)
            {
                dict.Add(pair.Key, pair.Value);
            }
        }
    }
}
