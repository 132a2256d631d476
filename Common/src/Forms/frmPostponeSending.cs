/*
 * A modal dialog for an order whose target car's terminal is unreachable. It asks whether to
 * postpone sending and offers a latest-time picker. Run builds the form, shows it and returns both
 * the chosen DialogResult and the picked time. The constructor fills the picker from the order's
 * postpone time, or three days from now, and Localize builds the message texts from the car
 * status. The Yes, No and Cancel buttons close the dialog through their DialogResult properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static Common.SpedUtils;
using static Common.CommonObjects;

namespace Common.Forms
{
    public class frmPostponeSending : Form
    {
        private System.ComponentModel.IContainer components;
        private Label lblText;
        private DateTimePicker dtpPostponeSending;
        private Button btnCancel;
        private Button btnNo;
        private Button btnYes;
        private Label lblText2;
        private Label lblText3;

        private Localizer m_L;
        private OrderInfo m_Iti;
        private CommonObjects.CarStatus m_CarStatus;

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblText = new System.Windows.Forms.Label();
            this.dtpPostponeSending = new System.Windows.Forms.DateTimePicker();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.btnYes = new System.Windows.Forms.Button();
            this.lblText2 = new System.Windows.Forms.Label();
            this.lblText3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Location = new System.Drawing.Point(12, 9);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(208, 13);
            this.lblText.TabIndex = 5;
            this.lblText.Text = "Terminal na vozidle X je od Y nedostupny. ";
            // 
            // dtpPostponeSending
            // 
            this.dtpPostponeSending.CustomFormat = "dd.MM.yyyy HH:mm";
            this.dtpPostponeSending.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpPostponeSending.Location = new System.Drawing.Point(117, 54);
            this.dtpPostponeSending.Name = "dtpPostponeSending";
            this.dtpPostponeSending.Size = new System.Drawing.Size(124, 20);
            this.dtpPostponeSending.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(272, 99);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(83, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "storno";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnNo
            // 
            this.btnNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNo.Location = new System.Drawing.Point(153, 99);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(113, 23);
            this.btnNo.TabIndex = 1;
            this.btnNo.Text = "ne, odeslat hned";
            this.btnNo.UseVisualStyleBackColor = true;
            // 
            // btnYes
            // 
            this.btnYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnYes.Location = new System.Drawing.Point(34, 99);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(113, 23);
            this.btnYes.TabIndex = 0;
            this.btnYes.Text = "ano, odlozit";
            this.btnYes.UseVisualStyleBackColor = true;
            // 
            // lblText2
            // 
            this.lblText2.AutoSize = true;
            this.lblText2.Location = new System.Drawing.Point(12, 35);
            this.lblText2.Name = "lblText2";
            this.lblText2.Size = new System.Drawing.Size(269, 13);
            this.lblText2.TabIndex = 4;
            this.lblText2.Text = "Prejete si odlozit odeslani objednavky do jeho pripojeni?";
            // 
            // lblText3
            // 
            this.lblText3.AutoSize = true;
            this.lblText3.Location = new System.Drawing.Point(12, 60);
            this.lblText3.Name = "lblText3";
            this.lblText3.Size = new System.Drawing.Size(87, 13);
            this.lblText3.TabIndex = 6;
            this.lblText3.Text = "Nejdele vsak do ";
            // 
            // frmPostponeSending
            // 
            this.AcceptButton = this.btnYes;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(367, 134);
            this.Controls.Add(this.lblText3);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.lblText2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.dtpPostponeSending);
            this.Controls.Add(this.lblText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPostponeSending";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// The dt argument is overwritten with the picker value for every result, Cancel included,
        /// so the caller must check the returned DialogResult before using it.
        /// </summary>
        public static DialogResult Run(Localizer L, OrderInfo Iti, CommonObjects.CarStatus cs, ref DateTime dt)
        {
            DialogResult dr;
            frmPostponeSending frm = new frmPostponeSending(L, Iti, cs);
            dr = frm.ShowDialog();
            dt = frm.dtpPostponeSending.Value;
            return dr;
        }


        #endregion

        /// <summary>
        /// The fields must be set before InitializeComponent and Localize, because Localize reads
        /// them to fill the labels the designer code creates.
        /// </summary>
        public frmPostponeSending(Localizer L, OrderInfo Iti, CommonObjects.CarStatus cs)
        {
            m_L = L;
            m_Iti = Iti;
            m_CarStatus = cs;
            this.InitializeComponent();
            Localize();
            if (m_Iti!=null && m_Iti.PostponeSending > DateTime.MinValue)
            {
                this.dtpPostponeSending.Value = m_Iti.PostponeSending;
            }
            else
            {
                // With no order, or with no postpone time set (MinValue), the picker starts three
                // days from now.
                this.dtpPostponeSending.Value = DateTime.Now.AddDays(3);
            }
        }

        private void Localize()
        {
            btnYes.Text = m_L.GetString(43293, btnYes.Text);
            btnNo.Text = m_L.GetString(43294, btnNo.Text);
            btnCancel.Text = m_L.GetString(10003, btnCancel.Text);
            // The localized text serves as a format string, with the trimmed car name and the
            // terminal status time as arguments. A zero-tick (default) status time shows as "-".
            lblText.Text = string.Format(m_L.GetString(43291, lblText.Text), m_CarStatus.Name.Trim(), m_CarStatus.TerminalStatusTime.Ticks > 0 ? m_CarStatus.TerminalStatusTime.ToString("dd.MM.yyyy HH:mm") : "-");
            // An order with CarIDET equal to -1 or with status bit 0x800 set gets a different
            // localized question from the default one.
            if (m_Iti != null && ((m_Iti.CarIDET == -1) || (((int)m_Iti.Status & 0x800) > 0)))
            {
                lblText2.Text = m_L.GetString(43348, "prejete si odlozit odeslani dohravky do jeho pripojeni?");
            }
            else
            {
                lblText2.Text = m_L.GetString(43292, lblText2.Text);
            }
            lblText3.Text = m_L.GetString(43298, lblText3.Text);
        }
    }
}
