/*
 * A small dialog that queues a text message for one car. The caller builds the form and then calls
 * Edit, which sets the car and the first text and shows the form. OK sends the text through a
 * stored procedure with fixed values. The form closes with DialogResult.OK only when that call
 * succeeds. On an error the exception is shown and the form stays open with the text kept.
 */
using System;
using System.Data;
using System.Windows.Forms;
using static Common.CommonObjects;

namespace Common.Forms
{
    /// <summary>
    /// Dialog for writing a text SMS to a car's unit. OK queues it through CommCommands_Add, as
    /// the protocols queue text SMS, with the priority given to the constructor as comm_type.
    /// </summary>
    public class frmSendSMS : Form
    {
        private DB_CP m_DBCP;
        private Localizer m_L;
        private int m_iPriority;
        private int m_IdCar;

        private System.ComponentModel.IContainer components;
        private TextBox T_Text;
        private Button B_OK;
        private Button B_Cancel;

        /// <summary>
        /// The title and buttons take localized strings, with the designer texts as fallback.
        /// </summary>
        public frmSendSMS(DB_CP DBCP, Localizer L, ETSettings Settings, int iPriority)
        {
            InitializeComponent();
            m_DBCP = DBCP;
            m_L = L;
            m_iPriority = iPriority;
            Text = m_L.GetString(33146, Text);
            B_OK.Text = m_L.GetString(10000, B_OK.Text);
            B_Cancel.Text = m_L.GetString(10002, B_Cancel.Text);
        }

        /// <summary>
        /// m_IdCar is set only here, so Edit must run before OK. boModal picks between ShowDialog,
        /// which blocks the caller until the form closes, and Show, which returns at once.
        /// </summary>
        public void Edit(string strText, int IdCar, bool boModal)
        {
            m_IdCar = IdCar;
            T_Text.Text = strText;
            if (boModal)
                ShowDialog();
            else
                Show();
        }

        private void B_OK_Click(object sender, EventArgs e)
        {
            try
            {
                ETSQLClass sql = new ETSQLClass();
                // The command is closed in the finally block whether Exec succeeds or throws. An
                // exception then reaches the outer catch.
                ETDbCommand cmd = sql.Open(m_DBCP);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "etuser.CommCommands_Add";
                sql.AddParameter(m_DBCP, cmd, "@id_car", SqlDbType.Int, m_IdCar);
                sql.AddParameter(m_DBCP, cmd, "@cmd_order", SqlDbType.Int, 0);
                sql.AddParameter(m_DBCP, cmd, "@command_type", SqlDbType.NVarChar, "SMS_TEXT");
                sql.AddParameter(m_DBCP, cmd, "@command_data", SqlDbType.VarBinary, new byte[] { 0 });
                sql.AddParameter(m_DBCP, cmd, "@command_text", SqlDbType.NVarChar, T_Text.Text);
                // The label uses the same localized string as the dialog title.
                sql.AddParameter(m_DBCP, cmd, "@command_label", SqlDbType.NVarChar, m_L.GetString(33146, "textova sms"));
                sql.AddParameter(m_DBCP, cmd, "@expiration", SqlDbType.Int, 1800);
                sql.AddParameter(m_DBCP, cmd, "@single", SqlDbType.Int, 0);
                sql.AddParameter(m_DBCP, cmd, "@denied", SqlDbType.Int, 0);
                sql.AddParameter(m_DBCP, cmd, "@phone_number", SqlDbType.VarChar, "");
                sql.AddParameter(m_DBCP, cmd, "@id_user", SqlDbType.Int, m_DBCP.UserID);
                sql.AddParameter(m_DBCP, cmd, "@id_master", SqlDbType.Int, 0);
                sql.AddParameter(m_DBCP, cmd, "@id_msg", SqlDbType.Int, 33146);
                sql.AddParameter(m_DBCP, cmd, "@comm_type", SqlDbType.Int, m_iPriority);
                try { sql.Exec(m_DBCP, cmd, ProcType.None); }
                finally { cmd.Close(); }
                // These lines are reached only after Exec returns, so a failed call never reports
                // OK.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                m_L.ShowException(ex);
            }
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// T_Text.MaxLength stops typing at 160 characters. B_Cancel closes the form with Cancel
        /// through its DialogResult, and CancelButton ties the Escape key to it, so no handler is
        /// needed.
        /// </summary>
        private void InitializeComponent()
        {
            this.T_Text = new System.Windows.Forms.TextBox();
            this.B_OK = new System.Windows.Forms.Button();
            this.B_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // T_Text
            // 
            this.T_Text.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.T_Text.Location = new System.Drawing.Point(12, 12);
            this.T_Text.MaxLength = 160;
            this.T_Text.Multiline = true;
            this.T_Text.Name = "T_Text";
            this.T_Text.Size = new System.Drawing.Size(296, 90);
            this.T_Text.TabIndex = 0;
            // 
            // B_OK
            // 
            this.B_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.B_OK.Location = new System.Drawing.Point(152, 110);
            this.B_OK.Name = "B_OK";
            this.B_OK.Size = new System.Drawing.Size(75, 23);
            this.B_OK.TabIndex = 1;
            this.B_OK.Text = "ok";
            this.B_OK.UseVisualStyleBackColor = true;
            this.B_OK.Click += new System.EventHandler(this.B_OK_Click);
            // 
            // B_Cancel
            // 
            this.B_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.B_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.B_Cancel.Location = new System.Drawing.Point(233, 110);
            this.B_Cancel.Name = "B_Cancel";
            this.B_Cancel.Size = new System.Drawing.Size(75, 23);
            this.B_Cancel.TabIndex = 2;
            this.B_Cancel.Text = "storno";
            this.B_Cancel.UseVisualStyleBackColor = true;
            // 
            // frmSendSMS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.B_Cancel;
            this.ClientSize = new System.Drawing.Size(320, 145);
            this.Controls.Add(this.T_Text);
            this.Controls.Add(this.B_OK);
            this.Controls.Add(this.B_Cancel);
            this.Name = "frmSendSMS";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "textova sms";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
