/*
 * Declares the controls and the working state of a Windows Forms dialog for device settings, with
 * tabs for general, phone number, IP address, mode, SMS, memory, GPRS, GPS, input, DriveQ and
 * async pages. Dispose releases the components container first and then hands over to the Form
 * base class, which releases the window and its child controls. Every field here is only declared,
 * so until it is assigned each control and object reference is null and each numeric field is 0 or
 * 0.0 by C# default. Most controls come in numbered sets: eight IP rows, eight phone rows, 28
 * memory boxes, eight binary-input panels and six GPRS and six status-time slots. Code that walks
 * a set by index must cover every member.
 */
using Common;
using static Common.CommonObjects;
using System.ComponentModel;
using System.Windows.Forms;

namespace Protocols
{
    public partial class AltaliaMU_28 : System.Windows.Forms.Form
    {
        // Required designer variable.
        private System.ComponentModel.IContainer components = null;
        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // The disposing flag is true only for an explicit Dispose call, and only then may
            // other managed objects be touched. The null test covers a form whose container was
            // never created, since the field starts as null.
            if (disposing && components != null)
            {
                // Disposing the container disposes every component that was added to it.
                // Components held only in fields and never added to it are not reached by this
                // call.
                components.Dispose();
            }
            // The base call comes last so the container's components are gone before the Form
            // tears down its handle and its Controls collection. It runs on both paths, so the
            // base cleanup happens even when disposing is false.
            base.Dispose(disposing);
        }

        private System.Windows.Forms.TabControl tc;
        /// <summary>
        /// Eleven tab pages are declared: the ten here and tpAsync further down. Each group box,
        /// text box and check box below belongs on one of these pages, but the declaration order
        /// does not show which page holds which control.
        /// </summary>
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpPhoneNumber;
        private System.Windows.Forms.TabPage tpIPAddress;
        private System.Windows.Forms.TabPage tpMode;
        private System.Windows.Forms.TabPage tpSMS;
        private System.Windows.Forms.TabPage tpMemory;
        private System.Windows.Forms.TabPage tpGPRS;
        private System.Windows.Forms.TabPage tpGPS;
        private System.Windows.Forms.TabPage tpInput;
        private System.Windows.Forms.TabPage tpDriveQ;
        /// <summary>
        /// btnOk and btnCancel close the dialog, btnImport imports and btnDefault restores
        /// defaults. Only the buttons are declared here, and what each click does is set by
        /// whichever handler is wired to it.
        /// </summary>
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// txtInfo and lblInfo are declared next to the time fields txtTimeEdit and txtTimeAck.
        /// Those two are TextBoxes rather than DateTimePickers, so any time shown in them is plain
        /// text and is not checked as a date by the control.
        /// </summary>
        private System.Windows.Forms.TextBox txtInfo;
        private System.Windows.Forms.Label lblTimeEdit;
        private System.Windows.Forms.Label lblTimeAck;
        private System.Windows.Forms.GroupBox gbMemory;
        /// <summary>
        /// The memory tab has chbMem1 through chbMem28, with every index from 1 to 28 present
        /// although declared out of order, plus chbMemIgnored1 to chbMemIgnored3. Code that reads
        /// them by composed name or by index has to allow for the scattered declaration order.
        /// </summary>
        private System.Windows.Forms.CheckBox chbMem3;
        private System.Windows.Forms.CheckBox chbMem2;
        private System.Windows.Forms.Label lblIgnored;
        private System.Windows.Forms.Label lblMemoryItems;
        private System.Windows.Forms.CheckBox chbMem1;
        private System.Windows.Forms.GroupBox gbPhone;
        private System.Windows.Forms.GroupBox gbAPN;
        private System.Windows.Forms.Label lblAPNPassword;
        private System.Windows.Forms.Label lblAPNLogin;
        private System.Windows.Forms.Label lblAPN;
        /// <summary>
        /// The APN login and password are plain TextBox fields. Whether the password text is masked
        /// depends on the control's PasswordChar or UseSystemPasswordChar setting, which is not set
        /// here.
        /// </summary>
        private System.Windows.Forms.TextBox txtAPNPassword;
        private System.Windows.Forms.TextBox txtAPNLogin;
        private System.Windows.Forms.TextBox txtAPN;
        private System.Windows.Forms.GroupBox gbIP;
        private System.Windows.Forms.CheckBox chbIP1b;
        /// <summary>
        /// The IP tab repeats one row pattern eight times: lblIPn, txtIPn, txtPortn, chbIPna and
        /// chbIPnb for n from 1 to 8. Ports sit in TextBoxes, so any range check on a port must be
        /// done in code and not by the control. Indexes 1 to 8 must stay matched across all five
        /// control kinds.
        /// </summary>
        private System.Windows.Forms.TextBox txtPort1;
        private System.Windows.Forms.TextBox txtIP1;
        private System.Windows.Forms.Label lblIP1;
        private System.Windows.Forms.CheckBox chbIP1a;
        private System.Windows.Forms.CheckBox chbMem18;
        private System.Windows.Forms.CheckBox chbMem17;
        private System.Windows.Forms.CheckBox chbMem16;
        private System.Windows.Forms.CheckBox chbMem15;
        private System.Windows.Forms.CheckBox chbMem11;
        private System.Windows.Forms.CheckBox chbMem10;
        private System.Windows.Forms.CheckBox chbMem4;
        private System.Windows.Forms.CheckBox chbMem9;
        private System.Windows.Forms.CheckBox chbIP8b;
        private System.Windows.Forms.TextBox txtPort8;
        private System.Windows.Forms.TextBox txtIP8;
        private System.Windows.Forms.CheckBox chbIP8a;
        private System.Windows.Forms.CheckBox chbIP7b;
        private System.Windows.Forms.TextBox txtPort7;
        private System.Windows.Forms.TextBox txtIP7;
        private System.Windows.Forms.CheckBox chbIP7a;
        private System.Windows.Forms.CheckBox chbIP6b;
        private System.Windows.Forms.TextBox txtPort6;
        private System.Windows.Forms.TextBox txtIP6;
        private System.Windows.Forms.CheckBox chbIP6a;
        private System.Windows.Forms.CheckBox chbIP5b;
        private System.Windows.Forms.TextBox txtPort5;
        private System.Windows.Forms.TextBox txtIP5;
        private System.Windows.Forms.CheckBox chbIP5a;
        private System.Windows.Forms.CheckBox chbIP4b;
        private System.Windows.Forms.TextBox txtPort4;
        private System.Windows.Forms.TextBox txtIP4;
        private System.Windows.Forms.CheckBox chbIP4a;
        private System.Windows.Forms.CheckBox chbIP3b;
        private System.Windows.Forms.TextBox txtPort3;
        private System.Windows.Forms.TextBox txtIP3;
        private System.Windows.Forms.CheckBox chbIP3a;
        private System.Windows.Forms.CheckBox chbIP2b;
        private System.Windows.Forms.TextBox txtPort2;
        private System.Windows.Forms.TextBox txtIP2;
        private System.Windows.Forms.CheckBox chbIP2a;
        /// <summary>
        /// lblLegendA and lblLegendB, together with the column headers lblIPA and lblIPB, explain
        /// the a and b check boxes in each IP row. A third per-row flag would need a new legend
        /// label and header as well.
        /// </summary>
        private System.Windows.Forms.Label lblLegendA;
        private System.Windows.Forms.Label lblLegendB;
        private System.Windows.Forms.Label lblIPA;
        private System.Windows.Forms.Label lblIPB;
        private System.Windows.Forms.Label lblIPAddress;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.Label lblIP6;
        private System.Windows.Forms.Label lblIP7;
        private System.Windows.Forms.Label lblIP5;
        private System.Windows.Forms.Label lblIP4;
        private System.Windows.Forms.Label lblIP3;
        private System.Windows.Forms.Label lblIP2;
        /// <summary>
        /// The alarm SMS text is a free TextBox, so its length is limited only by the control's
        /// MaxLength.
        /// </summary>
        private System.Windows.Forms.TextBox txtAlarmSMS;
        private System.Windows.Forms.Label lblAlarmSMS;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.TextBox txtTimeEdit;
        private System.Windows.Forms.TextBox txtTimeAck;
        private System.Windows.Forms.Label lblMode;
        private System.Windows.Forms.Label lblUtc2Loc;
        private System.Windows.Forms.Label lblUtc2LocUnit;
        private System.Windows.Forms.Label lblSleepDelayUnit;
        private System.Windows.Forms.Label lblSleepDelay;
        private System.Windows.Forms.Label lblPeriodAlarm;
        private System.Windows.Forms.Label lblPeriodNormal;
        private System.Windows.Forms.Label lblStatusSendMode;
        private System.Windows.Forms.GroupBox gbSendStatusTime;
        /// <summary>
        /// The status send mode and, at cmbMode, the device mode are ComboBoxes. Code that maps a
        /// selection to a stored value depends on the order of their items, so reordering the items
        /// changes the meaning of SelectedIndex.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbStatusSendMode;
        /// <summary>
        /// The three ignored memory boxes sit apart from the numbered chbMem series, so a loop over
        /// chbMem1 to chbMem28 does not touch them.
        /// </summary>
        private System.Windows.Forms.CheckBox chbMemIgnored1;
        private System.Windows.Forms.CheckBox chbMemIgnored2;
        private System.Windows.Forms.CheckBox chbMem14;
        private System.Windows.Forms.CheckBox chbMem12;
        private System.Windows.Forms.CheckBox chbMem8;
        private System.Windows.Forms.CheckBox chbMem7;
        private System.Windows.Forms.CheckBox chbMem5;
        private System.Windows.Forms.CheckBox chbMem6;
        private System.Windows.Forms.CheckBox chbMem19;
        private System.Windows.Forms.CheckBox chbMem20;
        private System.Windows.Forms.CheckBox chbMem21;
        private System.Windows.Forms.CheckBox chbMem22;
        private System.Windows.Forms.CheckBox chbMem23;
        private System.Windows.Forms.CheckBox chbMem28;
        private System.Windows.Forms.CheckBox chbMem27;
        private System.Windows.Forms.CheckBox chbMem26;
        private System.Windows.Forms.CheckBox chbMem25;
        private System.Windows.Forms.CheckBox chbMem24;
        private System.Windows.Forms.GroupBox gbGprsRoaming;
        private System.Windows.Forms.Button btnGprsRoaming;
        private System.Windows.Forms.Label lblGprsTo;
        private System.Windows.Forms.Label lblGprs2;
        private System.Windows.Forms.Label lblGprsRoaming;
        private System.Windows.Forms.Label lblGprsFrom;
        private System.Windows.Forms.CheckBox chbGprsSMSTunneling;
        /// <summary>
        /// rbGprs1 to rbGprs3 form a three-way choice on the GPRS page. WinForms makes radio
        /// buttons that share a parent container mutually exclusive, so the container each one is
        /// placed in decides which choices exclude each other.
        /// </summary>
        private System.Windows.Forms.RadioButton rbGprs3;
        private System.Windows.Forms.RadioButton rbGprs2;
        private System.Windows.Forms.RadioButton rbGprs1;
        /// <summary>
        /// This NumericUpDown and the other NumericUpDown fields below are public, unlike every
        /// other control here. Code holding the form can therefore read or set their Value
        /// directly. Value must stay within Minimum and Maximum, and setting it outside that range
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public System.Windows.Forms.NumericUpDown nudGprsDelay;
        private System.Windows.Forms.Label lblGprsDelay;
        public System.Windows.Forms.NumericUpDown nudUtc2Loc;
        public System.Windows.Forms.NumericUpDown nudSleepDelay;
        public System.Windows.Forms.NumericUpDown nudPeriodAlarm;
        public System.Windows.Forms.NumericUpDown nudPeriodNormal;
        /// <summary>
        /// The send-status times use six DateTimePickers, dtpSendStatusTime1 to 6, each with a
        /// matching label. A DateTimePicker always holds a full DateTime, so code that needs only
        /// the time of day must take the TimeOfDay part.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtpSendStatusTime1;
        private System.Windows.Forms.GroupBox gbSMS;
        private System.Windows.Forms.Label lblSendStatusTime6;
        private System.Windows.Forms.Label lblSendStatusTime5;
        private System.Windows.Forms.Label lblSendStatusTime4;
        private System.Windows.Forms.Label lblSendStatusTime3;
        private System.Windows.Forms.Label lblSendStatusTime2;
        private System.Windows.Forms.Label lblSendStatusTime1;
        private System.Windows.Forms.DateTimePicker dtpSendStatusTime2;
        private System.Windows.Forms.DateTimePicker dtpSendStatusTime3;
        private System.Windows.Forms.DateTimePicker dtpSendStatusTime6;
        private System.Windows.Forms.DateTimePicker dtpSendStatusTime4;
        private System.Windows.Forms.DateTimePicker dtpSendStatusTime5;
        private System.Windows.Forms.Button btnCriticalBraking;
        private System.Windows.Forms.Button btnAccelerator;
        private System.Windows.Forms.GroupBox gbGprs;
        /// <summary>
        /// The GPRS page pairs dtpGprs1 to 6 with chbGprs1 to 6, which are declared near the end,
        /// and with lblGprs1 to 6, where lblGprs2 is declared apart from the others. The three
        /// lists are matched by number, not by declaration order.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtpGprs6;
        private System.Windows.Forms.DateTimePicker dtpGprs5;
        private System.Windows.Forms.DateTimePicker dtpGprs4;
        private System.Windows.Forms.DateTimePicker dtpGprs3;
        private System.Windows.Forms.DateTimePicker dtpGprs2;
        private System.Windows.Forms.Label lblGprs6;
        private System.Windows.Forms.Label lblGprs5;
        private System.Windows.Forms.Label lblGprs4;
        private System.Windows.Forms.Label lblGprs3;
        private System.Windows.Forms.Label lblGprs1;
        /// <summary>
        /// dtpGprsFrom and dtpGprsTo are independent pickers, so nothing in the controls themselves
        /// stops the From time from being later than the To time.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtpGprsTo;
        private System.Windows.Forms.DateTimePicker dtpGprsFrom;
        private System.Windows.Forms.GroupBox gpsGps;
        private System.Windows.Forms.Label lblAlaramNoGpsDealyUnit;
        private System.Windows.Forms.Label lblSendStatusTimeNoGpsUnit;
        private System.Windows.Forms.Label lblSendStatusTimeNoGps;
        /// <summary>
        /// nudAlaramNoGpsDealy and nudSendStatusTimeNoGps are the two numeric settings on the GPS
        /// group, each with its own unit label. Renaming a public field like these breaks any code
        /// that reaches it from outside the form.
        /// </summary>
        public System.Windows.Forms.NumericUpDown nudAlaramNoGpsDealy;
        public System.Windows.Forms.NumericUpDown nudSendStatusTimeNoGps;
        private System.Windows.Forms.Label lblAlarmNoGpsDelay;
        private System.Windows.Forms.GroupBox gbInput;
        private System.Windows.Forms.GroupBox gbFuel;
        /// <summary>
        /// chbBinInXor1 to 8 give one flag per binary input, matching the eight binary-input panels
        /// declared later, and chbFuel1 to 4 give four fuel flags.
        /// </summary>
        private System.Windows.Forms.CheckBox chbBinInXor4;
        private System.Windows.Forms.CheckBox chbFuel1;
        private System.Windows.Forms.CheckBox chbFuel4;
        private System.Windows.Forms.CheckBox chbFuel2;
        private System.Windows.Forms.CheckBox chbFuel3;
        private System.Windows.Forms.GroupBox gbEngine;
        /// <summary>
        /// rbEngine1 to rbEngine3 form a second three-way choice. It only stays separate from
        /// rbGprs1 to 3 if the two sets sit in different containers.
        /// </summary>
        private System.Windows.Forms.RadioButton rbEngine3;
        private System.Windows.Forms.RadioButton rbEngine2;
        private System.Windows.Forms.RadioButton rbEngine1;
        private System.Windows.Forms.GroupBox gbBinInXor;
        private System.Windows.Forms.CheckBox chbBinInXor8;
        private System.Windows.Forms.CheckBox chbBinInXor7;
        private System.Windows.Forms.CheckBox chbBinInXor6;
        private System.Windows.Forms.CheckBox chbBinInXor5;
        private System.Windows.Forms.CheckBox chbBinInXor3;
        private System.Windows.Forms.CheckBox chbBinInXor2;
        private System.Windows.Forms.CheckBox chbBinInXor1;
        private System.Windows.Forms.GroupBox gbDriveQ;
        /// <summary>
        /// On the DriveQ page, maximum gear and save interval are NumericUpDowns, while maximum
        /// speed, maximum revolutions and the economic minimum and maximum revolutions are
        /// TextBoxes.
        /// </summary>
        private System.Windows.Forms.Label lblMaxRevolutions;
        private System.Windows.Forms.Label lblMaxSpeed;
        private System.Windows.Forms.Label lblEconomicRevolutions;
        private System.Windows.Forms.Label lblDriveQSaveIntervalUnit;
        private System.Windows.Forms.Label lblEconomicRevolutionsMax;
        private System.Windows.Forms.Label lblEconomicRevolutionsMin;
        private System.Windows.Forms.Label lblMaxSpeedUnit;
        public System.Windows.Forms.NumericUpDown nudMaxGear;
        private System.Windows.Forms.Label lblMaxRevolutionsUnit;
        private System.Windows.Forms.Label lblMaxGear;
        public System.Windows.Forms.NumericUpDown nudDriveQSaveInterval;
        private System.Windows.Forms.Label lblDriveQSaveInterval;
        private System.Windows.Forms.GroupBox gb;
        private System.Windows.Forms.GroupBox gbIPAddress;
        private System.Windows.Forms.ComboBox cmbMode;
        /// <summary>
        /// These four DriveQ values arrive as text, so turning them into numbers needs parsing that
        /// can fail on empty or non-numeric input. Nothing at the control level enforces that the
        /// economic minimum stays below the economic maximum.
        /// </summary>
        private System.Windows.Forms.TextBox txtEconomicRevolutionsMax;
        private System.Windows.Forms.TextBox txtEconomicRevolutionsMin;
        private System.Windows.Forms.TextBox txtMaxRevolutions;
        private System.Windows.Forms.TextBox txtMaxSpeed;
        private System.Windows.Forms.GroupBox gbMode;
        private System.Windows.Forms.Label lblPeriodAlarmUnit;
        private System.Windows.Forms.Label lblPeriodNormalUnit;
        private System.Windows.Forms.GroupBox gbSavePeriods;
        private System.Windows.Forms.Label lblSavePeriods;
        private System.Windows.Forms.Label lblSavePeriodOff;
        /// <summary>
        /// The save periods for the Off and On states are two public NumericUpDowns, each with a
        /// unit label.
        /// </summary>
        public System.Windows.Forms.NumericUpDown nudSavePeriodOff;
        private System.Windows.Forms.Label lblSavePeriodOffUnit;
        private System.Windows.Forms.Label lblSavePeriodOn;
        public System.Windows.Forms.NumericUpDown nudSavePeriodOn;
        private System.Windows.Forms.Label lblSavePeriodOnUnit;
        private System.Windows.Forms.Label lblGprsDelayUnit;
        /// <summary>
        /// The phone legend has five labels, A to E, one for each of the five per-number check
        /// boxes a to e in the phone rows.
        /// </summary>
        private System.Windows.Forms.GroupBox gbLegendPhone;
        private System.Windows.Forms.Label lblLegendPhoneA;
        private System.Windows.Forms.Label lblLegendPhoneB;
        private System.Windows.Forms.Label lblLegendPhoneC;
        private System.Windows.Forms.Label lblLegendPhoneD;
        private System.Windows.Forms.Label lblLegendPhoneE;
        private System.Windows.Forms.GroupBox gbIPLegend;
        /// <summary>
        /// chbNATStillAlive sits with the IP settings.
        /// </summary>
        private System.Windows.Forms.CheckBox chbNATStillAlive;
        private System.Windows.Forms.CheckBox chbMem13;
        /// <summary>
        /// btnDefault, like the other buttons, has only its declaration here, so its effect depends
        /// entirely on the handler attached to it.
        /// </summary>
        private System.Windows.Forms.Button btnDefault;
        /// <summary>
        /// The async page holds a DataGridView listing entries and an edit group with a name, a
        /// duration in a public NumericUpDown and an active flag. The add, edit and delete buttons
        /// act on that list.
        /// </summary>
        private System.Windows.Forms.TabPage tpAsync;
        private System.Windows.Forms.GroupBox gbAsync;
        private System.Windows.Forms.Label lblAsyncName;
        private System.Windows.Forms.GroupBox gbAsyncOne;
        private System.Windows.Forms.TextBox txtAsyncName;
        /// <summary>
        /// dgvAsync uses the two columns declared below, colActive as a check box column and
        /// colName as a text column. A check box cell's Value is an object that may be null or
        /// DBNull, so it must not be cast to bool directly.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvAsync;
        private System.Windows.Forms.Label lblAsyncDuration;
        public System.Windows.Forms.NumericUpDown nudAsyncDuration;
        private System.Windows.Forms.Label lblAsyncDurationUnit;
        /// <summary>
        /// The gbBinIn group carries the column headers On, Off and Ignored that label the
        /// per-input radio buttons below.
        /// </summary>
        private System.Windows.Forms.CheckBox chbAsyncActive;
        private System.Windows.Forms.GroupBox gbBinIn;
        private System.Windows.Forms.Label lblBinInIgnored;
        private System.Windows.Forms.Label lblBinInOff;
        private System.Windows.Forms.Label lblBinInOn;
        private System.Windows.Forms.Button btnAsyncAdd;
        private System.Windows.Forms.Button btnAsyncEdit;
        private System.Windows.Forms.Button btnAsyncDelete;
        /// <summary>
        /// Each of panel1 to panel8 is declared together with one input's three radio buttons (On,
        /// Off, Ignored), its number label and its description label. Because radio buttons exclude
        /// each other per parent container, putting each trio in its own panel lets the eight
        /// inputs each keep one independent choice.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblBinIn1Desc;
        private System.Windows.Forms.RadioButton rbBinIn1Ignored;
        private System.Windows.Forms.RadioButton rbBinIn1Off;
        private System.Windows.Forms.Label lblBinIn1;
        private System.Windows.Forms.RadioButton rbBinIn1On;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Label lblBinIn8Desc;
        private System.Windows.Forms.RadioButton rbBinIn8Ignored;
        private System.Windows.Forms.RadioButton rbBinIn8Off;
        private System.Windows.Forms.Label lblBinIn8;
        private System.Windows.Forms.RadioButton rbBinIn8On;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label lblBinIn7Desc;
        private System.Windows.Forms.RadioButton rbBinIn7Ignored;
        private System.Windows.Forms.RadioButton rbBinIn7Off;
        private System.Windows.Forms.Label lblBinIn7;
        private System.Windows.Forms.RadioButton rbBinIn7On;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Label lblBinIn6Desc;
        private System.Windows.Forms.RadioButton rbBinIn6Ignored;
        private System.Windows.Forms.RadioButton rbBinIn6Off;
        private System.Windows.Forms.Label lblBinIn6;
        private System.Windows.Forms.RadioButton rbBinIn6On;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label lblBinIn5Desc;
        private System.Windows.Forms.RadioButton rbBinIn5Ignored;
        private System.Windows.Forms.RadioButton rbBinIn5Off;
        private System.Windows.Forms.Label lblBinIn5;
        private System.Windows.Forms.RadioButton rbBinIn5On;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label lblBinIn4Desc;
        private System.Windows.Forms.RadioButton rbBinIn4Ignored;
        private System.Windows.Forms.RadioButton rbBinIn4Off;
        private System.Windows.Forms.Label lblBinIn4;
        private System.Windows.Forms.RadioButton rbBinIn4On;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lblBinIn3Desc;
        private System.Windows.Forms.RadioButton rbBinIn3Ignored;
        private System.Windows.Forms.RadioButton rbBinIn3Off;
        private System.Windows.Forms.Label lblBinIn3;
        private System.Windows.Forms.RadioButton rbBinIn3On;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblBinIn2Desc;
        private System.Windows.Forms.RadioButton rbBinIn2Ignored;
        private System.Windows.Forms.RadioButton rbBinIn2Off;
        private System.Windows.Forms.Label lblBinIn2;
        private System.Windows.Forms.RadioButton rbBinIn2On;
        /// <summary>
        /// The phone page repeats one row eight times: lblPhonen, txtPhonen, chbPhonena to
        /// chbPhonene and btnSMSDaysn for n from 1 to 8. That makes five flags and one days button
        /// per number, all matched by index.
        /// </summary>
        private System.Windows.Forms.GroupBox gbPhoneNumber;
        /// <summary>
        /// Each of btnSMSDays1 to 8 belongs to a single phone row, so a shared click handler has to
        /// work out from its sender which row was clicked.
        /// </summary>
        private System.Windows.Forms.Button btnSMSDays8;
        private System.Windows.Forms.CheckBox chbPhone8e;
        private System.Windows.Forms.CheckBox chbPhone8d;
        private System.Windows.Forms.CheckBox chbPhone8c;
        private System.Windows.Forms.CheckBox chbPhone8b;
        private System.Windows.Forms.TextBox txtPhone8;
        private System.Windows.Forms.CheckBox chbPhone8a;
        private System.Windows.Forms.Button btnSMSDays7;
        private System.Windows.Forms.CheckBox chbPhone7e;
        private System.Windows.Forms.CheckBox chbPhone7d;
        private System.Windows.Forms.CheckBox chbPhone7c;
        private System.Windows.Forms.CheckBox chbPhone7b;
        private System.Windows.Forms.TextBox txtPhone7;
        private System.Windows.Forms.CheckBox chbPhone7a;
        private System.Windows.Forms.Button btnSMSDays6;
        private System.Windows.Forms.CheckBox chbPhone6e;
        private System.Windows.Forms.CheckBox chbPhone6d;
        private System.Windows.Forms.CheckBox chbPhone6c;
        private System.Windows.Forms.CheckBox chbPhone6b;
        private System.Windows.Forms.TextBox txtPhone6;
        private System.Windows.Forms.CheckBox chbPhone6a;
        private System.Windows.Forms.Button btnSMSDays5;
        private System.Windows.Forms.CheckBox chbPhone5e;
        private System.Windows.Forms.CheckBox chbPhone5d;
        private System.Windows.Forms.CheckBox chbPhone5c;
        private System.Windows.Forms.CheckBox chbPhone5b;
        private System.Windows.Forms.TextBox txtPhone5;
        private System.Windows.Forms.CheckBox chbPhone5a;
        private System.Windows.Forms.Button btnSMSDays4;
        private System.Windows.Forms.CheckBox chbPhone4e;
        private System.Windows.Forms.CheckBox chbPhone4d;
        private System.Windows.Forms.CheckBox chbPhone4c;
        private System.Windows.Forms.CheckBox chbPhone4b;
        private System.Windows.Forms.TextBox txtPhone4;
        private System.Windows.Forms.CheckBox chbPhone4a;
        private System.Windows.Forms.Button btnSMSDays3;
        private System.Windows.Forms.CheckBox chbPhone3e;
        private System.Windows.Forms.CheckBox chbPhone3d;
        private System.Windows.Forms.CheckBox chbPhone3c;
        private System.Windows.Forms.CheckBox chbPhone3b;
        private System.Windows.Forms.TextBox txtPhone3;
        private System.Windows.Forms.CheckBox chbPhone3a;
        private System.Windows.Forms.Button btnSMSDays2;
        private System.Windows.Forms.CheckBox chbPhone2e;
        private System.Windows.Forms.CheckBox chbPhone2d;
        private System.Windows.Forms.CheckBox chbPhone2c;
        private System.Windows.Forms.CheckBox chbPhone2b;
        private System.Windows.Forms.TextBox txtPhone2;
        private System.Windows.Forms.CheckBox chbPhone2a;
        private System.Windows.Forms.Label lblPhone8;
        private System.Windows.Forms.Label lblPhone7;
        private System.Windows.Forms.Label lblPhone6;
        private System.Windows.Forms.Label lblPhone5;
        private System.Windows.Forms.Label lblPhone4;
        private System.Windows.Forms.Label lblPhone3;
        private System.Windows.Forms.Label lblPhone2;
        /// <summary>
        /// label27 to label30 and label5 keep their generic names, so from the code alone they can
        /// only be told apart by number.
        /// </summary>
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Button btnSMSDays1;
        private System.Windows.Forms.CheckBox chbPhone1e;
        private System.Windows.Forms.CheckBox chbPhone1d;
        private System.Windows.Forms.CheckBox chbPhone1c;
        private System.Windows.Forms.CheckBox chbPhone1b;
        private System.Windows.Forms.TextBox txtPhone1;
        private System.Windows.Forms.Label lblPhone1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox chbPhone1a;
        private System.Windows.Forms.GroupBox gbMode2;
        private System.Windows.Forms.CheckBox chbMemIgnored3;
        private System.Windows.Forms.Label lblIP8;
        /// <summary>
        /// colActive and colName define dgvAsync's columns. Their order in the grid decides the
        /// cell index that code uses to read each row.
        /// </summary>
        private System.Windows.Forms.DataGridViewCheckBoxColumn colActive;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.CheckBox chbGprs6;
        private System.Windows.Forms.CheckBox chbGprs5;
        private System.Windows.Forms.CheckBox chbGprs4;
        private System.Windows.Forms.CheckBox chbGprs3;
        private System.Windows.Forms.CheckBox chbGprs2;
        private System.Windows.Forms.CheckBox chbGprs1;
        private System.Windows.Forms.DateTimePicker dtpGprs1;

		/// <summary>
		/// m_DBCP is held as Common.CommonObjects.DB_CP in full, even though the using static
		/// directive at the top would also allow the nested name without its prefix. It stays null
		/// until assigned.
		/// </summary>
		private	Common.CommonObjects.DB_CP m_DBCP;
		/// <summary>
		/// m_L holds a Common.Localizer, and like every reference field here it is null until
		/// something assigns it.
		/// </summary>
		private Common.Localizer m_L;
		/// <summary>
		/// m_BBPs and m_BBPs_DB are two separate references of the same BBParams type. Assigning
		/// one to the other makes them share a single object rather than hold two copies.
		/// </summary>
		private	BBParams m_BBPs;
		private	BBParams m_BBPs_DB;
		/// <summary>
		/// m_Async holds the AsyncEvents object, which sits next to the async tab's grid and edit
		/// controls.
		/// </summary>
		private	AsyncEvents m_Async;
		/// <summary>
		/// m_CarIos and m_MjInfo have nested types of Common.CommonObjects, written with the full
		/// name like m_DBCP.
		/// </summary>
		private Common.CommonObjects.CarIos m_CarIos;
		private Common.CommonObjects.MjInfo m_MjInfo;

		/// <summary>
		/// The three accelerator bounds are plain ints that start at 0. They are kept as fields
		/// alongside btnAccelerator, so their values persist for the whole life of the form.
		/// </summary>
		private	int	AcceleratorBound1;
		private	int	AcceleratorBound2;
		private	int	AcceleratorBound3;
		/// <summary>
		/// CriticalBrakingSpeed is an int while CriticalBrakingTime is a double, so the time can
		/// hold fractional values and the speed cannot. Both start at 0 until assigned.
		/// </summary>
		private	int	CriticalBrakingSpeed;
		/// <summary>
		/// Because CriticalBrakingTime is a double, compare it with a tolerance rather than with
		/// ==.
		/// </summary>
		private	double	CriticalBrakingTime;
    }
}
