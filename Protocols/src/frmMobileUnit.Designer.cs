namespace Protocols
{
    partial class frmMobileUnit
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

        private void InitializeComponent()
        {
            this.tc = new System.Windows.Forms.TabControl();
            this.tpIdentification = new System.Windows.Forms.TabPage();
            this.gbIdentification = new System.Windows.Forms.GroupBox();
            this.txtVER = new System.Windows.Forms.TextBox();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.txtSN = new System.Windows.Forms.TextBox();
            this.lblSN = new System.Windows.Forms.Label();
            this.txtIp = new System.Windows.Forms.TextBox();
            this.lblIp = new System.Windows.Forms.Label();
            this.txtSim = new System.Windows.Forms.TextBox();
            this.lblSim = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.tpProperty = new System.Windows.Forms.TabPage();
            this.gbProperty = new System.Windows.Forms.GroupBox();
            this.chbTerminal = new System.Windows.Forms.CheckBox();
            this.chbFax = new System.Windows.Forms.CheckBox();
            this.chbSleep = new System.Windows.Forms.CheckBox();
            this.chbLite = new System.Windows.Forms.CheckBox();
            this.txtModem = new System.Windows.Forms.TextBox();
            this.lblModem = new System.Windows.Forms.Label();
            this.txtType = new System.Windows.Forms.TextBox();
            this.lblType = new System.Windows.Forms.Label();
            this.txtCan = new System.Windows.Forms.TextBox();
            this.lblCan = new System.Windows.Forms.Label();
            this.txtProtocol = new System.Windows.Forms.TextBox();
            this.lblProtocol = new System.Windows.Forms.Label();
            this.txtFirmware = new System.Windows.Forms.TextBox();
            this.lblFirmware = new System.Windows.Forms.Label();
            this.tpTerminal = new System.Windows.Forms.TabPage();
            this.gbTerminal = new System.Windows.Forms.GroupBox();
            this.txtTSTS = new System.Windows.Forms.TextBox();
            this.lblTerminalFirmware = new System.Windows.Forms.Label();
            this.txtTerminalFirmware = new System.Windows.Forms.TextBox();
            this.txtTerminalLanguage = new System.Windows.Forms.TextBox();
            this.lblTerminalType = new System.Windows.Forms.Label();
            this.txtTerminalType = new System.Windows.Forms.TextBox();
            this.lblTerminalLanguage = new System.Windows.Forms.Label();
            this.txtTerminalHardware = new System.Windows.Forms.TextBox();
            this.lblTerminalHardware = new System.Windows.Forms.Label();
            this.chbTerminalActive = new System.Windows.Forms.CheckBox();
            this.tpNote = new System.Windows.Forms.TabPage();
            this.gbNote = new System.Windows.Forms.GroupBox();
            this.txtNote = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.txtCommunicationGroup = new System.Windows.Forms.TextBox();
            this.lblCommunicationGroup = new System.Windows.Forms.Label();
            this.bgw = new System.ComponentModel.BackgroundWorker();
            this.tc.SuspendLayout();
            this.tpIdentification.SuspendLayout();
            this.gbIdentification.SuspendLayout();
            this.tpProperty.SuspendLayout();
            this.gbProperty.SuspendLayout();
            this.tpTerminal.SuspendLayout();
            this.gbTerminal.SuspendLayout();
            this.tpNote.SuspendLayout();
            this.gbNote.SuspendLayout();
            this.SuspendLayout();
            // 
            // tc
            // 
            this.tc.Controls.Add(this.tpIdentification);
            this.tc.Controls.Add(this.tpProperty);
            this.tc.Controls.Add(this.tpTerminal);
            this.tc.Controls.Add(this.tpNote);
            this.tc.Location = new System.Drawing.Point(5, 7);
            this.tc.Name = "tc";
            this.tc.SelectedIndex = 0;
            this.tc.Size = new System.Drawing.Size(483, 205);
            this.tc.TabIndex = 0;
            // 
            // tpIdentification
            // 
            this.tpIdentification.Controls.Add(this.gbIdentification);
            this.tpIdentification.Location = new System.Drawing.Point(4, 22);
            this.tpIdentification.Name = "tpIdentification";
            this.tpIdentification.Padding = new System.Windows.Forms.Padding(3);
            this.tpIdentification.Size = new System.Drawing.Size(475, 179);
            this.tpIdentification.TabIndex = 0;
            this.tpIdentification.Text = "identifikace";
            this.tpIdentification.UseVisualStyleBackColor = true;
            // 
            // gbIdentification
            // 
            this.gbIdentification.Controls.Add(this.txtCommunicationGroup);
            this.gbIdentification.Controls.Add(this.lblCommunicationGroup);
            this.gbIdentification.Controls.Add(this.txtVER);
            this.gbIdentification.Controls.Add(this.txtPort);
            this.gbIdentification.Controls.Add(this.lblPort);
            this.gbIdentification.Controls.Add(this.txtSN);
            this.gbIdentification.Controls.Add(this.lblSN);
            this.gbIdentification.Controls.Add(this.txtIp);
            this.gbIdentification.Controls.Add(this.lblIp);
            this.gbIdentification.Controls.Add(this.txtSim);
            this.gbIdentification.Controls.Add(this.lblSim);
            this.gbIdentification.Controls.Add(this.txtName);
            this.gbIdentification.Controls.Add(this.lblName);
            this.gbIdentification.Location = new System.Drawing.Point(6, 6);
            this.gbIdentification.Name = "gbIdentification";
            this.gbIdentification.Size = new System.Drawing.Size(463, 167);
            this.gbIdentification.TabIndex = 0;
            this.gbIdentification.TabStop = false;
            // 
            // txtVER
            // 
            this.txtVER.Location = new System.Drawing.Point(6, 122);
            this.txtVER.Multiline = true;
            this.txtVER.Name = "txtVER";
            this.txtVER.ReadOnly = true;
            this.txtVER.Size = new System.Drawing.Size(451, 39);
            this.txtVER.TabIndex = 26;
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(292, 93);
            this.txtPort.Name = "txtPort";
            this.txtPort.ReadOnly = true;
            this.txtPort.Size = new System.Drawing.Size(44, 20);
            this.txtPort.TabIndex = 9;
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(207, 96);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(25, 13);
            this.lblPort.TabIndex = 8;
            this.lblPort.Text = "port";
            // 
            // txtSN
            // 
            this.txtSN.Location = new System.Drawing.Point(96, 45);
            this.txtSN.Name = "txtSN";
            this.txtSN.ReadOnly = true;
            this.txtSN.Size = new System.Drawing.Size(100, 20);
            this.txtSN.TabIndex = 7;
            // 
            // lblSN
            // 
            this.lblSN.AutoSize = true;
            this.lblSN.Location = new System.Drawing.Point(6, 48);
            this.lblSN.Name = "lblSN";
            this.lblSN.Size = new System.Drawing.Size(65, 13);
            this.lblSN.TabIndex = 6;
            this.lblSN.Text = "seriove cislo";
            // 
            // txtIp
            // 
            this.txtIp.Location = new System.Drawing.Point(96, 96);
            this.txtIp.Name = "txtIp";
            this.txtIp.ReadOnly = true;
            this.txtIp.Size = new System.Drawing.Size(100, 20);
            this.txtIp.TabIndex = 5;
            // 
            // lblIp
            // 
            this.lblIp.AutoSize = true;
            this.lblIp.Location = new System.Drawing.Point(7, 96);
            this.lblIp.Name = "lblIp";
            this.lblIp.Size = new System.Drawing.Size(52, 13);
            this.lblIp.TabIndex = 4;
            this.lblIp.Text = "IP adresa";
            // 
            // txtSim
            // 
            this.txtSim.Location = new System.Drawing.Point(96, 71);
            this.txtSim.Name = "txtSim";
            this.txtSim.ReadOnly = true;
            this.txtSim.Size = new System.Drawing.Size(100, 20);
            this.txtSim.TabIndex = 3;
            // 
            // lblSim
            // 
            this.lblSim.AutoSize = true;
            this.lblSim.Location = new System.Drawing.Point(6, 74);
            this.lblSim.Name = "lblSim";
            this.lblSim.Size = new System.Drawing.Size(53, 13);
            this.lblSim.TabIndex = 2;
            this.lblSim.Text = "SIM karta";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(96, 19);
            this.txtName.Name = "txtName";
            this.txtName.ReadOnly = true;
            this.txtName.Size = new System.Drawing.Size(361, 20);
            this.txtName.TabIndex = 1;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(6, 22);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(36, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "nazev";
            // 
            // tpProperty
            // 
            this.tpProperty.Controls.Add(this.gbProperty);
            this.tpProperty.Location = new System.Drawing.Point(4, 22);
            this.tpProperty.Name = "tpProperty";
            this.tpProperty.Padding = new System.Windows.Forms.Padding(3);
            this.tpProperty.Size = new System.Drawing.Size(475, 179);
            this.tpProperty.TabIndex = 1;
            this.tpProperty.Text = "vlastnosti";
            this.tpProperty.UseVisualStyleBackColor = true;
            // 
            // gbProperty
            // 
            this.gbProperty.Controls.Add(this.chbTerminal);
            this.gbProperty.Controls.Add(this.chbFax);
            this.gbProperty.Controls.Add(this.chbSleep);
            this.gbProperty.Controls.Add(this.chbLite);
            this.gbProperty.Controls.Add(this.txtModem);
            this.gbProperty.Controls.Add(this.lblModem);
            this.gbProperty.Controls.Add(this.txtType);
            this.gbProperty.Controls.Add(this.lblType);
            this.gbProperty.Controls.Add(this.txtCan);
            this.gbProperty.Controls.Add(this.lblCan);
            this.gbProperty.Controls.Add(this.txtProtocol);
            this.gbProperty.Controls.Add(this.lblProtocol);
            this.gbProperty.Controls.Add(this.txtFirmware);
            this.gbProperty.Controls.Add(this.lblFirmware);
            this.gbProperty.Location = new System.Drawing.Point(6, 6);
            this.gbProperty.Name = "gbProperty";
            this.gbProperty.Size = new System.Drawing.Size(463, 167);
            this.gbProperty.TabIndex = 1;
            this.gbProperty.TabStop = false;
            // 
            // chbTerminal
            // 
            this.chbTerminal.AutoSize = true;
            this.chbTerminal.Enabled = false;
            this.chbTerminal.Location = new System.Drawing.Point(26, 104);
            this.chbTerminal.Name = "chbTerminal";
            this.chbTerminal.Size = new System.Drawing.Size(122, 17);
            this.chbTerminal.TabIndex = 15;
            this.chbTerminal.Text = "podpora pro terminal";
            this.chbTerminal.UseVisualStyleBackColor = true;
            // 
            // chbFax
            // 
            this.chbFax.AutoSize = true;
            this.chbFax.Enabled = false;
            this.chbFax.Location = new System.Drawing.Point(211, 104);
            this.chbFax.Name = "chbFax";
            this.chbFax.Size = new System.Drawing.Size(100, 17);
            this.chbFax.TabIndex = 14;
            this.chbFax.Text = "podpora pro fax";
            this.chbFax.UseVisualStyleBackColor = true;
            // 
            // chbSleep
            // 
            this.chbSleep.AutoSize = true;
            this.chbSleep.Enabled = false;
            this.chbSleep.Location = new System.Drawing.Point(211, 81);
            this.chbSleep.Name = "chbSleep";
            this.chbSleep.Size = new System.Drawing.Size(129, 17);
            this.chbSleep.TabIndex = 13;
            this.chbSleep.Text = "podpora pro uspavani";
            this.chbSleep.UseVisualStyleBackColor = true;
            // 
            // chbLite
            // 
            this.chbLite.AutoSize = true;
            this.chbLite.Enabled = false;
            this.chbLite.Location = new System.Drawing.Point(26, 81);
            this.chbLite.Name = "chbLite";
            this.chbLite.Size = new System.Drawing.Size(89, 17);
            this.chbLite.TabIndex = 12;
            this.chbLite.Text = "provedeni lite";
            this.chbLite.UseVisualStyleBackColor = true;
            // 
            // txtModem
            // 
            this.txtModem.Location = new System.Drawing.Point(77, 138);
            this.txtModem.Name = "txtModem";
            this.txtModem.ReadOnly = true;
            this.txtModem.Size = new System.Drawing.Size(315, 20);
            this.txtModem.TabIndex = 11;
            // 
            // lblModem
            // 
            this.lblModem.AutoSize = true;
            this.lblModem.Location = new System.Drawing.Point(7, 141);
            this.lblModem.Name = "lblModem";
            this.lblModem.Size = new System.Drawing.Size(41, 13);
            this.lblModem.TabIndex = 10;
            this.lblModem.Text = "modem";
            // 
            // txtType
            // 
            this.txtType.Location = new System.Drawing.Point(292, 48);
            this.txtType.Name = "txtType";
            this.txtType.ReadOnly = true;
            this.txtType.Size = new System.Drawing.Size(100, 20);
            this.txtType.TabIndex = 9;
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(218, 51);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(21, 13);
            this.lblType.TabIndex = 8;
            this.lblType.Text = "typ";
            // 
            // txtCan
            // 
            this.txtCan.Location = new System.Drawing.Point(292, 19);
            this.txtCan.Name = "txtCan";
            this.txtCan.ReadOnly = true;
            this.txtCan.Size = new System.Drawing.Size(100, 20);
            this.txtCan.TabIndex = 7;
            // 
            // lblCan
            // 
            this.lblCan.AutoSize = true;
            this.lblCan.Location = new System.Drawing.Point(218, 22);
            this.lblCan.Name = "lblCan";
            this.lblCan.Size = new System.Drawing.Size(56, 13);
            this.lblCan.TabIndex = 6;
            this.lblCan.Text = "can modul";
            // 
            // txtProtocol
            // 
            this.txtProtocol.Location = new System.Drawing.Point(77, 42);
            this.txtProtocol.Name = "txtProtocol";
            this.txtProtocol.ReadOnly = true;
            this.txtProtocol.Size = new System.Drawing.Size(100, 20);
            this.txtProtocol.TabIndex = 5;
            // 
            // lblProtocol
            // 
            this.lblProtocol.AutoSize = true;
            this.lblProtocol.Location = new System.Drawing.Point(7, 48);
            this.lblProtocol.Name = "lblProtocol";
            this.lblProtocol.Size = new System.Drawing.Size(45, 13);
            this.lblProtocol.TabIndex = 4;
            this.lblProtocol.Text = "protokol";
            // 
            // txtFirmware
            // 
            this.txtFirmware.Location = new System.Drawing.Point(77, 16);
            this.txtFirmware.Name = "txtFirmware";
            this.txtFirmware.ReadOnly = true;
            this.txtFirmware.Size = new System.Drawing.Size(100, 20);
            this.txtFirmware.TabIndex = 3;
            // 
            // lblFirmware
            // 
            this.lblFirmware.AutoSize = true;
            this.lblFirmware.Location = new System.Drawing.Point(6, 19);
            this.lblFirmware.Name = "lblFirmware";
            this.lblFirmware.Size = new System.Drawing.Size(46, 13);
            this.lblFirmware.TabIndex = 2;
            this.lblFirmware.Text = "firmware";
            // 
            // tpTerminal
            // 
            this.tpTerminal.Controls.Add(this.gbTerminal);
            this.tpTerminal.Location = new System.Drawing.Point(4, 22);
            this.tpTerminal.Name = "tpTerminal";
            this.tpTerminal.Padding = new System.Windows.Forms.Padding(3);
            this.tpTerminal.Size = new System.Drawing.Size(475, 179);
            this.tpTerminal.TabIndex = 2;
            this.tpTerminal.Text = "terminal";
            this.tpTerminal.UseVisualStyleBackColor = true;
            // 
            // gbTerminal
            // 
            this.gbTerminal.Controls.Add(this.txtTSTS);
            this.gbTerminal.Controls.Add(this.lblTerminalFirmware);
            this.gbTerminal.Controls.Add(this.txtTerminalFirmware);
            this.gbTerminal.Controls.Add(this.txtTerminalLanguage);
            this.gbTerminal.Controls.Add(this.lblTerminalType);
            this.gbTerminal.Controls.Add(this.txtTerminalType);
            this.gbTerminal.Controls.Add(this.lblTerminalLanguage);
            this.gbTerminal.Controls.Add(this.txtTerminalHardware);
            this.gbTerminal.Controls.Add(this.lblTerminalHardware);
            this.gbTerminal.Controls.Add(this.chbTerminalActive);
            this.gbTerminal.Location = new System.Drawing.Point(6, 6);
            this.gbTerminal.Name = "gbTerminal";
            this.gbTerminal.Size = new System.Drawing.Size(463, 170);
            this.gbTerminal.TabIndex = 1;
            this.gbTerminal.TabStop = false;
            // 
            // txtTSTS
            // 
            this.txtTSTS.Location = new System.Drawing.Point(6, 115);
            this.txtTSTS.Multiline = true;
            this.txtTSTS.Name = "txtTSTS";
            this.txtTSTS.ReadOnly = true;
            this.txtTSTS.Size = new System.Drawing.Size(451, 49);
            this.txtTSTS.TabIndex = 25;
            // 
            // lblTerminalFirmware
            // 
            this.lblTerminalFirmware.AutoSize = true;
            this.lblTerminalFirmware.Location = new System.Drawing.Point(20, 71);
            this.lblTerminalFirmware.Name = "lblTerminalFirmware";
            this.lblTerminalFirmware.Size = new System.Drawing.Size(46, 13);
            this.lblTerminalFirmware.TabIndex = 22;
            this.lblTerminalFirmware.Text = "firmware";
            // 
            // txtTerminalFirmware
            // 
            this.txtTerminalFirmware.AcceptsReturn = true;
            this.txtTerminalFirmware.Location = new System.Drawing.Point(94, 71);
            this.txtTerminalFirmware.Name = "txtTerminalFirmware";
            this.txtTerminalFirmware.ReadOnly = true;
            this.txtTerminalFirmware.Size = new System.Drawing.Size(84, 20);
            this.txtTerminalFirmware.TabIndex = 21;
            // 
            // txtTerminalLanguage
            // 
            this.txtTerminalLanguage.Location = new System.Drawing.Point(280, 68);
            this.txtTerminalLanguage.Name = "txtTerminalLanguage";
            this.txtTerminalLanguage.ReadOnly = true;
            this.txtTerminalLanguage.Size = new System.Drawing.Size(45, 20);
            this.txtTerminalLanguage.TabIndex = 20;
            // 
            // lblTerminalType
            // 
            this.lblTerminalType.AutoSize = true;
            this.lblTerminalType.Location = new System.Drawing.Point(234, 48);
            this.lblTerminalType.Name = "lblTerminalType";
            this.lblTerminalType.Size = new System.Drawing.Size(21, 13);
            this.lblTerminalType.TabIndex = 19;
            this.lblTerminalType.Text = "typ";
            // 
            // txtTerminalType
            // 
            this.txtTerminalType.Location = new System.Drawing.Point(280, 41);
            this.txtTerminalType.Name = "txtTerminalType";
            this.txtTerminalType.ReadOnly = true;
            this.txtTerminalType.Size = new System.Drawing.Size(45, 20);
            this.txtTerminalType.TabIndex = 18;
            // 
            // lblTerminalLanguage
            // 
            this.lblTerminalLanguage.AutoSize = true;
            this.lblTerminalLanguage.Location = new System.Drawing.Point(234, 71);
            this.lblTerminalLanguage.Name = "lblTerminalLanguage";
            this.lblTerminalLanguage.Size = new System.Drawing.Size(31, 13);
            this.lblTerminalLanguage.TabIndex = 17;
            this.lblTerminalLanguage.Text = "jazyk";
            // 
            // txtTerminalHardware
            // 
            this.txtTerminalHardware.Location = new System.Drawing.Point(94, 45);
            this.txtTerminalHardware.Name = "txtTerminalHardware";
            this.txtTerminalHardware.ReadOnly = true;
            this.txtTerminalHardware.Size = new System.Drawing.Size(45, 20);
            this.txtTerminalHardware.TabIndex = 16;
            // 
            // lblTerminalHardware
            // 
            this.lblTerminalHardware.AutoSize = true;
            this.lblTerminalHardware.Location = new System.Drawing.Point(20, 48);
            this.lblTerminalHardware.Name = "lblTerminalHardware";
            this.lblTerminalHardware.Size = new System.Drawing.Size(51, 13);
            this.lblTerminalHardware.TabIndex = 15;
            this.lblTerminalHardware.Text = "hardware";
            // 
            // chbTerminalActive
            // 
            this.chbTerminalActive.AutoSize = true;
            this.chbTerminalActive.Enabled = false;
            this.chbTerminalActive.Location = new System.Drawing.Point(17, 19);
            this.chbTerminalActive.Name = "chbTerminalActive";
            this.chbTerminalActive.Size = new System.Drawing.Size(117, 17);
            this.chbTerminalActive.TabIndex = 14;
            this.chbTerminalActive.Text = "aktivovany terminal";
            this.chbTerminalActive.UseVisualStyleBackColor = true;
            // 
            // tpNote
            // 
            this.tpNote.Controls.Add(this.gbNote);
            this.tpNote.Location = new System.Drawing.Point(4, 22);
            this.tpNote.Name = "tpNote";
            this.tpNote.Padding = new System.Windows.Forms.Padding(3);
            this.tpNote.Size = new System.Drawing.Size(475, 179);
            this.tpNote.TabIndex = 3;
            this.tpNote.Text = "poznamka";
            this.tpNote.UseVisualStyleBackColor = true;
            // 
            // gbNote
            // 
            this.gbNote.Controls.Add(this.txtNote);
            this.gbNote.Location = new System.Drawing.Point(6, 3);
            this.gbNote.Name = "gbNote";
            this.gbNote.Size = new System.Drawing.Size(463, 170);
            this.gbNote.TabIndex = 1;
            this.gbNote.TabStop = false;
            // 
            // txtNote
            // 
            this.txtNote.Enabled = false;
            this.txtNote.Location = new System.Drawing.Point(6, 19);
            this.txtNote.Multiline = true;
            this.txtNote.Name = "txtNote";
            this.txtNote.Size = new System.Drawing.Size(451, 145);
            this.txtNote.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(406, 218);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "ok";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // txtCommunicationGroup
            // 
            this.txtCommunicationGroup.Location = new System.Drawing.Point(292, 48);
            this.txtCommunicationGroup.Name = "txtCommunicationGroup";
            this.txtCommunicationGroup.ReadOnly = true;
            this.txtCommunicationGroup.Size = new System.Drawing.Size(165, 20);
            this.txtCommunicationGroup.TabIndex = 28;
            // 
            // lblCommunicationGroup
            // 
            this.lblCommunicationGroup.Location = new System.Drawing.Point(207, 45);
            this.lblCommunicationGroup.Name = "lblCommunicationGroup";
            this.lblCommunicationGroup.Size = new System.Drawing.Size(91, 42);
            this.lblCommunicationGroup.TabIndex = 27;
            this.lblCommunicationGroup.Text = "komunikacni skupina";
            // 
            // bgw
            // 
            this.bgw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgw_DoWork);
            this.bgw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgw_RunWorkerCompleted);
            // 
            // frmMobileUnit
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnOk;
            this.ClientSize = new System.Drawing.Size(493, 250);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.tc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMobileUnit";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MobileUnit";
            this.Load += new System.EventHandler(this.frmMobileUnit_Load);
            this.tc.ResumeLayout(false);
            this.tpIdentification.ResumeLayout(false);
            this.gbIdentification.ResumeLayout(false);
            this.gbIdentification.PerformLayout();
            this.tpProperty.ResumeLayout(false);
            this.gbProperty.ResumeLayout(false);
            this.gbProperty.PerformLayout();
            this.tpTerminal.ResumeLayout(false);
            this.gbTerminal.ResumeLayout(false);
            this.gbTerminal.PerformLayout();
            this.tpNote.ResumeLayout(false);
            this.gbNote.ResumeLayout(false);
            this.gbNote.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabControl tc;
        private System.Windows.Forms.TabPage tpIdentification;
        private System.Windows.Forms.TabPage tpProperty;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.TabPage tpTerminal;
        private System.Windows.Forms.TabPage tpNote;
        private System.Windows.Forms.GroupBox gbIdentification;
        private System.Windows.Forms.TextBox txtIp;
        private System.Windows.Forms.Label lblIp;
        private System.Windows.Forms.TextBox txtSim;
        private System.Windows.Forms.Label lblSim;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.GroupBox gbProperty;
        private System.Windows.Forms.CheckBox chbTerminal;
        private System.Windows.Forms.CheckBox chbFax;
        private System.Windows.Forms.CheckBox chbSleep;
        private System.Windows.Forms.CheckBox chbLite;
        private System.Windows.Forms.TextBox txtModem;
        private System.Windows.Forms.Label lblModem;
        private System.Windows.Forms.TextBox txtType;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.TextBox txtCan;
        private System.Windows.Forms.Label lblCan;
        private System.Windows.Forms.TextBox txtProtocol;
        private System.Windows.Forms.Label lblProtocol;
        private System.Windows.Forms.TextBox txtFirmware;
        private System.Windows.Forms.Label lblFirmware;
        private System.Windows.Forms.GroupBox gbTerminal;
        private System.Windows.Forms.TextBox txtTerminalHardware;
        private System.Windows.Forms.Label lblTerminalHardware;
        private System.Windows.Forms.CheckBox chbTerminalActive;
        private System.Windows.Forms.GroupBox gbNote;
        private System.Windows.Forms.TextBox txtNote;
        private System.Windows.Forms.TextBox txtTSTS;
        private System.Windows.Forms.Label lblTerminalFirmware;
        private System.Windows.Forms.TextBox txtTerminalFirmware;
        private System.Windows.Forms.TextBox txtTerminalLanguage;
        private System.Windows.Forms.Label lblTerminalType;
        private System.Windows.Forms.TextBox txtTerminalType;
        private System.Windows.Forms.Label lblTerminalLanguage;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.TextBox txtSN;
        private System.Windows.Forms.Label lblSN;
        private System.Windows.Forms.TextBox txtVER;
        private System.Windows.Forms.TextBox txtCommunicationGroup;
        private System.Windows.Forms.Label lblCommunicationGroup;
        private System.ComponentModel.BackgroundWorker bgw;
    }
}
