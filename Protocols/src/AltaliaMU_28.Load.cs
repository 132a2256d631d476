/*
 * Backs a modal Windows Forms dialog that edits the stored configuration of one unit for protocol
 * 28 and the car it belongs to. The constructor only stores the database access, localizer and
 * ids. The Load event fills the combo boxes, translates every caption, sets the title and loads
 * the data, and closes the form if loading fails. LoadData lays stored parameter values over
 * defaults, rebuilds the list of asynchronous binary alarms and then refreshes the controls. When
 * the dialog closes with OK, FormClosing validates the input and writes it back, keeping the form
 * open while validation fails.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Common;
using static Common.CommonObjects;

namespace Protocols
{
	/// <summary>
	/// Description of AltaliaMU_28.
	/// </summary>
	public partial class AltaliaMU_28 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Protocol number this dialog edits, fixed at 28 for every instance; it is public so
		/// callers can read it.
		/// </summary>
		public readonly int m_ProtocolNumber = 28;
		
		#region Dialog private var
		/// <summary>
		/// Ids of the unit and of the car, both -1 until the constructor stores the values passed
		/// by the caller; the Load event hands them to LoadData.
		/// </summary>
		private int m_IdMj = -1;
		private int m_IdCar = -1;
		#endregion
		
		#region construction and destruction
		/// <summary>
		/// Only stores its arguments after the controls are created, so nothing touches the
		/// database until the form's Load event runs.
		/// </summary>
		public AltaliaMU_28(DB_CP DBCP, Localizer L, int IdMj, int IdCar)
		{
			// Must run before anything else because Localize, LoadData and the event handlers all
			// use the controls it creates.
			InitializeComponent();
			
			m_DBCP = DBCP;
			m_L = L;
			m_IdMj = IdMj;
			m_IdCar = IdCar;
		}
		#endregion
		
		#region private functions and form events
		private void AltaliaMU_28_Load(object sender, EventArgs e)
		{
			// Items are added in a fixed order, so each option's position in the list is its
			// index, and the lists are filled before LoadData so loaded settings find their items
			// already present.
			cmbMode.Items.Add(m_L.GetString(30084, "trvale zapnuto"));
			cmbMode.Items.Add(m_L.GetString(30085, "zapalovani"));
			cmbMode.Items.Add(m_L.GetString(30086, "uspavani"));
			
			cmbStatusSendMode.Items.Add(m_L.GetString(30094, "v urcenych intervalech"));
			cmbStatusSendMode.Items.Add(m_L.GetString(30095, "v 1 dennim case"));
			cmbStatusSendMode.Items.Add(m_L.GetString(30096, "ve 2 dennich casech"));
			cmbStatusSendMode.Items.Add(m_L.GetString(30097, "ve 3 dennich casech"));
			cmbStatusSendMode.Items.Add(m_L.GetString(30098, "ve 4 dennich casech"));
			cmbStatusSendMode.Items.Add(m_L.GetString(30099, "v 5 dennich casech"));
			cmbStatusSendMode.Items.Add(m_L.GetString(30100, "v 6 dennich casech"));
			
			// Captions are translated before loading, so the message shown when loading fails is
			// the only text set after this point.
			Localize();
			// The unit info is built from the same database access and unit id used later by
			// LoadData, and its car name goes into the window title, for example "konfigurace mj
			// (car name)" when no translation exists.
			m_MjInfo = new MjInfo(m_DBCP, m_L, m_IdMj);
			Text = m_L.GetString(30307, "konfigurace mj") + " (" + m_MjInfo.CarName + ")";
			// A failed load closes the form at once, and no changes can be saved on that close
			// unless DialogResult is OK.
			if (!LoadData(m_IdMj, m_IdCar)) Close();
		}
		
		/// <summary>
		/// Saves only when the dialog is closing with DialogResult OK; closing with any other
		/// result, including Cancel, discards the edits without checking them.
		/// </summary>
		void AltaliaMU_28_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				if (!CheckData())
				{
					// Cancelling the close keeps the dialog open with the user's input intact so
					// invalid values can be corrected, and SaveData is skipped.
					e.Cancel = true;
					return;
				}
				// The wait cursor is disposed when SaveData returns or throws, because the using
				// block ends in both cases.
				using (new WaitCursor()) SaveData();
			}
		}
		
		private void Localize()
		{
			// Every caption uses the same pattern: a localizer key, with the control's designer
			// text as the fallback, so a missing translation leaves the designer caption
			// unchanged.
			btnImport.Text = m_L.GetString(10041, btnImport.Text);         //import
			btnDefault.Text = m_L.GetString(10018, btnDefault.Text);       //defaultni
			btnOk.Text = m_L.GetString(10000, btnOk.Text);                 //ok
			btnCancel.Text = m_L.GetString(10002, btnCancel.Text);         //zrusit;
			
			tpGeneral.Text = m_L.GetString(30079, tpGeneral.Text);                     //general
			lblTimeEdit.Text = m_L.GetString(30080, lblTimeEdit.Text);                 //cas editace
			lblTimeAck.Text = m_L.GetString(30081, lblTimeAck.Text);                   //cas reportu
			lblInfo.Text = m_L.GetString(30082, lblInfo.Text);                         //zjisti od dodavatele
			
			tpPhoneNumber.Text = m_L.GetString(30119, tpPhoneNumber.Text);             //cislo ustrednYch
			// All eight phone labels share one key, and the slot number is appended after a space,
			// giving for example "stredna 1" through "stredna 8".
			lblPhone1.Text = m_L.GetString(30121, lblPhone1.Text) + " 1";              //stredna
			lblPhone2.Text = m_L.GetString(30121, lblPhone2.Text) + " 2";              //stredna
			lblPhone3.Text = m_L.GetString(30121, lblPhone3.Text) + " 3";              //stredna
			lblPhone4.Text = m_L.GetString(30121, lblPhone4.Text) + " 4";              //stredna
			lblPhone5.Text = m_L.GetString(30121, lblPhone5.Text) + " 5";              //stredna
			lblPhone6.Text = m_L.GetString(30121, lblPhone6.Text) + " 6";              //stredna
			lblPhone7.Text = m_L.GetString(30121, lblPhone7.Text) + " 7";              //stredna
			lblPhone8.Text = m_L.GetString(30121, lblPhone8.Text) + " 8";              //stredna
			
			// The chained assignment gives all eight day buttons one string, and here the fallback
			// is a fixed literal, not the buttons' own text.
			btnSMSDays1.Text = btnSMSDays2.Text = btnSMSDays3.Text = btnSMSDays4.Text =
				btnSMSDays5.Text = btnSMSDays6.Text = btnSMSDays7.Text = btnSMSDays8.Text = m_L.GetString(30299, "dny"); //vyberte dny
			
			gbLegendPhone.Text = m_L.GetString(30298, gbLegendPhone.Text);
			// Each legend line is the letter, " ... " and the translated meaning, for example "A
			// ... alarm message"; the letter prefix is never translated.
			lblLegendPhoneA.Text = "A ... " + m_L.GetString(30122, lblLegendPhoneA.Text); //alarm message
			lblLegendPhoneB.Text = "B ... " + m_L.GetString(30124, lblLegendPhoneB.Text); //phone call
			lblLegendPhoneC.Text = "C ... " + m_L.GetString(30123, lblLegendPhoneC.Text); //reset notification
			lblLegendPhoneD.Text = "D ... " + m_L.GetString(30125, lblLegendPhoneD.Text); //allways answer
			lblLegendPhoneE.Text = "E ... " + m_L.GetString(30172, lblLegendPhoneE.Text); //alarm SMS
			
			// Reuses key 30172, the same text as legend line E.
			lblAlarmSMS.Text = m_L.GetString(30172, lblAlarmSMS.Text);                 //alarm SMS
			
			tpIPAddress.Text = m_L.GetString(30300, tpIPAddress.Text);                 //IP adress
			lblIPAddress.Text = m_L.GetString(30142, lblIPAddress.Text);               //IP adresa
			lblPort.Text = m_L.GetString(30143, lblPort.Text);                         //port
			// As with the phone labels, the server slot number is appended after a space.
			lblIP1.Text = m_L.GetString(30141, lblIP1.Text) + " 1";                    //IP server
			lblIP2.Text = m_L.GetString(30141, lblIP2.Text) + " 2";                    //IP server
			lblIP3.Text = m_L.GetString(30141, lblIP3.Text) + " 3";                    //IP server
			lblIP4.Text = m_L.GetString(30141, lblIP4.Text) + " 4";                    //IP server
			lblIP5.Text = m_L.GetString(30141, lblIP5.Text) + " 5";                    //IP server
			lblIP6.Text = m_L.GetString(30141, lblIP6.Text) + " 6";                    //IP server
			lblIP7.Text = m_L.GetString(30141, lblIP7.Text) + " 7";                    //IP server
			lblIP8.Text = m_L.GetString(30141, lblIP8.Text) + " 8";                    //IP server
			
			// This legend explains only letters A and B, with the same keys as the first two phone
			// legend lines.
			gbIPLegend.Text = m_L.GetString(30298, gbIPLegend.Text);
			lblLegendA.Text = "A ... " + m_L.GetString(30122, lblLegendA.Text); //alarm message
			lblLegendB.Text = "B ... " + m_L.GetString(30124, lblLegendB.Text); //phone call
			
			gbAPN.Text = m_L.GetString(30301, gbAPN.Text);
			lblAPN.Text = m_L.GetString(30302, lblAPN.Text);
			lblAPNLogin.Text = m_L.GetString(30265, lblAPNLogin.Text);
			lblAPNPassword.Text = m_L.GetString(30266, lblAPNPassword.Text);
			
			tpMode.Text = m_L.GetString(10229, tpMode.Text);         //rezim work
			lblMode.Text = m_L.GetString(30083, lblMode.Text);                     //Rezim cinnosti
			lblSleepDelay.Text = m_L.GetString(30087, lblSleepDelay.Text);         //Zpozd.usp.param.
			lblUtc2Loc.Text = m_L.GetString(30194, lblUtc2Loc.Text);               //cas. ofset od UTC
			
			gbSavePeriods.Text = m_L.GetString(30215, gbSavePeriods.Text);         //save record periods
			lblSavePeriods.Text = m_L.GetString(30105, lblSavePeriods.Text);       //Periody ukladani
			lblSavePeriodOn.Text = m_L.GetString(30106, lblSavePeriodOn.Text);     //On
			lblSavePeriodOff.Text = m_L.GetString(30107, lblSavePeriodOff.Text);   //Off
			
			tpSMS.Text = m_L.GetString(30092, tpSMS.Text);                         //SMS
			lblStatusSendMode.Text = m_L.GetString(30093, lblStatusSendMode.Text); //Mod proc.reportu
			
			gbSendStatusTime.Text = m_L.GetString(30101, gbSendStatusTime.Text);   //cas reportu
			lblPeriodNormal.Text = m_L.GetString(30102, lblPeriodNormal.Text);     //Normalni perioda
			lblPeriodAlarm.Text = m_L.GetString(30103, lblPeriodAlarm.Text);       //Alarmova perioda
			
			tpMemory.Text = m_L.GetString(30104, tpMemory.Text);                   //pamet
			lblMemoryItems.Text = m_L.GetString(30189, lblMemoryItems.Text);       //ukladat do pameti
			chbMem1.Text = m_L.GetString(30174, chbMem1.Text);                     //odstaveni/zapnuti modemu
			chbMem2.Text = m_L.GetString(30175, chbMem2.Text);                     //pripojeni/odpojeni karty
			chbMem3.Text = m_L.GetString(30176, chbMem3.Text);                     //SMS - potvrzeni
			chbMem4.Text = m_L.GetString(30177, chbMem4.Text);                     //SMS - dotaz na informace
			chbMem5.Text = m_L.GetString(30178, chbMem5.Text);                     //SMS - instalace/odinstalace
			chbMem6.Text = m_L.GetString(30179, chbMem6.Text);                     //SMS - alarmova zprava
			chbMem7.Text = m_L.GetString(30180, chbMem7.Text);                     //SMS - vlastni konfigurace
			chbMem8.Text = m_L.GetString(30182, chbMem8.Text);                     //Neoprávněný pokus o vzdáleny zásah do funkce modulu
			chbMem9.Text = m_L.GetString(30183, chbMem9.Text);                     //Presazeni garantovaneho napajeni
			chbMem10.Text = m_L.GetString(30184, chbMem10.Text);                   //Ztrata signalu GPS
			chbMem11.Text = m_L.GetString(30185, chbMem11.Text);                   //Zvetsena presnost GPS
			chbMem12.Text = m_L.GetString(30186, chbMem12.Text);                   //Reset modulu
			chbMem13.Text = m_L.GetString(30187, chbMem13.Text);                   //Vlastni rozeslani sms
			chbMem14.Text = m_L.GetString(30188, chbMem14.Text);                   //Odeslani reportu o poloze
			chbMem15.Text = m_L.GetString(30204, chbMem15.Text);                   //Heart beat TCP/UDP
			chbMem16.Text = m_L.GetString(30205, chbMem16.Text);                   //Zahajeni/ukonceni komunikaceTCP/UDP
			chbMem17.Text = m_L.GetString(30206, chbMem17.Text);                   //Jeste zit!
			chbMem18.Text = m_L.GetString(30214, chbMem18.Text);                   //Odeslani XON
			chbMem19.Text = m_L.GetString(30258, chbMem19.Text);                   //Vystup 1 zkrat
			chbMem20.Text = m_L.GetString(30259, chbMem20.Text);                   //Vystup 2 zkrat
			chbMem21.Text = m_L.GetString(30260, chbMem21.Text);                   //Vystup 3 zkrat
			chbMem22.Text = m_L.GetString(30261, chbMem22.Text);                   //Vystup 4 zkrat
			chbMem23.Text = m_L.GetString(30262, chbMem23.Text);                   //Vystup 5 zkrat
			chbMem24.Text = m_L.GetString(30263, chbMem24.Text);                   //Vystup 6 zkrat
			chbMem25.Text = m_L.GetString(30264, chbMem25.Text);                   //Vystup 7 zkrat
			chbMem26.Text = m_L.GetString(30280, chbMem26.Text);                   //Vystup 8 zkrat
			chbMem27.Text = m_L.GetString(30283, chbMem27.Text);                   //Pristup do zakazaneho prostoru
			chbMem28.Text = m_L.GetString(30284, chbMem28.Text);                   //Opusteni vymezene oblasti
			
			lblIgnored.Text = m_L.GetString(30219, lblIgnored.Text);               //Ignorovat
			chbMemIgnored1.Text = m_L.GetString(30191, chbMemIgnored1.Text);       //Prichozi polohove SMS
			chbMemIgnored2.Text = m_L.GetString(30192, chbMemIgnored2.Text);       //Prichozi polohove GPRS paket
			chbMemIgnored3.Text = m_L.GetString(30338, chbMemIgnored3.Text);       //SMS nad rámec tohoto typu
			
			tpGPRS.Text = m_L.GetString(30216, tpGPRS.Text);                       //GPRS
			chbGprsSMSTunneling.Text = m_L.GetString(30237, chbGprsSMSTunneling.Text);//GPRS SMS tunneling
			chbNATStillAlive.Text = m_L.GetString(30236, chbNATStillAlive.Text);     //NAT 'STILL ALIVE' signal
			lblGprsDelay.Text = m_L.GetString(30201, lblGprsDelay.Text);           //GPRS GGSN delay
			
			gbGprsRoaming.Text = m_L.GetString(30239, gbGprsRoaming.Text);         //GPRS roaming
			lblGprsRoaming.Text = m_L.GetString(30217, lblGprsRoaming.Text);       //GPRS roaming
			rbGprs1.Text = m_L.GetString(30231, rbGprs1.Text);                     //GPRS roaming all
			rbGprs2.Text = m_L.GetString(30232, rbGprs2.Text);                     //GPRS roaming off
			rbGprs3.Text = m_L.GetString(30233, rbGprs3.Text);                     //GPRS roaming on
			lblGprsFrom.Text = m_L.GetString(30234, lblGprsFrom.Text);             //GPRS od
			lblGprsTo.Text = m_L.GetString(30235, lblGprsTo.Text);                 //GPRS do
			btnGprsRoaming.Text = m_L.GetString(30238, btnGprsRoaming.Text);            //GPRS roaming od/do
			
			tpGPS.Text = m_L.GetString(10318, tpGPS.Text);                         //GPS
			lblSendStatusTimeNoGps.Text = m_L.GetString(30108, lblSendStatusTimeNoGps.Text); //Report o stavu No GPS delay
			lblAlarmNoGpsDelay.Text = m_L.GetString(30109, lblAlarmNoGpsDelay.Text); //Alarm No GPS delay
			
			tpInput.Text = m_L.GetString(10334, tpInput.Text);               //digital inputs
			
			tpAsync.Text = m_L.GetString(30303, tpAsync.Text);               //asynchronous events
			// Grid column headers use the same keys as the matching edit controls below, so the
			// name and active captions read the same in the list and in the editor.
			colActive.HeaderText = m_L.GetString(10230, colActive.HeaderText); //Aktivni
			colName.HeaderText = m_L.GetString(10304, colName.HeaderText); //Nazev
			btnAsyncAdd.Text = m_L.GetString(30339, btnAsyncAdd.Text);     //Pridat
			btnAsyncEdit.Text = m_L.GetString(30340, btnAsyncEdit.Text);   //Upravit
			btnAsyncDelete.Text = m_L.GetString(30341, btnAsyncDelete.Text); //Smazat
			lblAsyncName.Text = m_L.GetString(10304, lblAsyncName.Text);   //Nazev
			chbAsyncActive.Text = m_L.GetString(10230, chbAsyncActive.Text);     //Aktivni
			lblAsyncDuration.Text = m_L.GetString(30072, lblAsyncDuration.Text);//Trvani
			
			gbBinIn.Text = m_L.GetString(10334, gbBinIn.Text);     //ASI binary inputs
			lblBinInOn.Text = m_L.GetString(30304, lblBinInOn.Text);       //Zapnuto
			lblBinInOff.Text = m_L.GetString(30305, lblBinInOff.Text);     //Vypnuto
			lblBinInIgnored.Text = m_L.GetString(30306, lblBinInIgnored.Text);     //Nehlídáno
			
			// Unlike the phone and IP labels, the input number is appended with no space, giving
			// for example "IO1".
			lblBinIn1.Text = m_L.GetString(10333, lblBinIn1.Text) + "1"; //IO
			lblBinIn2.Text = m_L.GetString(10333, lblBinIn2.Text) + "2"; //IO
			lblBinIn3.Text = m_L.GetString(10333, lblBinIn3.Text) + "3"; //IO
			lblBinIn4.Text = m_L.GetString(10333, lblBinIn4.Text) + "4"; //IO
			lblBinIn5.Text = m_L.GetString(10333, lblBinIn5.Text) + "5"; //IO
			lblBinIn6.Text = m_L.GetString(10333, lblBinIn6.Text) + "6"; //IO
			lblBinIn7.Text = m_L.GetString(10333, lblBinIn7.Text) + "7"; //IO
			lblBinIn8.Text = m_L.GetString(10333, lblBinIn8.Text) + "8"; //IO
			
			gbBinInXor.Text = m_L.GetString(30111, gbBinInXor.Text);       //Analyza binarnich dat
			// The eight checkboxes in this group get the same numbered captions as the eight input
			// labels above.
			chbBinInXor1.Text = m_L.GetString(10333, chbBinInXor1.Text) + "1"; //IO
			chbBinInXor2.Text = m_L.GetString(10333, chbBinInXor2.Text) + "2"; //IO
			chbBinInXor3.Text = m_L.GetString(10333, chbBinInXor3.Text) + "3"; //IO
			chbBinInXor4.Text = m_L.GetString(10333, chbBinInXor4.Text) + "4"; //IO
			chbBinInXor5.Text = m_L.GetString(10333, chbBinInXor5.Text) + "5"; //IO
			chbBinInXor6.Text = m_L.GetString(10333, chbBinInXor6.Text) + "6"; //IO
			chbBinInXor7.Text = m_L.GetString(10333, chbBinInXor7.Text) + "7"; //IO
			chbBinInXor8.Text = m_L.GetString(10333, chbBinInXor8.Text) + "8"; //IO
			
			gbFuel.Text = m_L.GetString(30145, gbFuel.Text);       //palivova soustava
			// Each checkbox in this group gets its own key, not a shared key with a number.
			chbFuel1.Text = m_L.GetString(30146, chbFuel1.Text);           //invertovat binarni IN 1
			chbFuel2.Text = m_L.GetString(30147, chbFuel2.Text);           //invertovat binarni IN 2
			chbFuel3.Text = m_L.GetString(30148, chbFuel3.Text);           //invertovat binarni IN 3
			chbFuel4.Text = m_L.GetString(30213, chbFuel4.Text);           //Zapnout počítání rozjetí
			
			gbEngine.Text = m_L.GetString(30149, gbEngine.Text);   //motor
			// The three engine radio buttons use unrelated keys, so their order on screen does not
			// follow key order.
			rbEngine1.Text = m_L.GetString(30276, rbEngine1.Text);         //Vypnout
			rbEngine2.Text = m_L.GetString(30150, rbEngine2.Text);         //neutralni pozice spojky
			rbEngine3.Text = m_L.GetString(30277, rbEngine3.Text);         //Zapnout
			
			tpDriveQ.Text = m_L.GetString(30285, tpDriveQ.Text);                       //car driving quality
			lblDriveQSaveInterval.Text = m_L.GetString(30286, lblDriveQSaveInterval.Text); //Perioda vyhodnoceni
			lblEconomicRevolutions.Text = m_L.GetString(30287, lblEconomicRevolutions.Text); //Rozsah ekonomickych otacek
			lblEconomicRevolutionsMin.Text = m_L.GetString(30294, lblEconomicRevolutionsMin.Text); //Od
			lblEconomicRevolutionsMax.Text = m_L.GetString(30295, lblEconomicRevolutionsMax.Text); //Do
			lblMaxSpeed.Text = m_L.GetString(30288, lblMaxSpeed.Text);     //Povolena rychlost
			lblMaxRevolutions.Text = m_L.GetString(30289, lblMaxRevolutions.Text); //Povolene otacky
			lblMaxGear.Text = m_L.GetString(30290, lblMaxGear.Text);       //Povoleny rozsah rychlostnich stupnu
			
		}

		/// <summary>
		/// Builds the working configuration in a fixed order: read stored parameters and car
		/// inputs/outputs, set defaults, lay stored values over them, rebuild the async alarm list,
		/// sync dependent controls, then fill the form. Any exception along the way is reported and
		/// turns into false, which makes the Load handler close the form.
		/// </summary>
		private bool LoadData(int IdMj, int IdCar)
		{
			try
			{
				// Stored parameters for the unit; this collection is used only for reading here
				// and is searched by name and index in both regions below.
				m_BBPs_DB = new BBParams(m_DBCP, IdMj);
				m_CarIos = new CarIos(m_DBCP, IdCar);
				// The async event list starts empty on each load, so it holds only the alarms
				// found in the stored parameters.
				m_Async = new AsyncEvents();
				
				// Defaults must be in place before the merge below, because the merge only
				// overwrites entries that have a stored counterpart.
				LoadDefaults();
				
				#region general
				// For each working entry, the stored entry with the same name and index replaces
				// its type, edit value and time, and real value and time, while entries whose
				// lookup result is marked IsNew keep their default values.
				foreach (BBParam bbp in m_BBPs)
				{
					BBParam bbp2 = m_BBPs_DB.Find(bbp.Name, bbp.Index);
					if (!bbp2.IsNew)
					{
						bbp.Type = bbp2.Type;
						bbp.EditValue = bbp2.EditValue;
						bbp.EditTime = bbp2.EditTime;
						bbp.RealValue = bbp2.RealValue;
						bbp.RealTime = bbp2.RealTime;
					}
				}
				#endregion
				
				#region async
				// Each stored parameter named NAME with type ALARMS_BINARY marks one alarm, and
				// its index is the key used to find that alarm's other settings.
				foreach (BBParam bbp in m_BBPs_DB)
				{
					if (bbp.Name == "NAME" && bbp.Type == "ALARMS_BINARY")
					{
						AsyncEvent a = new AsyncEvent();
						a.Index = bbp.Index;
						// The alarm name comes from the real value, not the edit value.
						a.Name = bbp.RealValue;
						// Only the exact string "0" counts as inactive, so any other stored text,
						// including an empty one, makes the alarm active.
						a.Active = m_BBPs_DB.Find("ALARMS_BINARY", "ACTIVE", a.Index).RealValue != "0";
						// Each mask, time, value and delay field is parsed from its stored text;
						// non-numeric text throws, which the catch below turns into a failed load.
						a.BinInMask = Convert.ToInt32(m_BBPs_DB.Find("ALARMS_BINARY", "BIN_IN_MASK", a.Index).RealValue);
						a.BinInTime = Convert.ToInt32(m_BBPs_DB.Find("ALARMS_BINARY", "BIN_IN_TIME", a.Index).RealValue);
						a.BinInValues = Convert.ToInt32(m_BBPs_DB.Find("ALARMS_BINARY", "BIN_IN_VALUES", a.Index).RealValue);
						a.BinOutMask = Convert.ToInt32(m_BBPs_DB.Find("ALARMS_BINARY", "BIN_OUT_MASK", a.Index).RealValue);
						a.BinOutTime = Convert.ToInt32(m_BBPs_DB.Find("ALARMS_BINARY", "BIN_OUT_TIME", a.Index).RealValue);
						a.BinOutValues = Convert.ToInt32(m_BBPs_DB.Find("ALARMS_BINARY", "BIN_OUT_VALUES", a.Index).RealValue);
						a.BinOutDelay = Convert.ToInt32(m_BBPs_DB.Find("ALARMS_BINARY", "BIN_OUT_DELAY", a.Index).RealValue);
						m_Async.Add(a);
					}
				}
				#endregion
				
				// One shared handler serves all eight phone rows, and the checkbox passed as
				// sender tells it which row to update; the event args are null because the handler
				// is called directly, not by a real click.
				chbPhone1a_CheckedChanged(chbPhone1a, null);
				chbPhone1a_CheckedChanged(chbPhone2a, null);
				chbPhone1a_CheckedChanged(chbPhone3a, null);
				chbPhone1a_CheckedChanged(chbPhone4a, null);
				chbPhone1a_CheckedChanged(chbPhone5a, null);
				chbPhone1a_CheckedChanged(chbPhone6a, null);
				chbPhone1a_CheckedChanged(chbPhone7a, null);
				chbPhone1a_CheckedChanged(chbPhone8a, null);
				
				// Same pattern for the second shared handler on the "e" checkboxes of rows 1 to 8.
				chbPhone1e_CheckedChanged(chbPhone1e, null);
				chbPhone1e_CheckedChanged(chbPhone2e, null);
				chbPhone1e_CheckedChanged(chbPhone3e, null);
				chbPhone1e_CheckedChanged(chbPhone4e, null);
				chbPhone1e_CheckedChanged(chbPhone5e, null);
				chbPhone1e_CheckedChanged(chbPhone6e, null);
				chbPhone1e_CheckedChanged(chbPhone7e, null);
				chbPhone1e_CheckedChanged(chbPhone8e, null);
				
				// Runs last, after the merge, the async list and the control syncing, so the form
				// shows the merged values.
				FillData();
				return true;
			}
			catch(Exception ex)
			{
				// The user first sees a short translated message, then the exception details
				// through the localizer; returning false lets the Load handler close the form.
				MessageBox.Show(this, m_L.GetString(30308, "nepodarilo se nacist konfiguraci z databaze"), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
				m_L.ShowException(ex, true);
				return false;
			}
		}
		#endregion
	}
}
