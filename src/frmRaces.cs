/*
 * Shows every race from db.Inst.races in a numbered list view, with each row's Tag holding the
 * race key. Add, rename and delete change the store and then rebuild the whole list, which resets
 * numbering and any header sort. Clicking a column header alternates sort direction. A race keyed
 * "unknown" cannot be edited or deleted. The window's position and size are restored on open and
 * saved on close.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

namespace Obmero
{
    public partial class frmRaces : Form
    {
        /// <summary>
        /// Flips on each header click. The first click uses Descending, which with the ordinal
        /// comparer puts rows in ascending character order; the next click reverses it.
        /// </summary>
        private bool inverted = false;

        public frmRaces()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the stored position and size override the designer
            // values.
            Forms.Inst.LoadPosAndSize(this);
        }

        /// <summary>
        /// Row Tags carry the race key that the delete and edit handlers use to look up the race.
        /// </summary>
        private void LoadRaces(ref ListView list)
        {
            list.BeginUpdate();
            list.Items.Clear();
            int lp = 1;
            foreach (var pair in db.Inst.races)
            {
                ListViewItem newItem = new ListViewItem();
                newItem.Text = lp.ToString();
                newItem.Tag = pair.Key;
                newItem.SubItems.Add(pair.Value.name);
                ++lp;
                list.Items.Add(newItem);
            }
            list.EndUpdate();
        }

        private void frmRaces_Load(object sender, EventArgs e)
        {
            LoadRaces(ref lvRaces);
        }

        private void lvRaces_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (inverted)
                Sorting.SortListViewByAlphabet(ref lvRaces, e.Column, SortType.Ascending);
            else
                Sorting.SortListViewByAlphabet(ref lvRaces, e.Column, SortType.Descending);

            inverted = !inverted;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Only the blank check trims; the untrimmed text is what is checked for existence and
            // stored.
            if (this.tbRace.Text.Trim() == "")
                return;

            if (db.Inst.RaceExists(this.tbRace.Text))
            {
                MessageBox.Show(Langs.Inst.GetString("raceAlreadyExists"), Langs.Inst.GetString("raceAlreadyExistsTitle"));
                return;
            }

            db.Inst.AddRace(new Race(this.tbRace.Text));
            LoadRaces(ref lvRaces);
            tbRace.Clear();
        }

        private void lvRaces_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Delete, edit and the rename box are enabled exactly when a row is selected.
            this.btnDelete.Enabled = this.btnEdit.Enabled = tbEditRace.Enabled = (lvRaces.SelectedItems.Count > 0);

            if (lvRaces.SelectedItems.Count > 0)
            {
                string race = (string)lvRaces.SelectedItems[0].Tag;
                // The "unknown" entry stays listed but is locked against renaming and deletion.
                if(race == "unknown")
                {
                    tbEditRace.Text = "";
                    tbEditRace.Enabled = false;
                    btnDelete.Enabled = false;
                    btnEdit.Enabled = false;
                    return;
                }
                tbEditRace.Text = db.Inst.races[race].name;
            }
            else
            {
                tbEditRace.Text = "";
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (this.lvRaces.SelectedItems.Count <= 0)
                return;

            if(MessageBox.Show(Langs.Inst.GetString("deleting"), Langs.Inst.GetString("deletingTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                return;

            // The race is found through the selected row's Tag key.
            db.Inst.DeleteRace(db.Inst.races[(string)lvRaces.SelectedItems[0].Tag]);
            LoadRaces(ref lvRaces);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Builds an HTML page from the current table contents, in their current sort order,
            // and opens the returned target with the shell (xdg-open on Unix).
            string page = HtmlGenerator.GenerateHtmlByListView(lvRaces, Langs.Inst.GetString("racesBig"), "");
            // Unix systems have no shell association for Process.Start with a bare path, so the
            // page is passed to xdg-open in quotes.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", "\"" + page + "\"");
            else
                Process.Start(page);
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void tbRace_TextChanged(object sender, EventArgs e)
        {

        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Whitespace-only names are ignored, as when adding.
            if (this.lvRaces.SelectedItems.Count > 0 && this.tbEditRace.Text.Trim() != "")
            {
                // Renames the stored object in place. It is saved immediately only when
                // autoSaveAndSort is on; otherwise the change stays in memory here.
                db.Inst.races[(string)lvRaces.SelectedItems[0].Tag].name = this.tbEditRace.Text;
                if (db.Inst.autoSaveAndSort)
                {
                    db.Inst.SaveRaces();
                }
                LoadRaces(ref lvRaces);
                this.tbEditRace.Text = "";
            }
        }

        private void tbEditRace_TextChanged(object sender, EventArgs e)
        {

        }

        private void tbEditRace_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        private void frmRaces_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Pairs with LoadPosAndSize in the constructor.
            Forms.Inst.SavePosAndSize(this);
        }

        private void lvRaces_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {

        }
    }
}
