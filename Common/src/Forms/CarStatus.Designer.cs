using System;
using System.Drawing;
using System.Windows.Forms;

namespace Common.Forms
{
    partial class CarStatus : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Label L_Title;
        private GroupBox G_Identification;
        private Label L_Name;
        private TextBox T_Sim;
        private Label L_Sim;
        private TextBox T_SPZ;
        private Label L_SPZ;
        private TextBox T_Group;
        private Label L_Group;
        private TextBox T_Name;
        private GroupBox groupBox1;
        private TextBox T_SampleTime;
        private Label L_SampleTime;
        private TextBox T_Status;
        private TabControl TC;
        private TabPage TP_Overview;
        private TabPage TP_Position;
        private TabPage TP_Status;
        private TabPage TP_BinIn;
        private TabPage TP_BinOut;
        private TabPage TP_Analogs;
        private TextBox T_OPlace;
        private Label L_OPlace;
        private CheckBox CB_OGpsValid;
        private TextBox T_OSpeed;
        private Label L_OSpeed;
        private TextBox T_OTrailer;
        private Label L_OTrailer;
        private TextBox T_ODriver;
        private Label L_ODriver;
        private TextBox T_OGpsTime;
        private Label L_OGpsTime;
        private Label L_OTacho2;
        private Label L_OSpeed2;
        private TextBox T_OTacho;
        private Label L_OTacho;
        private Button B_Refresh;
        private Button B_Close;
        private Label L_Azimuth2;
        private TextBox T_Azimuth;
        private Label L_Azimuth;
        private Label L_Altitude2;
        private TextBox T_Altitude;
        private Label L_Altitude;
        private Label L_Speed2;
        private TextBox T_Speed;
        private Label L_Speed;
        private TextBox T_GpsTime;
        private Label L_GpsTime;
        private TextBox T_Latitude;
        private Label L_Latitude;
        private TextBox T_Longitude;
        private Label L_Longitude;
        private CheckBox CB_GpsValid;
        private TextBox T_Place;
        private Label L_Place;
        private CheckBox CB_AlarmOutsideBorder;
        private CheckBox CB_AlarmInvalidGps;
        private CheckBox CB_AlarmBorderWatch;
        private CheckBox CB_AlarmAnalog;
        private CheckBox CB_AlarmBinary;
        private Label L_DetectPosition;
        private Label L_Alarm;
        private Label L_BinIn;
        private Label L_BinOut;
        private Label L_Analog;
        private Label L_Temperature2;
        private TextBox T_Temperature;
        private Label L_Temperature;
        private Label L_Revolutions2;
        private TextBox T_Revolutions;
        private Label L_Revolutions;
        private Label L_Battery2;
        private TextBox T_Battery;
        private Label L_Battery;
        private Label L_PowerSupply2;
        private TextBox T_PowerSupply;
        private Label L_PowerSupply;
        private TabPage TP_Memory;
        private Label L_UsedMemory3;
        private TextBox T_UsedMemory2;
        private Label L_UsedMemory2;
        private TextBox T_UsedMemory;
        private Label L_UsedMemory;
        private TextBox T_LastRecalc;
        private Label L_LastRecalc;
        private TextBox T_LastSample;
        private Label L_LastSample;
        private TextBox T_TimePercent;
        private TextBox T_MemoryDeleted;
        private Label L_MemoryDeleted;
        private TextBox T_MemoryRed;
        private Label L_MemoryRed;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.L_Title = new System.Windows.Forms.Label();
            this.G_Identification = new System.Windows.Forms.GroupBox();
            this.T_Sim = new System.Windows.Forms.TextBox();
            this.L_Sim = new System.Windows.Forms.Label();
            this.T_SPZ = new System.Windows.Forms.TextBox();
            this.L_SPZ = new System.Windows.Forms.Label();
            this.T_Group = new System.Windows.Forms.TextBox();
            this.L_Group = new System.Windows.Forms.Label();
            this.T_Name = new System.Windows.Forms.TextBox();
            this.L_Name = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.T_Status = new System.Windows.Forms.TextBox();
            this.T_SampleTime = new System.Windows.Forms.TextBox();
            this.L_SampleTime = new System.Windows.Forms.Label();
            this.TC = new System.Windows.Forms.TabControl();
            this.TP_Overview = new System.Windows.Forms.TabPage();
            this.L_OTacho2 = new System.Windows.Forms.Label();
            this.L_OSpeed2 = new System.Windows.Forms.Label();
            this.T_OTacho = new System.Windows.Forms.TextBox();
            this.L_OTacho = new System.Windows.Forms.Label();
            this.T_OSpeed = new System.Windows.Forms.TextBox();
            this.L_OSpeed = new System.Windows.Forms.Label();
            this.T_OTrailer = new System.Windows.Forms.TextBox();
            this.L_OTrailer = new System.Windows.Forms.Label();
            this.T_ODriver = new System.Windows.Forms.TextBox();
            this.L_ODriver = new System.Windows.Forms.Label();
            this.T_OGpsTime = new System.Windows.Forms.TextBox();
            this.L_OGpsTime = new System.Windows.Forms.Label();
            this.CB_OGpsValid = new System.Windows.Forms.CheckBox();
            this.T_OPlace = new System.Windows.Forms.TextBox();
            this.L_OPlace = new System.Windows.Forms.Label();
            this.TP_Position = new System.Windows.Forms.TabPage();
            this.L_Azimuth2 = new System.Windows.Forms.Label();
            this.T_Azimuth = new System.Windows.Forms.TextBox();
            this.L_Azimuth = new System.Windows.Forms.Label();
            this.L_Altitude2 = new System.Windows.Forms.Label();
            this.T_Altitude = new System.Windows.Forms.TextBox();
            this.L_Altitude = new System.Windows.Forms.Label();
            this.L_Speed2 = new System.Windows.Forms.Label();
            this.T_Speed = new System.Windows.Forms.TextBox();
            this.L_Speed = new System.Windows.Forms.Label();
            this.T_GpsTime = new System.Windows.Forms.TextBox();
            this.L_GpsTime = new System.Windows.Forms.Label();
            this.T_Latitude = new System.Windows.Forms.TextBox();
            this.L_Latitude = new System.Windows.Forms.Label();
            this.T_Longitude = new System.Windows.Forms.TextBox();
            this.L_Longitude = new System.Windows.Forms.Label();
            this.CB_GpsValid = new System.Windows.Forms.CheckBox();
            this.T_Place = new System.Windows.Forms.TextBox();
            this.L_Place = new System.Windows.Forms.Label();
            this.TP_Status = new System.Windows.Forms.TabPage();
            this.CB_AlarmOutsideBorder = new System.Windows.Forms.CheckBox();
            this.CB_AlarmInvalidGps = new System.Windows.Forms.CheckBox();
            this.CB_AlarmBorderWatch = new System.Windows.Forms.CheckBox();
            this.CB_AlarmAnalog = new System.Windows.Forms.CheckBox();
            this.CB_AlarmBinary = new System.Windows.Forms.CheckBox();
            this.L_DetectPosition = new System.Windows.Forms.Label();
            this.L_Alarm = new System.Windows.Forms.Label();
            this.TP_BinIn = new System.Windows.Forms.TabPage();
            this.L_BinIn = new System.Windows.Forms.Label();
            this.TP_BinOut = new System.Windows.Forms.TabPage();
            this.L_BinOut = new System.Windows.Forms.Label();
            this.TP_Analogs = new System.Windows.Forms.TabPage();
            this.L_Temperature2 = new System.Windows.Forms.Label();
            this.T_Temperature = new System.Windows.Forms.TextBox();
            this.L_Temperature = new System.Windows.Forms.Label();
            this.L_Revolutions2 = new System.Windows.Forms.Label();
            this.T_Revolutions = new System.Windows.Forms.TextBox();
            this.L_Revolutions = new System.Windows.Forms.Label();
            this.L_Battery2 = new System.Windows.Forms.Label();
            this.T_Battery = new System.Windows.Forms.TextBox();
            this.L_Battery = new System.Windows.Forms.Label();
            this.L_PowerSupply2 = new System.Windows.Forms.Label();
            this.T_PowerSupply = new System.Windows.Forms.TextBox();
            this.L_PowerSupply = new System.Windows.Forms.Label();
            this.L_Analog = new System.Windows.Forms.Label();
            this.TP_Memory = new System.Windows.Forms.TabPage();
            this.T_LastRecalc = new System.Windows.Forms.TextBox();
            this.L_LastRecalc = new System.Windows.Forms.Label();
            this.T_LastSample = new System.Windows.Forms.TextBox();
            this.L_LastSample = new System.Windows.Forms.Label();
            this.T_TimePercent = new System.Windows.Forms.TextBox();
            this.T_MemoryDeleted = new System.Windows.Forms.TextBox();
            this.L_MemoryDeleted = new System.Windows.Forms.Label();
            this.T_MemoryRed = new System.Windows.Forms.TextBox();
            this.L_MemoryRed = new System.Windows.Forms.Label();
            this.L_UsedMemory3 = new System.Windows.Forms.Label();
            this.T_UsedMemory2 = new System.Windows.Forms.TextBox();
            this.L_UsedMemory2 = new System.Windows.Forms.Label();
            this.T_UsedMemory = new System.Windows.Forms.TextBox();
            this.L_UsedMemory = new System.Windows.Forms.Label();
            this.B_Refresh = new System.Windows.Forms.Button();
            this.B_Close = new System.Windows.Forms.Button();
            this.G_Identification.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.TC.SuspendLayout();
            this.TP_Overview.SuspendLayout();
            this.TP_Position.SuspendLayout();
            this.TP_Status.SuspendLayout();
            this.TP_BinIn.SuspendLayout();
            this.TP_BinOut.SuspendLayout();
            this.TP_Analogs.SuspendLayout();
            this.TP_Memory.SuspendLayout();
            this.SuspendLayout();
            // 
            // L_Title
            // 
            this.L_Title.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.L_Title.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.L_Title.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.L_Title.ForeColor = System.Drawing.SystemColors.InfoText;
            this.L_Title.Location = new System.Drawing.Point(12, 9);
            this.L_Title.Name = "L_Title";
            this.L_Title.Size = new System.Drawing.Size(498, 32);
            this.L_Title.TabIndex = 1;
            this.L_Title.Text = "stav vozidla";
            this.L_Title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // G_Identification
            // 
            this.G_Identification.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.G_Identification.Controls.Add(this.T_Sim);
            this.G_Identification.Controls.Add(this.L_Sim);
            this.G_Identification.Controls.Add(this.T_SPZ);
            this.G_Identification.Controls.Add(this.L_SPZ);
            this.G_Identification.Controls.Add(this.T_Group);
            this.G_Identification.Controls.Add(this.L_Group);
            this.G_Identification.Controls.Add(this.T_Name);
            this.G_Identification.Controls.Add(this.L_Name);
            this.G_Identification.Location = new System.Drawing.Point(12, 44);
            this.G_Identification.Name = "G_Identification";
            this.G_Identification.Size = new System.Drawing.Size(498, 73);
            this.G_Identification.TabIndex = 2;
            this.G_Identification.TabStop = false;
            this.G_Identification.Text = "identifikace vozidla";
            // 
            // T_Sim
            // 
            this.T_Sim.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_Sim.Location = new System.Drawing.Point(347, 45);
            this.T_Sim.Name = "T_Sim";
            this.T_Sim.ReadOnly = true;
            this.T_Sim.Size = new System.Drawing.Size(136, 20);
            this.T_Sim.TabIndex = 7;
            this.T_Sim.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_Sim
            // 
            this.L_Sim.AutoSize = true;
            this.L_Sim.Location = new System.Drawing.Point(269, 48);
            this.L_Sim.Name = "L_Sim";
            this.L_Sim.Size = new System.Drawing.Size(22, 13);
            this.L_Sim.TabIndex = 6;
            this.L_Sim.Text = "sim";
            // 
            // T_SPZ
            // 
            this.T_SPZ.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_SPZ.Location = new System.Drawing.Point(347, 19);
            this.T_SPZ.Name = "T_SPZ";
            this.T_SPZ.ReadOnly = true;
            this.T_SPZ.Size = new System.Drawing.Size(136, 20);
            this.T_SPZ.TabIndex = 5;
            this.T_SPZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_SPZ
            // 
            this.L_SPZ.AutoSize = true;
            this.L_SPZ.Location = new System.Drawing.Point(269, 22);
            this.L_SPZ.Name = "L_SPZ";
            this.L_SPZ.Size = new System.Drawing.Size(23, 13);
            this.L_SPZ.TabIndex = 4;
            this.L_SPZ.Text = "spz";
            // 
            // T_Group
            // 
            this.T_Group.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_Group.Location = new System.Drawing.Point(73, 45);
            this.T_Group.Name = "T_Group";
            this.T_Group.ReadOnly = true;
            this.T_Group.Size = new System.Drawing.Size(147, 20);
            this.T_Group.TabIndex = 3;
            this.T_Group.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_Group
            // 
            this.L_Group.AutoSize = true;
            this.L_Group.Location = new System.Drawing.Point(6, 48);
            this.L_Group.Name = "L_Group";
            this.L_Group.Size = new System.Drawing.Size(44, 13);
            this.L_Group.TabIndex = 2;
            this.L_Group.Text = "skupina";
            // 
            // T_Name
            // 
            this.T_Name.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_Name.Location = new System.Drawing.Point(73, 19);
            this.T_Name.Name = "T_Name";
            this.T_Name.ReadOnly = true;
            this.T_Name.Size = new System.Drawing.Size(147, 20);
            this.T_Name.TabIndex = 1;
            this.T_Name.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_Name
            // 
            this.L_Name.AutoSize = true;
            this.L_Name.Location = new System.Drawing.Point(6, 22);
            this.L_Name.Name = "L_Name";
            this.L_Name.Size = new System.Drawing.Size(36, 13);
            this.L_Name.TabIndex = 0;
            this.L_Name.Text = "nazev";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.T_Status);
            this.groupBox1.Controls.Add(this.T_SampleTime);
            this.groupBox1.Controls.Add(this.L_SampleTime);
            this.groupBox1.Location = new System.Drawing.Point(12, 121);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(498, 36);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            // 
            // T_Status
            // 
            this.T_Status.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_Status.Location = new System.Drawing.Point(272, 11);
            this.T_Status.Name = "T_Status";
            this.T_Status.ReadOnly = true;
            this.T_Status.Size = new System.Drawing.Size(211, 20);
            this.T_Status.TabIndex = 2;
            this.T_Status.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // T_SampleTime
            // 
            this.T_SampleTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_SampleTime.Location = new System.Drawing.Point(73, 11);
            this.T_SampleTime.Name = "T_SampleTime";
            this.T_SampleTime.ReadOnly = true;
            this.T_SampleTime.Size = new System.Drawing.Size(147, 20);
            this.T_SampleTime.TabIndex = 1;
            this.T_SampleTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_SampleTime
            // 
            this.L_SampleTime.AutoSize = true;
            this.L_SampleTime.Location = new System.Drawing.Point(6, 13);
            this.L_SampleTime.Name = "L_SampleTime";
            this.L_SampleTime.Size = new System.Drawing.Size(37, 13);
            this.L_SampleTime.TabIndex = 0;
            this.L_SampleTime.Text = "cas mj";
            // 
            // TC
            // 
            this.TC.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TC.Controls.Add(this.TP_Overview);
            this.TC.Controls.Add(this.TP_Position);
            this.TC.Controls.Add(this.TP_Status);
            this.TC.Controls.Add(this.TP_BinIn);
            this.TC.Controls.Add(this.TP_BinOut);
            this.TC.Controls.Add(this.TP_Analogs);
            this.TC.Controls.Add(this.TP_Memory);
            this.TC.Location = new System.Drawing.Point(12, 164);
            this.TC.Name = "TC";
            this.TC.SelectedIndex = 0;
            this.TC.Size = new System.Drawing.Size(498, 136);
            this.TC.TabIndex = 4;
            // 
            // TP_Overview
            // 
            this.TP_Overview.Controls.Add(this.L_OTacho2);
            this.TP_Overview.Controls.Add(this.L_OSpeed2);
            this.TP_Overview.Controls.Add(this.T_OTacho);
            this.TP_Overview.Controls.Add(this.L_OTacho);
            this.TP_Overview.Controls.Add(this.T_OSpeed);
            this.TP_Overview.Controls.Add(this.L_OSpeed);
            this.TP_Overview.Controls.Add(this.T_OTrailer);
            this.TP_Overview.Controls.Add(this.L_OTrailer);
            this.TP_Overview.Controls.Add(this.T_ODriver);
            this.TP_Overview.Controls.Add(this.L_ODriver);
            this.TP_Overview.Controls.Add(this.T_OGpsTime);
            this.TP_Overview.Controls.Add(this.L_OGpsTime);
            this.TP_Overview.Controls.Add(this.CB_OGpsValid);
            this.TP_Overview.Controls.Add(this.T_OPlace);
            this.TP_Overview.Controls.Add(this.L_OPlace);
            this.TP_Overview.Location = new System.Drawing.Point(4, 22);
            this.TP_Overview.Name = "TP_Overview";
            this.TP_Overview.Padding = new System.Windows.Forms.Padding(3);
            this.TP_Overview.Size = new System.Drawing.Size(490, 110);
            this.TP_Overview.TabIndex = 0;
            this.TP_Overview.Text = "prehled";
            this.TP_Overview.UseVisualStyleBackColor = true;
            // 
            // L_OTacho2
            // 
            this.L_OTacho2.AutoSize = true;
            this.L_OTacho2.Location = new System.Drawing.Point(432, 87);
            this.L_OTacho2.Name = "L_OTacho2";
            this.L_OTacho2.Size = new System.Drawing.Size(21, 13);
            this.L_OTacho2.TabIndex = 14;
            this.L_OTacho2.Text = "km";
            // 
            // L_OSpeed2
            // 
            this.L_OSpeed2.AutoSize = true;
            this.L_OSpeed2.Location = new System.Drawing.Point(432, 61);
            this.L_OSpeed2.Name = "L_OSpeed2";
            this.L_OSpeed2.Size = new System.Drawing.Size(32, 13);
            this.L_OSpeed2.TabIndex = 12;
            this.L_OSpeed2.Text = "km/h";
            // 
            // T_OTacho
            // 
            this.T_OTacho.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_OTacho.Location = new System.Drawing.Point(343, 84);
            this.T_OTacho.Name = "T_OTacho";
            this.T_OTacho.ReadOnly = true;
            this.T_OTacho.Size = new System.Drawing.Size(83, 20);
            this.T_OTacho.TabIndex = 13;
            this.T_OTacho.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_OTacho
            // 
            this.L_OTacho.AutoSize = true;
            this.L_OTacho.Location = new System.Drawing.Point(265, 87);
            this.L_OTacho.Name = "L_OTacho";
            this.L_OTacho.Size = new System.Drawing.Size(34, 13);
            this.L_OTacho.TabIndex = 11;
            this.L_OTacho.Text = "tacho";
            // 
            // T_OSpeed
            // 
            this.T_OSpeed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_OSpeed.Location = new System.Drawing.Point(343, 58);
            this.T_OSpeed.Name = "T_OSpeed";
            this.T_OSpeed.ReadOnly = true;
            this.T_OSpeed.Size = new System.Drawing.Size(83, 20);
            this.T_OSpeed.TabIndex = 10;
            this.T_OSpeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_OSpeed
            // 
            this.L_OSpeed.AutoSize = true;
            this.L_OSpeed.Location = new System.Drawing.Point(265, 61);
            this.L_OSpeed.Name = "L_OSpeed";
            this.L_OSpeed.Size = new System.Drawing.Size(43, 13);
            this.L_OSpeed.TabIndex = 9;
            this.L_OSpeed.Text = "rychlost";
            // 
            // T_OTrailer
            // 
            this.T_OTrailer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_OTrailer.Location = new System.Drawing.Point(343, 32);
            this.T_OTrailer.Name = "T_OTrailer";
            this.T_OTrailer.ReadOnly = true;
            this.T_OTrailer.Size = new System.Drawing.Size(136, 20);
            this.T_OTrailer.TabIndex = 8;
            this.T_OTrailer.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_OTrailer
            // 
            this.L_OTrailer.AutoSize = true;
            this.L_OTrailer.Location = new System.Drawing.Point(265, 35);
            this.L_OTrailer.Name = "L_OTrailer";
            this.L_OTrailer.Size = new System.Drawing.Size(36, 13);
            this.L_OTrailer.TabIndex = 7;
            this.L_OTrailer.Text = "naves";
            // 
            // T_ODriver
            // 
            this.T_ODriver.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_ODriver.Location = new System.Drawing.Point(343, 6);
            this.T_ODriver.Name = "T_ODriver";
            this.T_ODriver.ReadOnly = true;
            this.T_ODriver.Size = new System.Drawing.Size(136, 20);
            this.T_ODriver.TabIndex = 6;
            this.T_ODriver.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_ODriver
            // 
            this.L_ODriver.AutoSize = true;
            this.L_ODriver.Location = new System.Drawing.Point(265, 9);
            this.L_ODriver.Name = "L_ODriver";
            this.L_ODriver.Size = new System.Drawing.Size(26, 13);
            this.L_ODriver.TabIndex = 5;
            this.L_ODriver.Text = "ridic";
            // 
            // T_OGpsTime
            // 
            this.T_OGpsTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_OGpsTime.Location = new System.Drawing.Point(69, 74);
            this.T_OGpsTime.Name = "T_OGpsTime";
            this.T_OGpsTime.ReadOnly = true;
            this.T_OGpsTime.Size = new System.Drawing.Size(178, 20);
            this.T_OGpsTime.TabIndex = 4;
            this.T_OGpsTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_OGpsTime
            // 
            this.L_OGpsTime.AutoSize = true;
            this.L_OGpsTime.Location = new System.Drawing.Point(2, 77);
            this.L_OGpsTime.Name = "L_OGpsTime";
            this.L_OGpsTime.Size = new System.Drawing.Size(44, 13);
            this.L_OGpsTime.TabIndex = 3;
            this.L_OGpsTime.Text = "cas gps";
            // 
            // CB_OGpsValid
            // 
            this.CB_OGpsValid.AutoSize = true;
            this.CB_OGpsValid.Enabled = false;
            this.CB_OGpsValid.Location = new System.Drawing.Point(69, 45);
            this.CB_OGpsValid.Name = "CB_OGpsValid";
            this.CB_OGpsValid.Size = new System.Drawing.Size(110, 17);
            this.CB_OGpsValid.TabIndex = 2;
            this.CB_OGpsValid.Text = "gps poloha platna";
            this.CB_OGpsValid.UseVisualStyleBackColor = true;
            // 
            // T_OPlace
            // 
            this.T_OPlace.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_OPlace.Location = new System.Drawing.Point(69, 6);
            this.T_OPlace.Multiline = true;
            this.T_OPlace.Name = "T_OPlace";
            this.T_OPlace.ReadOnly = true;
            this.T_OPlace.Size = new System.Drawing.Size(178, 35);
            this.T_OPlace.TabIndex = 1;
            this.T_OPlace.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_OPlace
            // 
            this.L_OPlace.AutoSize = true;
            this.L_OPlace.Location = new System.Drawing.Point(2, 19);
            this.L_OPlace.Name = "L_OPlace";
            this.L_OPlace.Size = new System.Drawing.Size(31, 13);
            this.L_OPlace.TabIndex = 0;
            this.L_OPlace.Text = "misto";
            // 
            // TP_Position
            // 
            this.TP_Position.Controls.Add(this.L_Azimuth2);
            this.TP_Position.Controls.Add(this.T_Azimuth);
            this.TP_Position.Controls.Add(this.L_Azimuth);
            this.TP_Position.Controls.Add(this.L_Altitude2);
            this.TP_Position.Controls.Add(this.T_Altitude);
            this.TP_Position.Controls.Add(this.L_Altitude);
            this.TP_Position.Controls.Add(this.L_Speed2);
            this.TP_Position.Controls.Add(this.T_Speed);
            this.TP_Position.Controls.Add(this.L_Speed);
            this.TP_Position.Controls.Add(this.T_GpsTime);
            this.TP_Position.Controls.Add(this.L_GpsTime);
            this.TP_Position.Controls.Add(this.T_Latitude);
            this.TP_Position.Controls.Add(this.L_Latitude);
            this.TP_Position.Controls.Add(this.T_Longitude);
            this.TP_Position.Controls.Add(this.L_Longitude);
            this.TP_Position.Controls.Add(this.CB_GpsValid);
            this.TP_Position.Controls.Add(this.T_Place);
            this.TP_Position.Controls.Add(this.L_Place);
            this.TP_Position.Location = new System.Drawing.Point(4, 22);
            this.TP_Position.Name = "TP_Position";
            this.TP_Position.Padding = new System.Windows.Forms.Padding(3);
            this.TP_Position.Size = new System.Drawing.Size(490, 110);
            this.TP_Position.TabIndex = 1;
            this.TP_Position.Text = "pozice";
            this.TP_Position.UseVisualStyleBackColor = true;
            // 
            // L_Azimuth2
            // 
            this.L_Azimuth2.AutoSize = true;
            this.L_Azimuth2.Location = new System.Drawing.Point(432, 87);
            this.L_Azimuth2.Name = "L_Azimuth2";
            this.L_Azimuth2.Size = new System.Drawing.Size(11, 13);
            this.L_Azimuth2.TabIndex = 24;
            this.L_Azimuth2.Text = "°";
            // 
            // T_Azimuth
            // 
            this.T_Azimuth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_Azimuth.Location = new System.Drawing.Point(343, 84);
            this.T_Azimuth.Name = "T_Azimuth";
            this.T_Azimuth.ReadOnly = true;
            this.T_Azimuth.Size = new System.Drawing.Size(83, 20);
            this.T_Azimuth.TabIndex = 23;
            this.T_Azimuth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_Azimuth
            // 
            this.L_Azimuth.AutoSize = true;
            this.L_Azimuth.Location = new System.Drawing.Point(265, 87);
            this.L_Azimuth.Name = "L_Azimuth";
            this.L_Azimuth.Size = new System.Drawing.Size(29, 13);
            this.L_Azimuth.TabIndex = 22;
            this.L_Azimuth.Text = "smer";
            // 
            // L_Altitude2
            // 
            this.L_Altitude2.AutoSize = true;
            this.L_Altitude2.Location = new System.Drawing.Point(432, 61);
            this.L_Altitude2.Name = "L_Altitude2";
            this.L_Altitude2.Size = new System.Drawing.Size(15, 13);
            this.L_Altitude2.TabIndex = 21;
            this.L_Altitude2.Text = "m";
            // 
            // T_Altitude
            // 
            this.T_Altitude.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_Altitude.Location = new System.Drawing.Point(343, 58);
            this.T_Altitude.Name = "T_Altitude";
            this.T_Altitude.ReadOnly = true;
            this.T_Altitude.Size = new System.Drawing.Size(83, 20);
            this.T_Altitude.TabIndex = 20;
            this.T_Altitude.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_Altitude
            // 
            this.L_Altitude.AutoSize = true;
            this.L_Altitude.Location = new System.Drawing.Point(265, 61);
            this.L_Altitude.Name = "L_Altitude";
            this.L_Altitude.Size = new System.Drawing.Size(35, 13);
            this.L_Altitude.TabIndex = 19;
            this.L_Altitude.Text = "vyska";
            // 
            // L_Speed2
            // 
            this.L_Speed2.AutoSize = true;
            this.L_Speed2.Location = new System.Drawing.Point(432, 35);
            this.L_Speed2.Name = "L_Speed2";
            this.L_Speed2.Size = new System.Drawing.Size(32, 13);
            this.L_Speed2.TabIndex = 18;
            this.L_Speed2.Text = "km/h";
            // 
            // T_Speed
            // 
            this.T_Speed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_Speed.Location = new System.Drawing.Point(343, 32);
            this.T_Speed.Name = "T_Speed";
            this.T_Speed.ReadOnly = true;
            this.T_Speed.Size = new System.Drawing.Size(83, 20);
            this.T_Speed.TabIndex = 17;
            this.T_Speed.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_Speed
            // 
            this.L_Speed.AutoSize = true;
            this.L_Speed.Location = new System.Drawing.Point(265, 35);
            this.L_Speed.Name = "L_Speed";
            this.L_Speed.Size = new System.Drawing.Size(43, 13);
            this.L_Speed.TabIndex = 16;
            this.L_Speed.Text = "rychlost";
            // 
            // T_GpsTime
            // 
            this.T_GpsTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_GpsTime.Location = new System.Drawing.Point(343, 6);
            this.T_GpsTime.Name = "T_GpsTime";
            this.T_GpsTime.ReadOnly = true;
            this.T_GpsTime.Size = new System.Drawing.Size(136, 20);
            this.T_GpsTime.TabIndex = 15;
            this.T_GpsTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_GpsTime
            // 
            this.L_GpsTime.AutoSize = true;
            this.L_GpsTime.Location = new System.Drawing.Point(265, 9);
            this.L_GpsTime.Name = "L_GpsTime";
            this.L_GpsTime.Size = new System.Drawing.Size(44, 13);
            this.L_GpsTime.TabIndex = 14;
            this.L_GpsTime.Text = "cas gps";
            // 
            // T_Latitude
            // 
            this.T_Latitude.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_Latitude.Location = new System.Drawing.Point(69, 89);
            this.T_Latitude.Name = "T_Latitude";
            this.T_Latitude.ReadOnly = true;
            this.T_Latitude.Size = new System.Drawing.Size(136, 20);
            this.T_Latitude.TabIndex = 13;
            this.T_Latitude.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_Latitude
            // 
            this.L_Latitude.AutoSize = true;
            this.L_Latitude.Location = new System.Drawing.Point(2, 93);
            this.L_Latitude.Name = "L_Latitude";
            this.L_Latitude.Size = new System.Drawing.Size(29, 13);
            this.L_Latitude.TabIndex = 12;
            this.L_Latitude.Text = "sirka";
            // 
            // T_Longitude
            // 
            this.T_Longitude.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_Longitude.Location = new System.Drawing.Point(69, 67);
            this.T_Longitude.Name = "T_Longitude";
            this.T_Longitude.ReadOnly = true;
            this.T_Longitude.Size = new System.Drawing.Size(136, 20);
            this.T_Longitude.TabIndex = 11;
            this.T_Longitude.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_Longitude
            // 
            this.L_Longitude.AutoSize = true;
            this.L_Longitude.Location = new System.Drawing.Point(2, 71);
            this.L_Longitude.Name = "L_Longitude";
            this.L_Longitude.Size = new System.Drawing.Size(33, 13);
            this.L_Longitude.TabIndex = 10;
            this.L_Longitude.Text = "delka";
            // 
            // CB_GpsValid
            // 
            this.CB_GpsValid.AutoSize = true;
            this.CB_GpsValid.Enabled = false;
            this.CB_GpsValid.Location = new System.Drawing.Point(69, 45);
            this.CB_GpsValid.Name = "CB_GpsValid";
            this.CB_GpsValid.Size = new System.Drawing.Size(110, 17);
            this.CB_GpsValid.TabIndex = 9;
            this.CB_GpsValid.Text = "gps poloha platna";
            this.CB_GpsValid.UseVisualStyleBackColor = true;
            // 
            // T_Place
            // 
            this.T_Place.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_Place.Location = new System.Drawing.Point(69, 6);
            this.T_Place.Multiline = true;
            this.T_Place.Name = "T_Place";
            this.T_Place.ReadOnly = true;
            this.T_Place.Size = new System.Drawing.Size(178, 35);
            this.T_Place.TabIndex = 8;
            this.T_Place.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_Place
            // 
            this.L_Place.AutoSize = true;
            this.L_Place.Location = new System.Drawing.Point(2, 19);
            this.L_Place.Name = "L_Place";
            this.L_Place.Size = new System.Drawing.Size(31, 13);
            this.L_Place.TabIndex = 7;
            this.L_Place.Text = "misto";
            // 
            // TP_Status
            // 
            this.TP_Status.Controls.Add(this.CB_AlarmOutsideBorder);
            this.TP_Status.Controls.Add(this.CB_AlarmInvalidGps);
            this.TP_Status.Controls.Add(this.CB_AlarmBorderWatch);
            this.TP_Status.Controls.Add(this.CB_AlarmAnalog);
            this.TP_Status.Controls.Add(this.CB_AlarmBinary);
            this.TP_Status.Controls.Add(this.L_DetectPosition);
            this.TP_Status.Controls.Add(this.L_Alarm);
            this.TP_Status.Location = new System.Drawing.Point(4, 22);
            this.TP_Status.Name = "TP_Status";
            this.TP_Status.Padding = new System.Windows.Forms.Padding(3);
            this.TP_Status.Size = new System.Drawing.Size(490, 110);
            this.TP_Status.TabIndex = 2;
            this.TP_Status.Text = "stav vozidla";
            this.TP_Status.UseVisualStyleBackColor = true;
            // 
            // CB_AlarmOutsideBorder
            // 
            this.CB_AlarmOutsideBorder.AutoSize = true;
            this.CB_AlarmOutsideBorder.Enabled = false;
            this.CB_AlarmOutsideBorder.Location = new System.Drawing.Point(310, 41);
            this.CB_AlarmOutsideBorder.Name = "CB_AlarmOutsideBorder";
            this.CB_AlarmOutsideBorder.Size = new System.Drawing.Size(123, 17);
            this.CB_AlarmOutsideBorder.TabIndex = 14;
            this.CB_AlarmOutsideBorder.Text = "poloha mimo hranice";
            this.CB_AlarmOutsideBorder.UseVisualStyleBackColor = true;
            // 
            // CB_AlarmInvalidGps
            // 
            this.CB_AlarmInvalidGps.AutoSize = true;
            this.CB_AlarmInvalidGps.Enabled = false;
            this.CB_AlarmInvalidGps.Location = new System.Drawing.Point(158, 63);
            this.CB_AlarmInvalidGps.Name = "CB_AlarmInvalidGps";
            this.CB_AlarmInvalidGps.Size = new System.Drawing.Size(102, 17);
            this.CB_AlarmInvalidGps.TabIndex = 13;
            this.CB_AlarmInvalidGps.Text = "neplatna poloha";
            this.CB_AlarmInvalidGps.UseVisualStyleBackColor = true;
            // 
            // CB_AlarmBorderWatch
            // 
            this.CB_AlarmBorderWatch.AutoSize = true;
            this.CB_AlarmBorderWatch.Enabled = false;
            this.CB_AlarmBorderWatch.Location = new System.Drawing.Point(158, 41);
            this.CB_AlarmBorderWatch.Name = "CB_AlarmBorderWatch";
            this.CB_AlarmBorderWatch.Size = new System.Drawing.Size(88, 17);
            this.CB_AlarmBorderWatch.TabIndex = 12;
            this.CB_AlarmBorderWatch.Text = "hlidani hranic";
            this.CB_AlarmBorderWatch.UseVisualStyleBackColor = true;
            // 
            // CB_AlarmAnalog
            // 
            this.CB_AlarmAnalog.AutoSize = true;
            this.CB_AlarmAnalog.Enabled = false;
            this.CB_AlarmAnalog.Location = new System.Drawing.Point(14, 63);
            this.CB_AlarmAnalog.Name = "CB_AlarmAnalog";
            this.CB_AlarmAnalog.Size = new System.Drawing.Size(75, 17);
            this.CB_AlarmAnalog.TabIndex = 11;
            this.CB_AlarmAnalog.Text = "analogovy";
            this.CB_AlarmAnalog.UseVisualStyleBackColor = true;
            // 
            // CB_AlarmBinary
            // 
            this.CB_AlarmBinary.AutoSize = true;
            this.CB_AlarmBinary.Enabled = false;
            this.CB_AlarmBinary.ForeColor = System.Drawing.SystemColors.ControlText;
            this.CB_AlarmBinary.Location = new System.Drawing.Point(14, 41);
            this.CB_AlarmBinary.Name = "CB_AlarmBinary";
            this.CB_AlarmBinary.Size = new System.Drawing.Size(57, 17);
            this.CB_AlarmBinary.TabIndex = 10;
            this.CB_AlarmBinary.Text = "binarni";
            this.CB_AlarmBinary.UseVisualStyleBackColor = true;
            // 
            // L_DetectPosition
            // 
            this.L_DetectPosition.AutoSize = true;
            this.L_DetectPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.L_DetectPosition.Location = new System.Drawing.Point(307, 15);
            this.L_DetectPosition.Name = "L_DetectPosition";
            this.L_DetectPosition.Size = new System.Drawing.Size(92, 13);
            this.L_DetectPosition.TabIndex = 1;
            this.L_DetectPosition.Text = "detekce hranic";
            // 
            // L_Alarm
            // 
            this.L_Alarm.AutoSize = true;
            this.L_Alarm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.L_Alarm.Location = new System.Drawing.Point(11, 15);
            this.L_Alarm.Name = "L_Alarm";
            this.L_Alarm.Size = new System.Drawing.Size(37, 13);
            this.L_Alarm.TabIndex = 0;
            this.L_Alarm.Text = "alarm";
            // 
            // TP_BinIn
            // 
            this.TP_BinIn.Controls.Add(this.L_BinIn);
            this.TP_BinIn.Location = new System.Drawing.Point(4, 22);
            this.TP_BinIn.Name = "TP_BinIn";
            this.TP_BinIn.Padding = new System.Windows.Forms.Padding(3);
            this.TP_BinIn.Size = new System.Drawing.Size(490, 110);
            this.TP_BinIn.TabIndex = 3;
            this.TP_BinIn.Text = "bin. vstupy";
            this.TP_BinIn.UseVisualStyleBackColor = true;
            // 
            // L_BinIn
            // 
            this.L_BinIn.AutoSize = true;
            this.L_BinIn.Location = new System.Drawing.Point(67, 51);
            this.L_BinIn.Name = "L_BinIn";
            this.L_BinIn.Size = new System.Drawing.Size(256, 13);
            this.L_BinIn.TabIndex = 0;
            this.L_BinIn.Text = "Tady jsou programově generované checkboxy - pole";
            // 
            // TP_BinOut
            // 
            this.TP_BinOut.Controls.Add(this.L_BinOut);
            this.TP_BinOut.Location = new System.Drawing.Point(4, 22);
            this.TP_BinOut.Name = "TP_BinOut";
            this.TP_BinOut.Padding = new System.Windows.Forms.Padding(3);
            this.TP_BinOut.Size = new System.Drawing.Size(490, 110);
            this.TP_BinOut.TabIndex = 4;
            this.TP_BinOut.Text = "bin. vystupy";
            this.TP_BinOut.UseVisualStyleBackColor = true;
            // 
            // L_BinOut
            // 
            this.L_BinOut.AutoSize = true;
            this.L_BinOut.Location = new System.Drawing.Point(77, 53);
            this.L_BinOut.Name = "L_BinOut";
            this.L_BinOut.Size = new System.Drawing.Size(256, 13);
            this.L_BinOut.TabIndex = 1;
            this.L_BinOut.Text = "Tady jsou programově generované checkboxy - pole";
            // 
            // TP_Analogs
            // 
            this.TP_Analogs.Controls.Add(this.L_Temperature2);
            this.TP_Analogs.Controls.Add(this.T_Temperature);
            this.TP_Analogs.Controls.Add(this.L_Temperature);
            this.TP_Analogs.Controls.Add(this.L_Revolutions2);
            this.TP_Analogs.Controls.Add(this.T_Revolutions);
            this.TP_Analogs.Controls.Add(this.L_Revolutions);
            this.TP_Analogs.Controls.Add(this.L_Battery2);
            this.TP_Analogs.Controls.Add(this.T_Battery);
            this.TP_Analogs.Controls.Add(this.L_Battery);
            this.TP_Analogs.Controls.Add(this.L_PowerSupply2);
            this.TP_Analogs.Controls.Add(this.T_PowerSupply);
            this.TP_Analogs.Controls.Add(this.L_PowerSupply);
            this.TP_Analogs.Controls.Add(this.L_Analog);
            this.TP_Analogs.Location = new System.Drawing.Point(4, 22);
            this.TP_Analogs.Name = "TP_Analogs";
            this.TP_Analogs.Padding = new System.Windows.Forms.Padding(3);
            this.TP_Analogs.Size = new System.Drawing.Size(490, 110);
            this.TP_Analogs.TabIndex = 5;
            this.TP_Analogs.Text = "analogy";
            this.TP_Analogs.UseVisualStyleBackColor = true;
            // 
            // L_Temperature2
            // 
            this.L_Temperature2.AutoSize = true;
            this.L_Temperature2.Location = new System.Drawing.Point(445, 87);
            this.L_Temperature2.Name = "L_Temperature2";
            this.L_Temperature2.Size = new System.Drawing.Size(18, 13);
            this.L_Temperature2.TabIndex = 30;
            this.L_Temperature2.Text = "°C";
            // 
            // T_Temperature
            // 
            this.T_Temperature.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_Temperature.Location = new System.Drawing.Point(391, 84);
            this.T_Temperature.Name = "T_Temperature";
            this.T_Temperature.ReadOnly = true;
            this.T_Temperature.Size = new System.Drawing.Size(48, 20);
            this.T_Temperature.TabIndex = 29;
            this.T_Temperature.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_Temperature
            // 
            this.L_Temperature.AutoSize = true;
            this.L_Temperature.Location = new System.Drawing.Point(265, 87);
            this.L_Temperature.Name = "L_Temperature";
            this.L_Temperature.Size = new System.Drawing.Size(39, 13);
            this.L_Temperature.TabIndex = 28;
            this.L_Temperature.Text = "teplota";
            // 
            // L_Revolutions2
            // 
            this.L_Revolutions2.AutoSize = true;
            this.L_Revolutions2.Location = new System.Drawing.Point(445, 61);
            this.L_Revolutions2.Name = "L_Revolutions2";
            this.L_Revolutions2.Size = new System.Drawing.Size(37, 13);
            this.L_Revolutions2.TabIndex = 27;
            this.L_Revolutions2.Text = "ot/min";
            // 
            // T_Revolutions
            // 
            this.T_Revolutions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_Revolutions.Location = new System.Drawing.Point(391, 58);
            this.T_Revolutions.Name = "T_Revolutions";
            this.T_Revolutions.ReadOnly = true;
            this.T_Revolutions.Size = new System.Drawing.Size(48, 20);
            this.T_Revolutions.TabIndex = 26;
            this.T_Revolutions.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_Revolutions
            // 
            this.L_Revolutions.AutoSize = true;
            this.L_Revolutions.Location = new System.Drawing.Point(265, 61);
            this.L_Revolutions.Name = "L_Revolutions";
            this.L_Revolutions.Size = new System.Drawing.Size(39, 13);
            this.L_Revolutions.TabIndex = 25;
            this.L_Revolutions.Text = "otacky";
            // 
            // L_Battery2
            // 
            this.L_Battery2.AutoSize = true;
            this.L_Battery2.Location = new System.Drawing.Point(445, 35);
            this.L_Battery2.Name = "L_Battery2";
            this.L_Battery2.Size = new System.Drawing.Size(14, 13);
            this.L_Battery2.TabIndex = 24;
            this.L_Battery2.Text = "V";
            // 
            // T_Battery
            // 
            this.T_Battery.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_Battery.Location = new System.Drawing.Point(391, 32);
            this.T_Battery.Name = "T_Battery";
            this.T_Battery.ReadOnly = true;
            this.T_Battery.Size = new System.Drawing.Size(48, 20);
            this.T_Battery.TabIndex = 23;
            this.T_Battery.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_Battery
            // 
            this.L_Battery.AutoSize = true;
            this.L_Battery.Location = new System.Drawing.Point(265, 35);
            this.L_Battery.Name = "L_Battery";
            this.L_Battery.Size = new System.Drawing.Size(71, 13);
            this.L_Battery.TabIndex = 22;
            this.L_Battery.Text = "napeti baterie";
            // 
            // L_PowerSupply2
            // 
            this.L_PowerSupply2.AutoSize = true;
            this.L_PowerSupply2.Location = new System.Drawing.Point(445, 9);
            this.L_PowerSupply2.Name = "L_PowerSupply2";
            this.L_PowerSupply2.Size = new System.Drawing.Size(14, 13);
            this.L_PowerSupply2.TabIndex = 21;
            this.L_PowerSupply2.Text = "V";
            // 
            // T_PowerSupply
            // 
            this.T_PowerSupply.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_PowerSupply.Location = new System.Drawing.Point(391, 6);
            this.T_PowerSupply.Name = "T_PowerSupply";
            this.T_PowerSupply.ReadOnly = true;
            this.T_PowerSupply.Size = new System.Drawing.Size(48, 20);
            this.T_PowerSupply.TabIndex = 20;
            this.T_PowerSupply.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_PowerSupply
            // 
            this.L_PowerSupply.AutoSize = true;
            this.L_PowerSupply.Location = new System.Drawing.Point(265, 9);
            this.L_PowerSupply.Name = "L_PowerSupply";
            this.L_PowerSupply.Size = new System.Drawing.Size(67, 13);
            this.L_PowerSupply.TabIndex = 19;
            this.L_PowerSupply.Text = "napeti hlavni";
            // 
            // L_Analog
            // 
            this.L_Analog.AutoSize = true;
            this.L_Analog.Location = new System.Drawing.Point(6, 43);
            this.L_Analog.Name = "L_Analog";
            this.L_Analog.Size = new System.Drawing.Size(174, 13);
            this.L_Analog.TabIndex = 1;
            this.L_Analog.Text = "Programové textboxy a labely - pole";
            // 
            // TP_Memory
            // 
            this.TP_Memory.Controls.Add(this.T_LastRecalc);
            this.TP_Memory.Controls.Add(this.L_LastRecalc);
            this.TP_Memory.Controls.Add(this.T_LastSample);
            this.TP_Memory.Controls.Add(this.L_LastSample);
            this.TP_Memory.Controls.Add(this.T_TimePercent);
            this.TP_Memory.Controls.Add(this.T_MemoryDeleted);
            this.TP_Memory.Controls.Add(this.L_MemoryDeleted);
            this.TP_Memory.Controls.Add(this.T_MemoryRed);
            this.TP_Memory.Controls.Add(this.L_MemoryRed);
            this.TP_Memory.Controls.Add(this.L_UsedMemory3);
            this.TP_Memory.Controls.Add(this.T_UsedMemory2);
            this.TP_Memory.Controls.Add(this.L_UsedMemory2);
            this.TP_Memory.Controls.Add(this.T_UsedMemory);
            this.TP_Memory.Controls.Add(this.L_UsedMemory);
            this.TP_Memory.Location = new System.Drawing.Point(4, 22);
            this.TP_Memory.Name = "TP_Memory";
            this.TP_Memory.Padding = new System.Windows.Forms.Padding(3);
            this.TP_Memory.Size = new System.Drawing.Size(490, 110);
            this.TP_Memory.TabIndex = 6;
            this.TP_Memory.Text = "pamet";
            this.TP_Memory.UseVisualStyleBackColor = true;
            // 
            // T_LastRecalc
            // 
            this.T_LastRecalc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_LastRecalc.Location = new System.Drawing.Point(343, 84);
            this.T_LastRecalc.Name = "T_LastRecalc";
            this.T_LastRecalc.ReadOnly = true;
            this.T_LastRecalc.Size = new System.Drawing.Size(136, 20);
            this.T_LastRecalc.TabIndex = 21;
            this.T_LastRecalc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_LastRecalc
            // 
            this.L_LastRecalc.AutoSize = true;
            this.L_LastRecalc.Location = new System.Drawing.Point(340, 68);
            this.L_LastRecalc.Name = "L_LastRecalc";
            this.L_LastRecalc.Size = new System.Drawing.Size(137, 13);
            this.L_LastRecalc.TabIndex = 20;
            this.L_LastRecalc.Text = "posledni prepocteny vzorek";
            // 
            // T_LastSample
            // 
            this.T_LastSample.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_LastSample.Location = new System.Drawing.Point(343, 45);
            this.T_LastSample.Name = "T_LastSample";
            this.T_LastSample.ReadOnly = true;
            this.T_LastSample.Size = new System.Drawing.Size(136, 20);
            this.T_LastSample.TabIndex = 19;
            this.T_LastSample.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_LastSample
            // 
            this.L_LastSample.AutoSize = true;
            this.L_LastSample.Location = new System.Drawing.Point(340, 29);
            this.L_LastSample.Name = "L_LastSample";
            this.L_LastSample.Size = new System.Drawing.Size(81, 13);
            this.L_LastSample.TabIndex = 18;
            this.L_LastSample.Text = "posledni vzorek";
            // 
            // T_TimePercent
            // 
            this.T_TimePercent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_TimePercent.Location = new System.Drawing.Point(343, 6);
            this.T_TimePercent.Name = "T_TimePercent";
            this.T_TimePercent.ReadOnly = true;
            this.T_TimePercent.Size = new System.Drawing.Size(136, 20);
            this.T_TimePercent.TabIndex = 17;
            this.T_TimePercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // T_MemoryDeleted
            // 
            this.T_MemoryDeleted.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_MemoryDeleted.Location = new System.Drawing.Point(80, 84);
            this.T_MemoryDeleted.Name = "T_MemoryDeleted";
            this.T_MemoryDeleted.ReadOnly = true;
            this.T_MemoryDeleted.Size = new System.Drawing.Size(136, 20);
            this.T_MemoryDeleted.TabIndex = 15;
            this.T_MemoryDeleted.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_MemoryDeleted
            // 
            this.L_MemoryDeleted.AutoSize = true;
            this.L_MemoryDeleted.Location = new System.Drawing.Point(77, 68);
            this.L_MemoryDeleted.Name = "L_MemoryDeleted";
            this.L_MemoryDeleted.Size = new System.Drawing.Size(81, 13);
            this.L_MemoryDeleted.TabIndex = 14;
            this.L_MemoryDeleted.Text = "pamet smazana";
            // 
            // T_MemoryRed
            // 
            this.T_MemoryRed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_MemoryRed.Location = new System.Drawing.Point(80, 45);
            this.T_MemoryRed.Name = "T_MemoryRed";
            this.T_MemoryRed.ReadOnly = true;
            this.T_MemoryRed.Size = new System.Drawing.Size(136, 20);
            this.T_MemoryRed.TabIndex = 13;
            this.T_MemoryRed.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_MemoryRed
            // 
            this.L_MemoryRed.AutoSize = true;
            this.L_MemoryRed.Location = new System.Drawing.Point(77, 29);
            this.L_MemoryRed.Name = "L_MemoryRed";
            this.L_MemoryRed.Size = new System.Drawing.Size(81, 13);
            this.L_MemoryRed.TabIndex = 12;
            this.L_MemoryRed.Text = "pamet prectena";
            // 
            // L_UsedMemory3
            // 
            this.L_UsedMemory3.AutoSize = true;
            this.L_UsedMemory3.Location = new System.Drawing.Point(222, 9);
            this.L_UsedMemory3.Name = "L_UsedMemory3";
            this.L_UsedMemory3.Size = new System.Drawing.Size(49, 13);
            this.L_UsedMemory3.TabIndex = 11;
            this.L_UsedMemory3.Text = "zaznamu";
            // 
            // T_UsedMemory2
            // 
            this.T_UsedMemory2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_UsedMemory2.Location = new System.Drawing.Point(182, 6);
            this.T_UsedMemory2.Name = "T_UsedMemory2";
            this.T_UsedMemory2.ReadOnly = true;
            this.T_UsedMemory2.Size = new System.Drawing.Size(34, 20);
            this.T_UsedMemory2.TabIndex = 10;
            this.T_UsedMemory2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_UsedMemory2
            // 
            this.L_UsedMemory2.AutoSize = true;
            this.L_UsedMemory2.Location = new System.Drawing.Point(160, 9);
            this.L_UsedMemory2.Name = "L_UsedMemory2";
            this.L_UsedMemory2.Size = new System.Drawing.Size(15, 13);
            this.L_UsedMemory2.TabIndex = 9;
            this.L_UsedMemory2.Text = "%";
            // 
            // T_UsedMemory
            // 
            this.T_UsedMemory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.T_UsedMemory.Location = new System.Drawing.Point(120, 6);
            this.T_UsedMemory.Name = "T_UsedMemory";
            this.T_UsedMemory.ReadOnly = true;
            this.T_UsedMemory.Size = new System.Drawing.Size(34, 20);
            this.T_UsedMemory.TabIndex = 8;
            this.T_UsedMemory.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L_UsedMemory
            // 
            this.L_UsedMemory.AutoSize = true;
            this.L_UsedMemory.Location = new System.Drawing.Point(6, 9);
            this.L_UsedMemory.Name = "L_UsedMemory";
            this.L_UsedMemory.Size = new System.Drawing.Size(73, 13);
            this.L_UsedMemory.TabIndex = 7;
            this.L_UsedMemory.Text = "pouzita pamet";
            // 
            // B_Refresh
            // 
            this.B_Refresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.B_Refresh.Location = new System.Drawing.Point(354, 309);
            this.B_Refresh.Name = "B_Refresh";
            this.B_Refresh.Size = new System.Drawing.Size(75, 23);
            this.B_Refresh.TabIndex = 5;
            this.B_Refresh.Text = "refresh";
            this.B_Refresh.UseVisualStyleBackColor = true;
            this.B_Refresh.Click += new System.EventHandler(this.B_Refresh_Click);
            // 
            // B_Close
            // 
            this.B_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.B_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.B_Close.Location = new System.Drawing.Point(435, 309);
            this.B_Close.Name = "B_Close";
            this.B_Close.Size = new System.Drawing.Size(75, 23);
            this.B_Close.TabIndex = 0;
            this.B_Close.Text = "zavrit";
            this.B_Close.UseVisualStyleBackColor = true;
            // 
            // CarStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.B_Close;
            this.ClientSize = new System.Drawing.Size(522, 341);
            this.Controls.Add(this.B_Close);
            this.Controls.Add(this.B_Refresh);
            this.Controls.Add(this.TC);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.G_Identification);
            this.Controls.Add(this.L_Title);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CarStatus";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "CarStatus";
            this.Load += new System.EventHandler(this.CarStatus_Load);
            this.G_Identification.ResumeLayout(false);
            this.G_Identification.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.TC.ResumeLayout(false);
            this.TP_Overview.ResumeLayout(false);
            this.TP_Overview.PerformLayout();
            this.TP_Position.ResumeLayout(false);
            this.TP_Position.PerformLayout();
            this.TP_Status.ResumeLayout(false);
            this.TP_Status.PerformLayout();
            this.TP_BinIn.ResumeLayout(false);
            this.TP_BinIn.PerformLayout();
            this.TP_BinOut.ResumeLayout(false);
            this.TP_BinOut.PerformLayout();
            this.TP_Analogs.ResumeLayout(false);
            this.TP_Analogs.PerformLayout();
            this.TP_Memory.ResumeLayout(false);
            this.TP_Memory.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
