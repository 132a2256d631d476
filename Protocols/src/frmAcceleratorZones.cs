/*
 * A modal dialog where the user enters three numeric bounds in NumericUpDown controls, which
 * callers read directly through the public fields. The OK and Cancel buttons set DialogResult. The
 * closing handler blocks an OK close unless the bounds are non-decreasing. Texts are localized on
 * Load through the Localizer passed to the constructor.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Protocols
{
    public class frmAcceleratorZones : Form
    {

        private System.ComponentModel.IContainer components = null;

        private GroupBox gb;
        private Label lblBound3;
        private Label lblBound2;
        private Label lblBound1;
        private Button btnOk;
        private Button btnCancel;
        /// <summary>
        /// Public so the caller can preset and read the bounds; the designer keeps the control's
        /// default range of 0 to 100.
        /// </summary>
        public NumericUpDown nudBound3;
        public NumericUpDown nudBound2;
        public NumericUpDown nudBound1;

        /// <summary>
        /// Lokalizator
        /// </summary>
        Common.Localizer m_L;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.gb = new System.Windows.Forms.GroupBox();
            this.lblBound3 = new System.Windows.Forms.Label();
            this.lblBound2 = new System.Windows.Forms.Label();
            this.lblBound1 = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.nudBound1 = new System.Windows.Forms.NumericUpDown();
            this.nudBound2 = new System.Windows.Forms.NumericUpDown();
            this.nudBound3 = new System.Windows.Forms.NumericUpDown();
            this.gb.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBound1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBound2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBound3)).BeginInit();
            this.SuspendLayout();
            // 
            // gb
            // 
            this.gb.Controls.Add(this.nudBound3);
            this.gb.Controls.Add(this.nudBound2);
            this.gb.Controls.Add(this.nudBound1);
            this.gb.Controls.Add(this.lblBound3);
            this.gb.Controls.Add(this.lblBound2);
            this.gb.Controls.Add(this.lblBound1);
            this.gb.Location = new System.Drawing.Point(8, 8);
            this.gb.Name = "gb";
            this.gb.Size = new System.Drawing.Size(181, 103);
            this.gb.TabIndex = 0;
            this.gb.TabStop = false;
            this.gb.Text = "nastaveni mezi";
            // 
            // lblBound3
            // 
            this.lblBound3.AutoSize = true;
            this.lblBound3.Location = new System.Drawing.Point(31, 74);
            this.lblBound3.Name = "lblBound3";
            this.lblBound3.Size = new System.Drawing.Size(44, 13);
            this.lblBound3.TabIndex = 2;
            this.lblBound3.Text = "mez c.3";
            // 
            // lblBound2
            // 
            this.lblBound2.AutoSize = true;
            this.lblBound2.Location = new System.Drawing.Point(31, 48);
            this.lblBound2.Name = "lblBound2";
            this.lblBound2.Size = new System.Drawing.Size(44, 13);
            this.lblBound2.TabIndex = 1;
            this.lblBound2.Text = "mez c.2";
            // 
            // lblBound1
            // 
            this.lblBound1.AutoSize = true;
            this.lblBound1.Location = new System.Drawing.Point(31, 22);
            this.lblBound1.Name = "lblBound1";
            this.lblBound1.Size = new System.Drawing.Size(44, 13);
            this.lblBound1.TabIndex = 0;
            this.lblBound1.Text = "mez c.1";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(31, 119);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "ok";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(112, 119);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "storno";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // nudBound1
            // 
            this.nudBound1.Location = new System.Drawing.Point(104, 20);
            this.nudBound1.Name = "nudBound1";
            this.nudBound1.Size = new System.Drawing.Size(44, 20);
            this.nudBound1.TabIndex = 3;
            // 
            // nudBound2
            // 
            this.nudBound2.Location = new System.Drawing.Point(104, 46);
            this.nudBound2.Name = "nudBound2";
            this.nudBound2.Size = new System.Drawing.Size(44, 20);
            this.nudBound2.TabIndex = 4;
            // 
            // nudBound3
            // 
            this.nudBound3.Location = new System.Drawing.Point(104, 72);
            this.nudBound3.Name = "nudBound3";
            this.nudBound3.Size = new System.Drawing.Size(44, 20);
            this.nudBound3.TabIndex = 5;
            // 
            // frmAcceleratorZones
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(199, 150);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.gb);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAcceleratorZones";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "zony polohy pedalu plynu";
            this.Load += new System.EventHandler(this.frmAcceleratorZones_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAcceleratorZones_FormClosing);
            this.gb.ResumeLayout(false);
            this.gb.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBound1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBound2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBound3)).EndInit();
            this.ResumeLayout(false);

        }

        public frmAcceleratorZones(Common.Localizer L)
        {
            InitializeComponent();
            // Localize runs on Load and dereferences m_L, so the Localizer passed here has to be
            // non-null.
            m_L = L;
        }

        private void frmAcceleratorZones_Load(object sender, EventArgs e)
        {
            Localize();
        }

        private void frmAcceleratorZones_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only an OK close is validated; closing with Cancel, Escape or the close box skips
            // the check.
            if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // Equal neighbours pass, so 5, 5, 9 is accepted, while 5, 9, 7 fails because 9 >
                // 7.
                if (!((nudBound1.Value <= nudBound2.Value) && (nudBound2.Value <= nudBound3.Value)))
                {
                    MessageBox.Show(m_L.GetString(30275, "zadane meze musi byt rostouci"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Cancelling FormClosing keeps the dialog open so the user can correct the
                    // values.
                    e.Cancel = true;
                }
            }
        }

        private void Localize()
        {
            this.Text = m_L.GetString(30270, this.Text);
            gb.Text = m_L.GetString(30271, gb.Text);
            lblBound1.Text = m_L.GetString(30272, lblBound1.Text); 
            lblBound2.Text = m_L.GetString(30273, lblBound2.Text);
            lblBound3.Text = m_L.GetString(30274, lblBound3.Text); 
            btnOk.Text = m_L.GetString(10000, btnOk.Text);
            btnCancel.Text = m_L.GetString(10002, btnCancel.Text);
        }
    }
}
