/*
 * Shows the state of one vehicle, read from the database through the CommonObjects types. The
 * vehicle is shown live when the history id is -1; otherwise the given history record is shown.
 * CarStatus_Load translates the captions and replaces the placeholder labels on the binary-input,
 * binary-output and analog tabs with generated control arrays of 8, 8 and 4. It then creates the
 * status colour table and the signal list and calls LoadValues. LoadValues fills every tab from a
 * freshly built status object, and the refresh button repeats that call. Both paths show any
 * exception through the localizer instead of letting it escape.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Common.Forms
{
    /// <summary>
    /// Zobrazuje status automobilu.
    /// </summary>
    public partial class CarStatus : Form
    {
        CommonObjects.DB_CP m_DBCP;
        Localizer m_L;
        int m_IdCar;
        /// <summary>
        /// Any value other than -1 is passed on as a history id to CommonObjects.CarStatus, and it
        /// also removes the memory tab and hides the status box.
        /// </summary>
        int m_IdHistory; // pokud "-1" tak book
        /// <summary>
        /// These four arrays are created only in CarStatus_Load and stay null until then, so
        /// LoadValues must not run before the form has loaded.
        /// </summary>
        CheckBox[] CB_BinIns;
        CheckBox[] CB_BinOuts;
        Label[] L_Analogs;
        TextBox[] T_Analogs;

        /// <summary>
        /// Both objects are created in CarStatus_Load inside its try block. If either constructor
        /// throws, the field stays null, and every later LoadValues call fails and reports the
        /// error.
        /// </summary>
        CommonObjects.CarStatusColors m_Csc;
        CommonObjects.Signals m_Signals;

        /// <summary>
        /// Enum.
        /// </summary>
        private enum ALARMS
        {
            /// <summary>
            /// Each member is a single bit tested against cs.StatusCar, so one status can raise
            /// several alarms at once. For example, 0x00030000 ticks both the binary and the analog
            /// checkbox.
            /// </summary>
            Bin=0x00010000,
            Ana=0x00020000,
            Position = 0x00040000,
            NoGps = 0x00080000,
            Border=0x01000000,
        }

        /// <summary>
        /// Construktor.
        /// </summary>
        public CarStatus(CommonObjects.DB_CP DBCP, Localizer L, int IdCar, int IdHistory)
        {
            // The constructor only stores its arguments. No database access happens until the Load
            // event.
            InitializeComponent();

            m_DBCP = DBCP;
            m_L = L;
            m_IdCar = IdCar;
            m_IdHistory = IdHistory;
        }

        private void CarStatus_Load(object sender, EventArgs e)
        {
            // The same translated text goes to the window caption and to the title label. Text id
            // 31043 is used for the live view and 31044 for a history record.
            Text = L_Title.Text = m_L.GetString(m_IdHistory == -1 ? 31043 : 31044, L_Title.Text); // stav vozidla, black box vozidla
            B_Refresh.Text = m_L.GetString(31048, B_Refresh.Text); // aktualizovat
            B_Close.Text = m_L.GetString(10008, B_Close.Text); // zavrit
            G_Identification.Text = m_L.GetString(31045, G_Identification.Text); // identifikace vozidla
            L_Name.Text = m_L.GetString(10304, L_Name.Text); // Nazev
            L_Group.Text = m_L.GetString(10303, L_Group.Text); // Skupina
            L_SPZ.Text = m_L.GetString(10305, L_SPZ.Text); // SPZ
            L_Sim.Text = m_L.GetString(10306, L_Sim.Text); // sim
            L_SampleTime.Text = m_L.GetString(31046, L_SampleTime.Text); // cas mj
            // This is only a translated placeholder. LoadValues overwrites it with the name and
            // colours of the status colour chosen for the vehicle.
            T_Status.Text = m_L.GetString(10314, T_Status.Text); // staus
            // Tab Overview
            TP_Overview.Text = m_L.GetString(10386, TP_Overview.Text); // prehled
            L_OPlace.Text = m_L.GetString(10326, L_OPlace.Text); // misto
            CB_OGpsValid.Text = m_L.GetString(31050, CB_OGpsValid.Text); // gps poloha platna
            L_OGpsTime.Text = m_L.GetString(10319, L_OGpsTime.Text); // cas gps
            L_ODriver.Text = m_L.GetString(31177, L_ODriver.Text); // ridic
            L_OTrailer.Text = m_L.GetString(31178, L_OTrailer.Text); // naves
            L_OSpeed.Text = m_L.GetString(10330, L_OSpeed.Text); // rychlost
            L_OSpeed2.Text = m_L.GetString(10111, L_OSpeed2.Text); // kmh
            L_OTacho.Text = m_L.GetString(31179, L_OTacho.Text); // tacho
            // Tab Position
            TP_Position.Text = m_L.GetString(31095, TP_Position.Text); // pozice
            L_Place.Text = m_L.GetString(10326, L_Place.Text); // misto
            CB_GpsValid.Text = m_L.GetString(31050, CB_GpsValid.Text); // gps poloha platna
            L_Longitude.Text = m_L.GetString(10323, L_Longitude.Text); // delka
            L_Latitude.Text = m_L.GetString(10325, L_Latitude.Text); // sirka
            L_GpsTime.Text = m_L.GetString(10319, L_GpsTime.Text); // cas gps
            L_Speed.Text = m_L.GetString(10330, L_Speed.Text); // rychlost
            L_Speed2.Text = m_L.GetString(10111, L_Speed2.Text); // kmh
            L_Altitude.Text = m_L.GetString(10332, L_Altitude.Text); // vyska
            L_Altitude2.Text = m_L.GetString(10113, L_Altitude2.Text); // m
            L_Azimuth.Text = m_L.GetString(31183, L_Azimuth.Text); // smer
            // Tab Status
            TP_Status.Text = m_L.GetString(10315, TP_Status.Text); // stav vozidla
            L_Alarm.Text = m_L.GetString(10352, L_Alarm.Text); // alarm
            CB_AlarmBinary.Text = m_L.GetString(10337, CB_AlarmBinary.Text); // binarni
            CB_AlarmAnalog.Text = m_L.GetString(10343, CB_AlarmAnalog.Text); // analogovy
            CB_AlarmBorderWatch.Text = m_L.GetString(30088, CB_AlarmBorderWatch.Text); // hlidani hranic
            CB_AlarmInvalidGps.Text = m_L.GetString(31052, CB_AlarmInvalidGps.Text); // neplatna poloha
            L_DetectPosition.Text = m_L.GetString(31053, L_DetectPosition.Text); // detekce hranic
            CB_AlarmOutsideBorder.Text = m_L.GetString(31054, CB_AlarmOutsideBorder.Text); // poloha mimo hranice
            // Tab binary inputs
            TP_BinIn.Text = m_L.GetString(10373, TP_BinIn.Text); // bin. vstupy
            // The design-time hint label is removed so that it does not overlap the generated
            // checkboxes.
            TP_BinIn.Controls.Remove(L_BinIn);
            CB_BinIns = new CheckBox[8];
            for (int f = 0; f < 8; f++)
            {
                CB_BinIns[f] = new CheckBox();
                // The eight checkboxes form two columns of four. f / 4 picks the column, 220 px
                // apart, and f % 4 picks the row, 23 px apart. For example, f = 5 lands at (245,
                // 39).
                CB_BinIns[f].Location = new Point(25 + f / 4 * 220, 16 + f % 4 * 23);
                CB_BinIns[f].Width=150;
                CB_BinIns[f].Enabled = false;
                // The default caption is the translated word plus a number counted from 1.
                // LoadValues replaces it with the configured signal name where one exists.
                CB_BinIns[f].Text = m_L.GetString(10349, string.Empty) + " " + (f + 1).ToString(); // vstup
                TP_BinIn.Controls.Add(CB_BinIns[f]);
            }
            // Tab binary outputs
            TP_BinOut.Text = m_L.GetString(10374, TP_BinOut.Text); // bin. vystupy
            TP_BinOut.Controls.Remove(L_BinOut);
            CB_BinOuts = new CheckBox[8];
            for (int f = 0; f < 8; f++)
            {
                CB_BinOuts[f] = new CheckBox();
                CB_BinOuts[f].Location = new Point(25 + f / 4 * 220, 16 + f % 4 * 23);
                CB_BinOuts[f].Width = 150;
                CB_BinOuts[f].Enabled = false;
                CB_BinOuts[f].Text = m_L.GetString(10350, string.Empty) + " " + (f + 1).ToString(); // výstup
                TP_BinOut.Controls.Add(CB_BinOuts[f]);
            }
            // Tab analog inputs
            TP_Analogs.Text = m_L.GetString(10348, TP_Analogs.Text); // analogy
            TP_Analogs.Controls.Remove(L_Analog);
            L_Analogs = new Label[4];
            T_Analogs = new TextBox[4];
            for (int f = 0; f < 4; f++)
            {
                T_Analogs[f] = new TextBox();
                // Analog rows are 26 px apart, and each label sits 3 px below its text box. For
                // example, f = 2 puts the box at y 58 and the label at y 61.
                T_Analogs[f].Location = new Point(150, 6 + f * 26);
                T_Analogs[f].Size = new Size(48, 20);
                T_Analogs[f].TextAlign = HorizontalAlignment.Center;
                T_Analogs[f].ReadOnly = true;
                TP_Analogs.Controls.Add(T_Analogs[f]);

                L_Analogs[f] = new Label();
                L_Analogs[f].Location = new Point(25, 9 + f * 26);
                // This uses the same text id as the binary inputs, so analog rows start with the
                // same caption until LoadValues renames them.
                L_Analogs[f].Text = m_L.GetString(10349, string.Empty) + " " + (f + 1).ToString(); // vstup
                L_Analogs[f].AutoSize = true;
                TP_Analogs.Controls.Add(L_Analogs[f]);
            }

            L_PowerSupply.Text = m_L.GetString(31055, L_PowerSupply.Text); // napeti hlavni
            L_Battery.Text = m_L.GetString(31056, L_Battery.Text); // napeti baterie
            L_Revolutions.Text = m_L.GetString(31181, L_Revolutions.Text); // otacky
            L_Revolutions2.Text = m_L.GetString(31182, L_Revolutions2.Text); // ot/min
            L_Temperature.Text = m_L.GetString(31180, L_Temperature.Text); // teplota

            if (m_IdHistory == -1)
            {
                // Tab memory
                TP_Memory.Text = m_L.GetString(30104, TP_Memory.Text); // pamet
                L_UsedMemory.Text = m_L.GetString(31058, L_UsedMemory.Text); // pouzita pamet
                L_UsedMemory3.Text = m_L.GetString(31059, L_UsedMemory3.Text); // zaznamu
                L_MemoryRed.Text = m_L.GetString(31060, L_MemoryRed.Text); // pamet prectena
                L_MemoryDeleted.Text = m_L.GetString(31061, L_MemoryDeleted.Text); // pamet smazana
                L_LastSample.Text = m_L.GetString(31129, L_LastSample.Text); // posledni vzorek
                L_LastRecalc.Text = m_L.GetString(31128, L_LastRecalc.Text); // posledni recalc vzorek
            }
            else
            {
                // LoadValues tests the same m_IdHistory condition, so it never writes to this
                // removed tab.
                TC.TabPages.Remove(TP_Memory);
                T_Status.Visible = false;
            }

            // nactu prvni hodnoty
            try
            {
                // The colour table and the signal list are built once per form, while the status
                // itself is reread on every LoadValues call.
                m_Csc = new CommonObjects.CarStatusColors(m_DBCP, m_L);
                m_Signals = new CommonObjects.Signals(m_DBCP, m_IdCar);
                LoadValues();
            }
            catch (Exception ex)
            {
                m_L.ShowException(ex);
            }
        }

        /// <summary>
        /// Nacita z databaze informace.
        /// </summary>
        private void LoadValues()
        {
            int f;
            string cmd;
            ETSQLClass q = new ETSQLClass();
            // A new status object is built on each call, so each refresh rereads the vehicle or
            // history record from the database.
            CommonObjects.CarStatus cs = new CommonObjects.CarStatus(m_DBCP, m_IdCar, m_IdHistory);
            CommonObjects.SignalInfo si;
            CommonObjects.CarMJParams cmjp;
            CommonObjects.CarStatusColor csc = m_Csc.GetColor(cs);
            T_Name.Text = cs.Name;
            T_SPZ.Text = cs.SPZ;
            T_Group.Text = cs.GroupName;
            T_Sim.Text = cs.Phone;
            // All dates on this form use a fixed day.month.year 24-hour format, whatever the
            // culture.
            T_SampleTime.Text = cs.SampleTime.ToString("dd.MM.yyyy HH:mm:ss");
            T_Status.Text = csc.Name;
            T_Status.BackColor = csc.BC;
            T_Status.ForeColor = csc.FC;
            // Tab Overview
            T_OPlace.Text = string.Format("{0}\r\n{1}", cs.Country, cs.Locality);
            // Only the value 1 counts as a valid fix. Any other value leaves the box unchecked.
            CB_OGpsValid.Checked = cs.GpsValid == 1;
            T_OGpsTime.Text = cs.GpsTime.ToString("dd.MM.yyyy HH:mm:ss");
            T_ODriver.Text = cs.DriverName;
            T_OTrailer.Text = cs.TrailerName;
            T_OSpeed.Text = cs.Speed.ToString("0.00");
            T_OTacho.Text = cs.DistanceCan.ToString("0.00");
            // Tab Position
            T_Place.Text =  string.Format("{0}\r\n{1}", cs.Country, cs.Locality); 
            CB_GpsValid.Checked = cs.GpsValid == 1;
            T_Longitude.Text = cs.Wgs.StringX;
            T_Latitude.Text = cs.Wgs.StringY;
            T_GpsTime.Text = cs.GpsTime.ToString("dd.MM.yyyy HH:mm:ss");
            T_Speed.Text = cs.Speed.ToString("0.00");
            T_Altitude.Text = cs.Elevation.ToString("0");
            T_Azimuth.Text = cs.Azimuth.ToString("0");
            // Tab Status of car
            CB_AlarmBinary.Checked = (cs.StatusCar & (int)ALARMS.Bin) != 0;
            CB_AlarmAnalog.Checked = (cs.StatusCar & (int)ALARMS.Ana) != 0;
            CB_AlarmBorderWatch.Checked = (cs.StatusCar & (int)ALARMS.Position) != 0;
            CB_AlarmInvalidGps.Checked = (cs.StatusCar & (int)ALARMS.NoGps) != 0;
            CB_AlarmOutsideBorder.Checked = (cs.StatusCar & (int)ALARMS.Border) != 0;
            // Binary Inputs
            for (f = 0; f < 8; f++)
            {
                // The bit test takes the zero-based index f, while the signal list is looked up
                // with the one-based f + 1.
                CB_BinIns[f].Checked = cs.Inputs.IsBinIn(f);

                si = m_Signals.GetByIndex(f + 1, CommonObjects.Signals.TYPE.BI);
                // When no signal is configured or it has no SignalCID, the caption is left as it
                // was. That is the numbered default, or a name set by an earlier refresh.
                if (si!=null && si.SignalCID != null)
                {
                    CB_BinIns[f].Text = si.SignalName;
                }
            }            
            // Binary Outputs
            for (f = 0; f < 8; f++)
            {
                // Outputs only get their state. Their captions always keep the numbered defaults.
                CB_BinOuts[f].Checked = cs.Inputs.IsBinOut(f);
            }
            // Analogs
            for (f = 0; f < 4; f++)
            {
                // Ana is read at indexes 0 to 3, matching the four generated text boxes.
                T_Analogs[f].Text = cs.Inputs.Ana[f].ToString("0.00");

                si = m_Signals.GetByIndex(f + 1, CommonObjects.Signals.TYPE.AI);
                if (si != null && si.SignalCID != null)
                {
                    L_Analogs[f].Text = si.SignalName;
                }
            }
            // The remaining analog values go into the fixed designer text boxes, separate from the
            // generated array above.
            T_PowerSupply.Text = cs.PowerMain.ToString("0.00");
            T_Battery.Text = cs.PowerBak.ToString("0.00");
            T_Revolutions.Text = cs.Revolutions.ToString();
            T_Temperature.Text = cs.Temperature.ToString("0.0");
            // TP_Memory
            if (m_IdHistory == -1)
            {
                cmjp = new CommonObjects.CarMJParams(m_DBCP, m_IdCar, null);
                // Dates not later than 1 Jan 1901 are treated as unset, and their text boxes are
                // not touched. They stay empty on first load, or keep the previous value after a
                // refresh.
                if (cmjp.MemPercentTime > new DateTime(1901, 1, 1))
                {
                    T_UsedMemory.Text = cmjp.MemPercent.ToString();
                    T_UsedMemory2.Text = cmjp.MemRecords.ToString();
                    T_TimePercent.Text = cmjp.MemPercentTime.ToString("dd.MM.yyyy HH:mm:ss");
                }
                if (cmjp.MemLoadTime > new DateTime(1901, 1, 1))
                {
                    T_MemoryRed.Text = cmjp.MemLoadTime.ToString("dd.MM.yyyy HH:mm:ss");
                }
                if (cmjp.MemClearTime > new DateTime(1901, 1, 1))
                {
                    T_MemoryDeleted.Text = cmjp.MemClearTime.ToString("dd.MM.yyyy HH:mm:ss");
                }
                cmd = string.Format("select etuser.GetLastCarHistorySample({0})", m_IdCar);
                // The scalar result is converted to a DateTime. ToLocalTime then shifts it from
                // UTC, and a value of Unspecified kind is also treated as UTC.
                DateTime lastTime = q.GetScalar(m_DBCP, cmd, ProcType.OutputTable).ToDateTime();
                DateTime lastTime2 = lastTime.ToLocalTime();
                if (lastTime2 > new DateTime(1901, 1, 1))
                {
                    T_LastSample.Text = lastTime2.ToString("dd.MM.yyyy HH:mm:ss");
                }
                cmd = string.Format("select etuser.GetLastRecalcSample({0})", m_IdCar);
                // This function's result is read as an OLE Automation date number. A result of 0
                // becomes 30 Dec 1899, which falls below the 1901 threshold, so the box stays
                // blank.
                lastTime = DateTime.FromOADate(q.GetScalar(m_DBCP, cmd, ProcType.OutputTable).ToDouble());
                lastTime2 = lastTime.ToLocalTime();
                if (lastTime2 > new DateTime(1901, 1, 1))
                {
                    T_LastRecalc.Text = lastTime2.ToString("dd.MM.yyyy HH:mm:ss");
                }
            }
        }

        private void B_Refresh_Click(object sender, EventArgs e)
        {
            try
            {
                // A failure while reloading is only reported, and the form stays open showing the
                // values from the last successful load.
                LoadValues();
            }
            catch (Exception ex)
            {
                m_L.ShowException(ex);
            }
        }
    }
}
