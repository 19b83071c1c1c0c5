/*
 * Dialog for editing a Pair's egg monitoring. A checkbox enables a panel holding the laying date
 * and the expected hatch date. The constructor loads the pair into the controls. OK writes the
 * year, month and day of both pickers and the flag back into the same Pair object and returns
 * DialogResult.OK, while Cancel leaves the pair untouched. Window position and size are restored
 * through Forms.Inst when the form is built and saved when it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Obmero
{
    public class frmEditEggs : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox cbMonitoring;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private DateTimePicker dtpEnd;
        private DateTimePicker dtpStart;
        private Button button1;
        private Button button2;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.cbMonitoring = new System.Windows.Forms.CheckBox();
            this.panel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbMonitoring
            // 
            this.cbMonitoring.AutoSize = true;
            this.cbMonitoring.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.cbMonitoring.Location = new System.Drawing.Point(12, 16);
            this.cbMonitoring.Name = "cbMonitoring";
            this.cbMonitoring.Size = new System.Drawing.Size(109, 17);
            this.cbMonitoring.TabIndex = 0;
            this.cbMonitoring.Text = "Monitoruj jajka";
            this.cbMonitoring.UseVisualStyleBackColor = true;
            this.cbMonitoring.CheckedChanged += new System.EventHandler(this.cbMonitoring_CheckedChanged);
            // 
            // panel
            // 
            this.panel.Controls.Add(this.label2);
            this.panel.Controls.Add(this.label1);
            this.panel.Controls.Add(this.dtpEnd);
            this.panel.Controls.Add(this.dtpStart);
            this.panel.Enabled = false;
            this.panel.Location = new System.Drawing.Point(12, 39);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(214, 107);
            this.panel.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(138, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Przewidywana data wylęgu:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Data złożenia jajek:";
            // 
            // dtpEnd
            // 
            this.dtpEnd.Location = new System.Drawing.Point(6, 75);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Size = new System.Drawing.Size(200, 20);
            this.dtpEnd.TabIndex = 6;
            // 
            // dtpStart
            // 
            this.dtpStart.Location = new System.Drawing.Point(6, 26);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.Size = new System.Drawing.Size(200, 20);
            this.dtpStart.TabIndex = 5;
            this.dtpStart.ValueChanged += new System.EventHandler(this.dtpStart_ValueChanged);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(151, 152);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 26);
            this.button1.TabIndex = 6;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(70, 152);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 26);
            this.button2.TabIndex = 7;
            this.button2.Text = "Anuluj";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);

            // 
            // frmEditEggs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Beige;
            this.ClientSize = new System.Drawing.Size(235, 186);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.cbMonitoring);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEditEggs";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Monitorowanie jajek";
            this.Load += new System.EventHandler(this.frmEditEggs_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmEditEggs_FormClosed);
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        Pair pair;
        public frmEditEggs(Pair _pair)
        {
            InitializeComponent();
            Forms.Inst.LoadPosAndSize(this);
            pair = _pair;
            // When the flag is true, setting Checked fires CheckedChanged, which enables the
            // panel. When it is false, the panel stays disabled as set in InitializeComponent.
            cbMonitoring.Checked = pair.monitorEggs;
            if (pair.monitorEggs)
            {
                // Order matters: assigning dtpStart first sets dtpEnd.MinDate through
                // dtpStart_ValueChanged, so an end date before the start is rejected by the
                // picker.
                dtpStart.Value = new DateTime(pair.syear, pair.smonth, pair.sday);
                dtpEnd.Value = new DateTime(pair.eyear, pair.emonth, pair.eday);
            }
            else dtpStart.Value = dtpEnd.Value = DateTime.Now;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Dates are written back even when monitoring is unchecked. The flag alone records
            // whether they are in use.
            pair.syear = dtpStart.Value.Year;
            pair.smonth = dtpStart.Value.Month;
            pair.sday = dtpStart.Value.Day;
            pair.eyear = dtpEnd.Value.Year;
            pair.emonth = dtpEnd.Value.Month;
            pair.eday = dtpEnd.Value.Day;
            pair.monitorEggs = cbMonitoring.Checked;
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void cbMonitoring_CheckedChanged(object sender, EventArgs e)
        {
            panel.Enabled = cbMonitoring.Checked;
        }

        private void dtpStart_ValueChanged(object sender, EventArgs e)
        {
            // Keeps the hatch date from being earlier than the laying date. The picker raises its
            // value to the new minimum if it is below it.
            dtpEnd.MinDate = dtpStart.Value;
        }

        private void frmEditEggs_Load(object sender, EventArgs e)
        {

        }

        private void frmEditEggs_FormClosed(object sender, FormClosedEventArgs e)
        {
            Forms.Inst.SavePosAndSize(this);
        }
    }
}
