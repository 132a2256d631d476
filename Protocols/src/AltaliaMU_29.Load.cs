/*
 * Shows and edits the stored configuration parameters of one unit, identified by IdMj, together
 * with the IOs of one car, identified by IdCar. The constructor only stores the database object,
 * the localizer and the two ids. All loading happens in the Load handler: it fills the mode list,
 * translates the captions, builds the title from MjInfo, and then calls LoadData, closing the form
 * if that fails. LoadData reads the stored parameters into m_BBPs_DB and overlays them onto the
 * default set in m_BBPs. It also rebuilds the asynchronous event list from the ALARMS_BINARY
 * records and then calls FillData. When the form closes with OK, CheckData can keep it open;
 * otherwise SaveData runs under a wait cursor.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Common;
using static Common.CommonObjects;
using Protocols;

namespace Protocols
{
    /// <summary>
    /// okno pro konfiguraci všech parametrù 
    /// </summary>
    /// 
    public partial class AltaliaMU_29 : Form
    {
        /// <summary>
        /// Public and readonly, so other code can read which protocol number this dialog handles
        /// without being able to change it.
        /// </summary>
        public readonly int m_ProtocolNumber = 29;

        /// <summary>
        /// Both ids start at -1 and are always overwritten by the constructor. They are read only
        /// later, when the Load handler passes them to MjInfo and LoadData.
        /// </summary>
        private int m_IdMj = -1;
        private int m_IdCar = -1;

        /// <summary>
        /// constructor
        /// </summary>
        public AltaliaMU_29(DB_CP DBCP, Localizer L, int IdMj, int IdCar)
        {
            // InitializeComponent must run before anything else touches the controls. The
            // constructor does no database work itself, so creating the form cannot fail on
            // loading.
            this.InitializeComponent();
            this.m_DBCP = DBCP;
            this.m_L = L;

            // IdMj selects the parameter set and the unit information. IdCar is used only to
            // construct CarIos in LoadData.
            this.m_IdMj = IdMj;
            this.m_IdCar = IdCar;
            
        }


        /// <summary>
        /// The order matters here. The combo entries and the translated captions exist before
        /// LoadData fills the controls, and m_MjInfo is created before its CarName is used in the
        /// title.
        /// </summary>
        private void AltaliaMU_29_Load(object sender, EventArgs e)
        {

            // The three entries are appended in a fixed order, so each one's position in the list
            // (0, 1, 2) follows this order. They are added before LoadData, so the list already
            // holds them when the loaded values are put into the controls.
            this.cmbMode.Items.Add(this.m_L.GetString(30084, "trvale zapnuto"));
            this.cmbMode.Items.Add(this.m_L.GetString(30085, "zapalovani"));
            this.cmbMode.Items.Add(this.m_L.GetString(30086, "uspavani"));

            this.Localize();

            // MjInfo is built from the same connection and unit id. If its CarName were "X", the
            // caption would be the translated text followed by " (X)".
            this.m_MjInfo = new MjInfo(this.m_DBCP, this.m_L, this.m_IdMj);
            this.Text = this.m_L.GetString(30307, "konfigurace mj") + " (" + this.m_MjInfo.CarName + ")";

            // A false result means LoadData has already shown the error to the user. At this point
            // DialogResult is not OK, so FormClosing skips validation and saving.
            if (this.LoadData(this.m_IdMj, this.m_IdCar) == false)
            {
                this.Close();
            }

        }

        /// <summary>
        /// Only an OK close validates and saves. Any other close passes through without touching
        /// the stored data.
        /// </summary>
        private void AltaliaMU_29_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                // When CheckData returns false, setting e.Cancel keeps the dialog open with the
                // user's input intact so it can be corrected. The return skips the save.
                if (this.CheckData() == false)
                {
                    e.Cancel = true;
                    return;
                }

                // The using block disposes the WaitCursor when SaveData returns or throws. No
                // exception is caught here, so a failure in SaveData propagates out of this
                // handler.
                using (new Common.CommonObjects.WaitCursor())
                {
                    this.SaveData();
                }

            }
        }

        /// <summary>
        /// Every call passes a numeric key plus a second argument, which for most controls is the
        /// control's current designer caption. A few calls pass fixed text instead, such as the
        /// mode items and the day buttons.
        /// </summary>
        private void Localize()
        {
            this.btnImport.Text = this.m_L.GetString(10041, this.btnImport.Text);
            this.btnDefault.Text = this.m_L.GetString(10018, this.btnDefault.Text);
            this.btnOk.Text = this.m_L.GetString(10000, this.btnOk.Text);
            this.btnCancel.Text = this.m_L.GetString(10002, this.btnCancel.Text);

            this.tpGeneral.Text = this.m_L.GetString(30079, this.tpGeneral.Text);
            this.lblTimeEdit.Text = this.m_L.GetString(30080, this.lblTimeEdit.Text);
            this.lblTimeAck.Text = this.m_L.GetString(30081, this.lblTimeAck.Text);
            this.lblInfo.Text = this.m_L.GetString(30082, this.lblInfo.Text);

            this.tpPhoneNumber.Text = this.m_L.GetString(30119, this.tpPhoneNumber.Text);
            // One key serves all eight phone labels; only the appended suffix tells them apart. If
            // GetString returned "T", lblPhone3 would read "T 3", with a space before the digit.
            this.lblPhone1.Text = this.m_L.GetString(30121, this.lblPhone1.Text) + " 1";
            this.lblPhone2.Text = this.m_L.GetString(30121, this.lblPhone2.Text) + " 2";
            this.lblPhone3.Text = this.m_L.GetString(30121, this.lblPhone3.Text) + " 3";
            this.lblPhone4.Text = this.m_L.GetString(30121, this.lblPhone4.Text) + " 4";
            this.lblPhone5.Text = this.m_L.GetString(30121, this.lblPhone5.Text) + " 5";
            this.lblPhone6.Text = this.m_L.GetString(30121, this.lblPhone6.Text) + " 6";
            this.lblPhone7.Text = this.m_L.GetString(30121, this.lblPhone7.Text) + " 7";
            this.lblPhone8.Text = this.m_L.GetString(30121, this.lblPhone8.Text) + " 8"; 
            // The chained assignment gives all eight day buttons the same single translated
            // string.
            this.btnSMSDays1.Text = this.btnSMSDays2.Text = this.btnSMSDays3.Text = this.btnSMSDays4.Text = this.btnSMSDays5.Text = this.btnSMSDays6.Text = this.btnSMSDays7.Text = this.btnSMSDays8.Text =
                this.m_L.GetString(30299, "dny");
            this.gbLegendPhone.Text = this.m_L.GetString(30298, this.gbLegendPhone.Text);
            // The "A ... " and "B ... " prefixes are fixed text placed before the translated
            // description. The same pattern is repeated for the IP legend below.
            this.lblLegendPhoneA.Text = "A ... " + this.m_L.GetString(30122, this.lblLegendPhoneA.Text);
            this.lblLegendPhoneB.Text = "B ... " + this.m_L.GetString(30124, this.lblLegendPhoneB.Text);

            this.tpIPAddress.Text = this.m_L.GetString(30300, this.tpIPAddress.Text);
            this.lblIPAddress.Text = this.m_L.GetString(30142, this.lblIPAddress.Text);
            this.lblPort.Text = this.m_L.GetString(30143, this.lblPort.Text);
            // This uses the same one-key, numbered-suffix scheme as the phone labels, again with a
            // space before the digit.
            this.lblIP1.Text = this.m_L.GetString(30141, this.lblIP1.Text) + " 1";
            this.lblIP2.Text = this.m_L.GetString(30141, this.lblIP2.Text) + " 2";
            this.lblIP3.Text = this.m_L.GetString(30141, this.lblIP3.Text) + " 3";
            this.lblIP4.Text = this.m_L.GetString(30141, this.lblIP4.Text) + " 4";
            this.lblIP5.Text = this.m_L.GetString(30141, this.lblIP5.Text) + " 5";
            this.lblIP6.Text = this.m_L.GetString(30141, this.lblIP6.Text) + " 6";
            this.lblIP7.Text = this.m_L.GetString(30141, this.lblIP7.Text) + " 7";
            this.lblIP8.Text = this.m_L.GetString(30141, this.lblIP8.Text) + " 8";
            this.gbIPLegend.Text = this.m_L.GetString(30298, this.gbIPLegend.Text);
            this.lblLegendA.Text = "A ... " + this.m_L.GetString(30122, this.lblLegendA.Text);
            this.lblLegendB.Text = "B ... " + this.m_L.GetString(30124, this.lblLegendB.Text);
            this.gbAPN.Text = this.m_L.GetString(30301, this.gbAPN.Text);
            this.lblAPN.Text = this.m_L.GetString(30302, this.lblAPN.Text);
            this.lblAPNLogin.Text = this.m_L.GetString(30265, this.lblAPNLogin.Text);
            this.lblAPNPassword.Text = this.m_L.GetString(30266, this.lblAPNPassword.Text);

            // The mode tab and the save-period group are translated here, while the combo items
            // were already translated in the Load handler.
            this.tpMode.Text = this.m_L.GetString(10229, this.tpMode.Text);
            this.lblMode.Text = this.m_L.GetString(30083, this.lblMode.Text);
            this.lblSleepDelay.Text = this.m_L.GetString(30087, this.lblSleepDelay.Text);
            this.lblUtc2Loc.Text = this.m_L.GetString(30194, this.lblUtc2Loc.Text);
            this.gbSavePeriods.Text = this.m_L.GetString(30215, this.gbSavePeriods.Text);
            this.lblSavePeriods.Text = this.m_L.GetString(30105, this.lblSavePeriods.Text);
            this.lblSavePeriodOn.Text = this.m_L.GetString(30106, this.lblSavePeriodOn.Text);
            this.lblSavePeriodOff.Text = this.m_L.GetString(30107, this.lblSavePeriodOff.Text);

            this.tpMemory.Text = this.m_L.GetString(30104, this.tpMemory.Text);
            this.lblMemoryItems.Text = this.m_L.GetString(30189, this.lblMemoryItems.Text);
            // Each memory checkbox has its own key, and the keys are not consecutive. Adding or
            // reordering a checkbox means pairing it with the right key by hand.
            this.chbMem1.Text = this.m_L.GetString(30174, this.chbMem1.Text);
            this.chbMem2.Text = this.m_L.GetString(30175, this.chbMem2.Text);
            this.chbMem3.Text = this.m_L.GetString(30176, this.chbMem3.Text);
            this.chbMem4.Text = this.m_L.GetString(30177, this.chbMem4.Text);
            this.chbMem5.Text = this.m_L.GetString(30178, this.chbMem5.Text);
            this.chbMem6.Text = this.m_L.GetString(30179, this.chbMem6.Text);
            this.chbMem7.Text = this.m_L.GetString(30180, this.chbMem7.Text);
            this.chbMem8.Text = this.m_L.GetString(30182, this.chbMem8.Text);
            this.chbMem9.Text = this.m_L.GetString(30183, this.chbMem9.Text);
            this.chbMem10.Text = this.m_L.GetString(30184, this.chbMem10.Text);
            this.chbMem11.Text = this.m_L.GetString(30185, this.chbMem11.Text);
            this.chbMem12.Text = this.m_L.GetString(30186, this.chbMem12.Text);
            this.chbMem13.Text = this.m_L.GetString(30187, this.chbMem13.Text);
            this.chbMem14.Text = this.m_L.GetString(30188, this.chbMem14.Text);
            this.chbMem15.Text = this.m_L.GetString(30204, this.chbMem15.Text);
            this.chbMem16.Text = this.m_L.GetString(30205, this.chbMem16.Text);
            this.chbMem17.Text = this.m_L.GetString(30206, this.chbMem17.Text);
            this.chbMem18.Text = this.m_L.GetString(30214, this.chbMem18.Text);
            this.chbMem19.Text = this.m_L.GetString(30258, this.chbMem19.Text);
            this.chbMem20.Text = this.m_L.GetString(30259, this.chbMem20.Text);
            this.chbMem21.Text = this.m_L.GetString(30260, this.chbMem21.Text);
            this.chbMem22.Text = this.m_L.GetString(30261, this.chbMem22.Text);
            this.chbMem23.Text = this.m_L.GetString(30262, this.chbMem23.Text);
            this.chbMem24.Text = this.m_L.GetString(30263, this.chbMem24.Text);
            this.chbMem25.Text = this.m_L.GetString(30264, this.chbMem25.Text);
            this.chbMem26.Text = this.m_L.GetString(30280, this.chbMem26.Text);
            this.chbMem27.Text = this.m_L.GetString(30325, this.chbMem27.Text);
            this.chbMem28.Text = this.m_L.GetString(30326, this.chbMem28.Text);
            this.chbMem29.Text = this.m_L.GetString(30335, this.chbMem29.Text);
            this.chbMem30.Text = this.m_L.GetString(30284, this.chbMem30.Text);
            this.chbMem31.Text = this.m_L.GetString(30327, this.chbMem31.Text);
            this.chbMem32.Text = this.m_L.GetString(30328, this.chbMem32.Text);
            this.chbMemHi1.Text = this.m_L.GetString(30329, this.chbMemHi1.Text);
            this.chbMemHi2.Text = this.m_L.GetString(30330, this.chbMemHi2.Text);
            this.chbMemHi3.Text = this.m_L.GetString(30331, this.chbMemHi3.Text);
            this.chbMemHi4.Text = this.m_L.GetString(30332, this.chbMemHi4.Text);
            this.chbMemHi5.Text = this.m_L.GetString(30333, this.chbMemHi5.Text);
            this.chbMemHi6.Text = this.m_L.GetString(30334, this.chbMemHi6.Text);
            this.lblIgnored.Text = this.m_L.GetString(30219, this.lblIgnored.Text);
            this.chbMemIgnored1.Text = this.m_L.GetString(30191, this.chbMemIgnored1.Text);
            this.chbMemIgnored2.Text = this.m_L.GetString(30192, this.chbMemIgnored2.Text);
            this.chbMemIgnored3.Text = this.m_L.GetString(30338, this.chbMemIgnored3.Text);

            this.tpGPRS.Text = this.m_L.GetString(30216, this.tpGPRS.Text);
            // The GPRS tab: the checkboxes, the roaming group with its three radio buttons, and
            // the from/to labels.
            this.chbGprsSMSTunneling.Text = this.m_L.GetString(30237, this.chbGprsSMSTunneling.Text);
            this.chbNATStillAlive.Text = this.m_L.GetString(30236, this.chbNATStillAlive.Text);
            this.lblGprsDelay.Text = this.m_L.GetString(30201, this.lblGprsDelay.Text);
            this.gbGprsRoaming.Text = this.m_L.GetString(30239, this.gbGprsRoaming.Text);
            this.lblGprsRoaming.Text = this.m_L.GetString(30217, this.lblGprsRoaming.Text);
            this.rbGprs1.Text = this.m_L.GetString(30231, this.rbGprs1.Text);
            this.rbGprs2.Text = this.m_L.GetString(30232, this.rbGprs2.Text);
            this.rbGprs3.Text = this.m_L.GetString(30233, this.rbGprs3.Text);
            this.lblGprsFrom.Text = this.m_L.GetString(30234, this.lblGprsFrom.Text);
            this.lblGprsTo.Text = this.m_L.GetString(30235, this.lblGprsTo.Text);
            this.btnGprsRoaming.Text = this.m_L.GetString(30238, this.btnGprsRoaming.Text);

            this.tpAsync.Text = this.m_L.GetString(30303, this.tpAsync.Text);

            // The grid column headers reuse keys 10230 and 10304, the same keys as chbAsyncActive
            // and lblAsyncName below, so a column and its edit field show the same text.
            this.colActive.HeaderText = this.m_L.GetString(10230, this.colActive.HeaderText);
            this.colName.HeaderText = this.m_L.GetString(10304, this.colName.HeaderText);
            this.btnAsyncAdd.Text = this.m_L.GetString(30339, this.btnAsyncAdd.Text);
            this.btnAsyncEdit.Text = this.m_L.GetString(30340, this.btnAsyncEdit.Text);
            this.btnAsyncDelete.Text = this.m_L.GetString(30341, this.btnAsyncDelete.Text);
            
            this.lblAsyncName.Text = this.m_L.GetString(10304, this.lblAsyncName.Text);
            this.chbAsyncActive.Text = this.m_L.GetString(10230, this.chbAsyncActive.Text);
            this.lblAsyncDuration.Text = this.m_L.GetString(30072, this.lblAsyncDuration.Text);

            this.gbBinIn.Text = this.m_L.GetString(10334, this.gbBinIn.Text);
            this.lblBinInOn.Text = this.m_L.GetString(30304, this.lblBinInOn.Text);
            this.lblBinInOff.Text = this.m_L.GetString(30305, this.lblBinInOff.Text);
            this.lblBinInIgnored.Text = this.m_L.GetString(30306, this.lblBinInIgnored.Text);
            // Unlike the phone and IP labels, no space is added before the digit. If GetString
            // returned "In", the label would read "In1".
            this.lblBinIn1.Text = this.m_L.GetString(10333, this.lblBinIn1.Text) + "1";
            this.lblBinIn2.Text = this.m_L.GetString(10333, this.lblBinIn2.Text) + "2";
            this.lblBinIn3.Text = this.m_L.GetString(10333, this.lblBinIn3.Text) + "3";
            this.lblBinIn4.Text = this.m_L.GetString(10333, this.lblBinIn4.Text) + "4";
            this.lblBinIn5.Text = this.m_L.GetString(10333, this.lblBinIn5.Text) + "5";
            this.lblBinIn6.Text = this.m_L.GetString(10333, this.lblBinIn6.Text) + "6";
            this.lblBinIn7.Text = this.m_L.GetString(10333, this.lblBinIn7.Text) + "7";
            this.lblBinIn8.Text = this.m_L.GetString(10333, this.lblBinIn8.Text) + "8";


            this.tpInput.Text = this.m_L.GetString(10334, this.tpInput.Text);
            this.gbBinInXor.Text = this.m_L.GetString(30111, this.gbBinInXor.Text);
            // The XOR checkboxes use the same key and the same no-space suffix as the binary input
            // labels above.
            this.chbBinInXor1.Text = this.m_L.GetString(10333, this.chbBinInXor1.Text) + "1";
            this.chbBinInXor2.Text = this.m_L.GetString(10333, this.chbBinInXor2.Text) + "2";
            this.chbBinInXor3.Text = this.m_L.GetString(10333, this.chbBinInXor3.Text) + "3";
            this.chbBinInXor4.Text = this.m_L.GetString(10333, this.chbBinInXor4.Text) + "4";
            this.chbBinInXor5.Text = this.m_L.GetString(10333, this.chbBinInXor5.Text) + "5";
            this.chbBinInXor6.Text = this.m_L.GetString(10333, this.chbBinInXor6.Text) + "6";
            this.chbBinInXor7.Text = this.m_L.GetString(10333, this.chbBinInXor7.Text) + "7";
            this.chbBinInXor8.Text = this.m_L.GetString(10333, this.chbBinInXor8.Text) + "8";
            this.gbFuel.Text = this.m_L.GetString(30145, this.gbFuel.Text);
            this.chbFuel1.Text = this.m_L.GetString(30146, this.chbFuel1.Text);
            this.chbFuel2.Text = this.m_L.GetString(30147, this.chbFuel2.Text);
            this.chbFuel3.Text = this.m_L.GetString(30148, this.chbFuel3.Text);
            this.chbFuel4.Text = this.m_L.GetString(30213, this.chbFuel4.Text);
            this.gbEngine.Text = this.m_L.GetString(30149, this.gbEngine.Text);
            this.rbEngine1.Text = this.m_L.GetString(30276, this.rbEngine1.Text);
            this.rbEngine2.Text = this.m_L.GetString(30150, this.rbEngine2.Text);
            this.rbEngine3.Text = this.m_L.GetString(30277, this.rbEngine3.Text);

            // The driving-quality and table tabs translate their group boxes and labels. Keys
            // 30315 and 30316 are shared by the three interval/item label pairs.
            this.tpDriveQ.Text = this.m_L.GetString(30285, this.tpDriveQ.Text);
            this.lblDriveQSaveInterval.Text = this.m_L.GetString(30286, this.lblDriveQSaveInterval.Text);
            this.lblEconomicRevolutions.Text = this.m_L.GetString(30287, this.lblEconomicRevolutions.Text);
            this.lblEconomicRevolutionsMin.Text = this.m_L.GetString(30294, this.lblEconomicRevolutionsMin.Text);
            this.lblEconomicRevolutionsMax.Text = this.m_L.GetString(30295, this.lblEconomicRevolutionsMax.Text);
            this.lblMaxSpeed.Text = this.m_L.GetString(30288, this.lblMaxSpeed.Text);
            this.lblMaxRevolutions.Text = this.m_L.GetString(30289, this.lblMaxRevolutions.Text);
            this.lblMaxGear.Text = this.m_L.GetString(30290, this.lblMaxGear.Text);
            this.lblEngineThrustMin.Text = this.m_L.GetString(30314, this.lblEngineThrustMin.Text);

            this.tpTab1d.Text = this.m_L.GetString(30336, this.tpTab1d.Text);
            this.gbTab1DAccelerator.Text = this.m_L.GetString(30317, this.gbTab1DAccelerator.Text);
            this.lblIntervalAccelerator.Text = this.m_L.GetString(30315, this.lblIntervalAccelerator.Text);
            this.lblItemAccelerator.Text = this.m_L.GetString(30316, this.lblItemAccelerator.Text);
            this.gbTab1DBraking.Text = this.m_L.GetString(30318, this.gbTab1DBraking.Text);
            this.lblIntervalBraking.Text = this.m_L.GetString(30315, this.lblIntervalBraking.Text);
            this.lblItemBraking.Text = this.m_L.GetString(30316, this.lblItemBraking.Text);
            this.gbTab1DSlowdown.Text = this.m_L.GetString(30319, this.gbTab1DSlowdown.Text);
            this.lblIntervalSlowdown.Text = this.m_L.GetString(30315, this.lblIntervalSlowdown.Text);
            this.lblItemSlowdown.Text = this.m_L.GetString(30316, this.lblItemBraking.Text);

            this.tpTab2d.Text = this.m_L.GetString(30337, this.tpTab2d.Text);
            this.gbMN.Text = this.m_L.GetString(30320, this.gbMN.Text);
            this.lblMNRows.Text = this.m_L.GetString(30321, this.lblMNRows.Text);
            this.lblMNCols.Text = this.m_L.GetString(30322, this.lblMNCols.Text);
            this.lblMNRevolutionsStart.Text = this.m_L.GetString(30323, this.lblMNRevolutionsStart.Text);
            this.lblMNRevolutionsStep.Text = this.m_L.GetString(30324, this.lblMNRevolutionsStep.Text);
         
        }

        /// <summary>
        /// Returns true after every step succeeds. Any exception in construction, the overlay, the
        /// number conversion or FillData is caught, shown to the user, and turned into false.
        /// </summary>
        bool LoadData(int IdMj, int IdCar)
        {

            try
            {
                

                // Each call creates fresh objects and replaces whatever these fields held before.
                // m_Async starts empty and is filled only by the second loop below.
                this.m_BBPs_DB = new BBParams(this.m_DBCP, IdMj);
                this.m_CarIos = new CarIos(this.m_DBCP, IdCar);
                this.m_Async = new AsyncEvents();

                // nahrát defaultní parametry
                this.LoadDefaults();


                // This loop runs after LoadDefaults and walks m_BBPs. For each parameter it looks
                // up the database record with the same Name and Index; when that record is not
                // new, its type, edit value and time, and real value and time replace the
                // defaults. Parameters missing from the database keep their default values.
                // Database records with no default counterpart are not added to m_BBPs.
                foreach (BBParam BBP in this.m_BBPs)
                {
                    BBParam BBParamDB = this.m_BBPs_DB.Find(BBP.Name, BBP.Index);
                    if (BBParamDB.IsNew == false)
                    {// nalezeno v DB
                        BBP.Type = BBParamDB.Type;
                        BBP.EditValue = BBParamDB.EditValue;
                        BBP.EditTime = BBParamDB.EditTime;
                        BBP.RealValue = BBParamDB.RealValue;
                        BBP.RealTime = BBParamDB.RealTime;
                    }
                }

                // This loop scans the database records rather than the defaults, so asynchronous
                // events come only from stored data. A record with Type "ALARMS_BINARY" and Name
                // "NAME" marks one event, and its Index identifies the sibling records found
                // through the three-argument Find.
                foreach (BBParam BBP in this.m_BBPs_DB)
                {
                    if (BBP.Name == "NAME" && BBP.Type == "ALARMS_BINARY")
                    {
                        AsyncEvent Async = new AsyncEvent();

                        Async.Index = BBP.Index;
                        Async.Name = BBP.RealValue;
                        // Any stored value other than the exact text "0" counts as active,
                        // including an empty string.
                        Async.Active = (this.m_BBPs_DB.Find("ALARMS_BINARY", "ACTIVE", Async.Index).RealValue != "0") ? true : false;
                        // Convert.ToInt32 throws on text that is not a number. One malformed
                        // stored value therefore sends control to the catch, and the whole load
                        // fails.
                        Async.BinInMask = Convert.ToInt32(this.m_BBPs_DB.Find("ALARMS_BINARY", "BIN_IN_MASK", Async.Index).RealValue);
                        Async.BinInTime = Convert.ToInt32(this.m_BBPs_DB.Find("ALARMS_BINARY", "BIN_IN_TIME", Async.Index).RealValue);
                        Async.BinInValues = Convert.ToInt32(this.m_BBPs_DB.Find("ALARMS_BINARY", "BIN_IN_VALUES", Async.Index).RealValue);
                        Async.BinOutMask = Convert.ToInt32(this.m_BBPs_DB.Find("ALARMS_BINARY", "BIN_OUT_MASK", Async.Index).RealValue);
                        Async.BinOutTime = Convert.ToInt32(this.m_BBPs_DB.Find("ALARMS_BINARY", "BIN_OUT_TIME", Async.Index).RealValue);
                        Async.BinOutValues = Convert.ToInt32(this.m_BBPs_DB.Find("ALARMS_BINARY", "BIN_OUT_VALUES", Async.Index).RealValue);
                        Async.BinOutDelay = Convert.ToInt32(this.m_BBPs_DB.Find("ALARMS_BINARY", "BIN_OUT_DELAY", Async.Index).RealValue);

                        // Events are added in the order their NAME records appear in m_BBPs_DB.
                        this.m_Async.Add(Async);
                    }

                }

                // The handler is called directly with each of the eight checkboxes as sender and
                // null event arguments. One handler therefore serves all eight boxes, and it must
                // take the box from sender rather than from e.
                this.chbPhone1a_CheckedChanged(this.chbPhone1a, null);
                this.chbPhone1a_CheckedChanged(this.chbPhone2a, null);
                this.chbPhone1a_CheckedChanged(this.chbPhone3a, null);
                this.chbPhone1a_CheckedChanged(this.chbPhone4a, null);
                this.chbPhone1a_CheckedChanged(this.chbPhone5a, null);
                this.chbPhone1a_CheckedChanged(this.chbPhone6a, null);
                this.chbPhone1a_CheckedChanged(this.chbPhone7a, null);
                this.chbPhone1a_CheckedChanged(this.chbPhone8a, null);

                // The same direct-call pattern is used for the second set of eight phone
                // checkboxes and their shared handler.
                this.chbPhone1e_CheckedChanged(this.chbPhone1e, null);
                this.chbPhone1e_CheckedChanged(this.chbPhone2e, null);
                this.chbPhone1e_CheckedChanged(this.chbPhone3e, null);
                this.chbPhone1e_CheckedChanged(this.chbPhone4e, null);
                this.chbPhone1e_CheckedChanged(this.chbPhone5e, null);
                this.chbPhone1e_CheckedChanged(this.chbPhone6e, null);
                this.chbPhone1e_CheckedChanged(this.chbPhone7e, null);
                this.chbPhone1e_CheckedChanged(this.chbPhone8e, null);

                // FillData runs last, after the overlay, the asynchronous event list and the
                // checkbox handlers.
                this.FillData();

                return true;
            }
            catch (Exception ex)
            {
                // The user first sees a translated message, and then the exception details through
                // ShowException. The false result makes the Load handler close the form.
                MessageBox.Show(this, this.m_L.GetString(30308, "nepodarilo se nacist konfiguraci z databaze"), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.m_L.ShowException(ex, true);
                return false;
            }
        }
    }
}
