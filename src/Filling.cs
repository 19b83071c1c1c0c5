/*
 * Refills WinForms combo boxes and a checked list box from the shared db.Inst collections or from
 * lists passed in, applying per-call filters. Every public method wraps its adds between BeginFill
 * and EndFill. BeginFill remembers the current selection in one static field, suspends redrawing
 * and clears the items. EndFill reselects that item if it was added again, and otherwise falls
 * back to the first item or to none. Because the remembered selection is a single shared field,
 * one fill must finish before the next begins. Items already present are skipped, so each entry
 * appears once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Linq;

namespace Obmero
{
    public static class Filling
    {
        /// <summary>
        /// Shared by both BeginFill/EndFill pairs and overwritten by every BeginFill call.
        /// </summary>
        private static object selected;

        /// <summary>
        /// When true, each pigeon fill that reads db.Inst.pigeons first reorders that shared
        /// dictionary itself, not just the box.
        /// </summary>
        public static bool sortPigeons = false;

        /// <summary>
        /// Must be paired with EndFill, which restores the selection captured here and resumes
        /// redrawing.
        /// </summary>
        private static void BeginFill(ComboBox cb)
        {
            selected = cb.SelectedItem;
            cb.BeginUpdate();
            cb.Items.Clear();
        }

        /// <summary>
        /// IndexOf finds the remembered item only if an equal object was re-added. An empty box
        /// ends with SelectedIndex -1.
        /// </summary>
        private static void EndFill(ComboBox cb)
        {
            if (selected != null && cb.Items.IndexOf(selected) != -1)
            {
                cb.SelectedItem = selected;
            }
            else if (cb.Items.Count > 0)
                cb.SelectedIndex = 0;
            else
                cb.SelectedIndex = -1;

            cb.EndUpdate();
        }

        private static void BeginFill(CheckedListBox cb)
        {
            selected = cb.SelectedItem;
            cb.BeginUpdate();
            cb.Items.Clear();
        }

        private static void EndFill(CheckedListBox cb)
        {
            if (selected != null && cb.Items.IndexOf(selected) != -1)
                cb.SelectedItem = selected;
            else if (cb.Items.Count > 0)
                cb.SelectedIndex = 0;
            else
                cb.SelectedIndex = -1;

            cb.EndUpdate();
        }

        /// <summary>
        /// Lists every pigeon in the store, dropping archived ones unless addArchived and invisible
        /// ones unless addHidden.
        /// </summary>
        public static void FillWithPigeons(ComboBox cb, bool addArchived, bool addHidden)
        {
            BeginFill(cb);

            if (sortPigeons)
            {
                // Sorts with Sorting.DefaultSort, so nothing is reordered while that is Inactive.
                Sorting.SortPigeons(db.Inst.pigeons, Sorting.DefaultSort);
            }

            foreach (var pair in db.Inst.pigeons)
            {
                if (!addArchived && pair.Value.archived)
                    continue;

                if (!addHidden && !pair.Value.visible)
                    continue;

                // IndexOf is a linear scan, so a fill costs time quadratic in the number of items.
                if (cb.Items.IndexOf(pair.Value) == -1)
                    cb.Items.Add(pair.Value);
            }

            EndFill(cb);
        }

        /// <summary>
        /// Keeps only pigeons whose race object appears in rlist. A pigeon with a null or empty
        /// race id is dropped before the races lookup is attempted.
        /// </summary>
        public static void FillWithPigeons(ComboBox cb, bool addArchived, bool addHidden, List<Race> rlist)
        {
            BeginFill(cb);

            if (sortPigeons)
            {
                Sorting.SortPigeons(db.Inst.pigeons, Sorting.DefaultSort);
            }

            foreach (var pair in db.Inst.pigeons)
            {
                if (string.IsNullOrEmpty(pair.Value.race))
                    continue;

                if (rlist.IndexOf(db.Inst.races[pair.Value.race]) == -1)
                    continue;

                if (!addArchived && pair.Value.archived)
                    continue;

                if (!addHidden && !pair.Value.visible)
                    continue;

                if (cb.Items.IndexOf(pair.Value) == -1)
                    cb.Items.Add(pair.Value);
            }

            EndFill(cb);
        }

        /// <summary>
        /// A null list leaves the box untouched, old items included. The caller's list is sorted in
        /// place with DefaultSort whether or not sortPigeons is set.
        /// </summary>
        public static void FillWithPigeons(ComboBox cb, List<Pigeon> list)
        {
            if (list == null)
                return;

            Sorting.SortPigeonListByRingNumber(list, Sorting.DefaultSort);

            BeginFill(cb);
            foreach (Pigeon pigeon in list)
            {
                if (cb.Items.IndexOf(pigeon) == -1)
                    cb.Items.Add(pigeon);
            }
            EndFill(cb);
        }

        /// <summary>
        /// Keeps only pigeons whose GetSex result equals sex.
        /// </summary>
        public static void FillWithPigeons(ComboBox cb, bool addArchived, bool addHidden, Sex sex)
        {
            BeginFill(cb);

            if (sortPigeons)
            {
                Sorting.SortPigeons(db.Inst.pigeons, Sorting.DefaultSort);
            }

            foreach(var pair in db.Inst.pigeons)
            {
                if (pair.Value.GetSex() != sex)
                    continue;

                if (!addArchived && pair.Value.archived)
                    continue;

                if (!addHidden && !pair.Value.visible)
                    continue;

                if (cb.Items.IndexOf(pair.Value) == -1)
                    cb.Items.Add(pair.Value);
            }

            EndFill(cb);
        }

        /// <summary>
        /// Ring matching is a substring search, so an empty ringPart matches every pigeon. For
        /// example, "12" matches both "PL-0123" and "PL-9912".
        /// </summary>
        public static void FillWithPigeons(ComboBox cb, bool addArchived, bool addHidden, string ringPart)
        {
            BeginFill(cb);

            if (sortPigeons)
            {
                Sorting.SortPigeons(db.Inst.pigeons, Sorting.DefaultSort);
            }

            foreach (var pair in db.Inst.pigeons)
            {
                if (pair.Value.ringNumber.IndexOf(ringPart) == -1)
                    continue;

                if (!addArchived && pair.Value.archived)
                    continue;

                if (!addHidden && !pair.Value.visible)
                    continue;

                if (cb.Items.IndexOf(pair.Value) == -1)
                    cb.Items.Add(pair.Value);
            }

            EndFill(cb);
        }

        /// <summary>
        /// The race test compares the pigeon's race id with race.id, so race must not be null.
        /// </summary>
        public static void FillWithPigeons(ComboBox cb, bool addArchived, bool addHidden, string ringPart, Race race)
        {
            BeginFill(cb);

            if (sortPigeons)
            {
                Sorting.SortPigeons(db.Inst.pigeons, Sorting.DefaultSort);
            }

            foreach (var pair in db.Inst.pigeons)
            {
                if (pair.Value.ringNumber.IndexOf(ringPart) == -1)
                    continue;

                if (!addArchived && pair.Value.archived)
                    continue;

                if (!addHidden && !pair.Value.visible)
                    continue;

                if (pair.Value.race != race.id)
                    continue;

                if (cb.Items.IndexOf(pair.Value) == -1)
                    cb.Items.Add(pair.Value);
            }

            EndFill(cb);
        }

        /// <summary>
        /// Combines the sex filter and the ring-substring filter with the archived and hidden
        /// checks.
        /// </summary>
        public static void FillWithPigeons(ComboBox cb, bool addArchived, bool addHidden, Sex sex, string ringPart)
        {
            BeginFill(cb);
            if (sortPigeons)
            {
                Sorting.SortPigeons(db.Inst.pigeons, Sorting.DefaultSort);
            }

            foreach (var pair in db.Inst.pigeons)
            {
                if (pair.Value.GetSex() != sex)
                    continue;

                if (pair.Value.ringNumber.IndexOf(ringPart) == -1)
                    continue;

                if (!addArchived && pair.Value.archived)
                    continue;

                if (!addHidden && !pair.Value.visible)
                    continue;

                if (cb.Items.IndexOf(pair.Value) == -1)
                    cb.Items.Add(pair.Value);
            }

            EndFill(cb);
        }

        /// <summary>
        /// Applies the race-list, sex and ring filters, in that order, before the archived and
        /// hidden checks.
        /// </summary>
        public static void FillWithPigeons(ComboBox cb, bool addArchived, bool addHidden, Sex sex, string ringPart, List<Race> rlist)
        {
            BeginFill(cb);
            if (sortPigeons)
            {
                Sorting.SortPigeons(db.Inst.pigeons, Sorting.DefaultSort);
            }

            foreach (var pair in db.Inst.pigeons)
            {
                if (string.IsNullOrEmpty(pair.Value.race))
                    continue;

                if (rlist.IndexOf(db.Inst.races[pair.Value.race]) == -1)
                    continue;

                if (pair.Value.GetSex() != sex)
                    continue;

                if (pair.Value.ringNumber.IndexOf(ringPart) == -1)
                    continue;

                if (!addArchived && pair.Value.archived)
                    continue;

                if (!addHidden && !pair.Value.visible)
                    continue;

                if (cb.Items.IndexOf(pair.Value) == -1)
                    cb.Items.Add(pair.Value);
            }

            EndFill(cb);
        }

        /// <summary>
        /// Keeps the list's own order; no sorting is applied.
        /// </summary>
        public static void FillWithExhibitions(ComboBox cb, List<Exhibition> list)
        {
            BeginFill(cb);
            foreach (Exhibition exh in list)
            {
                if (cb.Items.IndexOf(exh) == -1)
                    cb.Items.Add(exh);
            }
            EndFill(cb);
        }

        public static void FillWithFlights(ComboBox cb, List<Flight> list)
        {
            BeginFill(cb);
            foreach (Flight flg in list)
            {
                if (cb.Items.IndexOf(flg) == -1)
                    cb.Items.Add(flg);
            }
            EndFill(cb);
        }

        public static void FillWithRaces(ComboBox cb)
        {
            BeginFill(cb);
            foreach(var pair in db.Inst.races)
            {
                if (cb.Items.IndexOf(pair.Value) == -1)
                    cb.Items.Add(pair.Value);
            }
            EndFill(cb);
        }

        /// <summary>
        /// After EndFill, a non-zero Props.selectedYear is written into the box text. When it is
        /// zero, the first year is selected even if EndFill had restored a different one.
        /// </summary>
        public static void FillWithYears(ComboBox cb)
        {
            BeginFill(cb);
            foreach(int year in db.Inst.years)
            {
                if (cb.Items.IndexOf(year) == -1)
                    cb.Items.Add(year);
            }
            EndFill(cb);

            if (Props.selectedYear != 0)
                cb.Text = Props.selectedYear.ToString();
            else
                if (cb.Items.Count > 0)
                    cb.SelectedIndex = 0;
        }

        /// <summary>
        /// Years below notLessThan are left out; a year equal to it is kept.
        /// </summary>
        public static void FillWithYears(ComboBox cb, int notLessThan)
        {
            BeginFill(cb);
            foreach (int year in db.Inst.years)
            {
                if (cb.Items.IndexOf(year) == -1 && year >= notLessThan)
                    cb.Items.Add(year);
            }
            EndFill(cb);

            if (Props.selectedYear != 0)
                cb.Text = Props.selectedYear.ToString();
            else
                if (cb.Items.Count > 0)
                    cb.SelectedIndex = 0;
        }

        /// <summary>
        /// Null and empty strings are skipped, but whitespace-only strings are added.
        /// </summary>
        public static void FillWithStrings(ComboBox cb, List<string> list)
        {
            BeginFill(cb);
            foreach (string item in list)
            {
                if (item != null && cb.Items.IndexOf(item) == -1 && item != "")
                    cb.Items.Add(item);
            }
            EndFill(cb);
        }

        /// <summary>
        /// itemBefore goes in first without the null or empty check, so a list entry equal to it is
        /// later skipped as a duplicate.
        /// </summary>
        public static void FillWithStrings(ComboBox cb, List<string> list, string itemBefore)
        {
            BeginFill(cb);

            cb.Items.Add(itemBefore);
            foreach (string item in list)
            {
                if (item != null && cb.Items.IndexOf(item) == -1 && item != "")
                    cb.Items.Add(item);
            }
            EndFill(cb);
        }

        /// <summary>
        /// Adds every category as found, with no duplicate check.
        /// </summary>
        public static void FillWithCategories(ComboBox cb)
        {
            BeginFill(cb);
            foreach (var pair in db.Inst.categories)
            {
                cb.Items.Add(pair.Value);
            }
            EndFill(cb);
        }

        /// <summary>
        /// Each path becomes an ImageObj whose display text is the file name without its extension,
        /// while the full path stays in fileName.
        /// </summary>
        public static void FillWithPaths(CheckedListBox cb, List<string> list)
        {
            BeginFill(cb);
            foreach (string item in list)
            {
                // The box holds ImageObj items, so a path is looked for by their fileName.
                if (item != null && !cb.Items.Cast<ImageObj>().Any(o => o.fileName == item) && item != "")
                    cb.Items.Add(new ImageObj(item, Path.GetFileNameWithoutExtension(item)));
            }
            EndFill(cb);
        }
    }
}
