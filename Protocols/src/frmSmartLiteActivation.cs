/*
 * A dialog that records an activation for one car. It shows the car's name. When the activation is
 * not new, it also loads the stored serial number, activation time and SMS key through
 * etuser.Car_GetMJParams. The activation button checks that both text boxes are filled, builds a
 * "$etsmart VER" command text, stores it as an incoming SMS with etuser.SMS_AddToArchive and
 * closes the form. The constructor's flag chooses between a new activation and a parameter change,
 * which affects both the preloaded values and the button caption. Any failure in the button
 * handler is shown as a warning, and the form stays open.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Common;

namespace Protocols
{
    public class frmSmartLiteActivation : System.Windows.Forms.Form
    {

        CommonObjects.DB_CP m_DBCP;

        Localizer m_L;

        /// <summary>
        /// id auta k aktivaci
        /// </summary>
        private int m_IdCar = -1;

        /// <summary>
        /// true - aktivujeme MJ, false - zmena parametru aktivovane MJ
        /// </summary>
        private bool m_boNewActivation;

        /// <summary>
        /// informace o aktivovanem vozidle
        /// </summary>
        private CommonObjects.CarInfo m_Car;

        private System.ComponentModel.IContainer components = null;

        private GroupBox gb;
        private TextBox txtSmsKey;
        private Label lblSmsKey;
        private TextBox txtSN;
        private Label lblSN;
        private Button btnActivation;
        private Button btnCancel;
        private Label lblDate;
        private Label lblDateText;
        private Label lblCar;
        private Label lblCarText;


        public frmSmartLiteActivation(CommonObjects.DB_CP DBCP, Localizer L, int IdCar, bool boNewActivation)
        {
            InitializeComponent();

            m_DBCP = DBCP;
            m_L = L;
            m_IdCar = IdCar;
            m_boNewActivation = boNewActivation;
            // CarInfo is built here from the database, so the Name and SPZ shown in Load are read
            // once, when the form is created.
            m_Car = new CommonObjects.CarInfo(m_DBCP, m_IdCar);
        }

        /// <summary>
        /// Akce dialogoveho okna
        /// </summary>
        private void SmartLiteActivation_Load(object sender, EventArgs e)
        {
            Localization();
            
            // SPZ is appended in parentheses only when it differs from Name: Name "Truck 1" with
            // SPZ "AB 12" gives "Truck 1 (AB 12)", while equal values show the name alone.
            lblCar.Text = string.Format("{0}{1}", m_Car.Name, m_Car.Name != m_Car.SPZ ? " (" + m_Car.SPZ + ")" : "");
            // Cleared so the designer placeholder "xxx" never shows; for a new activation the date
            // stays empty.
            lblDate.Text = string.Empty;

            // pokud nejde o novou aktivaci, doplnime hodnoty z DB
            if (m_boNewActivation == false)
            {
                string sSql = string.Format("exec etuser.Car_GetMJParams @id_car = {0}, @name = N'{1}'", m_IdCar, "Serial_Number");
                ETSQLClass Ets = new ETSQLClass();
                ETDataReader Dr = Ets.GetDr(m_DBCP, sSql);
                // Only the first row is used; if no row comes back, the serial number box and the
                // date stay empty.
                if (Dr.Read())
                {
                    txtSN.Text = Dr.GetString("edit_value");
                    // real_time is read as an OLE Automation date number and shown as
                    // day.month.year with a 24-hour time.
                    lblDate.Text = DateTime.FromOADate(Dr.GetDouble("real_time")).ToString("dd.MM.yyyy HH:mm:ss");
                }

                sSql = string.Format("exec etuser.Car_GetMJParams @id_car = {0}, @name = N'{1}'", m_IdCar, "SmsKey");
                Dr = Ets.GetDr(m_DBCP, sSql);
                if (Dr.Read())
                {
                    txtSmsKey.Text = Dr.GetString("edit_value");
                }
            }
        }

        /// <summary>
        /// lokalizace okna
        /// </summary>
        private void Localization()
        {
            this.Text = m_L.GetString(43800, this.Text);
            lblCarText.Text = m_L.GetString(43637,lblCarText.Text);
            lblDateText.Text = m_L.GetString(43801, lblDateText.Text);
            lblSN.Text = m_L.GetString(43802, lblSN.Text);
            lblSmsKey.Text = m_L.GetString(43803, lblSmsKey.Text);
            // The caption comes from text id 32209 for a new activation and from 43799 for a
            // parameter change.
            btnActivation.Text = m_boNewActivation ? m_L.GetString(32209, btnActivation.Text) : m_L.GetString(43799, btnActivation.Text);
            btnCancel.Text = m_L.GetString(10002, btnCancel.Text);
        }
       
        /// <summary>
        /// Akce na tlacitko storno
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// akce na tlacitko aktivovat/zmenit
        /// </summary>
        private void btnActivateSmartLite_Click(object sender, EventArgs e)
        {
            ETSQLClass Ets = new ETSQLClass();
            try
            {
                // Both checks throw into the catch below, where the message is shown as a warning;
                // these texts do not go through the localizer.
                if (txtSN.Text.Length == 0) throw (new Exception("chybi seriove cislo"));
                if (txtSmsKey.Text.Length == 0) throw (new Exception("chybi SMS klic"));
                
                // For serial "123" and key "ab", this gives "$etsmart VER sn(123) smskey(ab)".
                string sSqlCmd = string.Format("$etsmart VER sn({0}) smskey({1})", txtSN.Text, txtSmsKey.Text);

                string sSql = "exec etuser.SMS_AddToArchive @smer = 'IN', @cas_odeslani = {0}, @odesilatel = '{1}', @adresat = '', @sms_text = '{2}', @sms_data = 0x00, @sms_id = '', @status = 0, @id_car = {3}";
                // Replacing the comma with a dot keeps the OLE time readable as a SQL number under
                // cultures with a decimal comma, so 45000,5 becomes 45000.5. Doubling single
                // quotes keeps the command inside its SQL string literal.
                sSql = string.Format(sSql, DateTime.Now.ToOADate().ToString().Replace(",","."), "", sSqlCmd.Replace("'", "''"), m_IdCar);
                Ets.Exec(m_DBCP, sSql);

                MessageBox.Show(this, m_L.GetString(31224, "MJ byla uspesne aktivovana"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The form closes only after Exec has succeeded and the success message has been
                // shown.
                Close();
            }
            catch (Exception E)
            {
                // Exceptions from the validation and from Exec both end here, and the form stays
                // open for correction.
                MessageBox.Show(this, E.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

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
            this.lblDate = new System.Windows.Forms.Label();
            this.lblDateText = new System.Windows.Forms.Label();
            this.txtSmsKey = new System.Windows.Forms.TextBox();
            this.lblSmsKey = new System.Windows.Forms.Label();
            this.txtSN = new System.Windows.Forms.TextBox();
            this.lblSN = new System.Windows.Forms.Label();
            this.btnActivation = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblCar = new System.Windows.Forms.Label();
            this.lblCarText = new System.Windows.Forms.Label();
            this.gb.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb
            // 
            this.gb.Controls.Add(this.lblCar);
            this.gb.Controls.Add(this.lblCarText);
            this.gb.Controls.Add(this.lblDate);
            this.gb.Controls.Add(this.lblDateText);
            this.gb.Controls.Add(this.txtSmsKey);
            this.gb.Controls.Add(this.lblSmsKey);
            this.gb.Controls.Add(this.txtSN);
            this.gb.Controls.Add(this.lblSN);
            this.gb.Location = new System.Drawing.Point(12, 12);
            this.gb.Name = "gb";
            this.gb.Size = new System.Drawing.Size(302, 140);
            this.gb.TabIndex = 1;
            this.gb.TabStop = false;
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Location = new System.Drawing.Point(110, 46);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(22, 13);
            this.lblDate.TabIndex = 5;
            this.lblDate.Text = "xxx";
            // 
            // lblDateText
            // 
            this.lblDateText.AutoSize = true;
            this.lblDateText.Location = new System.Drawing.Point(10, 46);
            this.lblDateText.Name = "lblDateText";
            this.lblDateText.Size = new System.Drawing.Size(80, 13);
            this.lblDateText.TabIndex = 4;
            this.lblDateText.Text = "datum aktivace";
            // 
            // txtSmsKey
            // 
            this.txtSmsKey.Location = new System.Drawing.Point(113, 102);
            this.txtSmsKey.Name = "txtSmsKey";
            this.txtSmsKey.Size = new System.Drawing.Size(55, 20);
            this.txtSmsKey.TabIndex = 3;
            // 
            // lblSmsKey
            // 
            this.lblSmsKey.AutoSize = true;
            this.lblSmsKey.Location = new System.Drawing.Point(10, 105);
            this.lblSmsKey.Name = "lblSmsKey";
            this.lblSmsKey.Size = new System.Drawing.Size(49, 13);
            this.lblSmsKey.TabIndex = 2;
            this.lblSmsKey.Text = "SMS klic";
            // 
            // txtSN
            // 
            this.txtSN.Location = new System.Drawing.Point(113, 73);
            this.txtSN.Name = "txtSN";
            this.txtSN.Size = new System.Drawing.Size(177, 20);
            this.txtSN.TabIndex = 1;
            // 
            // lblSN
            // 
            this.lblSN.AutoSize = true;
            this.lblSN.Location = new System.Drawing.Point(10, 76);
            this.lblSN.Name = "lblSN";
            this.lblSN.Size = new System.Drawing.Size(82, 13);
            this.lblSN.TabIndex = 0;
            this.lblSN.Text = "seriove cislo MJ";
            // 
            // btnActivation
            // 
            this.btnActivation.Location = new System.Drawing.Point(156, 169);
            this.btnActivation.Name = "btnActivation";
            this.btnActivation.Size = new System.Drawing.Size(75, 23);
            this.btnActivation.TabIndex = 2;
            this.btnActivation.Text = "aktivovat";
            this.btnActivation.UseVisualStyleBackColor = true;
            this.btnActivation.Click += new System.EventHandler(this.btnActivateSmartLite_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(239, 169);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "storno";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblCar
            // 
            this.lblCar.AutoSize = true;
            this.lblCar.Location = new System.Drawing.Point(110, 16);
            this.lblCar.Name = "lblCar";
            this.lblCar.Size = new System.Drawing.Size(22, 13);
            this.lblCar.TabIndex = 7;
            this.lblCar.Text = "xxx";
            // 
            // lblCarText
            // 
            this.lblCarText.AutoSize = true;
            this.lblCarText.Location = new System.Drawing.Point(10, 16);
            this.lblCarText.Name = "lblCarText";
            this.lblCarText.Size = new System.Drawing.Size(40, 13);
            this.lblCarText.TabIndex = 6;
            this.lblCarText.Text = "vozidlo";
            // 
            // frmSmartLiteActivation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 200);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnActivation);
            this.Controls.Add(this.gb);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSmartLiteActivation";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SmartLiteActivation";
            this.Load += new System.EventHandler(this.SmartLiteActivation_Load);
            this.gb.ResumeLayout(false);
            this.gb.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
