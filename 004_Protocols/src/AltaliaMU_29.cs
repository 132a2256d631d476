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
		/// Working configuration document. Controls are loaded from it on Load and written back to
		/// it only when the dialog closes with OK.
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

			// The texts of these four items are matched literally in cmsDefault_Click, so renaming
			// an item here silently breaks its action there.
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

			// The NAT variant hides the whole GPRS group and shows only the NAT keep-alive option.
			// Any other protocol id gets the same layout as the plain variant.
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

			Common.AssignToolTip(AltaliaMU_29.ActiveForm);
		}

		// zavreni okna
		private void AltaliaMU_29_FormClosing(object sender, FormClosingEventArgs e)
		{
			// ulozi data z ovladacich prvku do dgv
			download_selected();
			// download_selected runs first, whatever the result, so the grid always holds the last
			// edited event. Only OK then copies the controls into the document; Cancel leaves it
			// as it was.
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
			// The timestamp uses the current culture's DateTime format, so the stored text differs
			// between machines with different regional settings.
			String sNow = DateTime.Now + " - nastaveno default";
			String sFileHeader =
				"<?xml version=\"1.0\" encoding=\"windows-1250\" standalone=\"yes\"?>\r\n" +
				"<doc>\r\n"; 
			String sMobileTime;
			String sInf;

			// Each element id must match a control name, because Common.DomCfg2Controls loads
			// values by id. An id with no matching control keeps its default.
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
					// One text box and five option entries per phone row, numbered 1 to cPhones.
					// The ids are built from the same prefixes used in chbPhone1e_CheckedChanged.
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
					// Day mask of seven tokens, each a digit followed by a space. A '7' marks a
					// day as unused. With this default, the first two days are marked.
					sItem = "btnSMSDays_" + i;
					sFileMiddle +=
						"	 <button id=\"" + sItem + "\">7 7 1 1 1 1 1 </button>\r\n";		// disable mon to fri (nepl - pa - ut - st - ct - fr - so)
				}
			sFileMiddle +=
				" </tabPage>\r\n";

			String cItemIPs;
			// This local count of 5 hides the class member of the same name for the rest of this
			// method, so the IP loop always produces five entries.
			int cAsynchEvents = 5;

				// tabulka adres IP
				for (int i = 1; i <= cAsynchEvents; i++)
				{
					// fill all the string items and boolean items
					String sItem;
					cItemIPs = ConstStrIPAssignment + i;
					// Maps the entry number to a preset group. Entry 1 goes to IP1, entries 2 and
					// 3 to IP2, and entries 4 and 5 to IP3. With five entries, IP4 and IP5 are
					// never produced.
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

			sFileMiddle +=
				"	<textBox id=\"txtAPN\">internet</textBox>\r\n" +
				"	<textBox id=\"txtAPNLogin\">internet</textBox>\r\n" +
				"	<textBox id=\"txtAPNPassword\">internet</textBox>\r\n";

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
				// Thirty-two status items, each with three check boxes. The ids and the shared
				// default come from Common.GetMuStatusCheckBox and are written as numbers.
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

			// Only the two known protocols get a mobile time of "1". Any other id gets "0" with
			// the plain info text.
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

			// LoadXml replaces the whole document, so nothing from the previous configuration
			// survives the defaults.
			xmlCfg.LoadXml(sAll);

			Common.DomCfg2Controls(xmlCfg, this);
		}

		// import konfigurace
		private void btnImport_Click(object sender, EventArgs e)
		{
			// spusteni vyberu adresare
			Common.OpenFileDialog.InitialDirectory = Common.sMUPath;
			// A single file only. The chosen file is read through Common.DomCfg2LocalCfg after the
			// document has been reset.
			Common.OpenFileDialog.Multiselect = false;
			if (DialogResult.OK == Common.OpenFileDialog.ShowDialog())
			{
				// xml konfigurace
				initialize_cfg();

				// Any failure while reading is reported to the user and, if logging is on, written
				// to the log. The document stays in its reset, root-only state.
				try
				{
					// Controls are refreshed only when the read reports success, so a failed read
					// leaves the previous control values on screen.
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
			// Remote protocols talk to the unit through Common.SendCommand. All others only have
			// the local default-filling item.
			if (Common.remoteProtocols.Contains(Common.currentprotocolId))
			{
				// remote cfg
				ToolStripItem menu = (ToolStripItem)sender;
				// Dispatch is by visible menu text, which must stay identical to the item texts
				// built in the constructor.
				switch (menu.Text)
				{
					case "Obnovit G":
						Common.SendCommand(Common.CommandStruct.Read);
						break;
					case "exportovat z G":
						if (Common.Xml != null)
						{
							// Clone makes a deep copy, so later edits in this dialog do not change
							// the shared Common.Xml.
							xmlCfg = (XmlDocument)Common.Xml.Clone();
							Common.DomCfg2Controls(xmlCfg, this);
						}
						break;
					case "importovat do G":
						// The local copy is updated from the document before the write command, so
						// the unit receives the current document contents.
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
						// Fills local defaults exactly as the default button does. Null arguments
						// are fine because btnDefault_Click uses neither of them.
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
			// Clears the document and leaves only an empty root named Common.startTag. Every later
			// XPath query here starts from that root.
			xmlCfg.RemoveAll();
			xmlCfg.LoadXml(
				"<" + Common.startTag + ">\r\n" +                                     // document root (radek 0)
				"</" + Common.startTag + ">\r\n");												// koncova zavorka
		}

		/// <summary>
		/// Loads the selected grid row into the detail controls. Returns false when nothing is
		/// selected, after clearing and disabling those controls.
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

			// Editing stays locked whenever Common.bNotAbleEditDgv is set, even with a row
			// selected.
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

			// Reads dgvAsync.Rows[0] to Rows[cAsynchEvents-1], so the grid must already hold at
			// least that many rows when this runs.
			for (int i = 0; i < cAsynchEvents; i++)
			{
				// vlozeni checkbox ovladace do prvniho sloupce - pomoci XML dokumentu incializace hodnot
				dgvWork[i] = new DataGridViewRow();
				supCol = new DataGridViewCheckBoxCell();
				supCol.Value = supCol.TrueValue = supCol.FalseValue = false;
				// The active cell is taken from the grid row itself; the name is copied by value
				// into a new text cell.
				dgvWork[i].Cells.Add(dgvAsync.Rows[i].Cells[0]);
				// ze seznamu akt. udalosti nastaveni aktivity udalosti

				dgvWork[i].Cells.Add(new DataGridViewTextBoxCell());
				// ze seznamu akt. udalosti nastaveni popisku udalosti
				dgvWork[i].Cells[1].Value = dgvAsync.Rows[i].Cells[1].Value;

				((DataGridViewTextBoxCell)dgvWork[i].Cells[1]).ContextMenuStrip = cmsDefault;
			}
		}

		/// <summary>
		/// Copies the detail controls back into the selected row's working copy, then rebuilds the
		/// event part of the document. Does nothing when no row is selected.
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
			// locate active elements in the configuration DOM
			Node = xmlCfg.SelectSingleNode("/" + Common.startTag);
			// Every child of the root is removed before the rebuild, so each event is produced
			// from scratch on every call.
			Node.RemoveAll();
			// create new document with default settings
			UInt16 cAsynchEvents = 5;
			// Always five events, whatever the grid holds, because the local count hides the class
			// member.
			for (UInt16 event_no = 0; event_no < cAsynchEvents; event_no++)
			{
				Element = xmlCfg.CreateElement("" + ConstStrAsyncEvent);
				Node.AppendChild(Element);
				
				// create button - update buttons view
				Element = xmlCfg.CreateElement("" + ConstStrButtonPrefix + ConstStrAsyncInput + event_no);
				// The event element was appended just above, so index event_no finds it in this
				// list.
				NodeList = xmlCfg.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent);
				Common.GetButtonText(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrTrackBarPrefix + ConstStrAsyncDuration + event_no);
				NodeList = xmlCfg.SelectNodes("//" + Common.startTag + "/" +ConstStrAsyncEvent + "/" +  ConstStrAsyncDuration);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrCheckBoxPrefix + ConstStrAsyncActive + event_no);
				NodeList = xmlCfg.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncActive);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrTextBoxPrefix + ConstStrAsyncName + event_no);
				NodeList = xmlCfg.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncName);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrRadioButtonPrefix + ConstStrAsyncInput + 1 + '_' + event_no);
				NodeList = xmlCfg.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncInput + 1);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrRadioButtonPrefix + ConstStrAsyncInput + 2 + '_' + event_no);
				NodeList = xmlCfg.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncInput + 2);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrRadioButtonPrefix + ConstStrAsyncInput + 3 + '_' + event_no);
				NodeList = xmlCfg.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncInput + 3);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrRadioButtonPrefix + ConstStrAsyncInput + 4 + '_' + event_no);
				NodeList = xmlCfg.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncInput + 4);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrRadioButtonPrefix + ConstStrAsyncInput + 5 + '_' + event_no);
				NodeList = xmlCfg.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncInput + 5);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrRadioButtonPrefix + ConstStrAsyncInput + 6 + '_' + event_no);
				NodeList = xmlCfg.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncInput + 6);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrRadioButtonPrefix + ConstStrAsyncInput + 7 + '_' + event_no);
				NodeList = xmlCfg.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncInput + 7);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				Element = xmlCfg.CreateElement("" + ConstStrRadioButtonPrefix + ConstStrAsyncInput + 8 + '_' + event_no);
				NodeList = xmlCfg.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "/" + ConstStrAsyncInput + 8);
				Common.GetElementData(NodeList[event_no], Element);
				Node.AppendChild(Element);

				// odchytne poslednej, a ulozi konfiguraci do cfg
				NodeList = xmlCfg.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent + "[" + ConstStrAsyncActive + "=\"true\"]");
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
		}

		// disabluje ovladaci prvky pro SELECT status dgv
		private void disable_selected()
		{
			// The chained assignments clear the name, the active flag and all 24 input radio
			// buttons in one statement.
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
			// The duration is reset to zero and the detail group is disabled until a row is
			// selected again.
			nudAsyncDuration.Value = 0;
			gbAsyncOne.Enabled = false;
		}
		#endregion

		#region control events
		/// <summary>
		/// Shared by all eight 'a' check boxes. It repaints every row, not only the sender, so any
		/// change keeps all highlights in step.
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
			Element = (XmlElement)doc.SelectSingleNode("//*[@id='" + ((Button)sender).Name + "']");
			if (null == Element)
				return;
			String Item = Element.InnerText;
			// Empty, "0" or a blank day mask means there is nothing to edit.
			if ("" == Item || "0" == Item || " " == Item)
				return;

			XmlNPhoneNumber dlg = new XmlNPhoneNumber();

			// Reads characters 0, 2, ... 12, so the mask needs at least 13 characters in "d d d d
			// d d d " form.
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
				// The mask is rebuilt in the same form: seven tokens, each with a trailing space.
				// For example, Monday and Sunday unused gives "7 1 1 1 1 1 7 ".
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
			// The sender is disabled while the handler works, so its own change cannot start this
			// handler again; it is re-enabled at the end.
			chb.Enabled = false;			// change lock

			// fill all the string items and boolean items
			String sItem;
			for (Byte i = 1; i <= cPhones; i++)
			{
				sItem = ConstStrPhoneBEvents + i;
				// The 'd' box takes precedence over 'c', and 'c' over 'b'. Only the first one
				// checked decides the action for each entry.
				if (chbPhone1d.Checked)
				{
					// With 'd', the status is cleared across the full range up to cPhones + 1, not
					// just for this phone.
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
			dgvAsync.Rows.Add();
		}

		private void btnAsyncDelete_Click(object sender, EventArgs e)
		{
			if (dgvAsync.SelectedRows.Count == 0)
			{
				return;
			}
			dgvAsync.Rows.Remove(dgvAsync.SelectedRows[0]);
		}

		private void btnAsyncEdit_Click(object sender, EventArgs e)
		{
			if (dgvAsync.SelectedRows.Count == 0)
			{
				return;
			}
			chbAsyncActive.Focus();
		}

		private void chbGprs1_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox chb = ((CheckBox)sender);
			chb.Enabled = false;			// change lock
			Byte i_;
			switch (chb.Name)
			{
				case "chbGprs1":
					// The loop stops at the sender's own index, so only lower-numbered boxes are
					// unchecked. The sender's caption gets its picker's time.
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
			// The roaming dialog receives the working document itself, so its changes go straight
			// into xmlCfg.
			XmlNRoaming frm = new XmlNRoaming(xmlCfg);
			frm.ShowDialog();
		}

		private void btnAcceleratorCount_Click(object sender, EventArgs e)
		{
			// These dialogs receive the DriveQ group box and a section key, and the key selects
			// which table is edited.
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
				// An empty selection clears the detail controls instead of loading them.
				disable_selected();
				return;
			}
			upload_selected();
		}

		// kontextova napoveda a zobrazna udalosti
		ToolTip toolTip = new ToolTip();
		private void dgvAsync_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
		{
			string sColumnName = dgvAsync.Columns[e.ColumnIndex].Name;
			string ItemShow;
			switch (sColumnName)
			{
				case ConstStrAsyncActive:
					// The tooltip uses the grid's current row, which may not be the row under the
					// mouse. The row index is also used as the event index, so row order must
					// match the order of the events in the document.
					UInt16 event_no = (UInt16)dgvAsync.CurrentRow.Index;
					XmlNodeList NodeList = xmlCfg.SelectNodes("//" + Common.startTag + "/" + ConstStrAsyncEvent);
					ItemShow = Common.ButtonImage2String(NodeList[event_no], ConstStrAsyncInput);
					// A single shared ToolTip is reused, so each hover replaces the previous text.
					toolTip.SetToolTip(dgvAsync, ItemShow);
					break;

				default:
					break;
			}
		}
		#endregion

		#region layout
		// rozvrzeni ovladacich prvku formulare
		private void InitializeComponent()
		{
			DataGridViewCellStyle dgvAsyncHeaderStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle dgvAsyncCellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle dgvAsyncRowHeaderStyle = new DataGridViewCellStyle();
			tc = new TabControl();
			tpGeneral = new TabPage();
			gb = new GroupBox();
			lblTimeEdit = new Label();
			lblInfo = new Label();
			lblTimeAck = new Label();
			txtTimeEdit = new TextBox();
			txtInfo = new TextBox();
			txtTimeAck = new TextBox();
			tpPhoneNumber = new TabPage();
			gbPhone = new GroupBox();
			gbPhoneNumber = new GroupBox();
			btnSMSDays8 = new Button();
			chbPhone8e = new CheckBox();
			chbPhone8d = new CheckBox();
			chbPhone8c = new CheckBox();
			chbPhone8b = new CheckBox();
			txtPhone8 = new TextBox();
			chbPhone8a = new CheckBox();
			btnSMSDays7 = new Button();
			chbPhone7e = new CheckBox();
			chbPhone7d = new CheckBox();
			chbPhone7c = new CheckBox();
			chbPhone7b = new CheckBox();
			txtPhone7 = new TextBox();
			chbPhone7a = new CheckBox();
			btnSMSDays6 = new Button();
			chbPhone6e = new CheckBox();
			chbPhone6d = new CheckBox();
			chbPhone6c = new CheckBox();
			chbPhone6b = new CheckBox();
			txtPhone6 = new TextBox();
			chbPhone6a = new CheckBox();
			btnSMSDays5 = new Button();
			chbPhone5e = new CheckBox();
			chbPhone5d = new CheckBox();
			chbPhone5c = new CheckBox();
			chbPhone5b = new CheckBox();
			txtPhone5 = new TextBox();
			chbPhone5a = new CheckBox();
			btnSMSDays4 = new Button();
			chbPhone4e = new CheckBox();
			chbPhone4d = new CheckBox();
			chbPhone4c = new CheckBox();
			chbPhone4b = new CheckBox();
			txtPhone4 = new TextBox();
			chbPhone4a = new CheckBox();
			btnSMSDays3 = new Button();
			chbPhone3e = new CheckBox();
			chbPhone3d = new CheckBox();
			chbPhone3c = new CheckBox();
			chbPhone3b = new CheckBox();
			txtPhone3 = new TextBox();
			chbPhone3a = new CheckBox();
			btnSMSDays2 = new Button();
			chbPhone2e = new CheckBox();
			chbPhone2d = new CheckBox();
			chbPhone2c = new CheckBox();
			chbPhone2b = new CheckBox();
			txtPhone2 = new TextBox();
			chbPhone2a = new CheckBox();
			lblPhone8 = new Label();
			lblPhone7 = new Label();
			lblPhone6 = new Label();
			lblPhone5 = new Label();
			lblPhone4 = new Label();
			lblPhone3 = new Label();
			lblPhone2 = new Label();
			label30 = new Label();
			label29 = new Label();
			label28 = new Label();
			label27 = new Label();
			btnSMSDays1 = new Button();
			chbPhone1e = new CheckBox();
			chbPhone1d = new CheckBox();
			chbPhone1c = new CheckBox();
			chbPhone1b = new CheckBox();
			txtPhone1 = new TextBox();
			lblPhone1 = new Label();
			label5 = new Label();
			chbPhone1a = new CheckBox();
			gbLegendPhone = new GroupBox();
			lblLegendPhoneA = new Label();
			lblLegendPhoneB = new Label();
			tpIPAddress = new TabPage();
			gbIPAddress = new GroupBox();
			gbIPLegend = new GroupBox();
			lblLegendA = new Label();
			lblLegendB = new Label();
			gbIP = new GroupBox();
			chbIP8b = new CheckBox();
			txtPort8 = new TextBox();
			txtIP8 = new TextBox();
			chbIP8a = new CheckBox();
			chbIP7b = new CheckBox();
			txtPort7 = new TextBox();
			txtIP7 = new TextBox();
			chbIP7a = new CheckBox();
			chbIP6b = new CheckBox();
			txtPort6 = new TextBox();
			txtIP6 = new TextBox();
			chbIP6a = new CheckBox();
			chbIP5b = new CheckBox();
			txtPort5 = new TextBox();
			txtIP5 = new TextBox();
			chbIP5a = new CheckBox();
			chbIP4b = new CheckBox();
			txtPort4 = new TextBox();
			txtIP4 = new TextBox();
			chbIP4a = new CheckBox();
			chbIP3b = new CheckBox();
			txtPort3 = new TextBox();
			txtIP3 = new TextBox();
			chbIP3a = new CheckBox();
			chbIP2b = new CheckBox();
			txtPort2 = new TextBox();
			txtIP2 = new TextBox();
			chbIP2a = new CheckBox();
			lblIPA = new Label();
			lblIPB = new Label();
			lblIPAddress = new Label();
			lblPort = new Label();
			lblIP6 = new Label();
			lblIP7 = new Label();
			lblIP8 = new Label();
			lblIP5 = new Label();
			lblIP4 = new Label();
			lblIP3 = new Label();
			lblIP2 = new Label();
			chbIP1b = new CheckBox();
			txtPort1 = new TextBox();
			txtIP1 = new TextBox();
			lblIP1 = new Label();
			chbIP1a = new CheckBox();
			gbAPN = new GroupBox();
			lblAPNPassword = new Label();
			lblAPNLogin = new Label();
			lblAPN = new Label();
			txtAPNPassword = new TextBox();
			txtAPNLogin = new TextBox();
			txtAPN = new TextBox();
			tpMode = new TabPage();
			gbMode = new GroupBox();
			gbMode2 = new GroupBox();
			lblMode = new Label();
			lblUtc2LocUnit = new Label();
			lblSleepDelayUnit = new Label();
			cmbMode = new ComboBox();
			nudSleepDelay = new NumericUpDown();
			lblUtc2Loc = new Label();
			lblSleepDelay = new Label();
			nudUtc2Loc = new NumericUpDown();
			gbSavePeriods = new GroupBox();
			lblSavePeriods = new Label();
			lblSavePeriodOff = new Label();
			nudSavePeriodOff = new NumericUpDown();
			lblSavePeriodOffUnit = new Label();
			lblSavePeriodOn = new Label();
			nudSavePeriodOn = new NumericUpDown();
			lblSavePeriodOnUnit = new Label();
			tpMemory = new TabPage();
			gbMemory = new GroupBox();
			btnAcceleratorCount = new Button();
			btnSpeedChanges = new Button();
			btnBrakingCount = new Button();
			chbMemHi6 = new CheckBox();
			chbMemHi5 = new CheckBox();
			chbMemHi4 = new CheckBox();
			chbMemHi3 = new CheckBox();
			chbMemHi2 = new CheckBox();
			chbMemHi1 = new CheckBox();
			chbMem32 = new CheckBox();
			chbMem31 = new CheckBox();
			chbMem30 = new CheckBox();
			chbMem29 = new CheckBox();
			chbMemIgnored3 = new CheckBox();
			chbMem13 = new CheckBox();
			btnCriticalBraking = new Button();
			btnAccelerator = new Button();
			chbMem28 = new CheckBox();
			chbMem27 = new CheckBox();
			chbMem26 = new CheckBox();
			chbMem25 = new CheckBox();
			chbMem24 = new CheckBox();
			chbMemIgnored1 = new CheckBox();
			chbMemIgnored2 = new CheckBox();
			chbMem14 = new CheckBox();
			chbMem12 = new CheckBox();
			chbMem8 = new CheckBox();
			chbMem7 = new CheckBox();
			chbMem5 = new CheckBox();
			chbMem6 = new CheckBox();
			chbMem19 = new CheckBox();
			chbMem20 = new CheckBox();
			chbMem21 = new CheckBox();
			chbMem22 = new CheckBox();
			chbMem23 = new CheckBox();
			chbMem18 = new CheckBox();
			chbMem17 = new CheckBox();
			chbMem16 = new CheckBox();
			chbMem15 = new CheckBox();
			chbMem11 = new CheckBox();
			chbMem10 = new CheckBox();
			chbMem4 = new CheckBox();
			chbMem9 = new CheckBox();
			chbMem3 = new CheckBox();
			chbMem2 = new CheckBox();
			lblIgnored = new Label();
			lblMemoryItems = new Label();
			chbMem1 = new CheckBox();
			tpGPRS = new TabPage();
			gbGprs = new GroupBox();
			chbNATStillAlive = new CheckBox();
			lblGprsDelayUnit = new Label();
			gbGprsRoaming = new GroupBox();
			dtpGprs1 = new DateTimePicker();
			chbGprs6 = new CheckBox();
			chbGprs5 = new CheckBox();
			chbGprs4 = new CheckBox();
			chbGprs3 = new CheckBox();
			chbGprs2 = new CheckBox();
			chbGprs1 = new CheckBox();
			dtpGprs6 = new DateTimePicker();
			dtpGprs5 = new DateTimePicker();
			dtpGprs4 = new DateTimePicker();
			dtpGprs3 = new DateTimePicker();
			dtpGprs2 = new DateTimePicker();
			lblGprs6 = new Label();
			lblGprs5 = new Label();
			lblGprs4 = new Label();
			lblGprs3 = new Label();
			lblGprs1 = new Label();
			dtpGprsTo = new DateTimePicker();
			dtpGprsFrom = new DateTimePicker();
			rbGprs3 = new RadioButton();
			rbGprs2 = new RadioButton();
			rbGprs1 = new RadioButton();
			btnGprsRoaming = new Button();
			lblGprsTo = new Label();
			lblGprsRoaming = new Label();
			lblGprs2 = new Label();
			lblGprsFrom = new Label();
			nudGprsDelay = new NumericUpDown();
			lblGprsDelay = new Label();
			chbGprsSMSTunneling = new CheckBox();
			tpAsync = new TabPage();
			gbAsync = new GroupBox();
			btnAsyncAdd = new Button();
			btnAsyncEdit = new Button();
			btnAsyncDelete = new Button();
			dgvAsync = new DataGridView();
			colActive = new DataGridViewCheckBoxColumn();
			colName = new DataGridViewTextBoxColumn();
			gbAsyncOne = new GroupBox();
			gbBinIn = new GroupBox();
			panel8 = new Panel();
			lblBinIn8Desc = new Label();
			rbBinIn8Ignored = new RadioButton();
			rbBinIn8Off = new RadioButton();
			lblBinIn8 = new Label();
			rbBinIn8On = new RadioButton();
			panel7 = new Panel();
			lblBinIn7Desc = new Label();
			rbBinIn7Ignored = new RadioButton();
			rbBinIn7Off = new RadioButton();
			lblBinIn7 = new Label();
			rbBinIn7On = new RadioButton();
			panel6 = new Panel();
			lblBinIn6Desc = new Label();
			rbBinIn6Ignored = new RadioButton();
			rbBinIn6Off = new RadioButton();
			lblBinIn6 = new Label();
			rbBinIn6On = new RadioButton();
			panel5 = new Panel();
			lblBinIn5Desc = new Label();
			rbBinIn5Ignored = new RadioButton();
			rbBinIn5Off = new RadioButton();
			lblBinIn5 = new Label();
			rbBinIn5On = new RadioButton();
			panel4 = new Panel();
			lblBinIn4Desc = new Label();
			rbBinIn4Ignored = new RadioButton();
			rbBinIn4Off = new RadioButton();
			lblBinIn4 = new Label();
			rbBinIn4On = new RadioButton();
			panel3 = new Panel();
			lblBinIn3Desc = new Label();
			rbBinIn3Ignored = new RadioButton();
			rbBinIn3Off = new RadioButton();
			lblBinIn3 = new Label();
			rbBinIn3On = new RadioButton();
			panel2 = new Panel();
			lblBinIn2Desc = new Label();
			rbBinIn2Ignored = new RadioButton();
			rbBinIn2Off = new RadioButton();
			lblBinIn2 = new Label();
			rbBinIn2On = new RadioButton();
			panel1 = new Panel();
			lblBinIn1Desc = new Label();
			rbBinIn1Ignored = new RadioButton();
			rbBinIn1Off = new RadioButton();
			lblBinIn1 = new Label();
			rbBinIn1On = new RadioButton();
			lblBinInIgnored = new Label();
			lblBinInOff = new Label();
			lblBinInOn = new Label();
			lblAsyncDuration = new Label();
			nudAsyncDuration = new NumericUpDown();
			lblAsyncDurationUnit = new Label();
			chbAsyncActive = new CheckBox();
			txtAsyncName = new TextBox();
			lblAsyncName = new Label();
			tpInput = new TabPage();
			gbInput = new GroupBox();
			gbFuel = new GroupBox();
			chbFuel1 = new CheckBox();
			chbFuel4 = new CheckBox();
			chbFuel2 = new CheckBox();
			chbFuel3 = new CheckBox();
			gbEngine = new GroupBox();
			rbEngine3 = new RadioButton();
			rbEngine2 = new RadioButton();
			rbEngine1 = new RadioButton();
			gbBinInXor = new GroupBox();
			chbBinInXor4 = new CheckBox();
			chbBinInXor8 = new CheckBox();
			chbBinInXor7 = new CheckBox();
			chbBinInXor6 = new CheckBox();
			chbBinInXor5 = new CheckBox();
			chbBinInXor3 = new CheckBox();
			chbBinInXor2 = new CheckBox();
			chbBinInXor1 = new CheckBox();
			tpDriveQ = new TabPage();
			gbDriveQ = new GroupBox();
			nudEngineThrustMin = new NumericUpDown();
			lblEngineThrustMin = new Label();
			txtEconomicRevolutionsMax = new TextBox();
			txtEconomicRevolutionsMin = new TextBox();
			txtMaxRevolutions = new TextBox();
			txtMaxSpeed = new TextBox();
			lblMaxRevolutions = new Label();
			lblMaxSpeed = new Label();
			lblEconomicRevolutions = new Label();
			lblDriveQSaveIntervalUnit = new Label();
			lblEconomicRevolutionsMax = new Label();
			lblEconomicRevolutionsMin = new Label();
			lblMaxSpeedUnit = new Label();
			nudMaxGear = new NumericUpDown();
			lblMaxRevolutionsUnit = new Label();
			lblMaxGear = new Label();
			nudDriveQSaveInterval = new NumericUpDown();
			lblDriveQSaveInterval = new Label();
			tpTab1d = new TabPage();
			gbTab1D = new GroupBox();
			gbTab1DSlowdown = new GroupBox();
			lblItemSlowdown = new Label();
			nudItemSlowdown = new NumericUpDown();
			lblIntervalSlowdown = new Label();
			nudIntervalSlowdown = new NumericUpDown();
			gbTab1DBraking = new GroupBox();
			lblItemBraking = new Label();
			nudItemBraking = new NumericUpDown();
			lblIntervalBraking = new Label();
			nudIntervalBraking = new NumericUpDown();
			gbTab1DAccelerator = new GroupBox();
			lblItemAccelerator = new Label();
			nudItemAccelerator = new NumericUpDown();
			lblIntervalAccelerator = new Label();
			nudIntervalAccelerator = new NumericUpDown();
			tpTab2d = new TabPage();
			gbTab2D = new GroupBox();
			gbMN = new GroupBox();
			txtMNRevolutionsStep = new TextBox();
			lblMNRevolutionsStep = new Label();
			txtMNRevolutionsStart = new TextBox();
			lblMNRevolutionsStart = new Label();
			lblMNCols = new Label();
			nudMNCols = new NumericUpDown();
			lblMNRows = new Label();
			nudMNRows = new NumericUpDown();
			btnImport = new Button();
			btnOk = new Button();
			btnCancel = new Button();
			btnDefault = new Button();
			lblEngineThrustMinUnit = new Label();
			tc.SuspendLayout();
			tpGeneral.SuspendLayout();
			gb.SuspendLayout();
			tpPhoneNumber.SuspendLayout();
			gbPhone.SuspendLayout();
			gbPhoneNumber.SuspendLayout();
			gbLegendPhone.SuspendLayout();
			tpIPAddress.SuspendLayout();
			gbIPAddress.SuspendLayout();
			gbIPLegend.SuspendLayout();
			gbIP.SuspendLayout();
			gbAPN.SuspendLayout();
			tpMode.SuspendLayout();
			gbMode.SuspendLayout();
			gbMode2.SuspendLayout();
			nudSleepDelay.BeginInit();
			nudUtc2Loc.BeginInit();
			gbSavePeriods.SuspendLayout();
			nudSavePeriodOff.BeginInit();
			nudSavePeriodOn.BeginInit();
			tpMemory.SuspendLayout();
			gbMemory.SuspendLayout();
			tpGPRS.SuspendLayout();
			gbGprs.SuspendLayout();
			gbGprsRoaming.SuspendLayout();
			nudGprsDelay.BeginInit();
			tpAsync.SuspendLayout();
			gbAsync.SuspendLayout();
			dgvAsync.BeginInit();
			gbAsyncOne.SuspendLayout();
			gbBinIn.SuspendLayout();
			panel8.SuspendLayout();
			panel7.SuspendLayout();
			panel6.SuspendLayout();
			panel5.SuspendLayout();
			panel4.SuspendLayout();
			panel3.SuspendLayout();
			panel2.SuspendLayout();
			panel1.SuspendLayout();
			nudAsyncDuration.BeginInit();
			tpInput.SuspendLayout();
			gbInput.SuspendLayout();
			gbFuel.SuspendLayout();
			gbEngine.SuspendLayout();
			gbBinInXor.SuspendLayout();
			tpDriveQ.SuspendLayout();
			gbDriveQ.SuspendLayout();
			nudEngineThrustMin.BeginInit();
			nudMaxGear.BeginInit();
			nudDriveQSaveInterval.BeginInit();
			tpTab1d.SuspendLayout();
			gbTab1D.SuspendLayout();
			gbTab1DSlowdown.SuspendLayout();
			nudItemSlowdown.BeginInit();
			nudIntervalSlowdown.BeginInit();
			gbTab1DBraking.SuspendLayout();
			nudItemBraking.BeginInit();
			nudIntervalBraking.BeginInit();
			gbTab1DAccelerator.SuspendLayout();
			nudItemAccelerator.BeginInit();
			nudIntervalAccelerator.BeginInit();
			tpTab2d.SuspendLayout();
			gbTab2D.SuspendLayout();
			gbMN.SuspendLayout();
			nudMNCols.BeginInit();
			nudMNRows.BeginInit();
			SuspendLayout();

			// tc
			tc.Controls.Add(tpGeneral);
			tc.Controls.Add(tpPhoneNumber);
			tc.Controls.Add(tpIPAddress);
			tc.Controls.Add(tpMode);
			tc.Controls.Add(tpMemory);
			tc.Controls.Add(tpGPRS);
			tc.Controls.Add(tpAsync);
			tc.Controls.Add(tpInput);
			tc.Controls.Add(tpDriveQ);
			tc.Controls.Add(tpTab1d);
			tc.Controls.Add(tpTab2d);
			tc.Location = new Point(4, 3);
			tc.Name = "tc";
			tc.SelectedIndex = 0;
			tc.Size = new Size(529, 487);
			tc.TabIndex = 0;

			// tpGeneral
			tpGeneral.Controls.Add(gb);
			tpGeneral.Location = new Point(4, 22);
			tpGeneral.Name = "tpGeneral";
			tpGeneral.Padding = new Padding(3);
			tpGeneral.Size = new Size(521, 461);
			tpGeneral.TabIndex = 0;
			tpGeneral.Text = "obecne";
			tpGeneral.UseVisualStyleBackColor = true;

			// gb
			gb.Controls.Add(lblTimeEdit);
			gb.Controls.Add(lblInfo);
			gb.Controls.Add(lblTimeAck);
			gb.Controls.Add(txtTimeEdit);
			gb.Controls.Add(txtInfo);
			gb.Controls.Add(txtTimeAck);
			gb.Location = new Point(4, 3);
			gb.Name = "gb";
			gb.Size = new Size(509, 452);
			gb.TabIndex = 12;
			gb.TabStop = false;
			lblTimeEdit.AutoSize = true;
			lblTimeEdit.Location = new Point(7, 20);
			lblTimeEdit.Name = "lblTimeEdit";
			lblTimeEdit.Size = new Size(99, 13);
			lblTimeEdit.TabIndex = 0;
			lblTimeEdit.Text = "cas posledni zmeny";
			lblInfo.AutoSize = true;
			lblInfo.Location = new Point(7, 76);
			lblInfo.Name = "lblInfo";
			lblInfo.Size = new Size(141, 13);
			lblInfo.TabIndex = 4;
			lblInfo.Text = "informace o mobilni jednotce";
			lblTimeAck.AutoSize = true;
			lblTimeAck.Location = new Point(7, 44);
			lblTimeAck.Name = "lblTimeAck";
			lblTimeAck.Size = new Size(70, 13);
			lblTimeAck.TabIndex = 2;
			lblTimeAck.Text = "cas potvrzeni";
			txtTimeEdit.Location = new Point(142, 17);
			txtTimeEdit.Name = "txtTimeEdit";
			txtTimeEdit.ReadOnly = true;
			txtTimeEdit.Size = new Size(176, 20);
			txtTimeEdit.TabIndex = 1;
			txtTimeEdit.TextAlign = HorizontalAlignment.Center;
			txtInfo.Location = new Point(10, 92);
			txtInfo.Multiline = true;
			txtInfo.Name = "txtInfo";
			txtInfo.ReadOnly = true;
			txtInfo.Size = new Size(489, 339);
			txtInfo.TabIndex = 5;
			txtTimeAck.Location = new Point(142, 41);
			txtTimeAck.Name = "txtTimeAck";
			txtTimeAck.ReadOnly = true;
			txtTimeAck.Size = new Size(176, 20);
			txtTimeAck.TabIndex = 3;
			txtTimeAck.TextAlign = HorizontalAlignment.Center;

			// tpPhoneNumber
			tpPhoneNumber.Controls.Add(gbPhone);
			tpPhoneNumber.Location = new Point(4, 22);
			tpPhoneNumber.Name = "tpPhoneNumber";
			tpPhoneNumber.Padding = new Padding(3);
			tpPhoneNumber.Size = new Size(521, 461);
			tpPhoneNumber.TabIndex = 1;
			tpPhoneNumber.Text = "tel.cisla";
			tpPhoneNumber.UseVisualStyleBackColor = true;
			gbPhone.Controls.Add(gbPhoneNumber);
			gbPhone.Controls.Add(gbLegendPhone);
			gbPhone.Location = new Point(4, 3);
			gbPhone.Name = "gbPhone";
			gbPhone.Size = new Size(509, 452);
			gbPhone.TabIndex = 0;
			gbPhone.TabStop = false;

			// gbPhoneNumber
			gbPhoneNumber.Controls.Add(btnSMSDays8);
			gbPhoneNumber.Controls.Add(chbPhone8e);
			gbPhoneNumber.Controls.Add(chbPhone8d);
			gbPhoneNumber.Controls.Add(chbPhone8c);
			gbPhoneNumber.Controls.Add(chbPhone8b);
			gbPhoneNumber.Controls.Add(txtPhone8);
			gbPhoneNumber.Controls.Add(chbPhone8a);
			gbPhoneNumber.Controls.Add(btnSMSDays7);
			gbPhoneNumber.Controls.Add(chbPhone7e);
			gbPhoneNumber.Controls.Add(chbPhone7d);
			gbPhoneNumber.Controls.Add(chbPhone7c);
			gbPhoneNumber.Controls.Add(chbPhone7b);
			gbPhoneNumber.Controls.Add(txtPhone7);
			gbPhoneNumber.Controls.Add(chbPhone7a);
			gbPhoneNumber.Controls.Add(btnSMSDays6);
			gbPhoneNumber.Controls.Add(chbPhone6e);
			gbPhoneNumber.Controls.Add(chbPhone6d);
			gbPhoneNumber.Controls.Add(chbPhone6c);
			gbPhoneNumber.Controls.Add(chbPhone6b);
			gbPhoneNumber.Controls.Add(txtPhone6);
			gbPhoneNumber.Controls.Add(chbPhone6a);
			gbPhoneNumber.Controls.Add(btnSMSDays5);
			gbPhoneNumber.Controls.Add(chbPhone5e);
			gbPhoneNumber.Controls.Add(chbPhone5d);
			gbPhoneNumber.Controls.Add(chbPhone5c);
			gbPhoneNumber.Controls.Add(chbPhone5b);
			gbPhoneNumber.Controls.Add(txtPhone5);
			gbPhoneNumber.Controls.Add(chbPhone5a);
			gbPhoneNumber.Controls.Add(btnSMSDays4);
			gbPhoneNumber.Controls.Add(chbPhone4e);
			gbPhoneNumber.Controls.Add(chbPhone4d);
			gbPhoneNumber.Controls.Add(chbPhone4c);
			gbPhoneNumber.Controls.Add(chbPhone4b);
			gbPhoneNumber.Controls.Add(txtPhone4);
			gbPhoneNumber.Controls.Add(chbPhone4a);
			gbPhoneNumber.Controls.Add(btnSMSDays3);
			gbPhoneNumber.Controls.Add(chbPhone3e);
			gbPhoneNumber.Controls.Add(chbPhone3d);
			gbPhoneNumber.Controls.Add(chbPhone3c);
			gbPhoneNumber.Controls.Add(chbPhone3b);
			gbPhoneNumber.Controls.Add(txtPhone3);
			gbPhoneNumber.Controls.Add(chbPhone3a);
			gbPhoneNumber.Controls.Add(btnSMSDays2);
			gbPhoneNumber.Controls.Add(chbPhone2e);
			gbPhoneNumber.Controls.Add(chbPhone2d);
			gbPhoneNumber.Controls.Add(chbPhone2c);
			gbPhoneNumber.Controls.Add(chbPhone2b);
			gbPhoneNumber.Controls.Add(txtPhone2);
			gbPhoneNumber.Controls.Add(chbPhone2a);
			gbPhoneNumber.Controls.Add(lblPhone8);
			gbPhoneNumber.Controls.Add(lblPhone7);
			gbPhoneNumber.Controls.Add(lblPhone6);
			gbPhoneNumber.Controls.Add(lblPhone5);
			gbPhoneNumber.Controls.Add(lblPhone4);
			gbPhoneNumber.Controls.Add(lblPhone3);
			gbPhoneNumber.Controls.Add(lblPhone2);
			gbPhoneNumber.Controls.Add(label30);
			gbPhoneNumber.Controls.Add(label29);
			gbPhoneNumber.Controls.Add(label28);
			gbPhoneNumber.Controls.Add(label27);
			gbPhoneNumber.Controls.Add(btnSMSDays1);
			gbPhoneNumber.Controls.Add(chbPhone1e);
			gbPhoneNumber.Controls.Add(chbPhone1d);
			gbPhoneNumber.Controls.Add(chbPhone1c);
			gbPhoneNumber.Controls.Add(chbPhone1b);
			gbPhoneNumber.Controls.Add(txtPhone1);
			gbPhoneNumber.Controls.Add(lblPhone1);
			gbPhoneNumber.Controls.Add(label5);
			gbPhoneNumber.Controls.Add(chbPhone1a);
			gbPhoneNumber.Location = new Point(6, 9);
			gbPhoneNumber.Name = "gbPhoneNumber";
			gbPhoneNumber.Size = new Size(305, 252);
			gbPhoneNumber.TabIndex = 0;
			gbPhoneNumber.TabStop = false;

			// radek 8
			btnSMSDays8.Location = new Point(305, 210);
			btnSMSDays8.Margin = new Padding(0);
			btnSMSDays8.Name = "btnSMSDays8";
			btnSMSDays8.Size = new Size(35, 20);
			btnSMSDays8.TabIndex = 55;
			btnSMSDays8.Tag = "7";
			btnSMSDays8.Text = "dny ...";
			btnSMSDays8.UseVisualStyleBackColor = true;
			btnSMSDays8.Visible = false;
			btnSMSDays8.Click += btnSMSDays_Click;
			chbPhone8e.AutoSize = true;
			chbPhone8e.Location = new Point(287, 213);
			chbPhone8e.Name = "chbPhone8e";
			chbPhone8e.Size = new Size(15, 14);
			chbPhone8e.TabIndex = 54;
			chbPhone8e.UseVisualStyleBackColor = true;
			chbPhone8e.Visible = false;
			chbPhone8e.CheckedChanged += chbPhone1e_CheckedChanged;
			chbPhone8d.AutoSize = true;
			chbPhone8d.Location = new Point(266, 213);
			chbPhone8d.Name = "chbPhone8d";
			chbPhone8d.Size = new Size(15, 14);
			chbPhone8d.TabIndex = 53;
			chbPhone8d.UseVisualStyleBackColor = true;
			chbPhone8d.Visible = false;
			chbPhone8c.AutoSize = true;
			chbPhone8c.Location = new Point(245, 213);
			chbPhone8c.Name = "chbPhone8c";
			chbPhone8c.Size = new Size(15, 14);
			chbPhone8c.TabIndex = 52;
			chbPhone8c.UseVisualStyleBackColor = true;
			chbPhone8c.Visible = false;
			chbPhone8b.AutoSize = true;
			chbPhone8b.Location = new Point(213, 217);
			chbPhone8b.Name = "chbPhone8b";
			chbPhone8b.Size = new Size(15, 14);
			chbPhone8b.TabIndex = 51;
			chbPhone8b.UseVisualStyleBackColor = true;
			txtPhone8.Location = new Point(80, 214);
			txtPhone8.MaxLength = 50;
			txtPhone8.Name = "txtPhone8";
			txtPhone8.Size = new Size(103, 20);
			txtPhone8.TabIndex = 49;
			chbPhone8a.AutoSize = true;
			chbPhone8a.Location = new Point(192, 217);
			chbPhone8a.Name = "chbPhone8a";
			chbPhone8a.Size = new Size(15, 14);
			chbPhone8a.TabIndex = 50;
			chbPhone8a.UseVisualStyleBackColor = true;
			chbPhone8a.CheckedChanged += chbPhone1a_CheckedChanged;

			// radek 7
			btnSMSDays7.Location = new Point(305, 184);
			btnSMSDays7.Margin = new Padding(0);
			btnSMSDays7.Name = "btnSMSDays7";
			btnSMSDays7.Size = new Size(35, 20);
			btnSMSDays7.TabIndex = 48;
			btnSMSDays7.Tag = "6";
			btnSMSDays7.Text = "dny ...";
			btnSMSDays7.UseVisualStyleBackColor = true;
			btnSMSDays7.Visible = false;
			btnSMSDays7.Click += btnSMSDays_Click;
			chbPhone7e.AutoSize = true;
			chbPhone7e.Location = new Point(287, 187);
			chbPhone7e.Name = "chbPhone7e";
			chbPhone7e.Size = new Size(15, 14);
			chbPhone7e.TabIndex = 47;
			chbPhone7e.UseVisualStyleBackColor = true;
			chbPhone7e.Visible = false;
			chbPhone7e.CheckedChanged += chbPhone1e_CheckedChanged;
			chbPhone7d.AutoSize = true;
			chbPhone7d.Location = new Point(266, 187);
			chbPhone7d.Name = "chbPhone7d";
			chbPhone7d.Size = new Size(15, 14);
			chbPhone7d.TabIndex = 46;
			chbPhone7d.UseVisualStyleBackColor = true;
			chbPhone7d.Visible = false;
			chbPhone7c.AutoSize = true;
			chbPhone7c.Location = new Point(245, 187);
			chbPhone7c.Name = "chbPhone7c";
			chbPhone7c.Size = new Size(15, 14);
			chbPhone7c.TabIndex = 45;
			chbPhone7c.UseVisualStyleBackColor = true;
			chbPhone7c.Visible = false;
			chbPhone7b.AutoSize = true;
			chbPhone7b.Location = new Point(213, 191);
			chbPhone7b.Name = "chbPhone7b";
			chbPhone7b.Size = new Size(15, 14);
			chbPhone7b.TabIndex = 44;
			chbPhone7b.UseVisualStyleBackColor = true;
			txtPhone7.Location = new Point(80, 188);
			txtPhone7.MaxLength = 50;
			txtPhone7.Name = "txtPhone7";
			txtPhone7.Size = new Size(103, 20);
			txtPhone7.TabIndex = 42;
			chbPhone7a.AutoSize = true;
			chbPhone7a.Location = new Point(192, 191);
			chbPhone7a.Name = "chbPhone7a";
			chbPhone7a.Size = new Size(15, 14);
			chbPhone7a.TabIndex = 43;
			chbPhone7a.UseVisualStyleBackColor = true;
			chbPhone7a.CheckedChanged += chbPhone1a_CheckedChanged;

			// radek 6
			btnSMSDays6.Location = new Point(305, 158);
			btnSMSDays6.Margin = new Padding(0);
			btnSMSDays6.Name = "btnSMSDays6";
			btnSMSDays6.Size = new Size(35, 20);
			btnSMSDays6.TabIndex = 41;
			btnSMSDays6.Tag = "5";
			btnSMSDays6.Text = "dny ...";
			btnSMSDays6.UseVisualStyleBackColor = true;
			btnSMSDays6.Visible = false;
			btnSMSDays6.Click += btnSMSDays_Click;
			chbPhone6e.AutoSize = true;
			chbPhone6e.Location = new Point(287, 161);
			chbPhone6e.Name = "chbPhone6e";
			chbPhone6e.Size = new Size(15, 14);
			chbPhone6e.TabIndex = 40;
			chbPhone6e.UseVisualStyleBackColor = true;
			chbPhone6e.Visible = false;
			chbPhone6e.CheckedChanged += chbPhone1e_CheckedChanged;
			chbPhone6d.AutoSize = true;
			chbPhone6d.Location = new Point(266, 161);
			chbPhone6d.Name = "chbPhone6d";
			chbPhone6d.Size = new Size(15, 14);
			chbPhone6d.TabIndex = 39;
			chbPhone6d.UseVisualStyleBackColor = true;
			chbPhone6d.Visible = false;
			chbPhone6c.AutoSize = true;
			chbPhone6c.Location = new Point(245, 161);
			chbPhone6c.Name = "chbPhone6c";
			chbPhone6c.Size = new Size(15, 14);
			chbPhone6c.TabIndex = 38;
			chbPhone6c.UseVisualStyleBackColor = true;
			chbPhone6c.Visible = false;
			chbPhone6b.AutoSize = true;
			chbPhone6b.Location = new Point(213, 165);
			chbPhone6b.Name = "chbPhone6b";
			chbPhone6b.Size = new Size(15, 14);
			chbPhone6b.TabIndex = 37;
			chbPhone6b.UseVisualStyleBackColor = true;
			txtPhone6.Location = new Point(80, 162);
			txtPhone6.MaxLength = 50;
			txtPhone6.Name = "txtPhone6";
			txtPhone6.Size = new Size(103, 20);
			txtPhone6.TabIndex = 35;
			chbPhone6a.AutoSize = true;
			chbPhone6a.Location = new Point(192, 165);
			chbPhone6a.Name = "chbPhone6a";
			chbPhone6a.Size = new Size(15, 14);
			chbPhone6a.TabIndex = 36;
			chbPhone6a.UseVisualStyleBackColor = true;
			chbPhone6a.CheckedChanged += chbPhone1a_CheckedChanged;

			// radek 5
			btnSMSDays5.Location = new Point(305, 132);
			btnSMSDays5.Margin = new Padding(0);
			btnSMSDays5.Name = "btnSMSDays5";
			btnSMSDays5.Size = new Size(35, 20);
			btnSMSDays5.TabIndex = 34;
			btnSMSDays5.Tag = "4";
			btnSMSDays5.Text = "dny ...";
			btnSMSDays5.UseVisualStyleBackColor = true;
			btnSMSDays5.Visible = false;
			btnSMSDays5.Click += btnSMSDays_Click;
			chbPhone5e.AutoSize = true;
			chbPhone5e.Location = new Point(287, 135);
			chbPhone5e.Name = "chbPhone5e";
			chbPhone5e.Size = new Size(15, 14);
			chbPhone5e.TabIndex = 33;
			chbPhone5e.UseVisualStyleBackColor = true;
			chbPhone5e.Visible = false;
			chbPhone5e.CheckedChanged += chbPhone1e_CheckedChanged;
			chbPhone5d.AutoSize = true;
			chbPhone5d.Location = new Point(266, 135);
			chbPhone5d.Name = "chbPhone5d";
			chbPhone5d.Size = new Size(15, 14);
			chbPhone5d.TabIndex = 32;
			chbPhone5d.UseVisualStyleBackColor = true;
			chbPhone5d.Visible = false;
			chbPhone5c.AutoSize = true;
			chbPhone5c.Location = new Point(245, 135);
			chbPhone5c.Name = "chbPhone5c";
			chbPhone5c.Size = new Size(15, 14);
			chbPhone5c.TabIndex = 31;
			chbPhone5c.UseVisualStyleBackColor = true;
			chbPhone5c.Visible = false;
			chbPhone5b.AutoSize = true;
			chbPhone5b.Location = new Point(213, 139);
			chbPhone5b.Name = "chbPhone5b";
			chbPhone5b.Size = new Size(15, 14);
			chbPhone5b.TabIndex = 30;
			chbPhone5b.UseVisualStyleBackColor = true;
			txtPhone5.Location = new Point(80, 136);
			txtPhone5.MaxLength = 50;
			txtPhone5.Name = "txtPhone5";
			txtPhone5.Size = new Size(103, 20);
			txtPhone5.TabIndex = 28;
			chbPhone5a.AutoSize = true;
			chbPhone5a.Location = new Point(192, 139);
			chbPhone5a.Name = "chbPhone5a";
			chbPhone5a.Size = new Size(15, 14);
			chbPhone5a.TabIndex = 29;
			chbPhone5a.UseVisualStyleBackColor = true;
			chbPhone5a.CheckedChanged += chbPhone1a_CheckedChanged;

			// radek 4
			btnSMSDays4.Location = new Point(305, 106);
			btnSMSDays4.Margin = new Padding(0);
			btnSMSDays4.Name = "btnSMSDays4";
			btnSMSDays4.Size = new Size(35, 20);
			btnSMSDays4.TabIndex = 27;
			btnSMSDays4.Tag = "3";
			btnSMSDays4.Text = "dny ...";
			btnSMSDays4.UseVisualStyleBackColor = true;
			btnSMSDays4.Visible = false;
			btnSMSDays4.Click += btnSMSDays_Click;
			chbPhone4e.AutoSize = true;
			chbPhone4e.Location = new Point(287, 109);
			chbPhone4e.Name = "chbPhone4e";
			chbPhone4e.Size = new Size(15, 14);
			chbPhone4e.TabIndex = 26;
			chbPhone4e.UseVisualStyleBackColor = true;
			chbPhone4e.Visible = false;
			chbPhone4e.CheckedChanged += chbPhone1e_CheckedChanged;
			chbPhone4d.AutoSize = true;
			chbPhone4d.Location = new Point(266, 109);
			chbPhone4d.Name = "chbPhone4d";
			chbPhone4d.Size = new Size(15, 14);
			chbPhone4d.TabIndex = 25;
			chbPhone4d.UseVisualStyleBackColor = true;
			chbPhone4d.Visible = false;
			chbPhone4c.AutoSize = true;
			chbPhone4c.Location = new Point(245, 109);
			chbPhone4c.Name = "chbPhone4c";
			chbPhone4c.Size = new Size(15, 14);
			chbPhone4c.TabIndex = 24;
			chbPhone4c.UseVisualStyleBackColor = true;
			chbPhone4c.Visible = false;
			chbPhone4b.AutoSize = true;
			chbPhone4b.Location = new Point(213, 113);
			chbPhone4b.Name = "chbPhone4b";
			chbPhone4b.Size = new Size(15, 14);
			chbPhone4b.TabIndex = 23;
			chbPhone4b.UseVisualStyleBackColor = true;
			txtPhone4.Location = new Point(80, 110);
			txtPhone4.MaxLength = 50;
			txtPhone4.Name = "txtPhone4";
			txtPhone4.Size = new Size(103, 20);
			txtPhone4.TabIndex = 21;
			chbPhone4a.AutoSize = true;
			chbPhone4a.Location = new Point(192, 113);
			chbPhone4a.Name = "chbPhone4a";
			chbPhone4a.Size = new Size(15, 14);
			chbPhone4a.TabIndex = 22;
			chbPhone4a.UseVisualStyleBackColor = true;
			chbPhone4a.CheckedChanged += chbPhone1a_CheckedChanged;

			// radek 3
			btnSMSDays3.Location = new Point(305, 80);
			btnSMSDays3.Margin = new Padding(0);
			btnSMSDays3.Name = "btnSMSDays3";
			btnSMSDays3.Size = new Size(35, 20);
			btnSMSDays3.TabIndex = 20;
			btnSMSDays3.Tag = "2";
			btnSMSDays3.Text = "dny ...";
			btnSMSDays3.UseVisualStyleBackColor = true;
			btnSMSDays3.Visible = false;
			btnSMSDays3.Click += btnSMSDays_Click;
			chbPhone3e.AutoSize = true;
			chbPhone3e.Location = new Point(287, 83);
			chbPhone3e.Name = "chbPhone3e";
			chbPhone3e.Size = new Size(15, 14);
			chbPhone3e.TabIndex = 19;
			chbPhone3e.UseVisualStyleBackColor = true;
			chbPhone3e.Visible = false;
			chbPhone3e.CheckedChanged += chbPhone1e_CheckedChanged;
			chbPhone3d.AutoSize = true;
			chbPhone3d.Location = new Point(266, 83);
			chbPhone3d.Name = "chbPhone3d";
			chbPhone3d.Size = new Size(15, 14);
			chbPhone3d.TabIndex = 18;
			chbPhone3d.UseVisualStyleBackColor = true;
			chbPhone3d.Visible = false;
			chbPhone3c.AutoSize = true;
			chbPhone3c.Location = new Point(245, 83);
			chbPhone3c.Name = "chbPhone3c";
			chbPhone3c.Size = new Size(15, 14);
			chbPhone3c.TabIndex = 17;
			chbPhone3c.UseVisualStyleBackColor = true;
			chbPhone3c.Visible = false;
			chbPhone3b.AutoSize = true;
			chbPhone3b.Location = new Point(213, 87);
			chbPhone3b.Name = "chbPhone3b";
			chbPhone3b.Size = new Size(15, 14);
			chbPhone3b.TabIndex = 16;
			chbPhone3b.UseVisualStyleBackColor = true;
			txtPhone3.Location = new Point(80, 84);
			txtPhone3.MaxLength = 50;
			txtPhone3.Name = "txtPhone3";
			txtPhone3.Size = new Size(103, 20);
			txtPhone3.TabIndex = 14;
			chbPhone3a.AutoSize = true;
			chbPhone3a.Location = new Point(192, 87);
			chbPhone3a.Name = "chbPhone3a";
			chbPhone3a.Size = new Size(15, 14);
			chbPhone3a.TabIndex = 15;
			chbPhone3a.UseVisualStyleBackColor = true;
			chbPhone3a.CheckedChanged += chbPhone1a_CheckedChanged;

			// radek 2
			btnSMSDays2.Location = new Point(305, 54);
			btnSMSDays2.Margin = new Padding(0);
			btnSMSDays2.Name = "btnSMSDays2";
			btnSMSDays2.Size = new Size(35, 20);
			btnSMSDays2.TabIndex = 13;
			btnSMSDays2.Tag = "1";
			btnSMSDays2.Text = "dny ...";
			btnSMSDays2.UseVisualStyleBackColor = true;
			btnSMSDays2.Visible = false;
			btnSMSDays2.Click += btnSMSDays_Click;
			chbPhone2e.AutoSize = true;
			chbPhone2e.Location = new Point(287, 57);
			chbPhone2e.Name = "chbPhone2e";
			chbPhone2e.Size = new Size(15, 14);
			chbPhone2e.TabIndex = 12;
			chbPhone2e.UseVisualStyleBackColor = true;
			chbPhone2e.Visible = false;
			chbPhone2e.CheckedChanged += chbPhone1e_CheckedChanged;
			chbPhone2d.AutoSize = true;
			chbPhone2d.Location = new Point(266, 57);
			chbPhone2d.Name = "chbPhone2d";
			chbPhone2d.Size = new Size(15, 14);
			chbPhone2d.TabIndex = 11;
			chbPhone2d.UseVisualStyleBackColor = true;
			chbPhone2d.Visible = false;
			chbPhone2c.AutoSize = true;
			chbPhone2c.Location = new Point(245, 57);
			chbPhone2c.Name = "chbPhone2c";
			chbPhone2c.Size = new Size(15, 14);
			chbPhone2c.TabIndex = 10;
			chbPhone2c.UseVisualStyleBackColor = true;
			chbPhone2c.Visible = false;
			chbPhone2b.AutoSize = true;
			chbPhone2b.Location = new Point(213, 61);
			chbPhone2b.Name = "chbPhone2b";
			chbPhone2b.Size = new Size(15, 14);
			chbPhone2b.TabIndex = 9;
			chbPhone2b.UseVisualStyleBackColor = true;
			txtPhone2.Location = new Point(80, 58);
			txtPhone2.MaxLength = 50;
			txtPhone2.Name = "txtPhone2";
			txtPhone2.Size = new Size(103, 20);
			txtPhone2.TabIndex = 7;
			chbPhone2a.AutoSize = true;
			chbPhone2a.Location = new Point(192, 61);
			chbPhone2a.Name = "chbPhone2a";
			chbPhone2a.Size = new Size(15, 14);
			chbPhone2a.TabIndex = 8;
			chbPhone2a.UseVisualStyleBackColor = true;
			chbPhone2a.CheckedChanged += chbPhone1a_CheckedChanged;

			// popisky telefonnich cisel
			lblPhone8.AutoSize = true;
			lblPhone8.Location = new Point(6, 217);
			lblPhone8.Name = "lblPhone8";
			lblPhone8.Size = new Size(54, 13);
			lblPhone8.TabIndex = 92;
			lblPhone8.Text = "tel. cislo 8";
			lblPhone7.AutoSize = true;
			lblPhone7.Location = new Point(6, 192);
			lblPhone7.Name = "lblPhone7";
			lblPhone7.Size = new Size(54, 13);
			lblPhone7.TabIndex = 91;
			lblPhone7.Text = "tel. cislo 7";
			lblPhone6.AutoSize = true;
			lblPhone6.Location = new Point(6, 166);
			lblPhone6.Name = "lblPhone6";
			lblPhone6.Size = new Size(54, 13);
			lblPhone6.TabIndex = 90;
			lblPhone6.Text = "tel. cislo 6";
			lblPhone5.AutoSize = true;
			lblPhone5.Location = new Point(6, 139);
			lblPhone5.Name = "lblPhone5";
			lblPhone5.Size = new Size(54, 13);
			lblPhone5.TabIndex = 89;
			lblPhone5.Text = "tel. cislo 5";
			lblPhone4.AutoSize = true;
			lblPhone4.Location = new Point(6, 114);
			lblPhone4.Name = "lblPhone4";
			lblPhone4.Size = new Size(54, 13);
			lblPhone4.TabIndex = 88;
			lblPhone4.Text = "tel. cislo 4";
			lblPhone3.AutoSize = true;
			lblPhone3.Location = new Point(6, 87);
			lblPhone3.Name = "lblPhone3";
			lblPhone3.Size = new Size(54, 13);
			lblPhone3.TabIndex = 87;
			lblPhone3.Text = "tel. cislo 3";
			lblPhone2.AutoSize = true;
			lblPhone2.Location = new Point(6, 61);
			lblPhone2.Name = "lblPhone2";
			lblPhone2.Size = new Size(54, 13);
			lblPhone2.TabIndex = 86;
			lblPhone2.Text = "tel. cislo 2";
			label30.AutoSize = true;
			label30.Location = new Point(266, 15);
			label30.Name = "label30";
			label30.Size = new Size(15, 13);
			label30.TabIndex = 85;
			label30.Text = "D";
			label30.Visible = false;
			label29.AutoSize = true;
			label29.Location = new Point(245, 15);
			label29.Name = "label29";
			label29.Size = new Size(14, 13);
			label29.TabIndex = 84;
			label29.Text = "C";
			label29.Visible = false;
			label28.AutoSize = true;
			label28.Location = new Point(213, 15);
			label28.Name = "label28";
			label28.Size = new Size(14, 13);
			label28.TabIndex = 83;
			label28.Text = "B";
			label27.AutoSize = true;
			label27.Location = new Point(192, 15);
			label27.Name = "label27";
			label27.Size = new Size(14, 13);
			label27.TabIndex = 82;
			label27.Text = "A";

			// radek 1
			btnSMSDays1.Location = new Point(305, 28);
			btnSMSDays1.Margin = new Padding(0);
			btnSMSDays1.Name = "btnSMSDays1";
			btnSMSDays1.Size = new Size(35, 20);
			btnSMSDays1.TabIndex = 6;
			btnSMSDays1.Tag = "0";
			btnSMSDays1.Text = "dny ...";
			btnSMSDays1.UseVisualStyleBackColor = true;
			btnSMSDays1.Visible = false;
			btnSMSDays1.Click += btnSMSDays_Click;
			chbPhone1e.AutoSize = true;
			chbPhone1e.Location = new Point(287, 31);
			chbPhone1e.Name = "chbPhone1e";
			chbPhone1e.Size = new Size(15, 14);
			chbPhone1e.TabIndex = 5;
			chbPhone1e.UseVisualStyleBackColor = true;
			chbPhone1e.Visible = false;
			chbPhone1e.CheckedChanged += chbPhone1e_CheckedChanged;
			chbPhone1d.AutoSize = true;
			chbPhone1d.Location = new Point(266, 31);
			chbPhone1d.Name = "chbPhone1d";
			chbPhone1d.Size = new Size(15, 14);
			chbPhone1d.TabIndex = 4;
			chbPhone1d.UseVisualStyleBackColor = true;
			chbPhone1d.Visible = false;
			chbPhone1c.AutoSize = true;
			chbPhone1c.Location = new Point(245, 31);
			chbPhone1c.Name = "chbPhone1c";
			chbPhone1c.Size = new Size(15, 14);
			chbPhone1c.TabIndex = 3;
			chbPhone1c.UseVisualStyleBackColor = true;
			chbPhone1c.Visible = false;
			chbPhone1b.AutoSize = true;
			chbPhone1b.Location = new Point(213, 35);
			chbPhone1b.Name = "chbPhone1b";
			chbPhone1b.Size = new Size(15, 14);
			chbPhone1b.TabIndex = 2;
			chbPhone1b.UseVisualStyleBackColor = true;
			txtPhone1.AcceptsReturn = true;
			txtPhone1.Location = new Point(80, 32);
			txtPhone1.MaxLength = 50;
			txtPhone1.Name = "txtPhone1";
			txtPhone1.Size = new Size(103, 20);
			txtPhone1.TabIndex = 0;
			txtPhone1.Text = "+420123123123";
			lblPhone1.AutoSize = true;
			lblPhone1.Location = new Point(6, 35);
			lblPhone1.Name = "lblPhone1";
			lblPhone1.Size = new Size(54, 13);
			lblPhone1.TabIndex = 75;
			lblPhone1.Text = "tel. cislo 1";
			label5.AutoSize = true;
			label5.Location = new Point(287, 15);
			label5.Name = "label5";
			label5.Size = new Size(14, 13);
			label5.TabIndex = 74;
			label5.Text = "E";
			label5.Visible = false;
			chbPhone1a.AutoSize = true;
			chbPhone1a.Location = new Point(192, 35);
			chbPhone1a.Name = "chbPhone1a";
			chbPhone1a.Size = new Size(15, 14);
			chbPhone1a.TabIndex = 1;
			chbPhone1a.UseVisualStyleBackColor = true;
			chbPhone1a.CheckedChanged += chbPhone1a_CheckedChanged;

			// gbLegendPhone
			gbLegendPhone.Controls.Add(lblLegendPhoneA);
			gbLegendPhone.Controls.Add(lblLegendPhoneB);
			gbLegendPhone.Location = new Point(318, 9);
			gbLegendPhone.Name = "gbLegendPhone";
			gbLegendPhone.Size = new Size(185, 99);
			gbLegendPhone.TabIndex = 141;
			gbLegendPhone.TabStop = false;
			gbLegendPhone.Text = "legenda";
			lblLegendPhoneA.AutoSize = true;
			lblLegendPhoneA.Location = new Point(16, 36);
			lblLegendPhoneA.Name = "lblLegendPhoneA";
			lblLegendPhoneA.Size = new Size(93, 13);
			lblLegendPhoneA.TabIndex = 8;
			lblLegendPhoneA.Text = "A ... stavove SMS";
			lblLegendPhoneB.AutoSize = true;
			lblLegendPhoneB.Location = new Point(16, 65);
			lblLegendPhoneB.Name = "lblLegendPhoneB";
			lblLegendPhoneB.Size = new Size(85, 13);
			lblLegendPhoneB.TabIndex = 73;
			lblLegendPhoneB.Text = "B ... konfigurace";

			// tpIPAddress
			tpIPAddress.Controls.Add(gbIPAddress);
			tpIPAddress.Location = new Point(4, 22);
			tpIPAddress.Name = "tpIPAddress";
			tpIPAddress.Size = new Size(521, 461);
			tpIPAddress.TabIndex = 2;
			tpIPAddress.Text = "IP";
			tpIPAddress.UseVisualStyleBackColor = true;
			gbIPAddress.Controls.Add(gbIPLegend);
			gbIPAddress.Controls.Add(gbIP);
			gbIPAddress.Controls.Add(gbAPN);
			gbIPAddress.Location = new Point(4, 3);
			gbIPAddress.Name = "gbIPAddress";
			gbIPAddress.Size = new Size(509, 452);
			gbIPAddress.TabIndex = 2;
			gbIPAddress.TabStop = false;
			gbIPLegend.Controls.Add(lblLegendA);
			gbIPLegend.Controls.Add(lblLegendB);
			gbIPLegend.Location = new Point(318, 9);
			gbIPLegend.Name = "gbIPLegend";
			gbIPLegend.Size = new Size(185, 99);
			gbIPLegend.TabIndex = 53;
			gbIPLegend.TabStop = false;
			gbIPLegend.Text = "legenda";
			lblLegendA.AutoSize = true;
			lblLegendA.Location = new Point(16, 36);
			lblLegendA.Name = "lblLegendA";
			lblLegendA.Size = new Size(93, 13);
			lblLegendA.TabIndex = 24;
			lblLegendA.Text = "A ... stavove SMS";
			lblLegendB.AutoSize = true;
			lblLegendB.Location = new Point(16, 65);
			lblLegendB.Name = "lblLegendB";
			lblLegendB.Size = new Size(85, 13);
			lblLegendB.TabIndex = 23;
			lblLegendB.Text = "B ... konfigurace";

			// gbIP
			gbIP.Controls.Add(chbIP8b);
			gbIP.Controls.Add(txtPort8);
			gbIP.Controls.Add(txtIP8);
			gbIP.Controls.Add(chbIP8a);
			gbIP.Controls.Add(chbIP7b);
			gbIP.Controls.Add(txtPort7);
			gbIP.Controls.Add(txtIP7);
			gbIP.Controls.Add(chbIP7a);
			gbIP.Controls.Add(chbIP6b);
			gbIP.Controls.Add(txtPort6);
			gbIP.Controls.Add(txtIP6);
			gbIP.Controls.Add(chbIP6a);
			gbIP.Controls.Add(chbIP5b);
			gbIP.Controls.Add(txtPort5);
			gbIP.Controls.Add(txtIP5);
			gbIP.Controls.Add(chbIP5a);
			gbIP.Controls.Add(chbIP4b);
			gbIP.Controls.Add(txtPort4);
			gbIP.Controls.Add(txtIP4);
			gbIP.Controls.Add(chbIP4a);
			gbIP.Controls.Add(chbIP3b);
			gbIP.Controls.Add(txtPort3);
			gbIP.Controls.Add(txtIP3);
			gbIP.Controls.Add(chbIP3a);
			gbIP.Controls.Add(chbIP2b);
			gbIP.Controls.Add(txtPort2);
			gbIP.Controls.Add(txtIP2);
			gbIP.Controls.Add(chbIP2a);
			gbIP.Controls.Add(lblIPA);
			gbIP.Controls.Add(lblIPB);
			gbIP.Controls.Add(lblIPAddress);
			gbIP.Controls.Add(lblPort);
			gbIP.Controls.Add(lblIP6);
			gbIP.Controls.Add(lblIP7);
			gbIP.Controls.Add(lblIP8);
			gbIP.Controls.Add(lblIP5);
			gbIP.Controls.Add(lblIP4);
			gbIP.Controls.Add(lblIP3);
			gbIP.Controls.Add(lblIP2);
			gbIP.Controls.Add(chbIP1b);
			gbIP.Controls.Add(txtPort1);
			gbIP.Controls.Add(txtIP1);
			gbIP.Controls.Add(lblIP1);
			gbIP.Controls.Add(chbIP1a);
			gbIP.Location = new Point(6, 9);
			gbIP.Name = "gbIP";
			gbIP.Size = new Size(305, 289);
			gbIP.TabIndex = 0;
			gbIP.TabStop = false;
			chbIP8b.AutoSize = true;
			chbIP8b.Location = new Point(271, 217);
			chbIP8b.Name = "chbIP8b";
			chbIP8b.Size = new Size(15, 14);
			chbIP8b.TabIndex = 32;
			chbIP8b.UseVisualStyleBackColor = true;
			chbIP8b.Visible = false;
			txtPort8.Location = new Point(184, 214);
			txtPort8.MaxLength = 5;
			txtPort8.Name = "txtPort8";
			txtPort8.Size = new Size(53, 20);
			txtPort8.TabIndex = 30;
			txtPort8.Visible = false;
			txtIP8.Location = new Point(80, 214);
			txtIP8.MaxLength = 15;
			txtIP8.Name = "txtIP8";
			txtIP8.Size = new Size(100, 20);
			txtIP8.TabIndex = 29;
			txtIP8.Visible = false;
			chbIP8a.AutoSize = true;
			chbIP8a.Location = new Point(250, 217);
			chbIP8a.Name = "chbIP8a";
			chbIP8a.Size = new Size(15, 14);
			chbIP8a.TabIndex = 31;
			chbIP8a.UseVisualStyleBackColor = true;
			chbIP8a.Visible = false;
			chbIP7b.AutoSize = true;
			chbIP7b.Location = new Point(271, 191);
			chbIP7b.Name = "chbIP7b";
			chbIP7b.Size = new Size(15, 14);
			chbIP7b.TabIndex = 28;
			chbIP7b.UseVisualStyleBackColor = true;
			txtPort7.Location = new Point(184, 188);
			txtPort7.MaxLength = 5;
			txtPort7.Name = "txtPort7";
			txtPort7.Size = new Size(53, 20);
			txtPort7.TabIndex = 26;
			txtIP7.Location = new Point(80, 188);
			txtIP7.MaxLength = 15;
			txtIP7.Name = "txtIP7";
			txtIP7.Size = new Size(100, 20);
			txtIP7.TabIndex = 25;
			chbIP7a.AutoSize = true;
			chbIP7a.Location = new Point(250, 191);
			chbIP7a.Name = "chbIP7a";
			chbIP7a.Size = new Size(15, 14);
			chbIP7a.TabIndex = 27;
			chbIP7a.UseVisualStyleBackColor = true;
			chbIP6b.AutoSize = true;
			chbIP6b.Location = new Point(271, 165);
			chbIP6b.Name = "chbIP6b";
			chbIP6b.Size = new Size(15, 14);
			chbIP6b.TabIndex = 24;
			chbIP6b.UseVisualStyleBackColor = true;
			txtPort6.Location = new Point(184, 162);
			txtPort6.MaxLength = 5;
			txtPort6.Name = "txtPort6";
			txtPort6.Size = new Size(53, 20);
			txtPort6.TabIndex = 22;
			txtIP6.Location = new Point(80, 162);
			txtIP6.MaxLength = 15;
			txtIP6.Name = "txtIP6";
			txtIP6.Size = new Size(100, 20);
			txtIP6.TabIndex = 21;
			chbIP6a.AutoSize = true;
			chbIP6a.Location = new Point(250, 165);
			chbIP6a.Name = "chbIP6a";
			chbIP6a.Size = new Size(15, 14);
			chbIP6a.TabIndex = 23;
			chbIP6a.UseVisualStyleBackColor = true;
			chbIP5b.AutoSize = true;
			chbIP5b.Location = new Point(271, 138);
			chbIP5b.Name = "chbIP5b";
			chbIP5b.Size = new Size(15, 14);
			chbIP5b.TabIndex = 20;
			chbIP5b.UseVisualStyleBackColor = true;
			txtPort5.Location = new Point(184, 136);
			txtPort5.MaxLength = 5;
			txtPort5.Name = "txtPort5";
			txtPort5.Size = new Size(53, 20);
			txtPort5.TabIndex = 18;
			txtIP5.Location = new Point(80, 136);
			txtIP5.MaxLength = 15;
			txtIP5.Name = "txtIP5";
			txtIP5.Size = new Size(100, 20);
			txtIP5.TabIndex = 17;
			chbIP5a.AutoSize = true;
			chbIP5a.Location = new Point(250, 139);
			chbIP5a.Name = "chbIP5a";
			chbIP5a.Size = new Size(15, 14);
			chbIP5a.TabIndex = 19;
			chbIP5a.UseVisualStyleBackColor = true;
			chbIP4b.AutoSize = true;
			chbIP4b.Location = new Point(271, 112);
			chbIP4b.Name = "chbIP4b";
			chbIP4b.Size = new Size(15, 14);
			chbIP4b.TabIndex = 16;
			chbIP4b.UseVisualStyleBackColor = true;
			txtPort4.Location = new Point(184, 110);
			txtPort4.MaxLength = 5;
			txtPort4.Name = "txtPort4";
			txtPort4.Size = new Size(53, 20);
			txtPort4.TabIndex = 14;
			txtIP4.Location = new Point(80, 110);
			txtIP4.MaxLength = 15;
			txtIP4.Name = "txtIP4";
			txtIP4.Size = new Size(100, 20);
			txtIP4.TabIndex = 13;
			chbIP4a.AutoSize = true;
			chbIP4a.Location = new Point(250, 113);
			chbIP4a.Name = "chbIP4a";
			chbIP4a.Size = new Size(15, 14);
			chbIP4a.TabIndex = 15;
			chbIP4a.UseVisualStyleBackColor = true;
			chbIP3b.AutoSize = true;
			chbIP3b.Location = new Point(271, 86);
			chbIP3b.Name = "chbIP3b";
			chbIP3b.Size = new Size(15, 14);
			chbIP3b.TabIndex = 12;
			chbIP3b.UseVisualStyleBackColor = true;
			txtPort3.Location = new Point(184, 84);
			txtPort3.MaxLength = 5;
			txtPort3.Name = "txtPort3";
			txtPort3.Size = new Size(53, 20);
			txtPort3.TabIndex = 10;
			txtIP3.Location = new Point(80, 84);
			txtIP3.MaxLength = 15;
			txtIP3.Name = "txtIP3";
			txtIP3.Size = new Size(100, 20);
			txtIP3.TabIndex = 9;
			chbIP3a.AutoSize = true;
			chbIP3a.Location = new Point(250, 87);
			chbIP3a.Name = "chbIP3a";
			chbIP3a.Size = new Size(15, 14);
			chbIP3a.TabIndex = 11;
			chbIP3a.UseVisualStyleBackColor = true;
			chbIP2b.AutoSize = true;
			chbIP2b.Location = new Point(271, 60);
			chbIP2b.Name = "chbIP2b";
			chbIP2b.Size = new Size(15, 14);
			chbIP2b.TabIndex = 8;
			chbIP2b.UseVisualStyleBackColor = true;
			txtPort2.Location = new Point(184, 58);
			txtPort2.MaxLength = 5;
			txtPort2.Name = "txtPort2";
			txtPort2.Size = new Size(53, 20);
			txtPort2.TabIndex = 5;
			txtIP2.Location = new Point(80, 58);
			txtIP2.MaxLength = 15;
			txtIP2.Name = "txtIP2";
			txtIP2.Size = new Size(100, 20);
			txtIP2.TabIndex = 4;
			chbIP2a.AutoSize = true;
			chbIP2a.Location = new Point(250, 61);
			chbIP2a.Name = "chbIP2a";
			chbIP2a.Size = new Size(15, 14);
			chbIP2a.TabIndex = 7;
			chbIP2a.UseVisualStyleBackColor = true;
			lblIPA.AutoSize = true;
			lblIPA.Location = new Point(251, 16);
			lblIPA.Name = "lblIPA";
			lblIPA.Size = new Size(14, 13);
			lblIPA.TabIndex = 22;
			lblIPA.Text = "A";
			lblIPB.AutoSize = true;
			lblIPB.Location = new Point(272, 16);
			lblIPB.Name = "lblIPB";
			lblIPB.Size = new Size(14, 13);
			lblIPB.TabIndex = 21;
			lblIPB.Text = "B";
			lblIPAddress.AutoSize = true;
			lblIPAddress.Location = new Point(104, 16);
			lblIPAddress.Name = "lblIPAddress";
			lblIPAddress.Size = new Size(52, 13);
			lblIPAddress.TabIndex = 20;
			lblIPAddress.Text = "IP adresa";
			lblPort.AutoSize = true;
			lblPort.Location = new Point(200, 16);
			lblPort.Name = "lblPort";
			lblPort.Size = new Size(25, 13);
			lblPort.TabIndex = 19;
			lblPort.Text = "port";
			lblIP6.AutoSize = true;
			lblIP6.Location = new Point(6, 165);
			lblIP6.Name = "lblIP6";
			lblIP6.Size = new Size(50, 13);
			lblIP6.TabIndex = 18;
			lblIP6.Text = "IP cislo 6";
			lblIP7.AutoSize = true;
			lblIP7.Location = new Point(6, 191);
			lblIP7.Name = "lblIP7";
			lblIP7.Size = new Size(50, 13);
			lblIP7.TabIndex = 17;
			lblIP7.Text = "IP cislo 7";
			lblIP8.AutoSize = true;
			lblIP8.Location = new Point(6, 217);
			lblIP8.Name = "lblIP8";
			lblIP8.Size = new Size(50, 13);
			lblIP8.TabIndex = 16;
			lblIP8.Text = "IP cislo 8";
			lblIP8.Visible = false;
			lblIP5.AutoSize = true;
			lblIP5.Location = new Point(6, 139);
			lblIP5.Name = "lblIP5";
			lblIP5.Size = new Size(50, 13);
			lblIP5.TabIndex = 15;
			lblIP5.Text = "IP cislo 5";
			lblIP4.AutoSize = true;
			lblIP4.Location = new Point(6, 113);
			lblIP4.Name = "lblIP4";
			lblIP4.Size = new Size(50, 13);
			lblIP4.TabIndex = 14;
			lblIP4.Text = "IP cislo 4";
			lblIP3.AutoSize = true;
			lblIP3.Location = new Point(6, 87);
			lblIP3.Name = "lblIP3";
			lblIP3.Size = new Size(50, 13);
			lblIP3.TabIndex = 13;
			lblIP3.Text = "IP cislo 3";
			lblIP2.AutoSize = true;
			lblIP2.Location = new Point(6, 61);
			lblIP2.Name = "lblIP2";
			lblIP2.Size = new Size(50, 13);
			lblIP2.TabIndex = 12;
			lblIP2.Text = "IP cislo 2";
			chbIP1b.AutoSize = true;
			chbIP1b.Location = new Point(271, 35);
			chbIP1b.Name = "chbIP1b";
			chbIP1b.Size = new Size(15, 14);
			chbIP1b.TabIndex = 3;
			chbIP1b.UseVisualStyleBackColor = true;
			txtPort1.Location = new Point(184, 32);
			txtPort1.MaxLength = 5;
			txtPort1.Name = "txtPort1";
			txtPort1.Size = new Size(53, 20);
			txtPort1.TabIndex = 1;
			txtIP1.Location = new Point(80, 32);
			txtIP1.MaxLength = 15;
			txtIP1.Name = "txtIP1";
			txtIP1.Size = new Size(100, 20);
			txtIP1.TabIndex = 0;
			lblIP1.AutoSize = true;
			lblIP1.Location = new Point(6, 35);
			lblIP1.Name = "lblIP1";
			lblIP1.Size = new Size(50, 13);
			lblIP1.TabIndex = 7;
			lblIP1.Text = "IP cislo 1";
			chbIP1a.AutoSize = true;
			chbIP1a.Location = new Point(250, 35);
			chbIP1a.Name = "chbIP1a";
			chbIP1a.Size = new Size(15, 14);
			chbIP1a.TabIndex = 2;
			chbIP1a.UseVisualStyleBackColor = true;

			// gbAPN
			gbAPN.Controls.Add(lblAPNPassword);
			gbAPN.Controls.Add(lblAPNLogin);
			gbAPN.Controls.Add(lblAPN);
			gbAPN.Controls.Add(txtAPNPassword);
			gbAPN.Controls.Add(txtAPNLogin);
			gbAPN.Controls.Add(txtAPN);
			gbAPN.Location = new Point(6, 304);
			gbAPN.Name = "gbAPN";
			gbAPN.Size = new Size(305, 96);
			gbAPN.TabIndex = 1;
			gbAPN.TabStop = false;
			gbAPN.Text = "APN";
			lblAPNPassword.AutoSize = true;
			lblAPNPassword.Location = new Point(82, 69);
			lblAPNPassword.Name = "lblAPNPassword";
			lblAPNPassword.Size = new Size(32, 13);
			lblAPNPassword.TabIndex = 14;
			lblAPNPassword.Text = "heslo";
			lblAPNLogin.AutoSize = true;
			lblAPNLogin.Location = new Point(82, 47);
			lblAPNLogin.Name = "lblAPNLogin";
			lblAPNLogin.Size = new Size(43, 13);
			lblAPNLogin.TabIndex = 13;
			lblAPNLogin.Text = "uzivatel";
			lblAPN.AutoSize = true;
			lblAPN.Location = new Point(20, 16);
			lblAPN.Name = "lblAPN";
			lblAPN.Size = new Size(36, 13);
			lblAPN.TabIndex = 12;
			lblAPN.Text = "nazev";
			txtAPNPassword.Location = new Point(156, 66);
			txtAPNPassword.MaxLength = 30;
			txtAPNPassword.Name = "txtAPNPassword";
			txtAPNPassword.PasswordChar = '*';
			txtAPNPassword.Size = new Size(130, 20);
			txtAPNPassword.TabIndex = 2;
			txtAPNLogin.Location = new Point(156, 40);
			txtAPNLogin.MaxLength = 30;
			txtAPNLogin.Name = "txtAPNLogin";
			txtAPNLogin.Size = new Size(130, 20);
			txtAPNLogin.TabIndex = 1;
			txtAPN.Location = new Point(82, 13);
			txtAPN.MaxLength = 40;
			txtAPN.Name = "txtAPN";
			txtAPN.Size = new Size(204, 20);
			txtAPN.TabIndex = 0;

			// tpMode
			tpMode.Controls.Add(gbMode);
			tpMode.Location = new Point(4, 22);
			tpMode.Name = "tpMode";
			tpMode.Size = new Size(521, 461);
			tpMode.TabIndex = 3;
			tpMode.Text = "rezim";
			tpMode.UseVisualStyleBackColor = true;
			gbMode.Controls.Add(gbMode2);
			gbMode.Controls.Add(gbSavePeriods);
			gbMode.Location = new Point(4, 3);
			gbMode.Name = "gbMode";
			gbMode.Size = new Size(509, 452);
			gbMode.TabIndex = 0;
			gbMode.TabStop = false;
			gbMode2.Controls.Add(lblMode);
			gbMode2.Controls.Add(lblUtc2LocUnit);
			gbMode2.Controls.Add(lblSleepDelayUnit);
			gbMode2.Controls.Add(cmbMode);
			gbMode2.Controls.Add(nudSleepDelay);
			gbMode2.Controls.Add(lblUtc2Loc);
			gbMode2.Controls.Add(lblSleepDelay);
			gbMode2.Controls.Add(nudUtc2Loc);
			gbMode2.Location = new Point(6, 10);
			gbMode2.Name = "gbMode2";
			gbMode2.Size = new Size(497, 97);
			gbMode2.TabIndex = 0;
			gbMode2.TabStop = false;
			lblMode.AutoSize = true;
			lblMode.Location = new Point(6, 16);
			lblMode.Name = "lblMode";
			lblMode.Size = new Size(61, 13);
			lblMode.TabIndex = 13;
			lblMode.Text = "rezim prace";
			lblUtc2LocUnit.AutoSize = true;
			lblUtc2LocUnit.Location = new Point(262, 68);
			lblUtc2LocUnit.Name = "lblUtc2LocUnit";
			lblUtc2LocUnit.Size = new Size(25, 13);
			lblUtc2LocUnit.TabIndex = 17;
			lblUtc2LocUnit.Text = "hod";
			lblSleepDelayUnit.AutoSize = true;
			lblSleepDelayUnit.Location = new Point(262, 42);
			lblSleepDelayUnit.Name = "lblSleepDelayUnit";
			lblSleepDelayUnit.Size = new Size(12, 13);
			lblSleepDelayUnit.TabIndex = 16;
			lblSleepDelayUnit.Text = "s";
			cmbMode.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbMode.FormattingEnabled = true;
			cmbMode.Location = new Point(209, 13);
			cmbMode.Name = "cmbMode";
			cmbMode.Size = new Size(263, 21);
			cmbMode.TabIndex = 0;
			nudSleepDelay.Location = new Point(209, 40);
			nudSleepDelay.Maximum = 65535;
			nudSleepDelay.Name = "nudSleepDelay";
			nudSleepDelay.Size = new Size(47, 20);
			nudSleepDelay.TabIndex = 1;
			nudSleepDelay.TextAlign = HorizontalAlignment.Right;
			lblUtc2Loc.AutoSize = true;
			lblUtc2Loc.Location = new Point(37, 68);
			lblUtc2Loc.Name = "lblUtc2Loc";
			lblUtc2Loc.Size = new Size(108, 13);
			lblUtc2Loc.TabIndex = 11;
			lblUtc2Loc.Text = "prepocet z UTC casu";
			lblSleepDelay.AutoSize = true;
			lblSleepDelay.Location = new Point(37, 42);
			lblSleepDelay.Name = "lblSleepDelay";
			lblSleepDelay.Size = new Size(125, 13);
			lblSleepDelay.TabIndex = 15;
			lblSleepDelay.Text = "prodleva uspani jednotky";
			nudUtc2Loc.Location = new Point(209, 66);
			nudUtc2Loc.Maximum = 127;
			nudUtc2Loc.Minimum = -128;
			nudUtc2Loc.Name = "nudUtc2Loc";
			nudUtc2Loc.Size = new Size(47, 20);
			nudUtc2Loc.TabIndex = 2;
			nudUtc2Loc.TextAlign = HorizontalAlignment.Right;

			// gbSavePeriods
			gbSavePeriods.Controls.Add(lblSavePeriods);
			gbSavePeriods.Controls.Add(lblSavePeriodOff);
			gbSavePeriods.Controls.Add(nudSavePeriodOff);
			gbSavePeriods.Controls.Add(lblSavePeriodOffUnit);
			gbSavePeriods.Controls.Add(lblSavePeriodOn);
			gbSavePeriods.Controls.Add(nudSavePeriodOn);
			gbSavePeriods.Controls.Add(lblSavePeriodOnUnit);
			gbSavePeriods.Location = new Point(6, 113);
			gbSavePeriods.Name = "gbSavePeriods";
			gbSavePeriods.Size = new Size(497, 122);
			gbSavePeriods.TabIndex = 1;
			gbSavePeriods.TabStop = false;
			gbSavePeriods.Text = "vzorkovani";
			lblSavePeriods.AutoSize = true;
			lblSavePeriods.Location = new Point(6, 25);
			lblSavePeriods.Name = "lblSavePeriods";
			lblSavePeriods.Size = new Size(162, 13);
			lblSavePeriods.TabIndex = 25;
			lblSavePeriods.Text = "interval ukladani stavu do pameti";
			lblSavePeriodOff.AutoSize = true;
			lblSavePeriodOff.Location = new Point(37, 75);
			lblSavePeriodOff.Name = "lblSavePeriodOff";
			lblSavePeriodOff.Size = new Size(121, 13);
			lblSavePeriodOff.TabIndex = 22;
			lblSavePeriodOff.Text = "pri vypnutem zapalovani";
			nudSavePeriodOff.Location = new Point(209, 73);
			nudSavePeriodOff.Maximum = 65535;
			nudSavePeriodOff.Name = "nudSavePeriodOff";
			nudSavePeriodOff.Size = new Size(47, 20);
			nudSavePeriodOff.TabIndex = 1;
			nudSavePeriodOff.TextAlign = HorizontalAlignment.Right;
			lblSavePeriodOffUnit.AutoSize = true;
			lblSavePeriodOffUnit.Location = new Point(262, 75);
			lblSavePeriodOffUnit.Name = "lblSavePeriodOffUnit";
			lblSavePeriodOffUnit.Size = new Size(12, 13);
			lblSavePeriodOffUnit.TabIndex = 23;
			lblSavePeriodOffUnit.Text = "s";
			lblSavePeriodOn.AutoSize = true;
			lblSavePeriodOn.Location = new Point(37, 48);
			lblSavePeriodOn.Name = "lblSavePeriodOn";
			lblSavePeriodOn.Size = new Size(121, 13);
			lblSavePeriodOn.TabIndex = 19;
			lblSavePeriodOn.Text = "pri zapnutem zapalovani";
			nudSavePeriodOn.Location = new Point(209, 46);
			nudSavePeriodOn.Maximum = 65535;
			nudSavePeriodOn.Name = "nudSavePeriodOn";
			nudSavePeriodOn.Size = new Size(47, 20);
			nudSavePeriodOn.TabIndex = 0;
			nudSavePeriodOn.TextAlign = HorizontalAlignment.Right;
			lblSavePeriodOnUnit.AutoSize = true;
			lblSavePeriodOnUnit.Location = new Point(262, 48);
			lblSavePeriodOnUnit.Name = "lblSavePeriodOnUnit";
			lblSavePeriodOnUnit.Size = new Size(12, 13);
			lblSavePeriodOnUnit.TabIndex = 20;
			lblSavePeriodOnUnit.Text = "s";

			// tpMemory
			tpMemory.Controls.Add(gbMemory);
			tpMemory.Location = new Point(4, 22);
			tpMemory.Name = "tpMemory";
			tpMemory.Size = new Size(521, 461);
			tpMemory.TabIndex = 5;
			tpMemory.Text = "pamet";
			tpMemory.UseVisualStyleBackColor = true;
			gbMemory.Controls.Add(btnAcceleratorCount);
			gbMemory.Controls.Add(btnSpeedChanges);
			gbMemory.Controls.Add(btnBrakingCount);
			gbMemory.Controls.Add(chbMemHi6);
			gbMemory.Controls.Add(chbMemHi5);
			gbMemory.Controls.Add(chbMemHi4);
			gbMemory.Controls.Add(chbMemHi3);
			gbMemory.Controls.Add(chbMemHi2);
			gbMemory.Controls.Add(chbMemHi1);
			gbMemory.Controls.Add(chbMem32);
			gbMemory.Controls.Add(chbMem31);
			gbMemory.Controls.Add(chbMem30);
			gbMemory.Controls.Add(chbMem29);
			gbMemory.Controls.Add(chbMemIgnored3);
			gbMemory.Controls.Add(chbMem13);
			gbMemory.Controls.Add(btnCriticalBraking);
			gbMemory.Controls.Add(btnAccelerator);
			gbMemory.Controls.Add(chbMem28);
			gbMemory.Controls.Add(chbMem27);
			gbMemory.Controls.Add(chbMem26);
			gbMemory.Controls.Add(chbMem25);
			gbMemory.Controls.Add(chbMem24);
			gbMemory.Controls.Add(chbMemIgnored1);
			gbMemory.Controls.Add(chbMemIgnored2);
			gbMemory.Controls.Add(chbMem14);
			gbMemory.Controls.Add(chbMem12);
			gbMemory.Controls.Add(chbMem8);
			gbMemory.Controls.Add(chbMem7);
			gbMemory.Controls.Add(chbMem5);
			gbMemory.Controls.Add(chbMem6);
			gbMemory.Controls.Add(chbMem19);
			gbMemory.Controls.Add(chbMem20);
			gbMemory.Controls.Add(chbMem21);
			gbMemory.Controls.Add(chbMem22);
			gbMemory.Controls.Add(chbMem23);
			gbMemory.Controls.Add(chbMem18);
			gbMemory.Controls.Add(chbMem17);
			gbMemory.Controls.Add(chbMem16);
			gbMemory.Controls.Add(chbMem15);
			gbMemory.Controls.Add(chbMem11);
			gbMemory.Controls.Add(chbMem10);
			gbMemory.Controls.Add(chbMem4);
			gbMemory.Controls.Add(chbMem9);
			gbMemory.Controls.Add(chbMem3);
			gbMemory.Controls.Add(chbMem2);
			gbMemory.Controls.Add(lblIgnored);
			gbMemory.Controls.Add(lblMemoryItems);
			gbMemory.Controls.Add(chbMem1);
			gbMemory.Location = new Point(4, 3);
			gbMemory.Name = "gbMemory";
			gbMemory.Size = new Size(509, 452);
			gbMemory.TabIndex = 0;
			gbMemory.TabStop = false;
			btnAcceleratorCount.Location = new Point(315, 316);
			btnAcceleratorCount.Margin = new Padding(0);
			btnAcceleratorCount.Name = "btnAcceleratorCount";
			btnAcceleratorCount.Size = new Size(24, 20);
			btnAcceleratorCount.TabIndex = 31;
			btnAcceleratorCount.Text = "...";
			btnAcceleratorCount.UseVisualStyleBackColor = true;
			btnAcceleratorCount.Click += btnAcceleratorCount_Click;
			btnSpeedChanges.Location = new Point(315, 294);
			btnSpeedChanges.Margin = new Padding(0);
			btnSpeedChanges.Name = "btnSpeedChanges";
			btnSpeedChanges.Size = new Size(24, 20);
			btnSpeedChanges.TabIndex = 29;
			btnSpeedChanges.Text = "...";
			btnSpeedChanges.UseVisualStyleBackColor = true;
			btnSpeedChanges.Click += btnSpeedChanges_Click;
			btnBrakingCount.Location = new Point(315, 271);
			btnBrakingCount.Margin = new Padding(0);
			btnBrakingCount.Name = "btnBrakingCount";
			btnBrakingCount.Size = new Size(24, 20);
			btnBrakingCount.TabIndex = 27;
			btnBrakingCount.Text = "...";
			btnBrakingCount.UseVisualStyleBackColor = true;
			btnBrakingCount.Click += btnBrakingCount_Click;
			chbMemHi6.AutoSize = true;
			chbMemHi6.Location = new Point(370, 205);
			chbMemHi6.Name = "chbMemHi6";
			chbMemHi6.Size = new Size(106, 17);
			chbMemHi6.TabIndex = 40;
			chbMemHi6.Text = "brzdove oblozeni";
			chbMemHi6.UseVisualStyleBackColor = true;
			chbMemHi5.AutoSize = true;
			chbMemHi5.Location = new Point(370, 183);
			chbMemHi5.Name = "chbMemHi5";
			chbMemHi5.Size = new Size(83, 17);
			chbMemHi5.TabIndex = 39;
			chbMemHi5.Text = "baterie CAN";
			chbMemHi5.UseVisualStyleBackColor = true;
			chbMemHi4.AutoSize = true;
			chbMemHi4.Location = new Point(370, 160);
			chbMemHi4.Name = "chbMemHi4";
			chbMemHi4.Size = new Size(105, 17);
			chbMemHi4.TabIndex = 38;
			chbMemHi4.Text = "venkovni teplota";
			chbMemHi4.UseVisualStyleBackColor = true;
			chbMemHi3.AutoSize = true;
			chbMemHi3.Location = new Point(370, 136);
			chbMemHi3.Name = "chbMemHi3";
			chbMemHi3.Size = new Size(90, 17);
			chbMemHi3.TabIndex = 37;
			chbMemHi3.Text = "venkovni tlak";
			chbMemHi3.UseVisualStyleBackColor = true;
			chbMemHi2.AutoSize = true;
			chbMemHi2.Location = new Point(370, 113);
			chbMemHi2.Name = "chbMemHi2";
			chbMemHi2.Size = new Size(83, 17);
			chbMemHi2.TabIndex = 36;
			chbMemHi2.Text = "teplota oleje";
			chbMemHi2.UseVisualStyleBackColor = true;
			chbMemHi1.AutoSize = true;
			chbMemHi1.Location = new Point(370, 90);
			chbMemHi1.Name = "chbMemHi1";
			chbMemHi1.Size = new Size(89, 17);
			chbMemHi1.TabIndex = 35;
			chbMemHi1.Text = "teplota paliva";
			chbMemHi1.UseVisualStyleBackColor = true;
			chbMem32.AutoSize = true;
			chbMem32.Location = new Point(370, 67);
			chbMem32.Name = "chbMem32";
			chbMem32.Size = new Size(100, 17);
			chbMem32.TabIndex = 34;
			chbMem32.Text = "teplota chlazeni";
			chbMem32.UseVisualStyleBackColor = true;
			chbMem31.AutoSize = true;
			chbMem31.Location = new Point(370, 44);
			chbMem31.Name = "chbMem31";
			chbMem31.Size = new Size(81, 17);
			chbMem31.TabIndex = 33;
			chbMem31.Text = "motootacky";
			chbMem31.UseVisualStyleBackColor = true;
			chbMem30.AutoSize = true;
			chbMem30.Location = new Point(195, 343);
			chbMem30.Name = "chbMem30";
			chbMem30.Size = new Size(97, 17);
			chbMem30.TabIndex = 32;
			chbMem30.Text = "hladina AdBlue";
			chbMem30.UseVisualStyleBackColor = true;
			chbMem29.AutoSize = true;
			chbMem29.Location = new Point(370, 228);
			chbMem29.Name = "chbMem29";
			chbMem29.Size = new Size(112, 17);
			chbMem29.TabIndex = 41;
			chbMem29.Text = "aktivace retarderu";
			chbMem29.UseVisualStyleBackColor = true;
			chbMemIgnored3.AutoSize = true;
			chbMemIgnored3.Location = new Point(195, 397);
			chbMemIgnored3.Name = "chbMemIgnored3";
			chbMemIgnored3.Size = new Size(218, 17);
			chbMemIgnored3.TabIndex = 44;
			chbMemIgnored3.Text = "neukladat asynchronne zmeny hmotnosti";
			chbMemIgnored3.UseVisualStyleBackColor = true;
			chbMem13.AutoSize = true;
			chbMem13.Location = new Point(370, 342);
			chbMem13.Name = "chbMem13";
			chbMem13.Size = new Size(60, 17);
			chbMem13.TabIndex = 90;
			chbMem13.Text = "hw_src";
			chbMem13.UseVisualStyleBackColor = true;
			chbMem13.Visible = false;
			btnCriticalBraking.Location = new Point(315, 247);
			btnCriticalBraking.Margin = new Padding(0);
			btnCriticalBraking.Name = "btnCriticalBraking";
			btnCriticalBraking.Size = new Size(24, 20);
			btnCriticalBraking.TabIndex = 25;
			btnCriticalBraking.Text = "...";
			btnCriticalBraking.UseVisualStyleBackColor = true;
			btnCriticalBraking.Click += btnCriticalBraking_Click;
			btnAccelerator.Location = new Point(315, 155);
			btnAccelerator.Margin = new Padding(0);
			btnAccelerator.Name = "btnAccelerator";
			btnAccelerator.Size = new Size(24, 20);
			btnAccelerator.TabIndex = 20;
			btnAccelerator.Text = "...";
			btnAccelerator.UseVisualStyleBackColor = true;
			btnAccelerator.Click += btnAccelerator_Click;
			chbMem28.AutoSize = true;
			chbMem28.Location = new Point(195, 320);
			chbMem28.Name = "chbMem28";
			chbMem28.Size = new Size(84, 17);
			chbMem28.TabIndex = 30;
			chbMem28.Text = "zmeny plynu";
			chbMem28.UseVisualStyleBackColor = true;
			chbMem27.AutoSize = true;
			chbMem27.Location = new Point(195, 297);
			chbMem27.Name = "chbMem27";
			chbMem27.Size = new Size(97, 17);
			chbMem27.TabIndex = 28;
			chbMem27.Text = "zmeny rychlosti";
			chbMem27.UseVisualStyleBackColor = true;
			chbMem26.AutoSize = true;
			chbMem26.Location = new Point(195, 274);
			chbMem26.Name = "chbMem26";
			chbMem26.Size = new Size(90, 17);
			chbMem26.TabIndex = 26;
			chbMem26.Text = "pocet brzdeni";
			chbMem26.UseVisualStyleBackColor = true;
			chbMem25.AutoSize = true;
			chbMem25.Location = new Point(195, 251);
			chbMem25.Name = "chbMem25";
			chbMem25.Size = new Size(97, 17);
			chbMem25.TabIndex = 24;
			chbMem25.Text = "kriticke brzdeni";
			chbMem25.UseVisualStyleBackColor = true;
			chbMem24.AutoSize = true;
			chbMem24.Location = new Point(195, 228);
			chbMem24.Name = "chbMem24";
			chbMem24.Size = new Size(82, 17);
			chbMem24.TabIndex = 23;
			chbMem24.Text = "PTO hodiny";
			chbMem24.UseVisualStyleBackColor = true;
			chbMemIgnored1.AutoSize = true;
			chbMemIgnored1.Location = new Point(21, 397);
			chbMemIgnored1.Name = "chbMemIgnored1";
			chbMemIgnored1.Size = new Size(146, 17);
			chbMemIgnored1.TabIndex = 42;
			chbMemIgnored1.Text = "ignorovat detekci navesu";
			chbMemIgnored1.UseVisualStyleBackColor = true;
			chbMemIgnored2.AutoSize = true;
			chbMemIgnored2.Location = new Point(21, 420);
			chbMemIgnored2.Name = "chbMemIgnored2";
			chbMemIgnored2.Size = new Size(143, 17);
			chbMemIgnored2.TabIndex = 43;
			chbMemIgnored2.Text = "ignorovat teplotu navesu";
			chbMemIgnored2.UseVisualStyleBackColor = true;
			chbMem14.AutoSize = true;
			chbMem14.Location = new Point(195, 68);
			chbMem14.Name = "chbMem14";
			chbMem14.Size = new Size(79, 17);
			chbMem14.TabIndex = 15;
			chbMem14.Text = "motominuty";
			chbMem14.UseVisualStyleBackColor = true;
			chbMem12.AutoSize = true;
			chbMem12.Location = new Point(195, 90);
			chbMem12.Name = "chbMem12";
			chbMem12.Size = new Size(115, 17);
			chbMem12.TabIndex = 16;
			chbMem12.Text = "servisni vzdalenost";
			chbMem12.UseVisualStyleBackColor = true;
			chbMem8.AutoSize = true;
			chbMem8.Location = new Point(195, 44);
			chbMem8.Name = "chbMem8";
			chbMem8.Size = new Size(79, 17);
			chbMem8.TabIndex = 14;
			chbMem8.Text = "prutokomer";
			chbMem8.UseVisualStyleBackColor = true;
			chbMem7.AutoSize = true;
			chbMem7.Location = new Point(21, 342);
			chbMem7.Name = "chbMem7";
			chbMem7.Size = new Size(58, 17);
			chbMem7.TabIndex = 13;
			chbMem7.Text = "otacky";
			chbMem7.UseVisualStyleBackColor = true;
			chbMem5.AutoSize = true;
			chbMem5.Location = new Point(21, 319);
			chbMem5.Name = "chbMem5";
			chbMem5.Size = new Size(92, 17);
			chbMem5.TabIndex = 12;
			chbMem5.Text = "palubni napeti";
			chbMem5.UseVisualStyleBackColor = true;
			chbMem6.AutoSize = true;
			chbMem6.Location = new Point(21, 296);
			chbMem6.Name = "chbMem6";
			chbMem6.Size = new Size(125, 17);
			chbMem6.TabIndex = 11;
			chbMem6.Text = "napeti zalozni baterie";
			chbMem6.UseVisualStyleBackColor = true;
			chbMem19.AutoSize = true;
			chbMem19.Location = new Point(195, 113);
			chbMem19.Name = "chbMem19";
			chbMem19.Size = new Size(87, 17);
			chbMem19.TabIndex = 17;
			chbMem19.Text = "rychlost CAN";
			chbMem19.UseVisualStyleBackColor = true;
			chbMem20.AutoSize = true;
			chbMem20.Location = new Point(195, 136);
			chbMem20.Name = "chbMem20";
			chbMem20.Size = new Size(89, 17);
			chbMem20.TabIndex = 18;
			chbMem20.Text = "status motoru";
			chbMem20.UseVisualStyleBackColor = true;
			chbMem21.AutoSize = true;
			chbMem21.Location = new Point(195, 159);
			chbMem21.Name = "chbMem21";
			chbMem21.Size = new Size(121, 17);
			chbMem21.TabIndex = 19;
			chbMem21.Text = "poloha pedalu plynu";
			chbMem21.UseVisualStyleBackColor = true;
			chbMem22.AutoSize = true;
			chbMem22.Location = new Point(195, 182);
			chbMem22.Name = "chbMem22";
			chbMem22.Size = new Size(96, 17);
			chbMem22.TabIndex = 21;
			chbMem22.Text = "zatizeni motoru";
			chbMem22.UseVisualStyleBackColor = true;
			chbMem23.AutoSize = true;
			chbMem23.Location = new Point(195, 205);
			chbMem23.Name = "chbMem23";
			chbMem23.Size = new Size(111, 17);
			chbMem23.TabIndex = 22;
			chbMem23.Text = "prevodovy stupen";
			chbMem23.UseVisualStyleBackColor = true;
			chbMem18.AutoSize = true;
			chbMem18.Location = new Point(21, 273);
			chbMem18.Name = "chbMem18";
			chbMem18.Size = new Size(65, 17);
			chbMem18.TabIndex = 10;
			chbMem18.Text = "ID ridice";
			chbMem18.UseVisualStyleBackColor = true;
			chbMem17.AutoSize = true;
			chbMem17.Location = new Point(21, 250);
			chbMem17.Name = "chbMem17";
			chbMem17.Size = new Size(75, 17);
			chbMem17.TabIndex = 9;
			chbMem17.Text = "ID navesu";
			chbMem17.UseVisualStyleBackColor = true;
			chbMem16.AutoSize = true;
			chbMem16.Location = new Point(21, 227);
			chbMem16.Name = "chbMem16";
			chbMem16.Size = new Size(109, 17);
			chbMem16.TabIndex = 8;
			chbMem16.Text = "nadmorska vyska";
			chbMem16.UseVisualStyleBackColor = true;
			chbMem15.AutoSize = true;
			chbMem15.Location = new Point(21, 204);
			chbMem15.Name = "chbMem15";
			chbMem15.Size = new Size(56, 17);
			chbMem15.TabIndex = 7;
			chbMem15.Text = "azimut";
			chbMem15.UseVisualStyleBackColor = true;
			chbMem11.AutoSize = true;
			chbMem11.Location = new Point(21, 181);
			chbMem11.Name = "chbMem11";
			chbMem11.Size = new Size(69, 17);
			chbMem11.TabIndex = 6;
			chbMem11.Text = "hmotnost";
			chbMem11.UseVisualStyleBackColor = true;
			chbMem10.AutoSize = true;
			chbMem10.Location = new Point(21, 158);
			chbMem10.Name = "chbMem10";
			chbMem10.Size = new Size(158, 17);
			chbMem10.TabIndex = 5;
			chbMem10.Text = "vstup tacha, pohonu a cidel";
			chbMem10.UseVisualStyleBackColor = true;
			chbMem4.AutoSize = true;
			chbMem4.Location = new Point(21, 112);
			chbMem4.Name = "chbMem4";
			chbMem4.Size = new Size(113, 17);
			chbMem4.TabIndex = 3;
			chbMem4.Text = "analogovy vstup 4";
			chbMem4.UseVisualStyleBackColor = true;
			chbMem9.AutoSize = true;
			chbMem9.Location = new Point(21, 135);
			chbMem9.Name = "chbMem9";
			chbMem9.Size = new Size(58, 17);
			chbMem9.TabIndex = 4;
			chbMem9.Text = "teplota";
			chbMem9.UseVisualStyleBackColor = true;
			chbMem3.AutoSize = true;
			chbMem3.Location = new Point(21, 89);
			chbMem3.Name = "chbMem3";
			chbMem3.Size = new Size(113, 17);
			chbMem3.TabIndex = 2;
			chbMem3.Text = "analogovy vstup 3";
			chbMem3.UseVisualStyleBackColor = true;
			chbMem2.AutoSize = true;
			chbMem2.Location = new Point(21, 66);
			chbMem2.Name = "chbMem2";
			chbMem2.Size = new Size(113, 17);
			chbMem2.TabIndex = 1;
			chbMem2.Text = "analogovy vstup 2";
			chbMem2.UseVisualStyleBackColor = true;
			lblIgnored.AutoSize = true;
			lblIgnored.Location = new Point(6, 372);
			lblIgnored.Name = "lblIgnored";
			lblIgnored.Size = new Size(101, 13);
			lblIgnored.TabIndex = 2;
			lblIgnored.Text = "ignorovane hodnoty";
			lblMemoryItems.AutoSize = true;
			lblMemoryItems.Location = new Point(6, 16);
			lblMemoryItems.Name = "lblMemoryItems";
			lblMemoryItems.Size = new Size(280, 13);
			lblMemoryItems.TabIndex = 1;
			lblMemoryItems.Text = "volitelne polozky zapisovatelne do pameti mobilni jednotky";
			chbMem1.AutoSize = true;
			chbMem1.Location = new Point(21, 44);
			chbMem1.Name = "chbMem1";
			chbMem1.Size = new Size(113, 17);
			chbMem1.TabIndex = 0;
			chbMem1.Text = "analogovy vstup 1";
			chbMem1.UseVisualStyleBackColor = true;

			// tpGPRS
			tpGPRS.Controls.Add(gbGprs);
			tpGPRS.Location = new Point(4, 22);
			tpGPRS.Name = "tpGPRS";
			tpGPRS.Size = new Size(521, 461);
			tpGPRS.TabIndex = 6;
			tpGPRS.Text = "gprs";
			tpGPRS.UseVisualStyleBackColor = true;
			gbGprs.Controls.Add(chbNATStillAlive);
			gbGprs.Controls.Add(lblGprsDelayUnit);
			gbGprs.Controls.Add(gbGprsRoaming);
			gbGprs.Controls.Add(nudGprsDelay);
			gbGprs.Controls.Add(lblGprsDelay);
			gbGprs.Controls.Add(chbGprsSMSTunneling);
			gbGprs.Location = new Point(4, 3);
			gbGprs.Name = "gbGprs";
			gbGprs.Size = new Size(509, 452);
			gbGprs.TabIndex = 16;
			gbGprs.TabStop = false;
			chbNATStillAlive.Location = new Point(306, 7);
			chbNATStillAlive.Name = "chbNATStillAlive";
			chbNATStillAlive.Size = new Size(160, 40);
			chbNATStillAlive.TabIndex = 1;
			chbNATStillAlive.Text = "udrzovat komunikaci pri stani vozidla (NAT)";
			chbNATStillAlive.UseVisualStyleBackColor = true;
			chbNATStillAlive.Visible = false;
			lblGprsDelayUnit.AutoSize = true;
			lblGprsDelayUnit.Location = new Point(237, 56);
			lblGprsDelayUnit.Name = "lblGprsDelayUnit";
			lblGprsDelayUnit.Size = new Size(12, 13);
			lblGprsDelayUnit.TabIndex = 16;
			lblGprsDelayUnit.Text = "s";

			// gbGprsRoaming
			gbGprsRoaming.Controls.Add(dtpGprs1);
			gbGprsRoaming.Controls.Add(chbGprs6);
			gbGprsRoaming.Controls.Add(chbGprs5);
			gbGprsRoaming.Controls.Add(chbGprs4);
			gbGprsRoaming.Controls.Add(chbGprs3);
			gbGprsRoaming.Controls.Add(chbGprs2);
			gbGprsRoaming.Controls.Add(chbGprs1);
			gbGprsRoaming.Controls.Add(dtpGprs6);
			gbGprsRoaming.Controls.Add(dtpGprs5);
			gbGprsRoaming.Controls.Add(dtpGprs4);
			gbGprsRoaming.Controls.Add(dtpGprs3);
			gbGprsRoaming.Controls.Add(dtpGprs2);
			gbGprsRoaming.Controls.Add(lblGprs6);
			gbGprsRoaming.Controls.Add(lblGprs5);
			gbGprsRoaming.Controls.Add(lblGprs4);
			gbGprsRoaming.Controls.Add(lblGprs3);
			gbGprsRoaming.Controls.Add(lblGprs1);
			gbGprsRoaming.Controls.Add(dtpGprsTo);
			gbGprsRoaming.Controls.Add(dtpGprsFrom);
			gbGprsRoaming.Controls.Add(rbGprs3);
			gbGprsRoaming.Controls.Add(rbGprs2);
			gbGprsRoaming.Controls.Add(rbGprs1);
			gbGprsRoaming.Controls.Add(btnGprsRoaming);
			gbGprsRoaming.Controls.Add(lblGprsTo);
			gbGprsRoaming.Controls.Add(lblGprsRoaming);
			gbGprsRoaming.Controls.Add(lblGprs2);
			gbGprsRoaming.Controls.Add(lblGprsFrom);
			gbGprsRoaming.Location = new Point(6, 98);
			gbGprsRoaming.Name = "gbGprsRoaming";
			gbGprsRoaming.Size = new Size(497, 325);
			gbGprsRoaming.TabIndex = 3;
			gbGprsRoaming.TabStop = false;
			gbGprsRoaming.Text = "GPRS Roaming";
			dtpGprs1.CustomFormat = "HH:mm";
			dtpGprs1.Format = DateTimePickerFormat.Custom;
			dtpGprs1.Location = new Point(68, 101);
			dtpGprs1.Name = "dtpGprs1";
			dtpGprs1.ShowUpDown = true;
			dtpGprs1.Size = new Size(59, 20);
			dtpGprs1.TabIndex = 3;
			chbGprs6.AutoSize = true;
			chbGprs6.Location = new Point(294, 156);
			chbGprs6.Name = "chbGprs6";
			chbGprs6.Size = new Size(15, 14);
			chbGprs6.TabIndex = 14;
			chbGprs6.UseVisualStyleBackColor = true;
			chbGprs6.CheckedChanged += chbGprs1_CheckedChanged;
			chbGprs5.AutoSize = true;
			chbGprs5.Location = new Point(294, 130);
			chbGprs5.Name = "chbGprs5";
			chbGprs5.Size = new Size(15, 14);
			chbGprs5.TabIndex = 12;
			chbGprs5.UseVisualStyleBackColor = true;
			chbGprs5.CheckedChanged += chbGprs1_CheckedChanged;
			chbGprs4.AutoSize = true;
			chbGprs4.Location = new Point(294, 104);
			chbGprs4.Name = "chbGprs4";
			chbGprs4.Size = new Size(15, 14);
			chbGprs4.TabIndex = 10;
			chbGprs4.UseVisualStyleBackColor = true;
			chbGprs4.CheckedChanged += chbGprs1_CheckedChanged;
			chbGprs3.AutoSize = true;
			chbGprs3.Location = new Point(133, 156);
			chbGprs3.Name = "chbGprs3";
			chbGprs3.Size = new Size(15, 14);
			chbGprs3.TabIndex = 8;
			chbGprs3.UseVisualStyleBackColor = true;
			chbGprs3.CheckedChanged += chbGprs1_CheckedChanged;
			chbGprs2.AutoSize = true;
			chbGprs2.Location = new Point(133, 130);
			chbGprs2.Name = "chbGprs2";
			chbGprs2.Size = new Size(15, 14);
			chbGprs2.TabIndex = 6;
			chbGprs2.UseVisualStyleBackColor = true;
			chbGprs2.CheckedChanged += chbGprs1_CheckedChanged;
			chbGprs1.AutoSize = true;
			chbGprs1.Location = new Point(133, 104);
			chbGprs1.Name = "chbGprs1";
			chbGprs1.Size = new Size(15, 14);
			chbGprs1.TabIndex = 4;
			chbGprs1.UseVisualStyleBackColor = true;
			chbGprs1.CheckedChanged += chbGprs1_CheckedChanged;
			dtpGprs6.CustomFormat = "HH:mm";
			dtpGprs6.Format = DateTimePickerFormat.Custom;
			dtpGprs6.Location = new Point(229, 153);
			dtpGprs6.Name = "dtpGprs6";
			dtpGprs6.ShowUpDown = true;
			dtpGprs6.Size = new Size(59, 20);
			dtpGprs6.TabIndex = 13;
			dtpGprs5.CustomFormat = "HH:mm";
			dtpGprs5.Format = DateTimePickerFormat.Custom;
			dtpGprs5.Location = new Point(229, 127);
			dtpGprs5.Name = "dtpGprs5";
			dtpGprs5.ShowUpDown = true;
			dtpGprs5.Size = new Size(59, 20);
			dtpGprs5.TabIndex = 11;
			dtpGprs4.CustomFormat = "HH:mm";
			dtpGprs4.Format = DateTimePickerFormat.Custom;
			dtpGprs4.Location = new Point(229, 101);
			dtpGprs4.Name = "dtpGprs4";
			dtpGprs4.ShowUpDown = true;
			dtpGprs4.Size = new Size(59, 20);
			dtpGprs4.TabIndex = 9;
			dtpGprs3.CustomFormat = "HH:mm";
			dtpGprs3.Format = DateTimePickerFormat.Custom;
			dtpGprs3.Location = new Point(68, 153);
			dtpGprs3.Name = "dtpGprs3";
			dtpGprs3.ShowUpDown = true;
			dtpGprs3.Size = new Size(59, 20);
			dtpGprs3.TabIndex = 7;
			dtpGprs2.CustomFormat = "HH:mm";
			dtpGprs2.Format = DateTimePickerFormat.Custom;
			dtpGprs2.Location = new Point(68, 127);
			dtpGprs2.Name = "dtpGprs2";
			dtpGprs2.ShowUpDown = true;
			dtpGprs2.Size = new Size(59, 20);
			dtpGprs2.TabIndex = 5;
			lblGprs6.AutoSize = true;
			lblGprs6.Location = new Point(207, 156);
			lblGprs6.Name = "lblGprs6";
			lblGprs6.Size = new Size(16, 13);
			lblGprs6.TabIndex = 20;
			lblGprs6.Text = "6.";
			lblGprs5.AutoSize = true;
			lblGprs5.Location = new Point(207, 130);
			lblGprs5.Name = "lblGprs5";
			lblGprs5.Size = new Size(16, 13);
			lblGprs5.TabIndex = 19;
			lblGprs5.Text = "5.";
			lblGprs4.AutoSize = true;
			lblGprs4.Location = new Point(207, 104);
			lblGprs4.Name = "lblGprs4";
			lblGprs4.Size = new Size(16, 13);
			lblGprs4.TabIndex = 18;
			lblGprs4.Text = "4.";
			lblGprs3.AutoSize = true;
			lblGprs3.Location = new Point(46, 156);
			lblGprs3.Name = "lblGprs3";
			lblGprs3.Size = new Size(16, 13);
			lblGprs3.TabIndex = 17;
			lblGprs3.Text = "3.";
			lblGprs1.AutoSize = true;
			lblGprs1.Location = new Point(46, 104);
			lblGprs1.Name = "lblGprs1";
			lblGprs1.Size = new Size(16, 13);
			lblGprs1.TabIndex = 16;
			lblGprs1.Text = "1.";
			dtpGprsTo.CustomFormat = "HH:mm";
			dtpGprsTo.Format = DateTimePickerFormat.Custom;
			dtpGprsTo.Location = new Point(229, 205);
			dtpGprsTo.Name = "dtpGprsTo";
			dtpGprsTo.ShowUpDown = true;
			dtpGprsTo.Size = new Size(61, 20);
			dtpGprsTo.TabIndex = 17;
			dtpGprsFrom.CustomFormat = "HH:mm";
			dtpGprsFrom.Format = DateTimePickerFormat.Custom;
			dtpGprsFrom.Location = new Point(82, 205);
			dtpGprsFrom.Name = "dtpGprsFrom";
			dtpGprsFrom.ShowUpDown = true;
			dtpGprsFrom.Size = new Size(61, 20);
			dtpGprsFrom.TabIndex = 16;
			rbGprs3.AutoSize = true;
			rbGprs3.Location = new Point(18, 182);
			rbGprs3.Name = "rbGprs3";
			rbGprs3.Size = new Size(139, 17);
			rbGprs3.TabIndex = 15;
			rbGprs3.TabStop = true;
			rbGprs3.Text = "trvale v urcenem obdobi";
			rbGprs3.UseVisualStyleBackColor = true;
			rbGprs2.AutoSize = true;
			rbGprs2.Location = new Point(18, 75);
			rbGprs2.Name = "rbGprs2";
			rbGprs2.Size = new Size(158, 17);
			rbGprs2.TabIndex = 1;
			rbGprs2.TabStop = true;
			rbGprs2.Text = "kratkodobe v urcenem case";
			rbGprs2.UseVisualStyleBackColor = true;
			rbGprs1.AutoSize = true;
			rbGprs1.Location = new Point(18, 52);
			rbGprs1.Name = "rbGprs1";
			rbGprs1.Size = new Size(81, 17);
			rbGprs1.TabIndex = 0;
			rbGprs1.TabStop = true;
			rbGprs1.Text = "neaktivovat";
			rbGprs1.UseVisualStyleBackColor = true;
			btnGprsRoaming.Location = new Point(18, 275);
			btnGprsRoaming.Name = "btnGprsRoaming";
			btnGprsRoaming.Size = new Size(289, 23);
			btnGprsRoaming.TabIndex = 18;
			btnGprsRoaming.Text = "omezeni komunikace na vybrane staty";
			btnGprsRoaming.UseVisualStyleBackColor = true;
			btnGprsRoaming.Click += btnGprsRoaming_Click;
			lblGprsTo.AutoSize = true;
			lblGprsTo.Location = new Point(204, 208);
			lblGprsTo.Name = "lblGprsTo";
			lblGprsTo.Size = new Size(19, 13);
			lblGprsTo.TabIndex = 9;
			lblGprsTo.Text = "do";
			lblGprsRoaming.AutoSize = true;
			lblGprsRoaming.Location = new Point(6, 26);
			lblGprsRoaming.Name = "lblGprsRoaming";
			lblGprsRoaming.Size = new Size(189, 13);
			lblGprsRoaming.TabIndex = 0;
			lblGprsRoaming.Text = "denni casy aktivace GPRS v zahranici";
			lblGprs2.AutoSize = true;
			lblGprs2.Location = new Point(46, 130);
			lblGprs2.Name = "lblGprs2";
			lblGprs2.Size = new Size(16, 13);
			lblGprs2.TabIndex = 8;
			lblGprs2.Text = "2.";
			lblGprsFrom.AutoSize = true;
			lblGprsFrom.Location = new Point(43, 208);
			lblGprsFrom.Name = "lblGprsFrom";
			lblGprsFrom.Size = new Size(19, 13);
			lblGprsFrom.TabIndex = 6;
			lblGprsFrom.Text = "od";
			nudGprsDelay.Location = new Point(181, 52);
			nudGprsDelay.Maximum = 65535;
			nudGprsDelay.Name = "nudGprsDelay";
			nudGprsDelay.Size = new Size(47, 20);
			nudGprsDelay.TabIndex = 2;
			nudGprsDelay.TextAlign = HorizontalAlignment.Right;
			lblGprsDelay.AutoSize = true;
			lblGprsDelay.Location = new Point(8, 56);
			lblGprsDelay.Name = "lblGprsDelay";
			lblGprsDelay.Size = new Size(167, 13);
			lblGprsDelay.TabIndex = 2;
			lblGprsDelay.Text = "zpozdeni odesilani dat pres GPRS";
			chbGprsSMSTunneling.AutoSize = true;
			chbGprsSMSTunneling.Location = new Point(11, 19);
			chbGprsSMSTunneling.Name = "chbGprsSMSTunneling";
			chbGprsSMSTunneling.Size = new Size(245, 17);
			chbGprsSMSTunneling.TabIndex = 0;
			chbGprsSMSTunneling.Text = "posilat SMS zpravy pres GPRS, je-li k dispozici";
			chbGprsSMSTunneling.UseVisualStyleBackColor = true;

			// tpAsync
			tpAsync.Controls.Add(gbAsync);
			tpAsync.Location = new Point(4, 22);
			tpAsync.Name = "tpAsync";
			tpAsync.Padding = new Padding(3);
			tpAsync.Size = new Size(521, 461);
			tpAsync.TabIndex = 10;
			tpAsync.Text = "udalosti";
			tpAsync.UseVisualStyleBackColor = true;
			gbAsync.Controls.Add(btnAsyncAdd);
			gbAsync.Controls.Add(btnAsyncEdit);
			gbAsync.Controls.Add(btnAsyncDelete);
			gbAsync.Controls.Add(dgvAsync);
			gbAsync.Controls.Add(gbAsyncOne);
			gbAsync.Location = new Point(4, 3);
			gbAsync.Name = "gbAsync";
			gbAsync.Size = new Size(509, 452);
			gbAsync.TabIndex = 1;
			gbAsync.TabStop = false;
			btnAsyncAdd.Location = new Point(425, 19);
			btnAsyncAdd.Name = "btnAsyncAdd";
			btnAsyncAdd.Size = new Size(75, 23);
			btnAsyncAdd.TabIndex = 2;
			btnAsyncAdd.Text = "pridat";
			btnAsyncAdd.UseVisualStyleBackColor = true;
			btnAsyncAdd.Click += btnAsyncAdd_Click;
			btnAsyncEdit.Location = new Point(425, 48);
			btnAsyncEdit.Name = "btnAsyncEdit";
			btnAsyncEdit.Size = new Size(75, 23);
			btnAsyncEdit.TabIndex = 3;
			btnAsyncEdit.Text = "upravit";
			btnAsyncEdit.UseVisualStyleBackColor = true;
			btnAsyncEdit.Click += btnAsyncEdit_Click;
			btnAsyncDelete.Location = new Point(425, 77);
			btnAsyncDelete.Name = "btnAsyncDelete";
			btnAsyncDelete.Size = new Size(75, 23);
			btnAsyncDelete.TabIndex = 4;
			btnAsyncDelete.Text = "smazat";
			btnAsyncDelete.UseVisualStyleBackColor = true;
			btnAsyncDelete.Click += btnAsyncDelete_Click;

			// dgvAsync
			dgvAsync.AllowUserToAddRows = false;
			dgvAsync.AllowUserToDeleteRows = false;
			dgvAsync.BackgroundColor = SystemColors.Window;
			dgvAsyncHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dgvAsyncHeaderStyle.BackColor = SystemColors.Control;
			dgvAsyncHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 238);
			dgvAsyncHeaderStyle.ForeColor = SystemColors.WindowText;
			dgvAsyncHeaderStyle.SelectionBackColor = SystemColors.Highlight;
			dgvAsyncHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
			dgvAsyncHeaderStyle.WrapMode = DataGridViewTriState.True;
			dgvAsync.ColumnHeadersDefaultCellStyle = dgvAsyncHeaderStyle;
			dgvAsync.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dgvAsync.Columns.AddRange(new DataGridViewColumn[] { colActive, colName });
			dgvAsyncCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dgvAsyncCellStyle.BackColor = SystemColors.Window;
			dgvAsyncCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 238);
			dgvAsyncCellStyle.ForeColor = SystemColors.ControlText;
			dgvAsyncCellStyle.SelectionBackColor = SystemColors.Highlight;
			dgvAsyncCellStyle.SelectionForeColor = SystemColors.HighlightText;
			dgvAsyncCellStyle.WrapMode = DataGridViewTriState.False;
			dgvAsync.DefaultCellStyle = dgvAsyncCellStyle;
			dgvAsync.Location = new Point(6, 19);
			dgvAsync.MultiSelect = false;
			dgvAsync.Name = "dgvAsync";
			dgvAsync.ReadOnly = true;
			dgvAsyncRowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dgvAsyncRowHeaderStyle.BackColor = SystemColors.Control;
			dgvAsyncRowHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 238);
			dgvAsyncRowHeaderStyle.ForeColor = SystemColors.WindowText;
			dgvAsyncRowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
			dgvAsyncRowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
			dgvAsyncRowHeaderStyle.WrapMode = DataGridViewTriState.True;
			dgvAsync.RowHeadersDefaultCellStyle = dgvAsyncRowHeaderStyle;
			dgvAsync.RowHeadersVisible = false;
			dgvAsync.Size = new Size(401, 117);
			dgvAsync.TabIndex = 0;
			dgvAsync.CellMouseEnter += dgvAsync_CellMouseEnter;
			dgvAsync.SelectionChanged += dgvAsync_SelectionChanged;
			colActive.HeaderText = "active";
			colActive.Name = "colActive";
			colActive.ReadOnly = true;
			colActive.Resizable = DataGridViewTriState.True;
			colActive.SortMode = DataGridViewColumnSortMode.Automatic;
			colActive.Width = 60;
			colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			colName.HeaderText = "name";
			colName.Name = "colName";
			colName.ReadOnly = true;

			// gbAsyncOne
			gbAsyncOne.Controls.Add(gbBinIn);
			gbAsyncOne.Controls.Add(lblAsyncDuration);
			gbAsyncOne.Controls.Add(nudAsyncDuration);
			gbAsyncOne.Controls.Add(lblAsyncDurationUnit);
			gbAsyncOne.Controls.Add(chbAsyncActive);
			gbAsyncOne.Controls.Add(txtAsyncName);
			gbAsyncOne.Controls.Add(lblAsyncName);
			gbAsyncOne.Location = new Point(6, 142);
			gbAsyncOne.Name = "gbAsyncOne";
			gbAsyncOne.Size = new Size(494, 292);
			gbAsyncOne.TabIndex = 1;
			gbAsyncOne.TabStop = false;
			gbBinIn.Controls.Add(panel8);
			gbBinIn.Controls.Add(panel7);
			gbBinIn.Controls.Add(panel6);
			gbBinIn.Controls.Add(panel5);
			gbBinIn.Controls.Add(panel4);
			gbBinIn.Controls.Add(panel3);
			gbBinIn.Controls.Add(panel2);
			gbBinIn.Controls.Add(panel1);
			gbBinIn.Controls.Add(lblBinInIgnored);
			gbBinIn.Controls.Add(lblBinInOff);
			gbBinIn.Controls.Add(lblBinInOn);
			gbBinIn.Location = new Point(9, 68);
			gbBinIn.Name = "gbBinIn";
			gbBinIn.Size = new Size(410, 209);
			gbBinIn.TabIndex = 3;
			gbBinIn.TabStop = false;
			gbBinIn.Text = "vstupy";

			// panel8
			panel8.Controls.Add(lblBinIn8Desc);
			panel8.Controls.Add(rbBinIn8Ignored);
			panel8.Controls.Add(rbBinIn8Off);
			panel8.Controls.Add(lblBinIn8);
			panel8.Controls.Add(rbBinIn8On);
			panel8.Location = new Point(6, 182);
			panel8.Name = "panel8";
			panel8.Size = new Size(389, 20);
			panel8.TabIndex = 7;
			lblBinIn8Desc.AutoSize = true;
			lblBinIn8Desc.Location = new Point(246, 3);
			lblBinIn8Desc.Name = "lblBinIn8Desc";
			lblBinIn8Desc.Size = new Size(32, 13);
			lblBinIn8Desc.TabIndex = 78;
			lblBinIn8Desc.Text = "popis";
			rbBinIn8Ignored.AutoSize = true;
			rbBinIn8Ignored.Location = new Point(188, 3);
			rbBinIn8Ignored.Name = "rbBinIn8Ignored";
			rbBinIn8Ignored.Size = new Size(14, 13);
			rbBinIn8Ignored.TabIndex = 77;
			rbBinIn8Ignored.TabStop = true;
			rbBinIn8Ignored.UseVisualStyleBackColor = true;
			rbBinIn8Off.AutoSize = true;
			rbBinIn8Off.Location = new Point(151, 3);
			rbBinIn8Off.Name = "rbBinIn8Off";
			rbBinIn8Off.Size = new Size(14, 13);
			rbBinIn8Off.TabIndex = 76;
			rbBinIn8Off.TabStop = true;
			rbBinIn8Off.UseVisualStyleBackColor = true;
			lblBinIn8.AutoSize = true;
			lblBinIn8.Location = new Point(3, 3);
			lblBinIn8.Name = "lblBinIn8";
			lblBinIn8.Size = new Size(51, 13);
			lblBinIn8.TabIndex = 75;
			lblBinIn8.Text = "vstup c.8";
			rbBinIn8On.AutoSize = true;
			rbBinIn8On.Location = new Point(116, 3);
			rbBinIn8On.Name = "rbBinIn8On";
			rbBinIn8On.Size = new Size(14, 13);
			rbBinIn8On.TabIndex = 74;
			rbBinIn8On.TabStop = true;
			rbBinIn8On.UseVisualStyleBackColor = true;

			// panel7
			panel7.Controls.Add(lblBinIn7Desc);
			panel7.Controls.Add(rbBinIn7Ignored);
			panel7.Controls.Add(rbBinIn7Off);
			panel7.Controls.Add(lblBinIn7);
			panel7.Controls.Add(rbBinIn7On);
			panel7.Location = new Point(6, 160);
			panel7.Name = "panel7";
			panel7.Size = new Size(389, 20);
			panel7.TabIndex = 6;
			lblBinIn7Desc.AutoSize = true;
			lblBinIn7Desc.Location = new Point(246, 3);
			lblBinIn7Desc.Name = "lblBinIn7Desc";
			lblBinIn7Desc.Size = new Size(32, 13);
			lblBinIn7Desc.TabIndex = 78;
			lblBinIn7Desc.Text = "popis";
			rbBinIn7Ignored.AutoSize = true;
			rbBinIn7Ignored.Location = new Point(188, 3);
			rbBinIn7Ignored.Name = "rbBinIn7Ignored";
			rbBinIn7Ignored.Size = new Size(14, 13);
			rbBinIn7Ignored.TabIndex = 77;
			rbBinIn7Ignored.TabStop = true;
			rbBinIn7Ignored.UseVisualStyleBackColor = true;
			rbBinIn7Off.AutoSize = true;
			rbBinIn7Off.Location = new Point(151, 3);
			rbBinIn7Off.Name = "rbBinIn7Off";
			rbBinIn7Off.Size = new Size(14, 13);
			rbBinIn7Off.TabIndex = 76;
			rbBinIn7Off.TabStop = true;
			rbBinIn7Off.UseVisualStyleBackColor = true;
			lblBinIn7.AutoSize = true;
			lblBinIn7.Location = new Point(3, 3);
			lblBinIn7.Name = "lblBinIn7";
			lblBinIn7.Size = new Size(51, 13);
			lblBinIn7.TabIndex = 75;
			lblBinIn7.Text = "vstup c.7";
			rbBinIn7On.AutoSize = true;
			rbBinIn7On.Location = new Point(116, 3);
			rbBinIn7On.Name = "rbBinIn7On";
			rbBinIn7On.Size = new Size(14, 13);
			rbBinIn7On.TabIndex = 74;
			rbBinIn7On.TabStop = true;
			rbBinIn7On.UseVisualStyleBackColor = true;

			// panel6
			panel6.Controls.Add(lblBinIn6Desc);
			panel6.Controls.Add(rbBinIn6Ignored);
			panel6.Controls.Add(rbBinIn6Off);
			panel6.Controls.Add(lblBinIn6);
			panel6.Controls.Add(rbBinIn6On);
			panel6.Location = new Point(6, 138);
			panel6.Name = "panel6";
			panel6.Size = new Size(389, 20);
			panel6.TabIndex = 5;
			lblBinIn6Desc.AutoSize = true;
			lblBinIn6Desc.Location = new Point(246, 3);
			lblBinIn6Desc.Name = "lblBinIn6Desc";
			lblBinIn6Desc.Size = new Size(32, 13);
			lblBinIn6Desc.TabIndex = 78;
			lblBinIn6Desc.Text = "popis";
			rbBinIn6Ignored.AutoSize = true;
			rbBinIn6Ignored.Location = new Point(188, 3);
			rbBinIn6Ignored.Name = "rbBinIn6Ignored";
			rbBinIn6Ignored.Size = new Size(14, 13);
			rbBinIn6Ignored.TabIndex = 77;
			rbBinIn6Ignored.TabStop = true;
			rbBinIn6Ignored.UseVisualStyleBackColor = true;
			rbBinIn6Off.AutoSize = true;
			rbBinIn6Off.Location = new Point(151, 3);
			rbBinIn6Off.Name = "rbBinIn6Off";
			rbBinIn6Off.Size = new Size(14, 13);
			rbBinIn6Off.TabIndex = 76;
			rbBinIn6Off.TabStop = true;
			rbBinIn6Off.UseVisualStyleBackColor = true;
			lblBinIn6.AutoSize = true;
			lblBinIn6.Location = new Point(3, 3);
			lblBinIn6.Name = "lblBinIn6";
			lblBinIn6.Size = new Size(51, 13);
			lblBinIn6.TabIndex = 75;
			lblBinIn6.Text = "vstup c.6";
			rbBinIn6On.AutoSize = true;
			rbBinIn6On.Location = new Point(116, 3);
			rbBinIn6On.Name = "rbBinIn6On";
			rbBinIn6On.Size = new Size(14, 13);
			rbBinIn6On.TabIndex = 74;
			rbBinIn6On.TabStop = true;
			rbBinIn6On.UseVisualStyleBackColor = true;

			// panel5
			panel5.Controls.Add(lblBinIn5Desc);
			panel5.Controls.Add(rbBinIn5Ignored);
			panel5.Controls.Add(rbBinIn5Off);
			panel5.Controls.Add(lblBinIn5);
			panel5.Controls.Add(rbBinIn5On);
			panel5.Location = new Point(6, 116);
			panel5.Name = "panel5";
			panel5.Size = new Size(389, 20);
			panel5.TabIndex = 4;
			lblBinIn5Desc.AutoSize = true;
			lblBinIn5Desc.Location = new Point(246, 3);
			lblBinIn5Desc.Name = "lblBinIn5Desc";
			lblBinIn5Desc.Size = new Size(32, 13);
			lblBinIn5Desc.TabIndex = 78;
			lblBinIn5Desc.Text = "popis";
			rbBinIn5Ignored.AutoSize = true;
			rbBinIn5Ignored.Location = new Point(188, 3);
			rbBinIn5Ignored.Name = "rbBinIn5Ignored";
			rbBinIn5Ignored.Size = new Size(14, 13);
			rbBinIn5Ignored.TabIndex = 77;
			rbBinIn5Ignored.TabStop = true;
			rbBinIn5Ignored.UseVisualStyleBackColor = true;
			rbBinIn5Off.AutoSize = true;
			rbBinIn5Off.Location = new Point(151, 3);
			rbBinIn5Off.Name = "rbBinIn5Off";
			rbBinIn5Off.Size = new Size(14, 13);
			rbBinIn5Off.TabIndex = 76;
			rbBinIn5Off.TabStop = true;
			rbBinIn5Off.UseVisualStyleBackColor = true;
			lblBinIn5.AutoSize = true;
			lblBinIn5.Location = new Point(3, 3);
			lblBinIn5.Name = "lblBinIn5";
			lblBinIn5.Size = new Size(51, 13);
			lblBinIn5.TabIndex = 75;
			lblBinIn5.Text = "vstup c.5";
			rbBinIn5On.AutoSize = true;
			rbBinIn5On.Location = new Point(116, 3);
			rbBinIn5On.Name = "rbBinIn5On";
			rbBinIn5On.Size = new Size(14, 13);
			rbBinIn5On.TabIndex = 74;
			rbBinIn5On.TabStop = true;
			rbBinIn5On.UseVisualStyleBackColor = true;

			// panel4
			panel4.Controls.Add(lblBinIn4Desc);
			panel4.Controls.Add(rbBinIn4Ignored);
			panel4.Controls.Add(rbBinIn4Off);
			panel4.Controls.Add(lblBinIn4);
			panel4.Controls.Add(rbBinIn4On);
			panel4.Location = new Point(6, 94);
			panel4.Name = "panel4";
			panel4.Size = new Size(389, 20);
			panel4.TabIndex = 3;
			lblBinIn4Desc.AutoSize = true;
			lblBinIn4Desc.Location = new Point(246, 3);
			lblBinIn4Desc.Name = "lblBinIn4Desc";
			lblBinIn4Desc.Size = new Size(32, 13);
			lblBinIn4Desc.TabIndex = 78;
			lblBinIn4Desc.Text = "popis";
			rbBinIn4Ignored.AutoSize = true;
			rbBinIn4Ignored.Location = new Point(188, 3);
			rbBinIn4Ignored.Name = "rbBinIn4Ignored";
			rbBinIn4Ignored.Size = new Size(14, 13);
			rbBinIn4Ignored.TabIndex = 77;
			rbBinIn4Ignored.TabStop = true;
			rbBinIn4Ignored.UseVisualStyleBackColor = true;
			rbBinIn4Off.AutoSize = true;
			rbBinIn4Off.Location = new Point(151, 3);
			rbBinIn4Off.Name = "rbBinIn4Off";
			rbBinIn4Off.Size = new Size(14, 13);
			rbBinIn4Off.TabIndex = 76;
			rbBinIn4Off.TabStop = true;
			rbBinIn4Off.UseVisualStyleBackColor = true;
			lblBinIn4.AutoSize = true;
			lblBinIn4.Location = new Point(3, 3);
			lblBinIn4.Name = "lblBinIn4";
			lblBinIn4.Size = new Size(51, 13);
			lblBinIn4.TabIndex = 75;
			lblBinIn4.Text = "vstup c.4";
			rbBinIn4On.AutoSize = true;
			rbBinIn4On.Location = new Point(116, 3);
			rbBinIn4On.Name = "rbBinIn4On";
			rbBinIn4On.Size = new Size(14, 13);
			rbBinIn4On.TabIndex = 74;
			rbBinIn4On.TabStop = true;
			rbBinIn4On.UseVisualStyleBackColor = true;

			// panel3
			panel3.Controls.Add(lblBinIn3Desc);
			panel3.Controls.Add(rbBinIn3Ignored);
			panel3.Controls.Add(rbBinIn3Off);
			panel3.Controls.Add(lblBinIn3);
			panel3.Controls.Add(rbBinIn3On);
			panel3.Location = new Point(6, 72);
			panel3.Name = "panel3";
			panel3.Size = new Size(389, 20);
			panel3.TabIndex = 2;
			lblBinIn3Desc.AutoSize = true;
			lblBinIn3Desc.Location = new Point(246, 3);
			lblBinIn3Desc.Name = "lblBinIn3Desc";
			lblBinIn3Desc.Size = new Size(32, 13);
			lblBinIn3Desc.TabIndex = 78;
			lblBinIn3Desc.Text = "popis";
			rbBinIn3Ignored.AutoSize = true;
			rbBinIn3Ignored.Location = new Point(188, 3);
			rbBinIn3Ignored.Name = "rbBinIn3Ignored";
			rbBinIn3Ignored.Size = new Size(14, 13);
			rbBinIn3Ignored.TabIndex = 77;
			rbBinIn3Ignored.TabStop = true;
			rbBinIn3Ignored.UseVisualStyleBackColor = true;
			rbBinIn3Off.AutoSize = true;
			rbBinIn3Off.Location = new Point(151, 3);
			rbBinIn3Off.Name = "rbBinIn3Off";
			rbBinIn3Off.Size = new Size(14, 13);
			rbBinIn3Off.TabIndex = 76;
			rbBinIn3Off.TabStop = true;
			rbBinIn3Off.UseVisualStyleBackColor = true;
			lblBinIn3.AutoSize = true;
			lblBinIn3.Location = new Point(3, 3);
			lblBinIn3.Name = "lblBinIn3";
			lblBinIn3.Size = new Size(51, 13);
			lblBinIn3.TabIndex = 75;
			lblBinIn3.Text = "vstup c.3";
			rbBinIn3On.AutoSize = true;
			rbBinIn3On.Location = new Point(116, 3);
			rbBinIn3On.Name = "rbBinIn3On";
			rbBinIn3On.Size = new Size(14, 13);
			rbBinIn3On.TabIndex = 74;
			rbBinIn3On.TabStop = true;
			rbBinIn3On.UseVisualStyleBackColor = true;

			// panel2
			panel2.Controls.Add(lblBinIn2Desc);
			panel2.Controls.Add(rbBinIn2Ignored);
			panel2.Controls.Add(rbBinIn2Off);
			panel2.Controls.Add(lblBinIn2);
			panel2.Controls.Add(rbBinIn2On);
			panel2.Location = new Point(6, 50);
			panel2.Name = "panel2";
			panel2.Size = new Size(389, 20);
			panel2.TabIndex = 1;
			lblBinIn2Desc.AutoSize = true;
			lblBinIn2Desc.Location = new Point(246, 3);
			lblBinIn2Desc.Name = "lblBinIn2Desc";
			lblBinIn2Desc.Size = new Size(32, 13);
			lblBinIn2Desc.TabIndex = 78;
			lblBinIn2Desc.Text = "popis";
			rbBinIn2Ignored.AutoSize = true;
			rbBinIn2Ignored.Location = new Point(188, 3);
			rbBinIn2Ignored.Name = "rbBinIn2Ignored";
			rbBinIn2Ignored.Size = new Size(14, 13);
			rbBinIn2Ignored.TabIndex = 77;
			rbBinIn2Ignored.TabStop = true;
			rbBinIn2Ignored.UseVisualStyleBackColor = true;
			rbBinIn2Off.AutoSize = true;
			rbBinIn2Off.Location = new Point(151, 3);
			rbBinIn2Off.Name = "rbBinIn2Off";
			rbBinIn2Off.Size = new Size(14, 13);
			rbBinIn2Off.TabIndex = 76;
			rbBinIn2Off.TabStop = true;
			rbBinIn2Off.UseVisualStyleBackColor = true;
			lblBinIn2.AutoSize = true;
			lblBinIn2.Location = new Point(3, 3);
			lblBinIn2.Name = "lblBinIn2";
			lblBinIn2.Size = new Size(51, 13);
			lblBinIn2.TabIndex = 75;
			lblBinIn2.Text = "vstup c.2";
			rbBinIn2On.AutoSize = true;
			rbBinIn2On.Location = new Point(116, 3);
			rbBinIn2On.Name = "rbBinIn2On";
			rbBinIn2On.Size = new Size(14, 13);
			rbBinIn2On.TabIndex = 74;
			rbBinIn2On.TabStop = true;
			rbBinIn2On.UseVisualStyleBackColor = true;

			// panel1
			panel1.Controls.Add(lblBinIn1Desc);
			panel1.Controls.Add(rbBinIn1Ignored);
			panel1.Controls.Add(rbBinIn1Off);
			panel1.Controls.Add(lblBinIn1);
			panel1.Controls.Add(rbBinIn1On);
			panel1.Location = new Point(6, 28);
			panel1.Name = "panel1";
			panel1.Size = new Size(389, 20);
			panel1.TabIndex = 0;
			lblBinIn1Desc.AutoSize = true;
			lblBinIn1Desc.Location = new Point(246, 3);
			lblBinIn1Desc.Name = "lblBinIn1Desc";
			lblBinIn1Desc.Size = new Size(32, 13);
			lblBinIn1Desc.TabIndex = 78;
			lblBinIn1Desc.Text = "popis";
			rbBinIn1Ignored.AutoSize = true;
			rbBinIn1Ignored.Location = new Point(188, 3);
			rbBinIn1Ignored.Name = "rbBinIn1Ignored";
			rbBinIn1Ignored.Size = new Size(14, 13);
			rbBinIn1Ignored.TabIndex = 77;
			rbBinIn1Ignored.TabStop = true;
			rbBinIn1Ignored.UseVisualStyleBackColor = true;
			rbBinIn1Off.AutoSize = true;
			rbBinIn1Off.Location = new Point(151, 3);
			rbBinIn1Off.Name = "rbBinIn1Off";
			rbBinIn1Off.Size = new Size(14, 13);
			rbBinIn1Off.TabIndex = 76;
			rbBinIn1Off.TabStop = true;
			rbBinIn1Off.UseVisualStyleBackColor = true;
			lblBinIn1.AutoSize = true;
			lblBinIn1.Location = new Point(3, 3);
			lblBinIn1.Name = "lblBinIn1";
			lblBinIn1.Size = new Size(51, 13);
			lblBinIn1.TabIndex = 75;
			lblBinIn1.Text = "vstup c.1";
			rbBinIn1On.AutoSize = true;
			rbBinIn1On.Location = new Point(116, 3);
			rbBinIn1On.Name = "rbBinIn1On";
			rbBinIn1On.Size = new Size(14, 13);
			rbBinIn1On.TabIndex = 74;
			rbBinIn1On.TabStop = true;
			rbBinIn1On.UseVisualStyleBackColor = true;

			// zahlavi vstupu
			lblBinInIgnored.AutoSize = true;
			lblBinInIgnored.Location = new Point(191, 12);
			lblBinInIgnored.Name = "lblBinInIgnored";
			lblBinInIgnored.Size = new Size(51, 13);
			lblBinInIgnored.TabIndex = 50;
			lblBinInIgnored.Text = "ignorovat";
			lblBinInOff.AutoSize = true;
			lblBinInOff.Location = new Point(146, 12);
			lblBinInOff.Name = "lblBinInOff";
			lblBinInOff.Size = new Size(39, 13);
			lblBinInOff.TabIndex = 47;
			lblBinInOff.Text = "vypnut";
			lblBinInOn.AutoSize = true;
			lblBinInOn.Location = new Point(104, 12);
			lblBinInOn.Name = "lblBinInOn";
			lblBinInOn.Size = new Size(39, 13);
			lblBinInOn.TabIndex = 46;
			lblBinInOn.Text = "zapnut";
			lblAsyncDuration.AutoSize = true;
			lblAsyncDuration.Location = new Point(273, 22);
			lblAsyncDuration.Name = "lblAsyncDuration";
			lblAsyncDuration.Size = new Size(75, 13);
			lblAsyncDuration.TabIndex = 40;
			lblAsyncDuration.Text = "doba aktivace";
			nudAsyncDuration.Location = new Point(354, 19);
			nudAsyncDuration.Maximum = 65535;
			nudAsyncDuration.Name = "nudAsyncDuration";
			nudAsyncDuration.Size = new Size(47, 20);
			nudAsyncDuration.TabIndex = 1;
			nudAsyncDuration.TextAlign = HorizontalAlignment.Right;
			lblAsyncDurationUnit.AutoSize = true;
			lblAsyncDurationUnit.Location = new Point(407, 22);
			lblAsyncDurationUnit.Name = "lblAsyncDurationUnit";
			lblAsyncDurationUnit.Size = new Size(12, 13);
			lblAsyncDurationUnit.TabIndex = 41;
			lblAsyncDurationUnit.Text = "s";
			chbAsyncActive.AutoSize = true;
			chbAsyncActive.Location = new Point(58, 45);
			chbAsyncActive.Name = "chbAsyncActive";
			chbAsyncActive.Size = new Size(57, 17);
			chbAsyncActive.TabIndex = 2;
			chbAsyncActive.Text = "aktivni";
			chbAsyncActive.UseVisualStyleBackColor = true;
			txtAsyncName.Location = new Point(58, 19);
			txtAsyncName.MaxLength = 50;
			txtAsyncName.Name = "txtAsyncName";
			txtAsyncName.Size = new Size(190, 20);
			txtAsyncName.TabIndex = 0;
			lblAsyncName.AutoSize = true;
			lblAsyncName.Location = new Point(15, 21);
			lblAsyncName.Name = "lblAsyncName";
			lblAsyncName.Size = new Size(36, 13);
			lblAsyncName.TabIndex = 20;
			lblAsyncName.Text = "nazev";

			// tpInput
			tpInput.Controls.Add(gbInput);
			tpInput.Location = new Point(4, 22);
			tpInput.Name = "tpInput";
			tpInput.Size = new Size(521, 461);
			tpInput.TabIndex = 8;
			tpInput.Text = "vstupy";
			tpInput.UseVisualStyleBackColor = true;
			gbInput.Controls.Add(gbFuel);
			gbInput.Controls.Add(gbEngine);
			gbInput.Controls.Add(gbBinInXor);
			gbInput.Location = new Point(4, 3);
			gbInput.Name = "gbInput";
			gbInput.Size = new Size(509, 452);
			gbInput.TabIndex = 0;
			gbInput.TabStop = false;
			gbFuel.Controls.Add(chbFuel1);
			gbFuel.Controls.Add(chbFuel4);
			gbFuel.Controls.Add(chbFuel2);
			gbFuel.Controls.Add(chbFuel3);
			gbFuel.Location = new Point(6, 144);
			gbFuel.Name = "gbFuel";
			gbFuel.Size = new Size(497, 117);
			gbFuel.TabIndex = 1;
			gbFuel.TabStop = false;
			gbFuel.Text = "mereni paliva";
			chbFuel1.AutoSize = true;
			chbFuel1.Location = new Point(16, 19);
			chbFuel1.Name = "chbFuel1";
			chbFuel1.Size = new Size(125, 17);
			chbFuel1.TabIndex = 0;
			chbFuel1.Text = "vypnout prumerovani";
			chbFuel1.UseVisualStyleBackColor = true;
			chbFuel4.AutoSize = true;
			chbFuel4.Location = new Point(16, 88);
			chbFuel4.Name = "chbFuel4";
			chbFuel4.Size = new Size(144, 17);
			chbFuel4.TabIndex = 3;
			chbFuel4.Text = "pouzit analog 4 na palivo";
			chbFuel4.UseVisualStyleBackColor = true;
			chbFuel2.AutoSize = true;
			chbFuel2.Location = new Point(16, 42);
			chbFuel2.Name = "chbFuel2";
			chbFuel2.Size = new Size(134, 17);
			chbFuel2.TabIndex = 1;
			chbFuel2.Text = "zapnout korekci napeti";
			chbFuel2.UseVisualStyleBackColor = true;
			chbFuel3.AutoSize = true;
			chbFuel3.Location = new Point(16, 65);
			chbFuel3.Name = "chbFuel3";
			chbFuel3.Size = new Size(149, 17);
			chbFuel3.TabIndex = 2;
			chbFuel3.Text = "impulsni mereni MAN-TGA";
			chbFuel3.UseVisualStyleBackColor = true;
			gbEngine.Controls.Add(rbEngine3);
			gbEngine.Controls.Add(rbEngine2);
			gbEngine.Controls.Add(rbEngine1);
			gbEngine.Location = new Point(6, 267);
			gbEngine.Name = "gbEngine";
			gbEngine.Size = new Size(497, 95);
			gbEngine.TabIndex = 2;
			gbEngine.TabStop = false;
			gbEngine.Text = "chod motoru";
			rbEngine3.AutoSize = true;
			rbEngine3.Location = new Point(16, 65);
			rbEngine3.Name = "rbEngine3";
			rbEngine3.Size = new Size(123, 17);
			rbEngine3.TabIndex = 2;
			rbEngine3.TabStop = true;
			rbEngine3.Text = "podle statusu motoru";
			rbEngine3.UseVisualStyleBackColor = true;
			rbEngine2.AutoSize = true;
			rbEngine2.Location = new Point(16, 42);
			rbEngine2.Name = "rbEngine2";
			rbEngine2.Size = new Size(112, 17);
			rbEngine2.TabIndex = 1;
			rbEngine2.TabStop = true;
			rbEngine2.Text = "podle cidla otacek";
			rbEngine2.UseVisualStyleBackColor = true;
			rbEngine1.AutoSize = true;
			rbEngine1.Location = new Point(16, 19);
			rbEngine1.Name = "rbEngine1";
			rbEngine1.Size = new Size(111, 17);
			rbEngine1.TabIndex = 0;
			rbEngine1.TabStop = true;
			rbEngine1.Text = "z binarniho vstupu";
			rbEngine1.UseVisualStyleBackColor = true;
			gbBinInXor.Controls.Add(chbBinInXor4);
			gbBinInXor.Controls.Add(chbBinInXor8);
			gbBinInXor.Controls.Add(chbBinInXor7);
			gbBinInXor.Controls.Add(chbBinInXor6);
			gbBinInXor.Controls.Add(chbBinInXor5);
			gbBinInXor.Controls.Add(chbBinInXor3);
			gbBinInXor.Controls.Add(chbBinInXor2);
			gbBinInXor.Controls.Add(chbBinInXor1);
			gbBinInXor.Location = new Point(6, 19);
			gbBinInXor.Name = "gbBinInXor";
			gbBinInXor.Size = new Size(497, 119);
			gbBinInXor.TabIndex = 0;
			gbBinInXor.TabStop = false;
			gbBinInXor.Text = "negace binarnich vstupu";
			chbBinInXor4.AutoSize = true;
			chbBinInXor4.Location = new Point(16, 88);
			chbBinInXor4.Name = "chbBinInXor4";
			chbBinInXor4.Size = new Size(73, 17);
			chbBinInXor4.TabIndex = 3;
			chbBinInXor4.Text = "vstup c. 4";
			chbBinInXor4.UseVisualStyleBackColor = true;
			chbBinInXor8.AutoSize = true;
			chbBinInXor8.Location = new Point(249, 88);
			chbBinInXor8.Name = "chbBinInXor8";
			chbBinInXor8.Size = new Size(73, 17);
			chbBinInXor8.TabIndex = 7;
			chbBinInXor8.Text = "vstup c. 8";
			chbBinInXor8.UseVisualStyleBackColor = true;
			chbBinInXor7.AutoSize = true;
			chbBinInXor7.Location = new Point(249, 65);
			chbBinInXor7.Name = "chbBinInXor7";
			chbBinInXor7.Size = new Size(73, 17);
			chbBinInXor7.TabIndex = 6;
			chbBinInXor7.Text = "vstup c. 7";
			chbBinInXor7.UseVisualStyleBackColor = true;
			chbBinInXor6.AutoSize = true;
			chbBinInXor6.Location = new Point(249, 42);
			chbBinInXor6.Name = "chbBinInXor6";
			chbBinInXor6.Size = new Size(73, 17);
			chbBinInXor6.TabIndex = 5;
			chbBinInXor6.Text = "vstup c. 6";
			chbBinInXor6.UseVisualStyleBackColor = true;
			chbBinInXor5.AutoSize = true;
			chbBinInXor5.Location = new Point(249, 19);
			chbBinInXor5.Name = "chbBinInXor5";
			chbBinInXor5.Size = new Size(73, 17);
			chbBinInXor5.TabIndex = 4;
			chbBinInXor5.Text = "vstup c. 5";
			chbBinInXor5.UseVisualStyleBackColor = true;
			chbBinInXor3.AutoSize = true;
			chbBinInXor3.Location = new Point(16, 65);
			chbBinInXor3.Name = "chbBinInXor3";
			chbBinInXor3.Size = new Size(73, 17);
			chbBinInXor3.TabIndex = 2;
			chbBinInXor3.Text = "vstup c. 3";
			chbBinInXor3.UseVisualStyleBackColor = true;
			chbBinInXor2.AutoSize = true;
			chbBinInXor2.Location = new Point(16, 42);
			chbBinInXor2.Name = "chbBinInXor2";
			chbBinInXor2.Size = new Size(73, 17);
			chbBinInXor2.TabIndex = 1;
			chbBinInXor2.Text = "vstup c. 2";
			chbBinInXor2.UseVisualStyleBackColor = true;
			chbBinInXor1.AutoSize = true;
			chbBinInXor1.Location = new Point(16, 19);
			chbBinInXor1.Name = "chbBinInXor1";
			chbBinInXor1.Size = new Size(73, 17);
			chbBinInXor1.TabIndex = 0;
			chbBinInXor1.Text = "vstup c. 1";
			chbBinInXor1.UseVisualStyleBackColor = true;

			// tpDriveQ
			tpDriveQ.Controls.Add(gbDriveQ);
			tpDriveQ.Location = new Point(4, 22);
			tpDriveQ.Name = "tpDriveQ";
			tpDriveQ.Size = new Size(521, 461);
			tpDriveQ.TabIndex = 9;
			tpDriveQ.Text = "driveq";
			tpDriveQ.UseVisualStyleBackColor = true;
			gbDriveQ.Controls.Add(lblEngineThrustMinUnit);
			gbDriveQ.Controls.Add(nudEngineThrustMin);
			gbDriveQ.Controls.Add(lblEngineThrustMin);
			gbDriveQ.Controls.Add(txtEconomicRevolutionsMax);
			gbDriveQ.Controls.Add(txtEconomicRevolutionsMin);
			gbDriveQ.Controls.Add(txtMaxRevolutions);
			gbDriveQ.Controls.Add(txtMaxSpeed);
			gbDriveQ.Controls.Add(lblMaxRevolutions);
			gbDriveQ.Controls.Add(lblMaxSpeed);
			gbDriveQ.Controls.Add(lblEconomicRevolutions);
			gbDriveQ.Controls.Add(lblDriveQSaveIntervalUnit);
			gbDriveQ.Controls.Add(lblEconomicRevolutionsMax);
			gbDriveQ.Controls.Add(lblEconomicRevolutionsMin);
			gbDriveQ.Controls.Add(lblMaxSpeedUnit);
			gbDriveQ.Controls.Add(nudMaxGear);
			gbDriveQ.Controls.Add(lblMaxRevolutionsUnit);
			gbDriveQ.Controls.Add(lblMaxGear);
			gbDriveQ.Controls.Add(nudDriveQSaveInterval);
			gbDriveQ.Controls.Add(lblDriveQSaveInterval);
			gbDriveQ.Location = new Point(4, 3);
			gbDriveQ.Name = "gbDriveQ";
			gbDriveQ.Size = new Size(509, 452);
			gbDriveQ.TabIndex = 0;
			gbDriveQ.TabStop = false;
			nudEngineThrustMin.Location = new Point(31, 338);
			nudEngineThrustMin.Maximum = 255;
			nudEngineThrustMin.Name = "nudEngineThrustMin";
			nudEngineThrustMin.Size = new Size(53, 20);
			nudEngineThrustMin.TabIndex = 35;
			nudEngineThrustMin.TextAlign = HorizontalAlignment.Right;
			lblEngineThrustMin.AutoSize = true;
			lblEngineThrustMin.Location = new Point(11, 322);
			lblEngineThrustMin.Name = "lblEngineThrustMin";
			lblEngineThrustMin.Size = new Size(178, 13);
			lblEngineThrustMin.TabIndex = 36;
			lblEngineThrustMin.Text = "dolni mez pro vypocet motoru v tahu";
			txtEconomicRevolutionsMax.Location = new Point(31, 116);
			txtEconomicRevolutionsMax.MaxLength = 4;
			txtEconomicRevolutionsMax.Name = "txtEconomicRevolutionsMax";
			txtEconomicRevolutionsMax.Size = new Size(53, 20);
			txtEconomicRevolutionsMax.TabIndex = 2;
			txtEconomicRevolutionsMax.TextAlign = HorizontalAlignment.Right;
			txtEconomicRevolutionsMin.Location = new Point(31, 90);
			txtEconomicRevolutionsMin.MaxLength = 4;
			txtEconomicRevolutionsMin.Name = "txtEconomicRevolutionsMin";
			txtEconomicRevolutionsMin.Size = new Size(53, 20);
			txtEconomicRevolutionsMin.TabIndex = 1;
			txtEconomicRevolutionsMin.TextAlign = HorizontalAlignment.Right;
			txtMaxRevolutions.Location = new Point(31, 235);
			txtMaxRevolutions.MaxLength = 4;
			txtMaxRevolutions.Name = "txtMaxRevolutions";
			txtMaxRevolutions.Size = new Size(53, 20);
			txtMaxRevolutions.TabIndex = 4;
			txtMaxRevolutions.TextAlign = HorizontalAlignment.Right;
			txtMaxSpeed.Location = new Point(31, 174);
			txtMaxSpeed.MaxLength = 3;
			txtMaxSpeed.Name = "txtMaxSpeed";
			txtMaxSpeed.Size = new Size(53, 20);
			txtMaxSpeed.TabIndex = 3;
			txtMaxSpeed.TextAlign = HorizontalAlignment.Right;
			lblMaxRevolutions.AutoSize = true;
			lblMaxRevolutions.Location = new Point(11, 219);
			lblMaxRevolutions.Name = "lblMaxRevolutions";
			lblMaxRevolutions.Size = new Size(134, 13);
			lblMaxRevolutions.TabIndex = 34;
			lblMaxRevolutions.Text = "maximalni povolene otacky";
			lblMaxSpeed.AutoSize = true;
			lblMaxSpeed.Location = new Point(11, 158);
			lblMaxSpeed.Name = "lblMaxSpeed";
			lblMaxSpeed.Size = new Size(138, 13);
			lblMaxSpeed.TabIndex = 33;
			lblMaxSpeed.Text = "maximalni povolena rychlost";
			lblEconomicRevolutions.AutoSize = true;
			lblEconomicRevolutions.Location = new Point(11, 74);
			lblEconomicRevolutions.Name = "lblEconomicRevolutions";
			lblEconomicRevolutions.Size = new Size(141, 13);
			lblEconomicRevolutions.TabIndex = 32;
			lblEconomicRevolutions.Text = "interval otacek usporne jizdy";
			lblDriveQSaveIntervalUnit.AutoSize = true;
			lblDriveQSaveIntervalUnit.Location = new Point(90, 34);
			lblDriveQSaveIntervalUnit.Name = "lblDriveQSaveIntervalUnit";
			lblDriveQSaveIntervalUnit.Size = new Size(23, 13);
			lblDriveQSaveIntervalUnit.TabIndex = 31;
			lblDriveQSaveIntervalUnit.Text = "min";
			lblEconomicRevolutionsMax.AutoSize = true;
			lblEconomicRevolutionsMax.Location = new Point(90, 119);
			lblEconomicRevolutionsMax.Name = "lblEconomicRevolutionsMax";
			lblEconomicRevolutionsMax.Size = new Size(61, 13);
			lblEconomicRevolutionsMax.TabIndex = 28;
			lblEconomicRevolutionsMax.Text = "max otacky";
			lblEconomicRevolutionsMin.AutoSize = true;
			lblEconomicRevolutionsMin.Location = new Point(90, 93);
			lblEconomicRevolutionsMin.Name = "lblEconomicRevolutionsMin";
			lblEconomicRevolutionsMin.Size = new Size(58, 13);
			lblEconomicRevolutionsMin.TabIndex = 27;
			lblEconomicRevolutionsMin.Text = "min otacky";
			lblMaxSpeedUnit.AutoSize = true;
			lblMaxSpeedUnit.Location = new Point(90, 177);
			lblMaxSpeedUnit.Name = "lblMaxSpeedUnit";
			lblMaxSpeedUnit.Size = new Size(32, 13);
			lblMaxSpeedUnit.TabIndex = 26;
			lblMaxSpeedUnit.Text = "km/h";
			nudMaxGear.Location = new Point(31, 285);
			nudMaxGear.Maximum = 255;
			nudMaxGear.Name = "nudMaxGear";
			nudMaxGear.Size = new Size(53, 20);
			nudMaxGear.TabIndex = 5;
			nudMaxGear.TextAlign = HorizontalAlignment.Right;
			lblMaxRevolutionsUnit.AutoSize = true;
			lblMaxRevolutionsUnit.Location = new Point(90, 238);
			lblMaxRevolutionsUnit.Name = "lblMaxRevolutionsUnit";
			lblMaxRevolutionsUnit.Size = new Size(39, 13);
			lblMaxRevolutionsUnit.TabIndex = 24;
			lblMaxRevolutionsUnit.Text = "otacky";
			lblMaxGear.AutoSize = true;
			lblMaxGear.Location = new Point(11, 269);
			lblMaxGear.Name = "lblMaxGear";
			lblMaxGear.Size = new Size(212, 13);
			lblMaxGear.TabIndex = 23;
			lblMaxGear.Text = "dolni mez pro vypocet maximalniho prevodu";
			nudDriveQSaveInterval.Location = new Point(31, 32);
			nudDriveQSaveInterval.Maximum = 65535;
			nudDriveQSaveInterval.Name = "nudDriveQSaveInterval";
			nudDriveQSaveInterval.Size = new Size(53, 20);
			nudDriveQSaveInterval.TabIndex = 0;
			nudDriveQSaveInterval.TextAlign = HorizontalAlignment.Right;
			lblDriveQSaveInterval.AutoSize = true;
			lblDriveQSaveInterval.Location = new Point(11, 16);
			lblDriveQSaveInterval.Name = "lblDriveQSaveInterval";
			lblDriveQSaveInterval.Size = new Size(162, 13);
			lblDriveQSaveInterval.TabIndex = 20;
			lblDriveQSaveInterval.Text = "interval ukladani stavu do pameti";

			// tpTab1d
			tpTab1d.Controls.Add(gbTab1D);
			tpTab1d.Location = new Point(4, 22);
			tpTab1d.Name = "tpTab1d";
			tpTab1d.Padding = new Padding(3);
			tpTab1d.Size = new Size(521, 461);
			tpTab1d.TabIndex = 11;
			tpTab1d.Text = "tab1D";
			tpTab1d.UseVisualStyleBackColor = true;
			gbTab1D.Controls.Add(gbTab1DSlowdown);
			gbTab1D.Controls.Add(gbTab1DBraking);
			gbTab1D.Controls.Add(gbTab1DAccelerator);
			gbTab1D.Location = new Point(4, 3);
			gbTab1D.Name = "gbTab1D";
			gbTab1D.Size = new Size(509, 452);
			gbTab1D.TabIndex = 1;
			gbTab1D.TabStop = false;
			gbTab1DSlowdown.Controls.Add(lblItemSlowdown);
			gbTab1DSlowdown.Controls.Add(nudItemSlowdown);
			gbTab1DSlowdown.Controls.Add(lblIntervalSlowdown);
			gbTab1DSlowdown.Controls.Add(nudIntervalSlowdown);
			gbTab1DSlowdown.Location = new Point(6, 207);
			gbTab1DSlowdown.Name = "gbTab1DSlowdown";
			gbTab1DSlowdown.Size = new Size(497, 88);
			gbTab1DSlowdown.TabIndex = 56;
			gbTab1DSlowdown.TabStop = false;
			gbTab1DSlowdown.Text = "prubeh zpomaleni";
			lblItemSlowdown.AutoSize = true;
			lblItemSlowdown.Location = new Point(6, 57);
			lblItemSlowdown.Name = "lblItemSlowdown";
			lblItemSlowdown.Size = new Size(157, 13);
			lblItemSlowdown.TabIndex = 22;
			lblItemSlowdown.Text = "pocet zaznamu behem intervalu";
			nudItemSlowdown.Location = new Point(205, 58);
			nudItemSlowdown.Maximum = 255;
			nudItemSlowdown.Name = "nudItemSlowdown";
			nudItemSlowdown.Size = new Size(55, 20);
			nudItemSlowdown.TabIndex = 21;
			nudItemSlowdown.TextAlign = HorizontalAlignment.Right;
			lblIntervalSlowdown.AutoSize = true;
			lblIntervalSlowdown.Location = new Point(6, 32);
			lblIntervalSlowdown.Name = "lblIntervalSlowdown";
			lblIntervalSlowdown.Size = new Size(133, 13);
			lblIntervalSlowdown.TabIndex = 20;
			lblIntervalSlowdown.Text = "interval shromazdovani dat";
			nudIntervalSlowdown.Location = new Point(205, 30);
			nudIntervalSlowdown.Maximum = 65535;
			nudIntervalSlowdown.Name = "nudIntervalSlowdown";
			nudIntervalSlowdown.Size = new Size(55, 20);
			nudIntervalSlowdown.TabIndex = 5;
			nudIntervalSlowdown.TextAlign = HorizontalAlignment.Right;
			gbTab1DBraking.Controls.Add(lblItemBraking);
			gbTab1DBraking.Controls.Add(nudItemBraking);
			gbTab1DBraking.Controls.Add(lblIntervalBraking);
			gbTab1DBraking.Controls.Add(nudIntervalBraking);
			gbTab1DBraking.Location = new Point(6, 113);
			gbTab1DBraking.Name = "gbTab1DBraking";
			gbTab1DBraking.Size = new Size(497, 88);
			gbTab1DBraking.TabIndex = 55;
			gbTab1DBraking.TabStop = false;
			gbTab1DBraking.Text = "prubeh brzdeni";
			lblItemBraking.AutoSize = true;
			lblItemBraking.Location = new Point(6, 57);
			lblItemBraking.Name = "lblItemBraking";
			lblItemBraking.Size = new Size(157, 13);
			lblItemBraking.TabIndex = 22;
			lblItemBraking.Text = "pocet zaznamu behem intervalu";
			nudItemBraking.Location = new Point(205, 58);
			nudItemBraking.Maximum = 255;
			nudItemBraking.Name = "nudItemBraking";
			nudItemBraking.Size = new Size(55, 20);
			nudItemBraking.TabIndex = 21;
			nudItemBraking.TextAlign = HorizontalAlignment.Right;
			lblIntervalBraking.AutoSize = true;
			lblIntervalBraking.Location = new Point(6, 32);
			lblIntervalBraking.Name = "lblIntervalBraking";
			lblIntervalBraking.Size = new Size(133, 13);
			lblIntervalBraking.TabIndex = 20;
			lblIntervalBraking.Text = "interval shromazdovani dat";
			nudIntervalBraking.Location = new Point(205, 30);
			nudIntervalBraking.Maximum = 65535;
			nudIntervalBraking.Name = "nudIntervalBraking";
			nudIntervalBraking.Size = new Size(55, 20);
			nudIntervalBraking.TabIndex = 5;
			nudIntervalBraking.TextAlign = HorizontalAlignment.Right;
			gbTab1DAccelerator.Controls.Add(lblItemAccelerator);
			gbTab1DAccelerator.Controls.Add(nudItemAccelerator);
			gbTab1DAccelerator.Controls.Add(lblIntervalAccelerator);
			gbTab1DAccelerator.Controls.Add(nudIntervalAccelerator);
			gbTab1DAccelerator.Location = new Point(6, 19);
			gbTab1DAccelerator.Name = "gbTab1DAccelerator";
			gbTab1DAccelerator.Size = new Size(497, 88);
			gbTab1DAccelerator.TabIndex = 54;
			gbTab1DAccelerator.TabStop = false;
			gbTab1DAccelerator.Text = "prubeh plynu";
			lblItemAccelerator.AutoSize = true;
			lblItemAccelerator.Location = new Point(6, 57);
			lblItemAccelerator.Name = "lblItemAccelerator";
			lblItemAccelerator.Size = new Size(157, 13);
			lblItemAccelerator.TabIndex = 22;
			lblItemAccelerator.Text = "pocet zaznamu behem intervalu";
			nudItemAccelerator.Location = new Point(205, 58);
			nudItemAccelerator.Maximum = 255;
			nudItemAccelerator.Name = "nudItemAccelerator";
			nudItemAccelerator.Size = new Size(55, 20);
			nudItemAccelerator.TabIndex = 21;
			nudItemAccelerator.TextAlign = HorizontalAlignment.Right;
			lblIntervalAccelerator.AutoSize = true;
			lblIntervalAccelerator.Location = new Point(6, 32);
			lblIntervalAccelerator.Name = "lblIntervalAccelerator";
			lblIntervalAccelerator.Size = new Size(133, 13);
			lblIntervalAccelerator.TabIndex = 20;
			lblIntervalAccelerator.Text = "interval shromazdovani dat";
			nudIntervalAccelerator.Location = new Point(205, 30);
			nudIntervalAccelerator.Maximum = 65535;
			nudIntervalAccelerator.Name = "nudIntervalAccelerator";
			nudIntervalAccelerator.Size = new Size(55, 20);
			nudIntervalAccelerator.TabIndex = 5;
			nudIntervalAccelerator.TextAlign = HorizontalAlignment.Right;

			// tpTab2d
			tpTab2d.Controls.Add(gbTab2D);
			tpTab2d.Location = new Point(4, 22);
			tpTab2d.Name = "tpTab2d";
			tpTab2d.Padding = new Padding(3);
			tpTab2d.Size = new Size(521, 461);
			tpTab2d.TabIndex = 12;
			tpTab2d.Text = "tab2D";
			tpTab2d.UseVisualStyleBackColor = true;
			gbTab2D.Controls.Add(gbMN);
			gbTab2D.Location = new Point(4, 3);
			gbTab2D.Name = "gbTab2D";
			gbTab2D.Size = new Size(509, 452);
			gbTab2D.TabIndex = 1;
			gbTab2D.TabStop = false;
			gbMN.Controls.Add(txtMNRevolutionsStep);
			gbMN.Controls.Add(lblMNRevolutionsStep);
			gbMN.Controls.Add(txtMNRevolutionsStart);
			gbMN.Controls.Add(lblMNRevolutionsStart);
			gbMN.Controls.Add(lblMNCols);
			gbMN.Controls.Add(nudMNCols);
			gbMN.Controls.Add(lblMNRows);
			gbMN.Controls.Add(nudMNRows);
			gbMN.Location = new Point(6, 19);
			gbMN.Name = "gbMN";
			gbMN.Size = new Size(497, 154);
			gbMN.TabIndex = 55;
			gbMN.TabStop = false;
			gbMN.Text = "prubeh momentu a otacek pri danem zarazenem stupni";
			txtMNRevolutionsStep.Location = new Point(205, 115);
			txtMNRevolutionsStep.MaxLength = 4;
			txtMNRevolutionsStep.Name = "txtMNRevolutionsStep";
			txtMNRevolutionsStep.Size = new Size(53, 20);
			txtMNRevolutionsStep.TabIndex = 35;
			txtMNRevolutionsStep.TextAlign = HorizontalAlignment.Right;
			lblMNRevolutionsStep.AutoSize = true;
			lblMNRevolutionsStep.Location = new Point(6, 118);
			lblMNRevolutionsStep.Name = "lblMNRevolutionsStep";
			lblMNRevolutionsStep.Size = new Size(109, 13);
			lblMNRevolutionsStep.TabIndex = 36;
			lblMNRevolutionsStep.Text = "velikost kroku otacek";
			txtMNRevolutionsStart.Location = new Point(205, 89);
			txtMNRevolutionsStart.MaxLength = 4;
			txtMNRevolutionsStart.Name = "txtMNRevolutionsStart";
			txtMNRevolutionsStart.Size = new Size(53, 20);
			txtMNRevolutionsStart.TabIndex = 33;
			txtMNRevolutionsStart.TextAlign = HorizontalAlignment.Right;
			lblMNRevolutionsStart.AutoSize = true;
			lblMNRevolutionsStart.Location = new Point(6, 92);
			lblMNRevolutionsStart.Name = "lblMNRevolutionsStart";
			lblMNRevolutionsStart.Size = new Size(132, 13);
			lblMNRevolutionsStart.TabIndex = 34;
			lblMNRevolutionsStart.Text = "pocatecni hodnota otacek";
			lblMNCols.AutoSize = true;
			lblMNCols.Location = new Point(6, 57);
			lblMNCols.Name = "lblMNCols";
			lblMNCols.Size = new Size(74, 13);
			lblMNCols.TabIndex = 22;
			lblMNCols.Text = "pocet sloupcu";
			nudMNCols.Location = new Point(205, 58);
			nudMNCols.Maximum = 40;
			nudMNCols.Name = "nudMNCols";
			nudMNCols.Size = new Size(55, 20);
			nudMNCols.TabIndex = 21;
			nudMNCols.TextAlign = HorizontalAlignment.Right;
			lblMNRows.AutoSize = true;
			lblMNRows.Location = new Point(6, 32);
			lblMNRows.Name = "lblMNRows";
			lblMNRows.Size = new Size(64, 13);
			lblMNRows.TabIndex = 20;
			lblMNRows.Text = "pocet radku";
			nudMNRows.Location = new Point(205, 30);
			nudMNRows.Maximum = 40;
			nudMNRows.Name = "nudMNRows";
			nudMNRows.Size = new Size(55, 20);
			nudMNRows.TabIndex = 5;
			nudMNRows.TextAlign = HorizontalAlignment.Right;

			// tlacitka formulare
			btnImport.Location = new Point(8, 502);
			btnImport.Name = "btnImport";
			btnImport.Size = new Size(75, 23);
			btnImport.TabIndex = 3;
			btnImport.Text = "import";
			btnImport.UseVisualStyleBackColor = true;
			btnImport.Click += btnImport_Click;
			btnOk.DialogResult = DialogResult.OK;
			btnOk.Location = new Point(373, 502);
			btnOk.Name = "btnOk";
			btnOk.Size = new Size(75, 23);
			btnOk.TabIndex = 1;
			btnOk.Text = "ok";
			btnOk.UseVisualStyleBackColor = true;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(454, 502);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(75, 23);
			btnCancel.TabIndex = 2;
			btnCancel.Text = "storno";
			btnCancel.UseVisualStyleBackColor = true;
			btnDefault.Location = new Point(99, 502);
			btnDefault.Name = "btnDefault";
			btnDefault.Size = new Size(75, 23);
			btnDefault.TabIndex = 4;
			btnDefault.Text = "default";
			btnDefault.UseVisualStyleBackColor = true;
			btnDefault.Click += btnDefault_Click;
			lblEngineThrustMinUnit.AutoSize = true;
			lblEngineThrustMinUnit.Location = new Point(90, 340);
			lblEngineThrustMinUnit.Name = "lblEngineThrustMinUnit";
			lblEngineThrustMinUnit.Size = new Size(15, 13);
			lblEngineThrustMinUnit.TabIndex = 37;
			lblEngineThrustMinUnit.Text = "%";

			// formular
			AcceptButton = btnOk;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btnCancel;
			ClientSize = new Size(537, 534);
			Controls.Add(btnDefault);
			Controls.Add(btnCancel);
			Controls.Add(btnOk);
			Controls.Add(btnImport);
			Controls.Add(tc);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "AltaliaMU_29";
			ShowIcon = false;
			ShowInTaskbar = false;
			SizeGripStyle = SizeGripStyle.Hide;
			StartPosition = FormStartPosition.CenterParent;
			Text = "konfigurace mj";
			Load += AltaliaMU_29_Load;
			FormClosing += AltaliaMU_29_FormClosing;
			tc.ResumeLayout(false);
			tpGeneral.ResumeLayout(false);
			gb.ResumeLayout(false);
			gb.PerformLayout();
			tpPhoneNumber.ResumeLayout(false);
			gbPhone.ResumeLayout(false);
			gbPhoneNumber.ResumeLayout(false);
			gbPhoneNumber.PerformLayout();
			gbLegendPhone.ResumeLayout(false);
			gbLegendPhone.PerformLayout();
			tpIPAddress.ResumeLayout(false);
			gbIPAddress.ResumeLayout(false);
			gbIPLegend.ResumeLayout(false);
			gbIPLegend.PerformLayout();
			gbIP.ResumeLayout(false);
			gbIP.PerformLayout();
			gbAPN.ResumeLayout(false);
			gbAPN.PerformLayout();
			tpMode.ResumeLayout(false);
			gbMode.ResumeLayout(false);
			gbMode2.ResumeLayout(false);
			gbMode2.PerformLayout();
			nudSleepDelay.EndInit();
			nudUtc2Loc.EndInit();
			gbSavePeriods.ResumeLayout(false);
			gbSavePeriods.PerformLayout();
			nudSavePeriodOff.EndInit();
			nudSavePeriodOn.EndInit();
			tpMemory.ResumeLayout(false);
			gbMemory.ResumeLayout(false);
			gbMemory.PerformLayout();
			tpGPRS.ResumeLayout(false);
			gbGprs.ResumeLayout(false);
			gbGprs.PerformLayout();
			gbGprsRoaming.ResumeLayout(false);
			gbGprsRoaming.PerformLayout();
			nudGprsDelay.EndInit();
			tpAsync.ResumeLayout(false);
			gbAsync.ResumeLayout(false);
			dgvAsync.EndInit();
			gbAsyncOne.ResumeLayout(false);
			gbAsyncOne.PerformLayout();
			gbBinIn.ResumeLayout(false);
			gbBinIn.PerformLayout();
			panel8.ResumeLayout(false);
			panel8.PerformLayout();
			panel7.ResumeLayout(false);
			panel7.PerformLayout();
			panel6.ResumeLayout(false);
			panel6.PerformLayout();
			panel5.ResumeLayout(false);
			panel5.PerformLayout();
			panel4.ResumeLayout(false);
			panel4.PerformLayout();
			panel3.ResumeLayout(false);
			panel3.PerformLayout();
			panel2.ResumeLayout(false);
			panel2.PerformLayout();
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			nudAsyncDuration.EndInit();
			tpInput.ResumeLayout(false);
			gbInput.ResumeLayout(false);
			gbFuel.ResumeLayout(false);
			gbFuel.PerformLayout();
			gbEngine.ResumeLayout(false);
			gbEngine.PerformLayout();
			gbBinInXor.ResumeLayout(false);
			gbBinInXor.PerformLayout();
			tpDriveQ.ResumeLayout(false);
			gbDriveQ.ResumeLayout(false);
			gbDriveQ.PerformLayout();
			nudEngineThrustMin.EndInit();
			nudMaxGear.EndInit();
			nudDriveQSaveInterval.EndInit();
			tpTab1d.ResumeLayout(false);
			gbTab1D.ResumeLayout(false);
			gbTab1DSlowdown.ResumeLayout(false);
			gbTab1DSlowdown.PerformLayout();
			nudItemSlowdown.EndInit();
			nudIntervalSlowdown.EndInit();
			gbTab1DBraking.ResumeLayout(false);
			gbTab1DBraking.PerformLayout();
			nudItemBraking.EndInit();
			nudIntervalBraking.EndInit();
			gbTab1DAccelerator.ResumeLayout(false);
			gbTab1DAccelerator.PerformLayout();
			nudItemAccelerator.EndInit();
			nudIntervalAccelerator.EndInit();
			tpTab2d.ResumeLayout(false);
			gbTab2D.ResumeLayout(false);
			gbMN.ResumeLayout(false);
			gbMN.PerformLayout();
			nudMNCols.EndInit();
			nudMNRows.EndInit();
			ResumeLayout(false);
		}
		#endregion

	}
}
