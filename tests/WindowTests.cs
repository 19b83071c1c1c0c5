/*
 * Drives three forms as a user would: it finds their private controls with TestDb.Get, clicks with
 * PerformClick and closes modal dialogs with TestDb.Answer. Each test starts from TestDb.Reset, so
 * the database holds only the built-in unknown race, whose row reads Nieznana. Results are checked
 * in three places: the list view, the db collections and the XML or HTML files written to disk.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Obmero.Tests
{
    public class WindowTests
    {
        /// <summary>
        /// Every selection is cleared first so that only rows whose Tag equals tag end up selected.
        /// Each Tag is cast to string.
        /// </summary>
        static void Select(ListView lv, string tag)
        {
            foreach (ListViewItem item in lv.Items)
                item.Selected = false;
            foreach (ListViewItem item in lv.Items)
                if ((string)item.Tag == tag)
                    item.Selected = true;
        }

        /// <summary>
        /// Joins the first two columns of every row, for example "1.Nieznana;2.Homer;". Each row
        /// needs at least two subitems.
        /// </summary>
        static string Names(ListView lv)
        {
            string s = "";
            foreach (ListViewItem item in lv.Items)
                s += item.Text + "." + item.SubItems[1].Text + ";";
            return s;
        }

        [Fact]
        public void RacesWindowAddsRenamesSortsAndDeletes()
        {
            db d = TestDb.Reset();
            frmRaces frm = new frmRaces();
            frm.Show();
            ListView lv = TestDb.Get<ListView>(frm, "lvRaces");
            TextBox tbRace = TestDb.Get<TextBox>(frm, "tbRace");
            TextBox tbEditRace = TestDb.Get<TextBox>(frm, "tbEditRace");
            Button btnAdd = TestDb.Get<Button>(frm, "btnAdd");
            Button btnEdit = TestDb.Get<Button>(frm, "btnEdit");
            Button btnDelete = TestDb.Get<Button>(frm, "btnDelete");

            // A name of only spaces adds nothing, so the list below holds two rows, not three.
            tbRace.Text = "  ";
            btnAdd.PerformClick();
            tbRace.Text = "Homer";
            btnAdd.PerformClick();
            Assert.Equal("1.Nieznana;2.Homer;", Names(lv));
            // A successful add empties the input box.
            Assert.Equal("", tbRace.Text);

            // A name that differs only by case is refused with one modal message, and the race
            // count stays 2.
            tbRace.Text = "HOMER";
            Assert.Single(TestDb.Answer(DialogResult.OK, () => btnAdd.PerformClick()));
            Assert.Equal(2, d.races.Count);

            // OnColumnClick is protected, so reflection raises ColumnClick as a header click
            // would. The first click on the name column sorts Homer before Nieznana and renumbers
            // column 0; the second click reverses the order.
            MethodInfo columnClick = typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance);
            columnClick.Invoke(lv, new object[] { new ColumnClickEventArgs(1) });
            Assert.Equal("1.Homer;2.Nieznana;", Names(lv));
            columnClick.Invoke(lv, new object[] { new ColumnClickEventArgs(1) });
            Assert.Equal("1.Nieznana;2.Homer;", Names(lv));

            // The built-in race cannot be edited or deleted, so selecting it disables all three
            // controls.
            Select(lv, "unknown");
            Assert.False(btnEdit.Enabled || btnDelete.Enabled || tbEditRace.Enabled);

            // After the second sort, row 1 is Homer, and its Tag is its id.
            string id = (string)lv.Items[1].Tag;
            Select(lv, id);
            Assert.Equal("Homer", tbEditRace.Text);
            tbEditRace.Text = "Homer polski";
            btnEdit.PerformClick();
            Assert.Equal("1.Nieznana;2.Homer polski;", Names(lv));
            // The edit reaches races.xml at once because Reset turned autoSaveAndSort on.
            Assert.Contains("Homer polski", File.ReadAllText(d.curDir + "data/db/races.xml"));

            Select(lv, id);
            // Answering No to the confirmation keeps the race.
            TestDb.Answer(DialogResult.No, () => btnDelete.PerformClick());
            Assert.True(d.races.ContainsKey(id));
            Select(lv, id);
            TestDb.Answer(DialogResult.Yes, () => btnDelete.PerformClick());
            Assert.Equal("1.Nieznana;", Names(lv));
            Assert.DoesNotContain("Homer", File.ReadAllText(d.curDir + "data/db/races.xml"));

            // Closing the form stores its location, and a newly constructed frmRaces already has
            // it before it is shown.
            frm.Location = new Point(120, 80);
            frm.Close();
            Assert.Equal(new Point(120, 80), new frmRaces().Location);
        }

        [Fact]
        public void PrintableRacesListIsWrittenAndOpened()
        {
            db d = TestDb.Reset();
            // The ampersand checks that names are HTML-escaped in the page.
            d.AddRace(new Race("Homer & Co"));
            // A stand-in xdg-open that notes which file it was asked to open.
            string bin = Path.Combine(Path.GetTempPath(), "pigeons-bin");
            Directory.CreateDirectory(bin);
            // A leftover file from an earlier run would end the wait below too early.
            File.Delete(bin + "/opened");
            File.WriteAllText(bin + "/xdg-open", "#!/bin/sh\necho \"$1\" > " + bin + "/opened\n");
            System.Diagnostics.Process.Start("chmod", "+x " + bin + "/xdg-open").WaitForExit();
            // Putting the folder first on PATH makes this script the xdg-open that gets found.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));

            frmRaces frm = new frmRaces();
            frm.Show();
            TestDb.Get<Button>(frm, "button1").PerformClick();
            frm.Close();
            // Polls for up to 100 × 50 ms = 5 s, because the script runs as a separate process.
            for (int i = 0; i < 100 && !File.Exists(bin + "/opened"); i++)
                Thread.Sleep(50);

            // Trim drops the newline that echo appends to the path.
            string page = File.ReadAllText(File.ReadAllText(bin + "/opened").Trim());
            Assert.Contains("<title>RASY</title>", page);
            Assert.Contains("<tr><th>Lp.</th><th>Nazwa rasy</th></tr>", page);
            // Homer & Co is row 2 because the unknown race takes row 1.
            Assert.Contains("<tr><td>2</td><td>Homer &amp; Co</td></tr>", page);
        }

        [Fact]
        public void EggMonitoringIsStoredOnOkOnly()
        {
            TestDb.Reset();
            Pair pair = new Pair();
            frmEditEggs frm = new frmEditEggs(pair);
            frm.Show();
            // Ticking monitoring enables the date panel.
            TestDb.Get<CheckBox>(frm, "cbMonitoring").Checked = true;
            Assert.True(TestDb.Get<Panel>(frm, "panel").Enabled);
            TestDb.Get<DateTimePicker>(frm, "dtpStart").Value = new DateTime(2026, 3, 1);
            TestDb.Get<DateTimePicker>(frm, "dtpEnd").Value = new DateTime(2026, 3, 19);
            // button1 closes the dialog with OK and copies the tick and both dates into the pair
            // as separate year, month and day fields.
            TestDb.Get<Button>(frm, "button1").PerformClick();
            Assert.Equal(DialogResult.OK, frm.DialogResult);
            Assert.True(pair.monitorEggs);
            Assert.Equal(new DateTime(2026, 3, 1), new DateTime(pair.syear, pair.smonth, pair.sday));
            Assert.Equal(new DateTime(2026, 3, 19), new DateTime(pair.eyear, pair.emonth, pair.eday));

            frm = new frmEditEggs(pair);
            frm.Show();
            // Reopening shows the stored end date; only the date part is compared.
            Assert.Equal(new DateTime(2026, 3, 19), TestDb.Get<DateTimePicker>(frm, "dtpEnd").Value.Date);
            TestDb.Get<CheckBox>(frm, "cbMonitoring").Checked = false;
            TestDb.Get<DateTimePicker>(frm, "dtpStart").Value = new DateTime(2026, 4, 2);
            // button2 cancels, so the pair keeps monitoring on and start day 1 instead of 2.
            TestDb.Get<Button>(frm, "button2").PerformClick();
            Assert.Equal(DialogResult.Cancel, frm.DialogResult);
            Assert.True(pair.monitorEggs);
            Assert.Equal(1, pair.sday);
        }
    }
}
