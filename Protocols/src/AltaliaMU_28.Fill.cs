/*
 * Copies the configuration held in m_BBPs and m_BBPs_DB into the controls of the AltaliaMU_28
 * form. FillData walks the parameter set key by key, often by slot index. It turns each stored
 * string into text, a checkbox state from one bit, a radio choice, a number or a time picker
 * value. Partway through it calls FillAsync. FillAsync rebuilds the asynchronous event grid from
 * m_Async and labels the eight binary inputs from m_CarIos. The form must already hold these
 * collections before FillData runs, because every control is read straight from them with no
 * fallback.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Common;
using System.Security.Cryptography;
namespace Protocols
{
 public partial class AltaliaMU_28 : Form
    {
        #region Methods

        private void FillData()
        {
            // DateTime.MinValue marks a MODE parameter that has never been edited, and then the
            // fallback text from m_L.GetString is shown. Otherwise the stored time is converted to
            // local time and formatted day first, so an edit at 14:05:09 on 3 March shows as
            // 03.03.yyyy 14:05:09.
            txtTimeEdit.Text =  m_BBPs.Find("MODE").EditTime == DateTime.MinValue? m_L.GetString(30114, "dosud nezmeneno") : m_BBPs.Find("MODE").EditTime.ToLocalTime().ToString("dd.MM.yyyy HH:mm:ss");
            
            // The acknowledgement time comes from m_BBPs_DB, not m_BBPs, and uses RealTime rather
            // than EditTime. It uses the same MinValue sentinel for the case where nothing has
            // been confirmed yet.
            txtTimeAck.Text = m_BBPs_DB.Find("CONFIG_SAVED_TO_MJ").RealTime == DateTime.MinValue ? m_L.GetString(30118, "dosud nepotvrzeno") : m_BBPs_DB.Find("CONFIG_SAVED_TO_MJ").RealTime.ToLocalTime().ToString("dd.MM.yyyy HH:mm:ss");
            // Builds three lines joined by Environment.NewLine: the car name, the SIM, and the
            // communication protocol read from m_BBPs_DB.
            txtInfo.Text = m_L.GetString(10302, "Vozidlo") + " " + m_MjInfo.CarName + Environment.NewLine +
                m_L.GetString(10306, "SIM") + ": " + m_MjInfo.Sim + Environment.NewLine +
                m_L.GetString(30112, "Komunikace") + ": " + m_BBPs_DB.Find("COMM_PROTOCOL").EditValue;
            // Eight phone slots are indexed 0 to 7 under PHONE_NUMBER and PHONE_FLAGS. Each slot's
            // flags value feeds five checkboxes, with suffix a to e reading bits 0 to 4. So
            // chbPhone3c shows bit 2 of slot 2.
            txtPhone1.Text = m_BBPs.Find("PHONE_NUMBER", 0).EditValue;
            chbPhone1a.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 0).EditValue, 0);
            chbPhone1b.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 0).EditValue, 1);
            chbPhone1c.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 0).EditValue, 2);
            chbPhone1d.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 0).EditValue, 3);
            chbPhone1e.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 0).EditValue, 4);
            txtPhone2.Text = m_BBPs.Find("PHONE_NUMBER", 1).EditValue;
            chbPhone2a.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 1).EditValue, 0);
            chbPhone2b.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 1).EditValue, 1);
            chbPhone2c.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 1).EditValue, 2);
            chbPhone2d.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 1).EditValue, 3);
            chbPhone2e.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 1).EditValue, 4);
            // Slot index is always the phone number minus one: txtPhone3 and chbPhone3a to
            // chbPhone3e all read index 2.
            txtPhone3.Text = m_BBPs.Find("PHONE_NUMBER", 2).EditValue;
            chbPhone3a.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 2).EditValue, 0);
            chbPhone3b.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 2).EditValue, 1);
            chbPhone3c.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 2).EditValue, 2);
            chbPhone3d.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 2).EditValue, 3);
            chbPhone3e.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 2).EditValue, 4);
            txtPhone4.Text = m_BBPs.Find("PHONE_NUMBER", 3).EditValue;
            chbPhone4a.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 3).EditValue, 0);
            chbPhone4b.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 3).EditValue, 1);
            chbPhone4c.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 3).EditValue, 2);
            chbPhone4d.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 3).EditValue, 3);
            chbPhone4e.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 3).EditValue, 4);
            txtPhone5.Text = m_BBPs.Find("PHONE_NUMBER", 4).EditValue;
            chbPhone5a.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 4).EditValue, 0);
            chbPhone5b.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 4).EditValue, 1);
            chbPhone5c.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 4).EditValue, 2);
            chbPhone5d.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 4).EditValue, 3);
            chbPhone5e.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 4).EditValue, 4);
            // Slots 5 to 7 follow the same pattern, and the last slot used is index 7.
            txtPhone6.Text = m_BBPs.Find("PHONE_NUMBER", 5).EditValue;
            chbPhone6a.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 5).EditValue, 0);
            chbPhone6b.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 5).EditValue, 1);
            chbPhone6c.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 5).EditValue, 2);
            chbPhone6d.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 5).EditValue, 3);
            chbPhone6e.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 5).EditValue, 4);
            txtPhone7.Text = m_BBPs.Find("PHONE_NUMBER", 6).EditValue;
            chbPhone7a.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 6).EditValue, 0);
            chbPhone7b.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 6).EditValue, 1);
            chbPhone7c.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 6).EditValue, 2);
            chbPhone7d.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 6).EditValue, 3);
            chbPhone7e.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 6).EditValue, 4);
            txtPhone8.Text = m_BBPs.Find("PHONE_NUMBER", 7).EditValue;
            chbPhone8a.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 7).EditValue, 0);
            chbPhone8b.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 7).EditValue, 1);
            chbPhone8c.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 7).EditValue, 2);
            chbPhone8d.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 7).EditValue, 3);
            chbPhone8e.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("PHONE_FLAGS", 7).EditValue, 4);
            // Message text is copied verbatim without parsing, so any string value is accepted
            // here.
            txtAlarmSMS.Text = m_BBPs.Find("MSG_TEXT").EditValue;
            // IP_ADDRESS, IP_PORT and IP_FLAGS each have eight indexed entries, 0 to 7, matching
            // the control numbers 1 to 8. Addresses and ports go into text boxes as raw strings,
            // so they are not validated at this point.
            txtIP1.Text = m_BBPs.Find("IP_ADDRESS", 0).EditValue;
            txtIP2.Text = m_BBPs.Find("IP_ADDRESS", 1).EditValue;
            txtIP3.Text = m_BBPs.Find("IP_ADDRESS", 2).EditValue;
            txtIP4.Text = m_BBPs.Find("IP_ADDRESS", 3).EditValue;
            txtIP5.Text = m_BBPs.Find("IP_ADDRESS", 4).EditValue;
            txtIP6.Text = m_BBPs.Find("IP_ADDRESS", 5).EditValue;
            txtIP7.Text = m_BBPs.Find("IP_ADDRESS", 6).EditValue;
            txtIP8.Text = m_BBPs.Find("IP_ADDRESS", 7).EditValue;
            txtPort1.Text = m_BBPs.Find("IP_PORT", 0).EditValue;
            txtPort2.Text = m_BBPs.Find("IP_PORT", 1).EditValue;
            txtPort3.Text = m_BBPs.Find("IP_PORT", 2).EditValue;
            txtPort4.Text = m_BBPs.Find("IP_PORT", 3).EditValue;
            txtPort5.Text = m_BBPs.Find("IP_PORT", 4).EditValue;
            txtPort6.Text = m_BBPs.Find("IP_PORT", 5).EditValue;
            txtPort7.Text = m_BBPs.Find("IP_PORT", 6).EditValue;
            txtPort8.Text = m_BBPs.Find("IP_PORT", 7).EditValue;
            // Each IP slot uses only two flag bits: suffix a is bit 0 and suffix b is bit 1.
            chbIP1a.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("IP_FLAGS", 0).EditValue, 0);
            chbIP1b.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("IP_FLAGS", 0).EditValue, 1);
            chbIP2a.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("IP_FLAGS", 1).EditValue, 0);
            chbIP2b.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("IP_FLAGS", 1).EditValue, 1);
            chbIP3a.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("IP_FLAGS", 2).EditValue, 0);
            chbIP3b.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("IP_FLAGS", 2).EditValue, 1);
            chbIP4a.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("IP_FLAGS", 3).EditValue, 0);
            chbIP4b.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("IP_FLAGS", 3).EditValue, 1);
            chbIP5a.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("IP_FLAGS", 4).EditValue, 0);
            chbIP5b.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("IP_FLAGS", 4).EditValue, 1);
            chbIP6a.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("IP_FLAGS", 5).EditValue, 0);
            chbIP6b.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("IP_FLAGS", 5).EditValue, 1);
            chbIP7a.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("IP_FLAGS", 6).EditValue, 0);
            chbIP7b.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("IP_FLAGS", 6).EditValue, 1);
            chbIP8a.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("IP_FLAGS", 7).EditValue, 0);
            chbIP8b.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("IP_FLAGS", 7).EditValue, 1);
            // APN name, user and password are copied as raw strings into their text boxes.
            txtAPN.Text = m_BBPs.Find("GPRS_APN").EditValue;
            txtAPNLogin.Text = m_BBPs.Find("GPRS_APN_USER").EditValue;
            txtAPNPassword.Text = m_BBPs.Find("GPRS_APN_PASSWORD").EditValue;

            // MODE is stored counting from 1 while the combo index counts from 0, so a stored "1"
            // selects the first entry and "3" the third. A non-numeric value makes Convert.ToInt32
            // throw FormatException and stops the rest of the fill.
            cmbMode.SelectedIndex = Convert.ToInt32(m_BBPs.Find("MODE").EditValue) - 1;
            // NumericUpDown.Value throws ArgumentOutOfRangeException when the converted number
            // lies outside the control's Minimum and Maximum. Every nud assignment below therefore
            // needs the stored value to fit the designer range.
            nudSleepDelay.Value = Convert.ToDecimal(m_BBPs.Find("SLEEP_DELAY").EditValue);
            nudSavePeriodOn.Value = Convert.ToDecimal(m_BBPs.Find("SAVE_DATA_PERIOD_ON").EditValue);
            nudSavePeriodOff.Value = Convert.ToDecimal(m_BBPs.Find("SAVE_DATA_PERIOD_OFF").EditValue);
            nudUtc2Loc.Value = Convert.ToDecimal(m_BBPs.Find("UTC2LOC").EditValue);
            // FillAsync runs here, between the general settings and the status-sending settings.
            // It reads m_Async and m_CarIos rather than m_BBPs.
            FillAsync();
            // Unlike MODE, SEND_STATUS_MODE is used directly as a zero-based index, so a stored
            // "0" selects the first entry.
            cmbStatusSendMode.SelectedIndex = Convert.ToInt32(m_BBPs.Find("SEND_STATUS_MODE").EditValue);
            nudPeriodNormal.Value = Convert.ToDecimal(m_BBPs.Find("SEND_STATUS_PERIOD_NORMAL").EditValue);
            nudPeriodAlarm.Value = Convert.ToDecimal(m_BBPs.Find("SEND_STATUS_PERIOD_ALARM").EditValue);
            // Send times are stored as minutes after midnight. They are added to a fixed date only
            // to get a DateTime, so "90" gives 01:30 and "1440" rolls over to 00:00 on the next
            // day.
            dtpSendStatusTime1.Value = new DateTime(2000, 1, 1).AddMinutes(Convert.ToDouble(m_BBPs.Find("SEND_STATUS_TIME", 0).EditValue));
            dtpSendStatusTime2.Value = new DateTime(2000, 1, 1).AddMinutes(Convert.ToDouble(m_BBPs.Find("SEND_STATUS_TIME", 1).EditValue));
            dtpSendStatusTime3.Value = new DateTime(2000, 1, 1).AddMinutes(Convert.ToDouble(m_BBPs.Find("SEND_STATUS_TIME", 2).EditValue));
            dtpSendStatusTime4.Value = new DateTime(2000, 1, 1).AddMinutes(Convert.ToDouble(m_BBPs.Find("SEND_STATUS_TIME", 3).EditValue));
            dtpSendStatusTime5.Value = new DateTime(2000, 1, 1).AddMinutes(Convert.ToDouble(m_BBPs.Find("SEND_STATUS_TIME", 4).EditValue));
            dtpSendStatusTime6.Value = new DateTime(2000, 1, 1).AddMinutes(Convert.ToDouble(m_BBPs.Find("SEND_STATUS_TIME", 5).EditValue));
            // ITEM_CFG is one value whose bits 0 to 27 drive chbMem1 to chbMem28. Box N shows bit
            // N-1, so chbMem10 reads bit 9.
            chbMem1.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 0);
            chbMem2.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 1);
            chbMem3.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 2);
            chbMem4.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 3);
            chbMem5.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 4);
            chbMem6.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 5);
            chbMem7.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 6);
            chbMem8.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 7);
            chbMem9.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 8);
            chbMem10.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 9);
            chbMem11.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 10);
            chbMem12.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 11);
            chbMem13.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 12);
            chbMem14.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 13);
            chbMem15.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 14);
            chbMem16.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 15);
            chbMem17.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 16);
            chbMem18.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 17);
            chbMem19.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 18);
            chbMem20.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 19);
            chbMem21.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 20);
            chbMem22.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 21);
            chbMem23.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 22);
            chbMem24.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 23);
            chbMem25.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 24);
            chbMem26.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 25);
            chbMem27.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 26);
            chbMem28.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 27);
            // BYTE_CIDLO feeds only three boxes, from bits 0, 1 and 7. Bits 2 to 6 are not shown
            // anywhere in this method.
            chbMemIgnored1.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("BYTE_CIDLO").EditValue, 0);
            chbMemIgnored2.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("BYTE_CIDLO").EditValue, 1);
            chbMemIgnored3.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("BYTE_CIDLO").EditValue, 7);
            // These values are assigned to form members rather than to controls directly. Each
            // must parse as an integer or Convert.ToInt32 throws.
            AcceleratorBound1 = Convert.ToInt32(m_BBPs.Find("ACCELERATOR_BOUND_1").EditValue);
            AcceleratorBound2 = Convert.ToInt32(m_BBPs.Find("ACCELERATOR_BOUND_2").EditValue);
            AcceleratorBound3 = Convert.ToInt32(m_BBPs.Find("ACCELERATOR_BOUND_3").EditValue);
            CriticalBrakingSpeed = Convert.ToInt32(m_BBPs.Find("CRITICAL_BRAKING_SPEED").EditValue);
            // The stored braking time is in tenths. Dividing by 10.0 keeps the fraction, so "25"
            // becomes 2.5, whereas integer division by 10 would give 2.
            CriticalBrakingTime = Convert.ToInt32(m_BBPs.Find("CRITICAL_BRAKING_TIME").EditValue) / 10.0;
            // This is a string comparison: "1" selects rbGprs2 and "2" selects rbGprs3. Any other
            // text, including "0", an empty string or " 1" with a space, falls through to rbGprs1.
            switch (m_BBPs.Find("GPRS_TYPE").EditValue)
            {
                case  "1" :
                    rbGprs2.Checked =  true;
                    break;
                case "2":
                     rbGprs3.Checked =  true;
                    break;
                default:
                    rbGprs1.Checked = true;
                    break;
            }
            // GPRS_TIME_MASK must parse as an integer because, unlike the flag values further
            // down, this conversion has no try/catch.
            int gprs_mask = Convert.ToInt32(m_BBPs.Find("GPRS_TIME_MASK").EditValue);
                // All six GPRS times are loaded whether or not their mask bit is set. A disabled
                // picker still shows its stored time, in minutes after midnight as with the send
                // times.
                dtpGprs1.Value = (new DateTime(2000, 1, 1)).AddMinutes(Convert.ToDouble(m_BBPs.Find("GPRS_TIME", 0).EditValue));
                dtpGprs2.Value = (new DateTime(2000, 1, 1)).AddMinutes(Convert.ToDouble(m_BBPs.Find("GPRS_TIME", 1).EditValue));
                dtpGprs3.Value = (new DateTime(2000, 1, 1)).AddMinutes(Convert.ToDouble(m_BBPs.Find("GPRS_TIME", 2).EditValue));
                dtpGprs4.Value = (new DateTime(2000, 1, 1)).AddMinutes(Convert.ToDouble(m_BBPs.Find("GPRS_TIME", 3).EditValue));
                dtpGprs5.Value = (new DateTime(2000, 1, 1)).AddMinutes(Convert.ToDouble(m_BBPs.Find("GPRS_TIME", 4).EditValue));
                dtpGprs6.Value = (new DateTime(2000, 1, 1)).AddMinutes(Convert.ToDouble(m_BBPs.Find("GPRS_TIME", 5).EditValue));
                // Povoleni X-tého buzení
                if ((gprs_mask & 0x1) == 0x1)
                {
                    // The chained assignment sets chbGprs1.Checked first and then copies the same
                    // value to the picker's Enabled. Box and picker therefore always agree after
                    // the fill.
                    this.dtpGprs1.Enabled = chbGprs1.Checked = true;
                }
                else
                {
                    this.dtpGprs1.Enabled = chbGprs1.Checked = false;
                }
                // Mask bits 0 to 5 map to slots 1 to 6. For example, mask 5 (binary 101) enables
                // slots 1 and 3 and disables the other four.
                if ((gprs_mask & 0x2) == 0x2)
                {
                    this.dtpGprs2.Enabled = chbGprs2.Checked = true;
                }
                else
                {
                    this.dtpGprs2.Enabled = chbGprs2.Checked = false;
                }
                if ((gprs_mask & 0x4) == 0x4)
                {
                    this.dtpGprs3.Enabled = chbGprs3.Checked = true;
                }
                else
                {
                    this.dtpGprs3.Enabled = chbGprs3.Checked = false;
                }
                if ((gprs_mask & 0x8) == 0x8)
                {
                    this.dtpGprs4.Enabled = chbGprs4.Checked = true;
                }
                else
                {
                    this.dtpGprs4.Enabled = chbGprs4.Checked = false;
                }
                if ((gprs_mask & 0x10) == 0x10)
                {
                    this.dtpGprs5.Enabled = chbGprs5.Checked = true;
                }
                else
                {
                    this.dtpGprs5.Enabled = chbGprs5.Checked = false;
                }
                // 0x20 is bit 5, the last slot. Bits above it are not read.
                if ((gprs_mask & 0x20) == 0x20)
                {
                    this.dtpGprs6.Enabled = chbGprs6.Checked = true;
                }
                else
                {
                    this.dtpGprs6.Enabled = chbGprs6.Checked = false;
                }
                // The window start is stored as minutes after midnight, like the other times.
                dtpGprsFrom.Value = (new DateTime(2000, 1, 1)).AddMinutes(Convert.ToDouble(m_BBPs.Find("GPRS_TIME_FROM").EditValue));
                // The end time is the start plus a length in minutes, not a second time of day. So
                // a start of 1320 (22:00) with length 180 gives 01:00 on the following day.
                dtpGprsTo.Value = dtpGprsFrom.Value.AddMinutes(Convert.ToDouble(m_BBPs.Find("GPRS_TIME_LENGTH").EditValue));
                // Only the exact string "1" ticks these boxes. "0", "true", an empty string or
                // anything else leaves them unchecked.
                chbGprsSMSTunneling.Checked = (m_BBPs.Find("GPRS_SMS_TUNNELING").EditValue == "1") ? true : false;
                chbNATStillAlive.Checked = (m_BBPs.Find("GPRS_NAT_STILL_ALIVE").EditValue == "1") ? true : false;
                // Both values must fit the range of their numeric controls, as with every Value
                // assignment in this method.
                nudGprsDelay.Value = Convert.ToDecimal(m_BBPs.Find("autosend_delay").EditValue);
                nudSendStatusTimeNoGps.Value = Convert.ToDecimal(m_BBPs.Find("SEND_STATUS_NOGPS_DELAY").EditValue);
                nudAlaramNoGpsDealy.Value = Convert.ToDecimal(m_BBPs.Find("ALARM_NOGPS_DELAY").EditValue);
                // The zero default matters: if Convert.ToInt32 fails, the empty catch leaves
                // bin_in_xor at 0 and the fill continues.
                int bin_in_xor = 0;
                try
                {
                    bin_in_xor = Convert.ToInt32(m_BBPs.Find("BIN_IN_XOR").EditValue);
                }
                catch { }
                // Bits 0 to 7 map to chbBinInXor1 to chbBinInXor8. These branches only ever set
                // Checked to true, so a clear bit leaves the box in whatever state it already had.
                if ((bin_in_xor & 0x1) == 0x1)
                {
                    chbBinInXor1.Checked = true;
                }
                if ((bin_in_xor & 0x2) == 0x2)
                {
                    chbBinInXor2.Checked = true;
                }
                if ((bin_in_xor & 0x4) == 0x4)
                {
                    chbBinInXor3.Checked = true;
                }
                if ((bin_in_xor & 0x8) == 0x8)
                {
                    chbBinInXor4.Checked = true;
                }
                if ((bin_in_xor & 0x10) == 0x10)
                {
                    chbBinInXor5.Checked = true;
                }
                if ((bin_in_xor & 0x20) == 0x20)
                {
                    chbBinInXor6.Checked = true;
                }
                if ((bin_in_xor & 0x40) == 0x40)
                {
                    chbBinInXor7.Checked = true;
                }
                if ((bin_in_xor & 0x80) == 0x80)
                {
                    chbBinInXor8.Checked = true;
                }
                // An input's label is replaced only when its name is non-empty and is not a single
                // space. The new text is the prefix from m_L, then the input number and " - ",
                // then the name. If not, the designer text stays.
                if (m_CarIos.Find("BI_01").Name.Length > 0 && m_CarIos.Find("BI_01").Name != " ")
                {
                    chbBinInXor1.Text = m_L.GetString(10333, "vstup c.") + "1 - " + m_CarIos.Find("BI_01").Name;
                }
                if (m_CarIos.Find("BI_02").Name.Length > 0 && m_CarIos.Find("BI_02").Name != " ")
                {
                    chbBinInXor2.Text = m_L.GetString(10333, "vstup c.") + "2 - " + m_CarIos.Find("BI_02").Name;
                }
                if (m_CarIos.Find("BI_03").Name.Length > 0 && m_CarIos.Find("BI_03").Name != " ")
                {
                    chbBinInXor3.Text = m_L.GetString(10333, "vstup c.") + "3 - " + m_CarIos.Find("BI_03").Name;
                }
                if (m_CarIos.Find("BI_04").Name.Length > 0 && m_CarIos.Find("BI_04").Name != " ")
                {
                    chbBinInXor4.Text = m_L.GetString(10333, "vstup c.") + "4 - " + m_CarIos.Find("BI_04").Name;
                }
                if (m_CarIos.Find("BI_05").Name.Length > 0 && m_CarIos.Find("BI_05").Name != " ")
                {
                    chbBinInXor5.Text = m_L.GetString(10333, "vstup c.") + "5 - " + m_CarIos.Find("BI_05").Name;
                }
                if (m_CarIos.Find("BI_06").Name.Length > 0 && m_CarIos.Find("BI_06").Name != " ")
                {
                    chbBinInXor6.Text = m_L.GetString(10333, "vstup c.") + "6 - " + m_CarIos.Find("BI_06").Name;
                }
                if (m_CarIos.Find("BI_07").Name.Length > 0 && m_CarIos.Find("BI_07").Name != " ")
                {
                    chbBinInXor7.Text = m_L.GetString(10333, "vstup c.") + "7 - " + m_CarIos.Find("BI_07").Name;
                }
                if (m_CarIos.Find("BI_08").Name.Length > 0 && m_CarIos.Find("BI_08").Name != " ")
                {
                    chbBinInXor8.Text = m_L.GetString(10333, "vstup c.") + "8 - " + m_CarIos.Find("BI_08").Name;
                }

                // Same pattern as bin_in_xor: a value that does not parse leaves 0, and only set
                // bits change a box. Bits 0 to 3 drive chbFuel1 to chbFuel4.
                int fuel_flags = 0;
                try
                {
                    fuel_flags = Convert.ToInt32(m_BBPs.Find("FUEL_FLAGS").EditValue);
                }
                catch { }
                if ((fuel_flags & 0x1) == 0x1)
                {
                    chbFuel1.Checked = true;
                }
                if ((fuel_flags & 0x2) == 0x2)
                {
                    chbFuel2.Checked = true;
                }
                if ((fuel_flags & 0x4) == 0x4)
                {
                    chbFuel3.Checked = true;
                }
                if ((fuel_flags & 0x8) == 0x8)
                {
                    chbFuel4.Checked = true;
                }
                //Spusteni motoru
                int motor_flags = 0;
                // A parse failure leaves motor_flags at 0, which selects rbEngine1 below.
                try
                {
                    motor_flags = Convert.ToInt32(m_BBPs.Find("MOTOR_FLAGS").EditValue);
                }
                catch { }
                // Values 0, 1 and 2 select rbEngine1, rbEngine2 and rbEngine3. Any other number
                // selects none here, leaving the group as it was.
                if (motor_flags == 0)
                {
                    rbEngine1.Checked = true;
                }
                if (motor_flags == 1)
                {
                    rbEngine2.Checked = true;
                }
                if (motor_flags == 2)
                {
                    rbEngine3.Checked = true;
                }

                // nastaveni QDrive
                nudDriveQSaveInterval.Value = Convert.ToDecimal(m_BBPs.Find("DriveQ_SaveInterval").EditValue);
                // The DriveQ revolution and speed limits are copied as raw strings, so no parse
                // can fail on them here. nudMaxGear below still needs a numeric value in range.
                txtEconomicRevolutionsMin.Text = m_BBPs.Find("DriveQ_EconomicRevolutionsMin").EditValue;
                txtEconomicRevolutionsMax.Text = m_BBPs.Find("DriveQ_EconomicRevolutionsMax").EditValue;
                txtMaxSpeed.Text = m_BBPs.Find("DriveQ_MaxSpeed").EditValue;
                txtMaxRevolutions.Text = m_BBPs.Find("DriveQ_MaxRevolutions").EditValue;
                // This DriveQ value is the only one after the save interval that goes into a
                // numeric control, so it is the only one that can throw a range error.
                nudMaxGear.Value = Convert.ToDecimal(m_BBPs.Find("DriveQ_MaxGear").EditValue);
                
        }
        /// <summary>
        /// FillAsync rebuilds the event grid from m_Async and refreshes the eight input description
        /// labels from m_CarIos. It can be called again after the list changes because it clears
        /// the rows first and then restores the selected cell.
        /// </summary>
        private void FillAsync()
        {
            // (-1, -1) means no cell was selected. The position is saved as column and row because
            // Rows.Clear below discards the selection.
            Point cell_ss = new Point(-1, -1);
            // Only the first selected cell is remembered, even when several are selected.
            if (dgvAsync.SelectedCells.Count > 0) cell_ss = new Point(dgvAsync.SelectedCells[0].ColumnIndex, dgvAsync.SelectedCells[0].RowIndex);
            dgvAsync.Rows.Clear();

            foreach (AsyncEvent ev in m_Async)
            {
                // Events marked for deletion stay in m_Async but get no row, so row indexes and
                // list positions can differ.
                if (ev.DbStatus == DBStatus.Delete) continue;
                // Rows.Add fills the first two columns with the active flag and the name, and
                // returns the new row's index.
                int newrow = dgvAsync.Rows.Add(ev.Active, ev.Name);
                // The row's Tag keeps a reference to its AsyncEvent, so code working on a row
                // reaches the event through Tag rather than by index.
                dgvAsync.Rows[newrow].Tag = ev;
                dgvAsync.Rows[newrow].Height = 18;
           }
            if (cell_ss.X != -1)
            {
                // If the grid now has fewer rows or columns than before, the saved cell no longer
                // exists. The indexer then throws ArgumentOutOfRangeException, which the empty
                // catch swallows, leaving nothing selected.
                try { dgvAsync[cell_ss.X, cell_ss.Y].Selected = true; }
                catch { }
            }
            // These labels take the name as is, with no check for an empty name or a single space,
            // unlike the checkbox captions in FillData.
            lblBinIn1Desc.Text = m_CarIos.Find("BI_01").Name;
            lblBinIn2Desc.Text = m_CarIos.Find("BI_02").Name;
            lblBinIn3Desc.Text = m_CarIos.Find("BI_03").Name;
            lblBinIn4Desc.Text = m_CarIos.Find("BI_04").Name;
            lblBinIn5Desc.Text = m_CarIos.Find("BI_05").Name;
            lblBinIn6Desc.Text = m_CarIos.Find("BI_06").Name;
            lblBinIn7Desc.Text = m_CarIos.Find("BI_07").Name;
            lblBinIn8Desc.Text = m_CarIos.Find("BI_08").Name;
            // Count includes events marked Delete that were skipped above. The Ignored radio
            // buttons are therefore reset only when the list holds no events at all, not merely
            // when the grid is empty.
            if (m_Async.Count == 0)
            {
                rbBinIn1Ignored.Checked = true;
                rbBinIn2Ignored.Checked = true;
                rbBinIn3Ignored.Checked = true;
                rbBinIn4Ignored.Checked = true;
                rbBinIn5Ignored.Checked = true;
                rbBinIn6Ignored.Checked = true;
                rbBinIn7Ignored.Checked = true;
                rbBinIn8Ignored.Checked = true;
            }
        }
        #endregion
    }
}
