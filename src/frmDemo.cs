/*
 * A fixed-size notice with one message and an OK button that closes it with DialogResult.OK; Enter
 * presses it too.
 */
using System.Windows.Forms;

namespace Obmero
{
    /// <summary>
    /// Shown by db when a limit of the trial edition is reached.
    /// </summary>
    public class frmDemo : Form
    {
        private System.Windows.Forms.Label label1;
        private Button button1;
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(260, 60);
            this.label1.TabIndex = 0;
            this.label1.Text = "Osiągnięto limit wersji demonstracyjnej programu. Pełna wersja nie ma tego ograniczenia.";
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(197, 80);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 26);
            this.button1.TabIndex = 1;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // frmDemo
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Beige;
            this.ClientSize = new System.Drawing.Size(284, 116);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDemo";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Wersja demonstracyjna";
            this.ResumeLayout(false);

        }

        public frmDemo()
        {
            InitializeComponent();
        }
    }
}
