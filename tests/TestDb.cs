using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obmero.Tests
{
    static class TestDb
    {
        /// <summary>
        /// Tests share db.Inst: each starts from an empty database folder, loaded as at a start.
        /// </summary>
        public static db Reset()
        {
            db d = db.Inst;
            if (Directory.Exists(d.curDir + "data/db"))
                Directory.Delete(d.curDir + "data/db", true);
            Clear(d);
            d.autoSaveAndSort = true;
            d.LoadAll();
            return d;
        }

        /// <summary>
        /// Forgets what is in memory and reads the files again.
        /// </summary>
        public static db Reload()
        {
            Clear(db.Inst);
            db.Inst.LoadAll();
            return db.Inst;
        }

        static void Clear(db d)
        {
            d.pigeons.Clear();
            d.exhibitions.Clear();
            d.races.Clear();
            d.years.Clear();
            d.breeders.Clear();
            d.timeTable.Clear();
            d.pairs.Clear();
            d.achieves.Clear();
            d.categories.Clear();
            d.costRevenues.Clear();
            d.flights.Clear();
        }

        public static Pigeon NewPigeon(string nationality, string ringSize, int year, string number, string sex)
        {
            Pigeon p = new Pigeon();
            p.nationality = nationality;
            p.ringSize = ringSize;
            p.year = year;
            p.number = number;
            p.sex = sex;
            p.race = "unknown";
            return p;
        }

        /// <summary>
        /// Runs the action and closes every modal dialog it opens (frmDemo, message boxes) with the
        /// given answer. Returns the dialogs closed.
        /// </summary>
        public static List<Form> Answer(DialogResult answer, Action action)
        {
            List<Form> closed = new List<Form>();
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.Modal && !closed.Contains(f))
                    {
                        closed.Add(f);
                        f.DialogResult = answer;
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return closed;
        }

        /// <summary>
        /// A private control or field of a form.
        /// </summary>
        public static T Get<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }
    }
}
