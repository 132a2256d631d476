/*
 * Edits one mobile-unit configuration in a Windows Forms dialog, keeping it in the XmlDocument
 * xmlCfg that every handler reads or replaces. Load resets the document to its root, fills the
 * controls through Common, copies grid events into the dgvWork rows and shows the selected event.
 * Closing writes that event back, rebuilds the document's event elements and, only on OK, stores
 * the control values. The default button generates a whole configuration from text, import refills
 * the document through Common, and the context menu sends device commands for remote protocols.
 * Grid add and delete resize dgvWork together with the grid.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

namespace Protocols
{
	using CommonUtil;

	/// <summary>
	/// Konfigurace mobilni jednotky.
	/// </summary>
	public partial class AltaliaMU_29 : Form
	{
		/// <summary>
		/// Configuration document shared by the whole form. initialize_cfg empties it to a single
		/// root named Common.startTag and btnDefault_Click reloads all of its content. The remote
		/// "exportovat z G" menu item replaces the field with a deep clone of Common.Xml, so any
		/// reference taken before that swap still points to the old object.
		/// </summary>
		XmlDocument xmlCfg = new XmlDocument();

		/// <summary>Menici se udalosti.</summary>
		DataGridViewRow[] dgvWork = new DataGridViewRow[cAsynchEvents];

		/// <summary>Definicni menu.</summary>
		ContextMenuStrip cmsDefault;

		/// <summary>
		/// Inicializace ovladacich prvku.
		/// </summary>
		public AltaliaMU_29()
		{
			InitializeComponent();

			// menu
			cmsDefault = new ContextMenuStrip();

			// All four captions share cmsDefault_Click, which picks its action by comparing the
			// item Text with string literals. A caption changed here must also be changed in both
			// switch statements there, or the item silently falls into an empty default case.
			ToolStripMenuItem tsmiDefault11 = new ToolStripMenuItem("Obnovit G");
			tsmiDefault11.Click += cmsDefault_Click;
			cmsDefault.Items.Add(tsmiDefault11);

			ToolStripMenuItem tsmiDefault12 = new ToolStripMenuItem("exportovat z G");
			tsmiDefault12.Click += cmsDefault_Click;
			cmsDefault.Items.Add(tsmiDefault12);

			ToolStripMenuItem tsmiDefault13 = new ToolStripMenuItem("importovat do G");
			tsmiDefault13.Click += cmsDefault_Click;
			cmsDefault.Items.Add(tsmiDefault13);

			ToolStripMenuItem tsmiDefault14 = new ToolStripMenuItem("vychozi hodnoty do G");
			tsmiDefault14.Click += cmsDefault_Click;
			cmsDefault.Items.Add(tsmiDefault14);

		}

		// inicializace formulare
		private void AltaliaMU_29_Load(object sender, EventArgs e)
		{
			// xml konfigurace
			initialize_cfg();

			// nahranti do ovladacich prvku
			Common.DomCfg2Controls(xmlCfg, this);

			// doinicializace tabulky
			init_dgv();

			// nahranti dat z tabulky events do ovladacich prvku
			upload_selected();

			// The plain protocol shows the GPRS group and hides the NAT keep-alive checkbox, and
			// the NAT variant does the reverse. Any other protocol id falls to the default, which
			// matches the plain case. This runs after DomCfg2Controls, so visibility does not
			// depend on values loaded from the document.
			switch (Common.currentprotocolId)
			{
				case (byte)Common.ProtocolsNames.AltaliaMU_29:
					gbGprs.Visible = true;
					chbNATStillAlive.Visible = false;
					break;
				case (byte)Common.ProtocolsNames.AltaliaMU_29_NAT:
					gbGprs.Visible = false;
					chbNATStillAlive.Visible = true;
					break;

				default:
					gbGprs.Visible = true;
					chbNATStillAlive.Visible = false;
					break;
			}

			// Form.ActiveForm is the application's currently active form, not necessarily this
			// instance, and it is null when no form is active. Whatever it returns at the end of
			// Load is what Common.AssignToolTip receives.
			Common.AssignToolTip(AltaliaMU_29.ActiveForm);
		}

		// zavreni okna
		private void AltaliaMU_29_FormClosing(object sender, FormClosingEventArgs e)
		{
			// ulozi data z ovladacich prvku do dgv
			download_selected();
			// download_selected above runs on every close, so the event elements of xmlCfg are
			// rebuilt even when the dialog is cancelled. Only copying the remaining control values
			// into the document waits for DialogResult.OK.
			if (DialogResult == DialogResult.OK)
			{
				// save values in form controls to document
				Common.Controls2DomCfg(this, xmlCfg);
			}
		}

		// generator standardni konfigurace - klasicky pozicni mod
		private void btnDefault_Click(object sender, EventArgs e)
		{
			// create default protocol configuration
			String sFileClosingTag = "</doc>\r\n";
			// Uses the current culture's DateTime format and is written into txtNow. txtTimeAck
			// and txtTimeEdit read DateTime.Now separately while the text is built, so their
			// values can differ slightly from this one.
			String sNow = DateTime.Now + " - nastaveno default";
			String sFileHeader =
				"<?xml version=\"1.0\" encoding=\"windows-1250\" standalone=\"yes\"?>\r\n" +
				"<doc>\r\n"; 
			// Both are set only by the protocol switch near the end, whose default branch makes
			// sure they are assigned before sAll is built.
			String sMobileTime;
			String sInf;

			// Everything between the header and the closing tag is collected here as flat text.
			// Each element is named after a control type and carries an id attribute naming a form
			// control. The tpPhoneNumber tab page opened in this literal stays open until the
			// phone loop below has appended its items, and tpMode is nested and closed inside it.
			String sFileMiddle =

				// komunikujici protokol
				" <textBox id=\"txtInfo\">\r\n" +
				"  <text>Mobilni jednotka komunikuje jen s konfigurovanymi serverovymi adresami (IP).</text>\r\n" +
				"  <text>Pravidelne pohlizi do sim karty, na nove telefonni cislo, zmeni serverovou adresu.&#13;&#10;</text>\r\n" +
				" </textBox>\r\n" +
				" <textBox id=\"txtTimeAck\">" + DateTime.Now + "</textBox >\r\n" +
				" <textBox id=\"txtTimeEdit\">" + DateTime.Now + "</textBox >\r\n" +

				// hlavni parametry
				" <trackBar id=\"nudSleepDelay\">10</trackBar>\r\n" +
				" <comboBox id=\"cmbMode\">4</comboBox>\r\n" +
				" <tabPage id=\"tpPhoneNumber\">\r\n" +   // podle modu se patricne disabluje
				"  <tabPage id=\"tpMode\">\r\n" +   // podle modu se patricne disabluje
				"	 <numericUpDown id=\"nudUtc2Loc\">2</numericUpDown>\r\n" +
				"	 <numericUpDown id=\"nudSavePeriodOn\">5</numericUpDown>\r\n" +
				"	 <numericUpDown id=\"nudSavePeriodOff\">30</numericUpDown>\r\n" +
				"	 <numericUpDown id=\"nudGprsDelay\">30</numericUpDown>\r\n" +
				"  </tabPage>\r\n";

				// tabulka telefonnich cisel
				for (Byte i = 1; i <= cPhones; i++)
				{
					// fill all the string items and boolean items
					String sItem;
					// For each phone i from 1 to cPhones the loop appends a placeholder number,
					// four event checkboxes built from the A to D prefixes (all false) and a
					// btnSMSDays_i day mask. With i = 3 every id ends in "3", for example
					// ConstStrPhoneNumber followed by 3.
					sItem = ConstStrPhoneNumber + i;
					sFileMiddle +=
						" <textBox id=\"" + sItem + "\">+420123123123</textBox>\r\n";
					sItem = ConstStrPhoneAEvents + i;
					sFileMiddle +=
						"	 <checkBox id=\"" + sItem + "\">false</checkBox>\r\n";
					sItem = ConstStrPhoneBEvents + i;
					sFileMiddle +=
						"	 <checkBox id=\"" + sItem + "\">false</checkBox>\r\n";
					sItem = ConstStrPhoneCEvents + i;
					sFileMiddle +=
						"	 <checkBox id=\"" + sItem + "\">false</checkBox>\r\n";
					sItem = ConstStrPhoneDEvents + i;
					sFileMiddle +=
						"	 <checkBox id=\"" + sItem + "\">false</checkBox>\r\n";
					// btnSMSDays_Click reads this text at character positions 0, 2, 4 up to 12 and
					// ticks a day when the character is '7'. Here positions 0 and 2 hold '7', so
					// chbSaNeMon and chbSaNeTue start ticked in that dialog. The text must stay at
					// least 13 characters long for that reading.
					sItem = "btnSMSDays_" + i;
					sFileMiddle +=
						"	 <button id=\"" + sItem + "\">7 7 1 1 1 1 1 </button>\r\n";		// disable mon to fri (nepl - pa - ut - st - ct - fr - so)
				}
			// Closes tpPhoneNumber, which was opened in the first literal, so all phone items are
			// children of that tab page.
			sFileMiddle +=
				" </tabPage>\r\n";

			String cItemIPs;
			// This local of the same name hides the class-level cAsynchEvents inside the method
			// and fixes the IP table at five entries.
			int cAsynchEvents = 5;

				// tabulka adres IP
				for (int i = 1; i <= cAsynchEvents; i++)
				{
					// fill all the string items and boolean items
					String sItem;
					// With i running from 1 to 5, the switch pairs indices into presets: 1 goes to
					// IP1, 2 and 3 to IP2, and 4 and 5 to IP3. Each preset wraps the
					// ConstStrIPAssignment checkbox for that index, set to true. The address, port
					// and extra checkbox for the same index follow outside the switch.
					cItemIPs = ConstStrIPAssignment + i;
					switch (i)
					{
						case 0:
						case 1:
							sFileMiddle +=
								"	<presetAppendix id=\"IP1\">\r\n" +
								"	 <checkBox id=\"" + cItemIPs + "\">true</checkBox>\r\n" +
								" </presetAppendix>\r\n";
							break;
						case 2:
						case 3:
							sFileMiddle +=
								"	<presetAppendix id=\"IP2\">\r\n" +
								"	 <checkBox id=\"" + cItemIPs + "\">true</checkBox>\r\n" +
								" </presetAppendix>\r\n";
							break;
						case 4:
						case 5:
							sFileMiddle +=
								"	<presetAppendix id=\"IP3\">\r\n" +
								"	 <checkBox id=\"" + cItemIPs + "\">true</checkBox>\r\n" +
								" </presetAppendix>\r\n";
							break;
						case 6:
						case 7:
							sFileMiddle +=
								"	<presetAppendix id=\"IP4\">\r\n" +
								"	 <checkBox id=\"" + cItemIPs + "\">true</checkBox>\r\n" +
								" </presetAppendix>\r\n";
							break;
						default:
							sFileMiddle +=
								"	<presetAppendix id=\"IP5\">\r\n" +
								"	 <checkBox id=\"" + cItemIPs + "\">true</checkBox>\r\n" +
								" </presetAppendix>\r\n";
							break;
					}

					// Every address entry gets the loopback address, the port text "11" and an
					// unchecked chbIP<i>a box.
					sItem = "txtIP" + i;
					sFileMiddle +=
						"	<textBox id=\"" + sItem + "\">" + "127.0.0.1" + "</textBox>\r\n";
					sItem = "txtPort" + i;
					sFileMiddle +=
						"	<textBox id=\"" + sItem + "\">" + "11" + "</textBox>\r\n";
					sItem = "chbIP" + i + "a";
					sFileMiddle +=
						"	 <checkBox id=\"" + sItem + "\">" + "false" + "</checkBox>\r\n";
				}

			// APN name, login and password all default to the same literal text.
			sFileMiddle +=
				"	<textBox id=\"txtAPN\">internet</textBox>\r\n" +
				"	<textBox id=\"txtAPNLogin\">internet</textBox>\r\n" +
				"	<textBox id=\"txtAPNPassword\">internet</textBox>\r\n";

			// Five asyncevent blocks follow, one per event. Each holds its inputs button,
			// duration, active flag, name and eight comboBox values whose ids follow
			// rbBinIn<input>_<event>_<event>_<input>. Only event 1 is written as active. The
			// memory, engine, fuel, driving and GPRS settings after the last block sit directly
			// under the root.
			sFileMiddle +=

				// skupina udalosti
				"<asyncevent>\r\n" +
				"	<button id=\"btnAsyncInputs_1\">1 </button>\r\n" +
				"	<trackBar id=\"nudAsyncDuration_1\">5</trackBar>\r\n" +
				"	<checkBox id=\"chbAsyncActive_1\">true</checkBox>\r\n" +
				"	<textBox id=\"txtAsyncName_1\">udalost 1</textBox>\r\n" +
				"	<comboBox id=\"rbBinIn1_1_1_1\">2</comboBox>\r\n" +

					// vytahnu z todeviceu hodnoty jednotlivych udalosti
					"	<comboBox id=\"rbBinIn2_1_1_2\">0</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn3_1_1_3\">2</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn4_1_1_4\">2</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn5_1_1_5\">0</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn6_1_1_6\">2</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn7_1_1_7\">0</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn8_1_1_8\">2</comboBox>\r\n" +
					"</asyncevent>\r\n" +

					"<asyncevent>\r\n" +
					"	<button id=\"btnAsyncInputs_2\">8 0 0 0 0 0 0 0 </button>\r\n" +
					"	<trackBar id=\"nudAsyncDuration_2\">5</trackBar>\r\n" +
					"	<checkBox id=\"chbAsyncActive_2\">false</checkBox>\r\n" +
					"	<textBox id=\"txtAsyncName_2\">udalost 2</textBox>\r\n" +
					"	<comboBox id=\"rbBinIn1_2_2_1\">2</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn2_2_2_2\">2</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn3_2_2_3\">0</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn4_2_2_4\">2</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn5_2_2_5\">0</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn6_2_2_6\">2</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn7_2_2_7\">0</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn8_2_2_8\">2</comboBox>\r\n" +
					"</asyncevent>\r\n" +

					"<asyncevent>\r\n" +
					"	<button id=\"btnAsyncInputs_3\">4 0 0 0 0 0 0 0 </button>\r\n" +
					"	<trackBar id=\"nudAsyncDuration_3\">5</trackBar>\r\n" +
					"	<checkBox id=\"chbAsyncActive_3\">false</checkBox>\r\n" +
					"	<textBox id=\"txtAsyncName_3\">udalost 3</textBox>\r\n" +
					"	<comboBox id=\"rbBinIn1_3_3_1\">2</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn2_3_3_2\">0</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn3_3_3_3\">2</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn4_3_3_4\">0</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn5_3_3_5\">0</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn6_3_3_6\">2</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn7_3_3_7\">0</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn8_3_3_8\">2</comboBox>\r\n" +
					"</asyncevent>\r\n" +

					"<asyncevent>\r\n" +
					"	<button id=\"btnAsyncInputs_4\">2 0 0 0 0 0 0 0 </button>\r\n" +
					"	<trackBar id=\"nudAsyncDuration_4\">5</trackBar>\r\n" +
					"	<checkBox id=\"chbAsyncActive_4\">false</checkBox>\r\n" +
					"	<textBox id=\"txtAsyncName_4\">udalost 4</textBox>\r\n" +
					"	<comboBox id=\"rbBinIn1_4_4_1\">2</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn2_4_4_2\">0</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn3_4_4_3\">2</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn4_4_4_4\">2</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn5_4_4_5\">0</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn6_4_4_6\">0</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn7_4_4_7\">0</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn8_4_4_8\">0</comboBox>\r\n" +
					"</asyncevent>\r\n" +

					"<asyncevent>\r\n" +
					"	<button id=\"btnAsyncInputs_5\">1 0 0 0 0 0 0 0 </button>\r\n" +
					"	<trackBar id=\"nudAsyncDuration_5\">5</trackBar>\r\n" +
					"	<checkBox id=\"chbAsyncActive_5\">false</checkBox>\r\n" +
					"	<textBox id=\"txtAsyncName_5\">udalost 5</textBox>\r\n" +
					"	<comboBox id=\"rbBinIn1_5_5_1\">2</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn2_5_5_2\">0</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn3_5_5_3\">2</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn4_5_5_4\">2</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn5_5_5_5\">0</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn6_5_5_6\">2</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn7_5_5_7\">0</comboBox>\r\n" +
					"	<comboBox id=\"rbBinIn8_5_5_8\">2</comboBox>\r\n" +
					"</asyncevent>\r\n" +

				// vstupy
				"	<checkBox id=\"chbMem1\">true</checkBox>\r\n" +		// analogovy vstup 1
				"	<checkBox id=\"chbMem2\">true</checkBox>\r\n" +		// analogovy vstup 2
				"	<checkBox id=\"chbMem3\">true</checkBox>\r\n" +		// analogovy vstup 3
				"	<checkBox id=\"chbMem4\">true</checkBox>\r\n" +		// analogovy vstup 4
				"	<checkBox id=\"chbMem5\">true</checkBox>\r\n" +		// palubni napeti
				"	<checkBox id=\"chbMem6\">true</checkBox>\r\n" +		// palubni napeti zalozni baterie
				"	<checkBox id=\"chbMem7\">true</checkBox>\r\n" +		// teplota venkovni
				"	<checkBox id=\"chbMem8\">true</checkBox>\r\n" +		// teplota oleje
				"	<checkBox id=\"chbMem9\">true</checkBox>\r\n" +		// teplota paliva
				"	<checkBox id=\"chbMem10\">true</checkBox>\r\n" +		// vstup tacho
				"	<checkBox id=\"chbMem11\">true</checkBox>\r\n" +		// hmotnost
				"	<checkBox id=\"chbMem12\">true</checkBox>\r\n" +		// ? servisni vzdalenost
				"	<checkBox id=\"chbMem13\">true</checkBox>\r\n" +		// zdroj udalosti
				"	<checkBox id=\"chbMem14\">true</checkBox>\r\n" +		// motominuty
				"	<checkBox id=\"chbMem15\">true</checkBox>\r\n" +		// azimut
				"	<checkBox id=\"chbMem16\">true</checkBox>\r\n" +		// nadmorska vyska
				"	<checkBox id=\"chbMem17\">true</checkBox>\r\n" +		// ID naveu
				"	<checkBox id=\"chbMem18\">true</checkBox>\r\n" +		// ID ridice
				"	<checkBox id=\"chbMem19\">true</checkBox>\r\n" +		// rychlost i/o CAN
				"	<checkBox id=\"chbMem20\">true</checkBox>\r\n" +		// status motoru
				"	<checkBox id=\"chbMem21\">true</checkBox>\r\n" +		// poloha plynoveho pedalu
				"	<checkBox id=\"chbMem22\">true</checkBox>\r\n" +		// zatizeni motoru
				"	<checkBox id=\"chbMem23\">true</checkBox>\r\n" +		// prevodovy stupen
				"	<checkBox id=\"chbMem24\">true</checkBox>\r\n" +		// PTO hody
				"	<checkBox id=\"chbMem25\">true</checkBox>\r\n" +		// critical braking ? kon brzdeni
				"	<checkBox id=\"chbMem26\">true</checkBox>\r\n" +		// counter brake
				"	<checkBox id=\"chbMem27\">true</checkBox>\r\n" +		// pocitadlo zmen rychlosti
				"	<checkBox id=\"chbMem28\">true</checkBox>\r\n" +		// pocitadlo zmen plynu
				"	<checkBox id=\"chbMem29\">true</checkBox>\r\n" +		// chladici jednotka
				"	<checkBox id=\"chbMem30\">true</checkBox>\r\n" +		// hadice plnici
				"	<checkBox id=\"chbMem31\">true</checkBox>\r\n" +		// motootacky
				"	<checkBox id=\"chbMem32\">true</checkBox>\r\n" +		// teplota chlazeni

				"	<rabioButton id=\"rbEngine1\">true</rabioButton>\r\n" +
				"	<rabioButton id=\"rbEngine2\">false</rabioButton>\r\n" +
				"	<rabioButton id=\"rbEngine3\">false</rabioButton>\r\n" +
				"	<checkBox id=\"chbFuel1\">false</checkBox>\r\n" +
				"	<checkBox id=\"chbFuel2\">false</checkBox>\r\n" +
				"	<checkBox id=\"chbFuel3\">false</checkBox>\r\n" +
				"	<checkBox id=\"chbFuel4\">false</checkBox>\r\n" +

				// driveq
				"	<numericUpDown id=\"nudDriveQSaveInterval\">30</numericUpDown>\r\n" +
				"	<numericUpDown id=\"nudEngineThrustMin\">0</numericUpDown>\r\n" +
				"	<numericUpDown id=\"nudMaxGear\">0</numericUpDown>\r\n" +
				"	<textBox id=\"txtEconomicRevolutionsMax\">0</textBox>\r\n" +
				"	<textBox id=\"txtEconomicRevolutionsMin\">0</textBox>\r\n" +
				"	<textBox id=\"txtMaxRevolutions\">0</textBox>\r\n" +
				"	<textBox id=\"txtMaxSpeed\">0</textBox>\r\n" +

				// tab1D
				"	<numericUpDown id=\"nudIntervalAccelerator\">600</numericUpDown>\r\n" +
				"	<numericUpDown id=\"nudItemAccelerator\">30</numericUpDown>\r\n" +
				"	<numericUpDown id=\"nudIntervalBraking\">600</numericUpDown>\r\n" +
				"	<numericUpDown id=\"nudItemBraking\">30</numericUpDown>\r\n" +
				"	<numericUpDown id=\"nudIntervalSlowdown\">600</numericUpDown>\r\n" +
				"	<numericUpDown id=\"nudItemSlowdown\">30</numericUpDown>\r\n" +

				// tab2D
				"	<numericUpDown id=\"nudMNRows\">0</numericUpDown>\r\n" +
				"	<numericUpDown id=\"nudMNCols\">0</numericUpDown>\r\n" +
				"	<textBox id=\"txtMNRevolutionsStart\">500</textBox>\r\n" +
				"	<textBox id=\"txtMNRevolutionsStep\">250</textBox>\r\n" +

				// ostatni
				"	<checkBox id=\"chbGprsSMSTunneling\">true</checkBox>\r\n" +
				"	<checkBox id=\"chbNATStillAlive\">true</checkBox>\r\n" +
				"	<checkBox id=\"chbGprs1\">false</checkBox>\r\n" +
				"	<checkBox id=\"chbGprs2\">false</checkBox>\r\n" +
				"	<checkBox id=\"chbGprs3\">false</checkBox>\r\n" +
				"	<checkBox id=\"chbGprs4\">false</checkBox>\r\n" +
				"	<checkBox id=\"chbGprs5\">false</checkBox>\r\n" +
				"	<checkBox id=\"chbGprs6\">false</checkBox>\r\n" +
				"	<dateTimePicker id=\"dtpGprsFrom\">00:00:00.000</dateTimePicker>\r\n" +
				"	<dateTimePicker id=\"dtpGprsTo\">23:59:59.999</dateTimePicker>\r\n" +
				"	<dateTimePicker id=\"dtpGprs1\">00:00:00.000</dateTimePicker>\r\n" +		// GPRS roaming deactivation
				"	<dateTimePicker id=\"dtpGprs2\">00:00:00.001</dateTimePicker>\r\n" +		// 1-st interval start
				"	<dateTimePicker id=\"dtpGprs3\">23:59:59.998</dateTimePicker>\r\n" +		// 1-st interval end
				"	<dateTimePicker id=\"dtpGprs4\">00:00:00.001</dateTimePicker>\r\n" +		// 2-nd interval start
				"	<dateTimePicker id=\"dtpGprs5\">23:59:59.998</dateTimePicker>\r\n" +		// 2-nd interval end
				"	<dateTimePicker id=\"dtpGprs6\">00:00:00.001</dateTimePicker>\r\n" +		// 3-rd interval start
				"	<dateTimePicker id=\"dtpGprs7\">23:59:59.998</dateTimePicker>\r\n";		// 3-rd interval end

				// manage status items
				byte i_;
				// Thirty-two status rows, indices 0 to 31, each ask Common.GetMuStatusCheckBox for
				// a default flag and three numeric ids, and the three checkboxes of a row share
				// that flag. Because flag is a bool concatenated into a string, it is written as
				// "True" or "False", capitalised unlike the lowercase literals elsewhere in this
				// text.
				for (i_ = 0; i_ < 32; i_++)
				{
					Byte item1, item2, item3;
					bool flag;
					flag = Common.GetMuStatusCheckBox(i_, out item1, out item2, out item3);	// get default for item and ??? is possible to change 
					sFileMiddle +=
						"	<checkBox id=\"" + item1 + "\">" + flag + "</checkBox>\r\n" +
						"	<checkBox id=\"" + item2 + "\">" + flag + "</checkBox>\r\n" +
						"	<checkBox id=\"" + item3 + "\">" + flag + "</checkBox>\r\n";
				}

				// configure logger code
				sFileMiddle +=
				 " <textBox id=\"txtInfo\">\r\n" +
				 "  <text>#format.txt&#13;&#10;</text>\r\n" +
				 "  <text>#0&#13;&#10;flag;id;dtms;lt;lon;unit;speed;st1;st2;Out;Inp;Aux;in1;in2;in3;in4;emea;emeo&#13;&#10;</text>\r\n" +
				 "  <text>#1&#13;&#10;ht;lt;lon;speed;Aux.analog2;Aux.analog3;Aux.analog4;pwr;temp;$f2$g4;$f3$g5;$f4$g6;$f5$g7;$f6$g8;km&#13;&#10;</text>\r\n" +
				 "  <text>#2&#13;&#10;ht;lt;lon;dtms;sats;speed;head;alt;Temp;uin;accu;status;adkey;$f2$g4;$f3$g5;gsm;km&#13;&#10;</text>\r\n" +
				 "  <text>#format_asynch.txt&#13;&#10;</text>\r\n" +
				 "  <text>#0&#13;&#10;flag;id;dtms;lt;lon;unit;speed;st1;st2;Out;Inp;Aux;in1;in2;in3;in4;emea;emeo&#13;&#10;</text>\r\n" +
				 "  <text>#1&#13;&#10;ht;lt;lon;speed;Aux.analog2;Aux.analog3;Aux.analog4;pwr;temp;$f2$g4;$f3$g5;$f4$g6;$f5$g7;$f6$g8;km&#13;&#10;</text>\r\n" +
				 "  <text>#2&#13;&#10;ht;lt;lon;dtms;sats;speed;head;alt;Temp;uin;accu;status;adkey;$f2$g4;$f3$g5;gsm;km&#13;&#10;</text>\r\n" +
				 "  <text>#format.ini&#13;&#10;</text>\r\n" +
				 "  <text>#0 MDT 26 Lynx&#13;&#10;#1 MDT 26 LynxF&#13;&#10;#2 MDT 26 LynxF (PS)&#13;&#10;</text>\r\n" +
				 "  <text>#format_def.ini&#13;&#10;</text>\r\n" +
				 "  <text>#0&#13;&#10;Port=cp1250&#13;&#10;Base=gps;&#13;&#10;Table=mdt;&#13;&#10;Insert=Insert ignore into gps(adr, user, lat, lon, dt, speed, goods, head, alt, sats, status, checksum, Input, Output, Aux, Source, Units, LoadingTime, LocalTime, Temperature, StreetLimit, Lastaddr, Lasttime, Lastevent) values\r\n</text>\r\n" +
				 " </textBox>\r\n"
				 ;

			// Both known protocol ids set txtMobileTime to "1" and differ only in the txtInf
			// label. Any other id writes "0" with the plain label.
			switch (Common.currentprotocolId)
			{
				case (byte)Common.ProtocolsNames.AltaliaMU_29:
					sMobileTime = "1";
					sInf = "MU - ALTALIA 29 .(GPRS)";
					break;
				case (byte)Common.ProtocolsNames.AltaliaMU_29_NAT:
					sMobileTime = "1";
					sInf = "MU - ALTALIA 29 NAT.(GPRS + NAT)";
					break;
				default:
					sMobileTime = "0";
					sInf = "MU - ALTALIA 29 .(GPRS)";
					break;
			}
			// full config format
			String sAll =
				sFileHeader +
				" <textBox id=\"txtMobileTime\">" + sMobileTime + "</textBox >\r\n" +
				" <textBox id=\"txtNow\">" + sNow + "</textBox >\r\n" +
				" <textBox id=\"txtInf\">" + sInf + "</textBox >\r\n" +
				sFileMiddle +
				sFileClosingTag;

			// LoadXml replaces the whole content of xmlCfg with the composed text. If any fragment
			// above leaves the markup unbalanced it throws XmlException, which this handler does
			// not catch. The controls are refreshed only after the parse succeeds.
			xmlCfg.LoadXml(sAll);

			Common.DomCfg2Controls(xmlCfg, this);
		}

		// import konfigurace
		private void btnImport_Click(object sender, EventArgs e)
		{
			// spusteni vyberu adresare
			Common.OpenFileDialog.InitialDirectory = Common.sMUPath;
			// Only a single file can be selected. The chosen path is not passed to the calls
			// below: initialize_cfg first empties xmlCfg to its root, then Common.DomCfg2LocalCfg
			// receives that document, and only a true result lets the controls be refreshed from
			// it.
			Common.OpenFileDialog.Multiselect = false;
			if (DialogResult.OK == Common.OpenFileDialog.ShowDialog())
			{
				// xml konfigurace
				initialize_cfg();

				// Any exception from either Common call becomes an information box and, when
				// Common.bLogFileEnabled is set, a log entry with the exception message. xmlCfg
				// keeps whatever state the failing call left it in, starting from the empty root.
				try
				{
					if (Common.DomCfg2LocalCfg(xmlCfg))
					{
						Common.DomCfg2Controls(xmlCfg, this);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show("Error reading file, please try again or repair data first", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
					if (Common.bLogFileEnabled)
						Common.LogAdd("AltaliaMU_29 import", ex.Message);
				}
			}
		}

		// inicializace ovladacich prvku
		private void initialize_reset()
		{
			// a anulace ovladacich prvku
			gbFuel.Enabled = false;
			gbEngine.Enabled = false;
			gbPhoneNumber.Enabled = false;
			gbMNRevolutions.Enabled = false;
			gbSavePeriods.Enabled = false;
			gbGprs.Enabled = false;
			gbGprsRoaming.Enabled = false;
			gbDriveQ.Enabled = false;
		}

		// odchyceni vychozi konfigurace
		void cmsDefault_Click(object sender, EventArgs e)
		{
			// Membership in Common.remoteProtocols chooses the branch. Remote protocols talk to
			// the device through Common.SendCommand. Otherwise only the defaults item acts, and
			// the export and import captions fall into empty cases.
			if (Common.remoteProtocols.Contains(Common.currentprotocolId))
			{
				// remote cfg
				ToolStripItem menu = (ToolStripItem)sender;
				// Cases must match the constructor captions exactly, including letter case and
				// spacing; "Obnovit G" is the only item handled here and not in the local branch.
				switch (menu.Text)
				{
					case "Obnovit G":
						Common.SendCommand(Common.CommandStruct.Read);
						break;
					case "exportovat z G":
						if (Common.Xml != null)
						{
							// Clone of an XmlDocument is a deep copy, so later edits to xmlCfg do
							// not reach Common.Xml. The field now points at the new copy and the
							// controls are refilled from it. When Common.Xml is null nothing
							// changes.
							xmlCfg = (XmlDocument)Common.Xml.Clone();
							Common.DomCfg2Controls(xmlCfg, this);
						}
						break;
					case "importovat do G":
						// The local configuration is prepared from xmlCfg before the write command
						// is sent. The boolean result of DomCfg2LocalCfg is not checked, so the
						// command is sent either way.
						Common.DomCfg2LocalCfg(xmlCfg);
						Common.SendCommand(Common.CommandStruct.WriteNotVerify);
						break;
					case "vychozi hodnoty do G":
						Common.SendCommand(Common.CommandStruct.WriteDefault);
						break;
					default:
						break;
				}
			}
			else
			{
				// local cfg only
				ToolStripItem menu = (ToolStripItem)sender;
				switch (menu.Text)
				{
					case "exportovat z G":
						break;
					case "importovat do G":
						break;
					case "vychozi hodnoty do G":
						// Reuses the default button handler with null arguments, which it never
						// reads, so local protocols get the same generated document as the button.
						btnDefault_Click(null, null);
						break;
					default:
						break;
				}
			}
		}

		#region support
		// initialize configuration DOM documetn
		private void initialize_cfg()
		{
			// RemoveAll drops the old content before LoadXml installs a bare root named
			// Common.startTag. That name must be a valid XML name or LoadXml throws.
			// DataTable1ToDom, btnSMSDays_Click and the tooltip handler all address the document
			// through the same root name.
			xmlCfg.RemoveAll();
			xmlCfg.LoadXml(
				"<" + Common.startTag + ">\r\n" +                                     // document root (radek 0)
				"</" + Common.startTag + ">\r\n");												// koncova zavorka
		}

		/// <summary>
		/// Returns false and clears the single-event editors when no grid row is selected.
		/// Otherwise Common.DomSelectedRow2Controls fills the editors from the first selected row,
		/// the event group is enabled unless Common.bNotAbleEditDgv is set, and the method returns
		/// true.
		/// </summary>
		private bool upload_selected()
		{
			// zmena dat v selected a direct controls
			if (dgvAsync.SelectedRows.Count == 0)
			{
				disable_selected();
				return false;
			}

			// zmena dat
			Common.DomSelectedRow2Controls(dgvAsync.SelectedRows[0]);

			if (Common.bNotAbleEditDgv)
			{
				gbAsyncOne.Enabled = false;
			}
			else
			{
				gbAsyncOne.Enabled = true;
			}
			return true;
		}

		// inicializace sloupcu
		private void init_dgv()
		{
			DataGridViewCheckBoxCell supCol;

			// Builds cAsynchEvents working rows from the first rows of dgvAsync, so the grid must
			// already hold at least that many rows when Load runs. Each working row gets a
			// checkbox cell followed by a text cell, the order download_selected later writes
			// into.
			for (int i = 0; i < cAsynchEvents; i++)
			{
				// vlozeni checkbox ovladace do prvniho sloupce - pomoci XML dokumentu incializace hodnot
				dgvWork[i] = new DataGridViewRow();
				supCol = new DataGridViewCheckBoxCell();
				supCol.Value = supCol.TrueValue = supCol.FalseValue = false;
				// The active value and the name are copied by value into new cells.
				supCol.Value = dgvAsync.Rows[i].Cells[0].Value;
				dgvWork[i].Cells.Add(supCol);
				// ze seznamu akt. udalosti nastaveni aktivity udalosti

				dgvWork[i].Cells.Add(new DataGridViewTextBoxCell());
				// ze seznamu akt. udalosti nastaveni popisku udalosti
				dgvWork[i].Cells[1].Value = dgvAsync.Rows[i].Cells[1].Value;

				((DataGridViewTextBoxCell)dgvWork[i].Cells[1]).ContextMenuStrip = cmsDefault;
			}
		}

		/// <summary>
		/// With no selected row nothing is written and the document is not rebuilt. Otherwise the
		/// active state and name from the editors go into the working row at the selected index,
		/// which must lie within dgvWork, and DataTable1ToDom then rebuilds the event elements of
		/// xmlCfg.
		/// </summary>
		private void download_selected()
		{
			// ulozi data z ovladacich prvku do datove tabulky
			if (dgvAsync.SelectedRows.Count == 0)
			{
				return;
			}
			((DataGridViewCheckBoxCell)dgvWork[dgvAsync.SelectedRows[0].Index].Cells[0]).Value = chbAsyncActive.Checked;
			dgvWork[dgvAsync.SelectedRows[0].Index].Cells[1].Value = txtAsyncName.Text;
			DataTable1ToDom();
		}

		// convert dgv table data to dom local document config
		private void DataTable1ToDom()
		{
			XmlNodeList NodeList;
			XmlElement Element, nItem;
			XmlNode Node;
			// values are read from a copy taken before the document is cleared
			XmlDocument xmlOld = (XmlDocument)xmlCfg.Clone();
			// locate active elements in the configuration DOM
			Node = xmlCfg.SelectSingleNode("/" + Common.startTag);
			// RemoveAll also clears the root's attributes. From here on xmlCfg holds only what the
			// loop and the carry-over step below append.
			Node.RemoveAll();
			// create new document with default settings
			UInt16 cAsynchEvents = 5;
			// For each event number 0 to 4 the loop appends an empty ConstStrAsyncEvent element
			// and then that event's elements directly under the root, each named by prefix, field
			// and number. For event 2 the duration element is ConstStrTrackBarPrefix plus
			// ConstStrAsyncDuration plus "2". Each value comes from the event_no-th match of the
			// matching path in xmlOld. The XmlNodeList indexer returns null past the last match.
			for (UInt16 event_no = 0; event_no < cAsynchEvents; event_no++)
			{
				Element = xmlCfg.CreateElement("" + ConstStrAsyncEvent);
				Node.AppendChild(Element);
				
				// create button - update buttons view
				Element = xmlCfg.CreateElement("" + ConstStrButtonPrefix + ConstStrAsyncInput + event_no);
				// The copy holds the events as they were before the rebuild, so index event_no
				// finds the matching event in this list.
				NodeList = xmlOld.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent);
				Common.GetButtonText(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrTrackBarPrefix + ConstStrAsyncDuration + event_no);
				NodeList = xmlOld.SelectNodes("//" + Common.startTag + "/" +ConstStrAsyncEvent + "/" +  ConstStrAsyncDuration);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrCheckBoxPrefix + ConstStrAsyncActive + event_no);
				NodeList = xmlOld.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncActive);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrTextBoxPrefix + ConstStrAsyncName + event_no);
				NodeList = xmlOld.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncName);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				// Input elements add the input number and an underscore before the event number,
				// so input 3 of event 2 ends in ConstStrAsyncInput followed by "3_2". The path
				// queried in xmlOld uses ConstStrAsyncInput plus the input number alone.
				Element = xmlCfg.CreateElement("" + ConstStrRadioButtonPrefix + ConstStrAsyncInput + 1 + '_' + event_no);
				NodeList = xmlOld.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncInput + 1);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrRadioButtonPrefix + ConstStrAsyncInput + 2 + '_' + event_no);
				NodeList = xmlOld.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncInput + 2);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrRadioButtonPrefix + ConstStrAsyncInput + 3 + '_' + event_no);
				NodeList = xmlOld.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncInput + 3);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrRadioButtonPrefix + ConstStrAsyncInput + 4 + '_' + event_no);
				NodeList = xmlOld.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncInput + 4);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrRadioButtonPrefix + ConstStrAsyncInput + 5 + '_' + event_no);
				NodeList = xmlOld.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncInput + 5);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrRadioButtonPrefix + ConstStrAsyncInput + 6 + '_' + event_no);
				NodeList = xmlOld.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncInput + 6);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrRadioButtonPrefix + ConstStrAsyncInput + 7 + '_' + event_no);
				NodeList = xmlOld.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncInput + 7);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrRadioButtonPrefix + ConstStrAsyncInput + 8 + '_' + event_no);
				NodeList = xmlOld.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncInput + 8);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				// odchytne poslednej, a ulozi konfiguraci do cfg
				NodeList = xmlOld.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "[" + ConstStrAsyncActive + "=\"true\"]");
				Element = xmlCfg.CreateElement("" + ConstStrCheckBoxPrefix + ConstStrAsyncActive + '_' + event_no);
				if (NodeList.Count > 0)
				{
					// ze seznamu akt. udalosti vrati pozadovanou aktivni udalost
					nItem = (XmlElement)NodeList[0];
					Element.InnerText = ((XmlElement)nItem.SelectSingleNode("" + ConstStrAsyncActive)).InnerText;
				}
				else
				{
					Element.InnerText = Common.GenerateStrBool(false);
				}
				Node.AppendChild(Element);	// asynchronni na akt. udalost
			}
			// settings other than the rebuilt elements are carried over from the copy
			XmlNode Rebuilt = Node.Clone();
			foreach (XmlNode Old in xmlOld.SelectSingleNode("/" + Common.startTag).ChildNodes)
			{
				// The XmlNode indexer returns the first child element with that name, so an old
				// element is imported, deep, only when no rebuilt element shares its name. Old
				// ConstStrAsyncEvent elements are therefore dropped in favour of the empty ones
				// appended above, while settings with non-colliding names survive with their
				// children. ImportNode is needed because the nodes belong to the other document.
				if (Rebuilt[Old.Name] == null)
					Node.AppendChild(xmlCfg.ImportNode(Old, true));
			}
		}

		// disabluje ovladaci prvky pro SELECT status dgv
		private void disable_selected()
		{
			// The chained assignments clear the event name and the checkbox caption, then untick
			// all three choices for each of the eight inputs, plus the active box.
			txtAsyncName.Text =
			chbAsyncActive.Text = "";
			rbBinIn1On.Checked =
			rbBinIn1Off.Checked =
			rbBinIn1Ignored.Checked =
			rbBinIn2On.Checked =
			rbBinIn2Off.Checked =
			rbBinIn2Ignored.Checked =
			rbBinIn3On.Checked =
			rbBinIn3Off.Checked =
			rbBinIn3Ignored.Checked =
			rbBinIn4On.Checked =
			rbBinIn4Off.Checked =
			rbBinIn4Ignored.Checked =
			rbBinIn5On.Checked =
			rbBinIn5Off.Checked =
			rbBinIn5Ignored.Checked =
			rbBinIn6On.Checked =
			rbBinIn6Off.Checked =
			rbBinIn6Ignored.Checked =
			rbBinIn7On.Checked =
			rbBinIn7Off.Checked =
			rbBinIn7Ignored.Checked =
			rbBinIn8On.Checked =
			rbBinIn8Off.Checked =
			rbBinIn8Ignored.Checked =
			chbAsyncActive.Checked = false;		// nulovani prepinacu
			// Setting 0 requires the NumericUpDown Minimum to be 0 or lower, or
			// ArgumentOutOfRangeException is thrown. The group is then disabled so the cleared
			// editors cannot be changed until a row is selected again.
			nudAsyncDuration.Value = 0;
			gbAsyncOne.Enabled = false;
		}
		#endregion

		#region control events
		/// <summary>
		/// Every call recomputes all eight phone boxes from their "a" checkboxes, yellow when
		/// checked and white otherwise, so the result is the same whichever checkbox raised the
		/// event.
		/// </summary>
		private void chbPhone1a_CheckedChanged(object sender, EventArgs e)
		{
			if (chbPhone1a.Checked)
				txtPhone1.BackColor = System.Drawing.Color.Yellow;
			else
				txtPhone1.BackColor = System.Drawing.Color.White;
			if (chbPhone2a.Checked)
				txtPhone2.BackColor = System.Drawing.Color.Yellow;
			else
				txtPhone2.BackColor = System.Drawing.Color.White;
			if (chbPhone3a.Checked)
				txtPhone3.BackColor = System.Drawing.Color.Yellow;
			else
				txtPhone3.BackColor = System.Drawing.Color.White;
			if (chbPhone4a.Checked)
				txtPhone4.BackColor = System.Drawing.Color.Yellow;
			else
				txtPhone4.BackColor = System.Drawing.Color.White;
			if (chbPhone5a.Checked)
				txtPhone5.BackColor = System.Drawing.Color.Yellow;
			else
				txtPhone5.BackColor = System.Drawing.Color.White;
			if (chbPhone6a.Checked)
				txtPhone6.BackColor = System.Drawing.Color.Yellow;
			else
				txtPhone6.BackColor = System.Drawing.Color.White;
			if (chbPhone7a.Checked)
				txtPhone7.BackColor = System.Drawing.Color.Yellow;
			else
				txtPhone7.BackColor = System.Drawing.Color.White;
			if (chbPhone8a.Checked)
				txtPhone8.BackColor = System.Drawing.Color.Yellow;
			else
				txtPhone8.BackColor = System.Drawing.Color.White;
		}

		private void btnSMSDays_Click(object sender, EventArgs e)
		{
			XmlNodeList NodeList;
			XmlElement Element;

			XmlElement doc = (XmlElement)xmlCfg.SelectSingleNode("//" + Common.startTag);
			if (null == doc)
				return;
			// Finds the element whose id attribute equals the clicked button's Name. The "//" path
			// searches the whole document, not only below the root element found above.
			Element = (XmlElement)doc.SelectSingleNode("//*[@id='" + ((Button)sender).Name + "']");
			if (null == Element)
				return;
			String Item = Element.InnerText;
			// An empty value, "0" or a single space ends the handler without opening the dialog,
			// just like a missing root or element.
			if ("" == Item || "0" == Item || " " == Item)
				return;

			XmlNPhoneNumber dlg = new XmlNPhoneNumber();

			// Characters 0, 2, 4 and so on up to 12 map to Monday through Sunday in the dialog and
			// are ticked when the character is '7'. The text needs at least 13 characters or the
			// indexer throws IndexOutOfRangeException. For "7 1 1 1 1 1 7 ", Monday and Sunday
			// start ticked.
			if (Item[0] == '7')
				dlg.chbSaNeMon.Checked = true;
			else
				dlg.chbSaNeMon.Checked = false;
			if (Item[2] == '7')
				dlg.chbSaNeTue.Checked = true;
			else
				dlg.chbSaNeTue.Checked = false;
			if (Item[4] == '7')
				dlg.chbSaNeWed.Checked = true;
			else
				dlg.chbSaNeWed.Checked = false;
			if (Item[6] == '7')
				dlg.chbSaNeThu.Checked = true;
			else
				dlg.chbSaNeThu.Checked = false;
			if (Item[8] == '7')
				dlg.chbSaNeFri.Checked = true;
			else
				dlg.chbSaNeFri.Checked = false;
			if (Item[10] == '7')
				dlg.chbSaNeSat.Checked = true;
			else
				dlg.chbSaNeSat.Checked = false;
			if (Item[12] == '7')
				dlg.chbSaNeSun.Checked = true;
			else
				dlg.chbSaNeSun.Checked = false;

			// open dialog
			if (DialogResult.OK == dlg.ShowDialog())
			{
				// not used day - weekday
				if (dlg.chbSaNeMon.Checked)
					Element.InnerText = "7 ";
				else
					Element.InnerText = "1 ";
				// Only OK rewrites the mask. The Monday assignment above replaces the text and
				// each later day appends, giving seven "7 " or "1 " tokens: fourteen characters
				// with a trailing space. The result is written straight into xmlCfg rather than
				// into a control. Cancel leaves the element unchanged.
				if (dlg.chbSaNeTue.Checked)
					Element.InnerText += "7 ";
				else
					Element.InnerText += "1 ";
				if (dlg.chbSaNeWed.Checked)
					Element.InnerText += "7 ";
				else
					Element.InnerText += "1 ";
				if (dlg.chbSaNeThu.Checked)
					Element.InnerText += "7 ";
				else
					Element.InnerText += "1 ";
				if (dlg.chbSaNeFri.Checked)
					Element.InnerText += "7 ";
				else
					Element.InnerText += "1 ";
				if (dlg.chbSaNeSat.Checked)
					Element.InnerText += "7 ";
				else
					Element.InnerText += "1 ";
				if (dlg.chbSaNeSun.Checked)
					Element.InnerText += "7 ";
				else
					Element.InnerText += "1 ";
			}
		}

		private void chbPhone1e_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox chb = ((CheckBox)sender);
			chb.Enabled = false;			// change lock

			// fill all the string items and boolean items
			String sItem;
			// For each phone i and each of its B, C and D event items, chbPhone1d takes precedence
			// over chbPhone1c, which takes precedence over chbPhone1b. With d ticked,
			// UncheckStatus also gets cPhones + 1. With only c, only UncheckEvent runs; with only
			// b, both calls run; with none ticked nothing changes. The A items are never touched.
			for (Byte i = 1; i <= cPhones; i++)
			{
				sItem = ConstStrPhoneBEvents + i;
				if (chbPhone1d.Checked)
				{
					Common.UncheckStatus(sItem, i, false, (Byte)(cPhones + 1));
				}
				else
				{
					if (chbPhone1c.Checked)
					{
						Common.UncheckEvent(sItem);
					}
					else
					{
						if (chbPhone1b.Checked)
						{
							Common.UncheckStatus(sItem, i, false);
							Common.UncheckEvent(sItem);
						}
					}
				}
				sItem = ConstStrPhoneCEvents + i;
				if (chbPhone1d.Checked)
				{
					Common.UncheckStatus(sItem, i, false, (Byte)(cPhones + 1));
				}
				else
				{
					if (chbPhone1c.Checked)
					{
						Common.UncheckEvent(sItem);
					}
					else
					{
						if (chbPhone1b.Checked)
						{
							Common.UncheckStatus(sItem, i, false);
							Common.UncheckEvent(sItem);
						}
					}
				}
				sItem = ConstStrPhoneDEvents + i;
				if (chbPhone1d.Checked)
				{
					Common.UncheckStatus(sItem, i, false, (Byte)(cPhones + 1));
				}
				else
				{
					if (chbPhone1c.Checked)
					{
						Common.UncheckEvent(sItem);
					}
					else
					{
						if (chbPhone1b.Checked)
						{
							Common.UncheckStatus(sItem, i, false);
							Common.UncheckEvent(sItem);
						}
					}
				}
			}
			chb.Enabled = true;			// change release
		}

		private void btnAsyncAdd_Click(object sender, EventArgs e)
		{
			// The grid grows by one row and dgvWork is resized to the grid's row count, keeping
			// the old entries. Each new slot gets a checkbox cell and a text cell, the layout that
			// init_dgv builds and download_selected writes into.
			dgvAsync.Rows.Add();
			// keep one working row per grid row
			int cOld = dgvWork.Length;
			Array.Resize(ref dgvWork, dgvAsync.Rows.Count);
			for (int i = cOld; i < dgvWork.Length; i++)
			{
				dgvWork[i] = new DataGridViewRow();
				dgvWork[i].Cells.Add(new DataGridViewCheckBoxCell());
				dgvWork[i].Cells.Add(new DataGridViewTextBoxCell());
			}
		}

		private void btnAsyncDelete_Click(object sender, EventArgs e)
		{
			if (dgvAsync.SelectedRows.Count == 0)
			{
				return;
			}
			// The index is read before removal because SelectedRows changes once the row is gone.
			int index = dgvAsync.SelectedRows[0].Index;
			dgvAsync.Rows.Remove(dgvAsync.SelectedRows[0]);
			// the working rows follow the grid rows
			if (index < dgvWork.Length)
			{
				// Working rows after the removed one move down one slot and the array shrinks by
				// one. With five entries and index 1, entries 2 to 4 move to 1 to 3 and the length
				// becomes 4. An index at or beyond the array length leaves dgvWork unchanged.
				Array.Copy(dgvWork, index + 1, dgvWork, index, dgvWork.Length - index - 1);
				Array.Resize(ref dgvWork, dgvWork.Length - 1);
			}
		}

		private void btnAsyncEdit_Click(object sender, EventArgs e)
		{
			if (dgvAsync.SelectedRows.Count == 0)
			{
				return;
			}
			// Edit only moves focus into the event editors when a row is selected. The values
			// reach dgvWork only through download_selected.
			chbAsyncActive.Focus();
		}

		private void chbGprs1_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox chb = ((CheckBox)sender);
			chb.Enabled = false;			// change lock
			Byte i_;
			// Each case walks the numbers from 1 upwards. Numbers below the sender's own are
			// unchecked through Common.UInt16ToControl, with chbGprs1's Tag as the base. On its
			// own number the sender's caption becomes its Tag plus the matching picker's
			// DateToString text, and the loop stops. So chbGprs4 unchecks 1 to 3, chbGprs1 only
			// relabels, and higher numbers stay untouched. This runs on both check and uncheck.
			switch (chb.Name)
			{
				case "chbGprs1":
					for (i_ = 1; i_ < cGPRSTime; i_++)
					{
						if (i_ == 1)
						{
							chb.Text = chb.Tag + DateToString((DateTime)dtpGprs1.Value);
							break;
						}
						else
							((CheckBox)Common.UInt16ToControl(chbGprs1.Tag, i_)).Checked = false;
					}
					break;
				case "chbGprs2":
					for (i_ = 1; i_ < cGPRSTime; i_++)
					{
						if (i_ == 2)
						{
							chb.Text = chb.Tag + DateToString((DateTime)dtpGprs2.Value);
							break;
						}
						else
							((CheckBox)Common.UInt16ToControl(chbGprs1.Tag, i_)).Checked = false;
					}
					break;
				case "chbGprs3":
					for (i_ = 1; i_ < cGPRSTime; i_++)
					{
						if (i_ == 3)
						{
							chb.Text = chb.Tag + DateToString((DateTime)dtpGprs3.Value);
							break;
						}
						else
							((CheckBox)Common.UInt16ToControl(chbGprs1.Tag, i_)).Checked = false;
					}
					break;
				case "chbGprs4":
					for (i_ = 1; i_ < cGPRSTime; i_++)
					{
						if (i_ == 4)
						{
							chb.Text = chb.Tag + DateToString((DateTime)dtpGprs4.Value);
							break;
						}
						else
							((CheckBox)Common.UInt16ToControl(chbGprs1.Tag, i_)).Checked = false;
					}
					break;
				case "chbGprs5":
					for (i_ = 1; i_ < cGPRSTime; i_++)
					{
						if (i_ == 5)
						{
							chb.Text = chb.Tag + DateToString((DateTime)dtpGprs5.Value);
							break;
						}
						else
							((CheckBox)Common.UInt16ToControl(chbGprs1.Tag, i_)).Checked = false;
					}
					break;
				case "chbGprs6":
					for (i_ = 1; i_ < cGPRSTime; i_++)
					{
						if (i_ == 6)
						{
							chb.Text = chb.Tag + DateToString((DateTime)dtpGprs6.Value);
							break;
						}
						else
							((CheckBox)Common.UInt16ToControl(chbGprs1.Tag, i_)).Checked = false;
					}
					break;
				default:
					break;
			}
			chb.Enabled = true;			// change release
		}

		private void btnGprsRoaming_Click(object sender, EventArgs e)
		{
			// The roaming dialog is built on the current xmlCfg instance and shown modally. This
			// handler reads nothing back from it.
			XmlNRoaming frm = new XmlNRoaming(xmlCfg);
			frm.ShowDialog();
		}

		private void btnAcceleratorCount_Click(object sender, EventArgs e)
		{
			// The three counter buttons open the same dialog on the gbDriveQ group, differing only
			// in the constant passed as the second argument.
			XmlNDistRPMSpeed frm = new XmlNDistRPMSpeed(gbDriveQ, ConstStrAccelerator);
			frm.ShowDialog();
		}

		private void btnBrakingCount_Click(object sender, EventArgs e)
		{
			XmlNDistRPMSpeed frm = new XmlNDistRPMSpeed(gbDriveQ, ConstStrBraking);
			frm.ShowDialog();
		}

		private void btnSpeedChanges_Click(object sender, EventArgs e)
		{
			XmlNDistRPMSpeed frm = new XmlNDistRPMSpeed(gbDriveQ, ConstStrSlowdown);
			frm.ShowDialog();
		}

		private void btnCriticalBraking_Click(object sender, EventArgs e)
		{
			XmlNCriticalBraking frm = new XmlNCriticalBraking(gbDriveQ);
			frm.ShowDialog();
		}

		#endregion control events

		#region DataGrid events
		// uchopeni tabulky z hlediska select prvku
		private void dgvAsync_SelectionChanged(object sender, EventArgs e)
		{
			// zmena dat v selected a direct controls

			if (dgvAsync.SelectedRows.Count == 0)
			{
				// With no selection the editors are cleared and disabled; otherwise
				// upload_selected fills them from the newly selected row.
				disable_selected();
				return;
			}
			upload_selected();
		}

		// kontextova napoveda a zobrazna udalosti
		ToolTip toolTip = new ToolTip();
		private void dgvAsync_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
		{
			// Columns are matched by Name, so only the column named ConstStrAsyncActive shows a
			// tooltip.
			string sColumnName = dgvAsync.Columns[e.ColumnIndex].Name;
			string ItemShow;
			switch (sColumnName)
			{
				case ConstStrAsyncActive:
					// The event is picked by dgvAsync.CurrentRow, the row holding the current
					// cell, rather than by e.RowIndex. Its index selects the matching
					// ConstStrAsyncEvent element of xmlCfg, and Common.ButtonImage2String builds
					// the tooltip text from it.
					UInt16 event_no = (UInt16)dgvAsync.CurrentRow.Index;
					XmlNodeList NodeList = xmlCfg.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent);
					ItemShow = Common.ButtonImage2String(NodeList[event_no], ConstStrAsyncInput);
					toolTip.SetToolTip(dgvAsync, ItemShow);
					break;

				default:
					break;
			}
		}
		#endregion

	}
}
