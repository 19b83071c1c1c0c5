namespace Obmero
{
    partial class frmRaces
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnEdit = new System.Windows.Forms.Button();
            this.tbEditRace = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbRace = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.lvRaces = new System.Windows.Forms.ListView();
            this.chLp = new System.Windows.Forms.ColumnHeader();
            this.chRaces = new System.Windows.Forms.ColumnHeader();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnEdit);
            this.panel1.Controls.Add(this.tbEditRace);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.btnDelete);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 199);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(699, 75);
            this.panel1.TabIndex = 4;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEdit.Enabled = false;
            this.btnEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEdit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnEdit.Location = new System.Drawing.Point(503, 6);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(60, 29);
            this.btnEdit.TabIndex = 11;
            this.btnEdit.Text = "Edytuj";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // tbEditRace
            // 
            this.tbEditRace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbEditRace.Enabled = false;
            this.tbEditRace.Location = new System.Drawing.Point(371, 15);
            this.tbEditRace.Name = "tbEditRace";
            this.tbEditRace.Size = new System.Drawing.Size(126, 20);
            this.tbEditRace.TabIndex = 10;
            this.tbEditRace.TextChanged += new System.EventHandler(this.tbEditRace_TextChanged);
            this.tbEditRace.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbEditRace_KeyPress);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(371, 40);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(192, 29);
            this.button1.TabIndex = 9;
            this.button1.Text = "Generuj listę do wydruku";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(569, 40);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(118, 29);
            this.btnOk.TabIndex = 8;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbRace);
            this.groupBox1.Controls.Add(this.btnAdd);
            this.groupBox1.Location = new System.Drawing.Point(12, 11);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(216, 58);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Dodawanie rasy";
            // 
            // tbRace
            // 
            this.tbRace.Location = new System.Drawing.Point(6, 28);
            this.tbRace.Name = "tbRace";
            this.tbRace.Size = new System.Drawing.Size(124, 20);
            this.tbRace.TabIndex = 8;
            this.toolTip1.SetToolTip(this.tbRace, "Nazwa nowej rasy");
            this.tbRace.TextChanged += new System.EventHandler(this.tbRace_TextChanged);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(136, 23);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(74, 29);
            this.btnAdd.TabIndex = 7;
            this.btnAdd.Text = "Dodaj rasę";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(569, 6);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(118, 29);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.Text = "Usuń wybraną rasę";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // lvRaces
            // 
            this.lvRaces.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chLp,
            this.chRaces});
            this.lvRaces.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvRaces.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lvRaces.FullRowSelect = true;
            this.lvRaces.GridLines = true;
            this.lvRaces.Location = new System.Drawing.Point(0, 0);
            this.lvRaces.Name = "lvRaces";
            this.lvRaces.Size = new System.Drawing.Size(699, 199);
            this.lvRaces.TabIndex = 5;
            this.lvRaces.UseCompatibleStateImageBehavior = false;
            this.lvRaces.View = System.Windows.Forms.View.Details;
            this.lvRaces.SelectedIndexChanged += new System.EventHandler(this.lvRaces_SelectedIndexChanged);
            this.lvRaces.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvRaces_ColumnClick);
            this.lvRaces.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvRaces_ItemSelectionChanged);
            // 
            // chLp
            // 
            this.chLp.Text = "Lp.";
            this.chLp.Width = 35;
            // 
            // chRaces
            // 
            this.chRaces.Text = "Nazwa rasy";
            this.chRaces.Width = 400;
            // 
            // frmRaces
            // 
            this.AcceptButton = this.btnAdd;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Beige;
            this.ClientSize = new System.Drawing.Size(699, 274);
            this.Controls.Add(this.lvRaces);
            this.Controls.Add(this.panel1);
            this.Name = "frmRaces";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edycja i dodawanie ras";
            this.Load += new System.EventHandler(this.frmRaces_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmRaces_FormClosed);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbRace;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.ListView lvRaces;
        private System.Windows.Forms.ColumnHeader chLp;
        private System.Windows.Forms.ColumnHeader chRaces;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox tbEditRace;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
