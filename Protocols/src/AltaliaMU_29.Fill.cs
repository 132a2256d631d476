/*
 * Copies a device configuration, held as named and sometimes indexed parameters, into the controls
 * of the AltaliaMU_29 form. Most values come from m_BBPs, a few from m_BBPs_DB, and the binary
 * input names from m_CarIos. FillData reads each parameter's EditValue string and puts it into a
 * text box, converts it to a number for a NumericUpDown, combo index or property, or splits it
 * into bits that drive check boxes and radio buttons. Partway through, it calls FillAsync, which
 * rebuilds the asynchronous-event grid from m_Async, keeps the selected cell position and labels
 * the eight binary inputs. A conversion that throws stops FillData at that point, so earlier
 * controls keep their new values and later ones keep their old ones; only the three flag parses
 * are wrapped in try/catch.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Common;

namespace Protocols
{
    public partial class AltaliaMU_29 : Form
    {
        /// <summary>
        /// Pushes every shown parameter into its control in one pass. It looks up m_BBPs.Find again
        /// for every single control, so each check box costs its own lookup, even when several read
        /// the same parameter.
        /// </summary>
        private void FillData()
        {
            // Mode
            if (m_BBPs.Find("MODE").EditTime == DateTime.MinValue)
                txtTimeEdit.Text = m_L.GetString(30114, "dosud nezmeneno");
            else
                txtTimeEdit.Text = m_BBPs.Find("MODE").EditTime.ToLocalTime().ToString("dd.MM.yyyy HH:mm:ss");
            // The acknowledgment time comes from RealTime of the database copy (m_BBPs_DB), not
            // from EditTime of the working set. MinValue again means it has not happened, which
            // shows placeholder text id 30118.
            if (m_BBPs_DB.Find("CONFIG_SAVED_TO_MJ").RealTime == DateTime.MinValue)
                txtTimeAck.Text = m_L.GetString(30118, "dosud nepotvrzeno");
            else
                txtTimeAck.Text =
                    m_BBPs_DB.Find("CONFIG_SAVED_TO_MJ").RealTime.ToLocalTime().ToString("dd.MM.yyyy HH:mm:ss");
            // Builds three lines joined with Environment.NewLine: a localized label with
            // m_MjInfo.CarName, the SIM label with m_MjInfo.Sim, and a communication label with
            // COMM_PROTOCOL taken from m_BBPs_DB.
            txtInfo.Text = m_L.GetString(10302, "Vozidlo") + " " + m_MjInfo.CarName + Environment.NewLine + m_L.GetString(10306, "SIM") + ": " + m_MjInfo.Sim + Environment.NewLine + m_L.GetString(30112, "Komunikace") + ": " + m_BBPs_DB.Find("COMM_PROTOCOL").EditValue;
            // Eight phone slots, indexes 0 to 7, map to txtPhone1 to txtPhone8. For each slot,
            // bits 0 to 4 of PHONE_FLAGS at the same index drive the check boxes suffixed a to e
            // in that order.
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

            // Eight IP slots, indexes 0 to 7, copy address and port as raw text, with no parsing
            // or validation at this point.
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
            // Only bits 0 and 1 of each IP_FLAGS entry are shown, as the a and b check boxes of
            // the matching slot.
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

            // APN name, user and password are copied as plain text into their boxes.
            txtAPN.Text = m_BBPs.Find("GPRS_APN").EditValue;
            txtAPNLogin.Text = m_BBPs.Find("GPRS_APN_USER").EditValue;
            txtAPNPassword.Text = m_BBPs.Find("GPRS_APN_PASSWORD").EditValue;
            // MODE is one-based and the combo index is zero-based, so MODE "1" selects the first
            // item and "3" the third. A non-numeric string throws FormatException.
            cmbMode.SelectedIndex = Convert.ToInt32(m_BBPs.Find("MODE").EditValue) - 1;
            // NumericUpDown.Value throws ArgumentOutOfRangeException when the converted number
            // lies outside the control's Minimum to Maximum. The same holds for every nud
            // assignment below.
            nudSleepDelay.Value = Convert.ToDecimal(m_BBPs.Find("SLEEP_DELAY").EditValue);
            nudSavePeriodOn.Value = Convert.ToDecimal(m_BBPs.Find("SAVE_DATA_PERIOD_ON").EditValue);
            nudSavePeriodOff.Value = Convert.ToDecimal(m_BBPs.Find("SAVE_DATA_PERIOD_OFF").EditValue);
            nudUtc2Loc.Value = Convert.ToDecimal(m_BBPs.Find("UTC2LOC").EditValue);

            // Refreshes the async-event grid and the binary input labels. None of the controls it
            // sets are touched again in the rest of FillData.
            FillAsync();

            // ITEM_CFG carries 32 flags: check box chbMemN shows bit N-1, so chbMem1 is bit 0 and
            // chbMem32 is bit 31.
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
            chbMem29.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 28);
            chbMem30.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 29);
            chbMem31.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 30);
            chbMem32.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG").EditValue, 31);

            // ITEM_CFG_HI adds six more flags, bits 0 to 5, shown on chbMemHi1 to chbMemHi6.
            chbMemHi1.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG_HI").EditValue, 0);
            chbMemHi2.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG_HI").EditValue, 1);
            chbMemHi3.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG_HI").EditValue, 2);
            chbMemHi4.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG_HI").EditValue, 3);
            chbMemHi5.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG_HI").EditValue, 4);
            chbMemHi6.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("ITEM_CFG_HI").EditValue, 5);
            // Only bits 0, 1 and 7 of BYTE_CIDLO are shown, on three check boxes; bits 2 to 6 are
            // not read here.
            chbMemIgnored1.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("BYTE_CIDLO").EditValue, 0);
            chbMemIgnored2.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("BYTE_CIDLO").EditValue, 1);
            chbMemIgnored3.Checked = ProtocolAltalia.GetBitStatus(m_BBPs.Find("BYTE_CIDLO").EditValue, 7);

            // These thresholds go into form properties, not straight into controls.
            // Convert.ToInt32 accepts only integer strings, so "2.5" throws FormatException, while
            // a null EditValue gives 0.
            AcceleratorBound1 = Convert.ToInt32(m_BBPs.Find("ACCELERATOR_BOUND_1").EditValue);
            AcceleratorBound2 = Convert.ToInt32(m_BBPs.Find("ACCELERATOR_BOUND_2").EditValue);
            AcceleratorBound3 = Convert.ToInt32(m_BBPs.Find("ACCELERATOR_BOUND_3").EditValue);
            CriticalBrakingSpeed = Convert.ToInt32(m_BBPs.Find("CRITICAL_BRAKING_SPEED").EditValue);
            // The stored value is in tenths. Dividing by 10d keeps the fraction, so a stored "25"
            // becomes 2.5, where integer division would give 2.
            CriticalBrakingTime = Convert.ToInt32(m_BBPs.Find("CRITICAL_BRAKING_TIME").EditValue) / 10d;
            BrakingMin = Convert.ToInt32(m_BBPs.Find("Brake_detect_interval_lo").EditValue);
            BrakingMax = Convert.ToInt32(m_BBPs.Find("Brake_detect_interval_hi").EditValue);
            AcceleratorMin = Convert.ToInt32(m_BBPs.Find("Accelerator_detect_interval_lo").EditValue);
            AcceleratorMax = Convert.ToInt32(m_BBPs.Find("Accelerator_detect_interval_hi").EditValue);
            SpeedStability = Convert.ToInt32(m_BBPs.Find("Speed_stability_constant").EditValue);

            // GPRS_TYPE "1" selects rbGprs2 and "2" selects rbGprs3. Any other string, including
            // "0", empty or null, falls to rbGprs1.
            switch (m_BBPs.Find("GPRS_TYPE").EditValue)
            {
                case "1":
                    rbGprs2.Checked = true;
                    break;
                case "2":
                    rbGprs3.Checked = true;
                    break;
                default:
                    rbGprs1.Checked = true;
                    break;
            }

            int i;

            // GPRS_TIME_MASK is read first. Its bits 0 to 5 later decide which of the six
            // scheduled times are active.
            i = Convert.ToInt32(m_BBPs.Find("GPRS_TIME_MASK").EditValue);
            // Each GPRS_TIME entry counts minutes after midnight on a fixed base date. "90" gives
            // 01:30, and "1500" rolls over to 01:00 on the next day.
            dtpGprs1.Value = new DateTime(2000, 1, 1).AddMinutes(Convert.ToDouble(m_BBPs.Find("GPRS_TIME", 0).EditValue));
            dtpGprs2.Value = new DateTime(2000, 1, 1).AddMinutes(Convert.ToDouble(m_BBPs.Find("GPRS_TIME", 1).EditValue));
            dtpGprs3.Value = new DateTime(2000, 1, 1).AddMinutes(Convert.ToDouble(m_BBPs.Find("GPRS_TIME", 2).EditValue));
            dtpGprs4.Value = new DateTime(2000, 1, 1).AddMinutes(Convert.ToDouble(m_BBPs.Find("GPRS_TIME", 3).EditValue));
            dtpGprs5.Value = new DateTime(2000, 1, 1).AddMinutes(Convert.ToDouble(m_BBPs.Find("GPRS_TIME", 4).EditValue));
            dtpGprs6.Value = new DateTime(2000, 1, 1).AddMinutes(Convert.ToDouble(m_BBPs.Find("GPRS_TIME", 5).EditValue));
            // Bit 0 of the mask controls slot 1, bit 1 (value 2) slot 2, and so on up to bit 5
            // (value 32) for slot 6. The chained assignment keeps each time picker enabled exactly
            // when its check box is checked; a mask of 5 enables slots 1 and 3 only.
            if ((i & 1) == 1)
                dtpGprs1.Enabled = chbGprs1.Checked = true;
            else
                dtpGprs1.Enabled = chbGprs1.Checked = false;
            if ((i & 2) == 2)
                dtpGprs2.Enabled = chbGprs2.Checked = true;
            else
                dtpGprs2.Enabled = chbGprs2.Checked = false;
            if ((i & 4) == 4)
                dtpGprs3.Enabled = chbGprs3.Checked = true;
            else
                dtpGprs3.Enabled = chbGprs3.Checked = false;
            if ((i & 8) == 8)
                dtpGprs4.Enabled = chbGprs4.Checked = true;
            else
                dtpGprs4.Enabled = chbGprs4.Checked = false;
            if ((i & 16) == 16)
                dtpGprs5.Enabled = chbGprs5.Checked = true;
            else
                dtpGprs5.Enabled = chbGprs5.Checked = false;
            if ((i & 32) == 32)
                dtpGprs6.Enabled = chbGprs6.Checked = true;
            else
                dtpGprs6.Enabled = chbGprs6.Checked = false;
            // The start of the GPRS window is again minutes after midnight on the base date.
            dtpGprsFrom.Value = new DateTime(2000, 1, 1).AddMinutes(Convert.ToDouble(m_BBPs.Find("GPRS_TIME_FROM").EditValue));
            // The end is the start plus GPRS_TIME_LENGTH minutes, read back from
            // dtpGprsFrom.Value, so this line must stay after the start is set. A start of 1320
            // (22:00) with a length of 180 gives 01:00 on the following day.
            dtpGprsTo.Value = dtpGprsFrom.Value.AddMinutes(Convert.ToDouble(m_BBPs.Find("GPRS_TIME_LENGTH").EditValue));
            // Only the exact string "1" checks these boxes, so "01" or "true" leave them
            // unchecked.
            chbGprsSMSTunneling.Checked = (m_BBPs.Find("GPRS_SMS_TUNNELING").EditValue == "1");
            chbNATStillAlive.Checked = (m_BBPs.Find("GPRS_NAT_STILL_ALIVE").EditValue == "1");
            // autosend_delay goes through the same NumericUpDown range rule as above.
            nudGprsDelay.Value = Convert.ToDecimal(m_BBPs.Find("autosend_delay").EditValue);

            // zpracovani binarnich inputu s ohledem na XOR polarity
            int polarity = 0;
            // An unparseable BIN_IN_XOR is swallowed and leaves polarity at 0, which sets none of
            // the eight check boxes below.
            try
            {
                polarity = Convert.ToInt32((m_BBPs.Find("BIN_IN_XOR").EditValue));
            }
            catch
            {
            }
            // Each bit only ever sets Checked to true. A box that is already checked stays checked
            // when its bit is clear, so these eight boxes show the mask only if they start out
            // unchecked.
            if ((polarity & 0x01) == 1)
                chbBinInXor1.Checked = true;
            if ((polarity & 0x02) == 2)
                chbBinInXor2.Checked = true;
            if ((polarity & 0x04) == 4)
                chbBinInXor3.Checked = true;
            if ((polarity & 0x08) == 8)
                chbBinInXor4.Checked = true;
            // The hex mask and the decimal comparison name the same bit: 0x10 is 16, bit 4, which
            // drives input 5.
            if ((polarity & 0x10) == 16)
                chbBinInXor5.Checked = true;
            if ((polarity & 0x20) == 32)
                chbBinInXor6.Checked = true;
            if ((polarity & 0x40) == 64)
                chbBinInXor7.Checked = true;
            if ((polarity & 0x80) == 128)
                chbBinInXor8.Checked = true;
            // The label becomes the localized prefix, the input number and the configured name,
            // but only when that name is neither empty nor a single space. For "" or " " the check
            // box keeps its existing text, while a name of two spaces is still used.
            if (m_CarIos.Find("BI_01").Name.Length > 0 && m_CarIos.Find("BI_01").Name != " ")
                chbBinInXor1.Text = m_L.GetString(10333, "vstup c.") + "1 - " + m_CarIos.Find("BI_01").Name;
            if (m_CarIos.Find("BI_02").Name.Length > 0 && m_CarIos.Find("BI_02").Name != " ")
                chbBinInXor2.Text = m_L.GetString(10333, "vstup c.") + "2 - " + m_CarIos.Find("BI_02").Name;
            if (m_CarIos.Find("BI_03").Name.Length > 0 && m_CarIos.Find("BI_03").Name != " ")
                chbBinInXor3.Text = m_L.GetString(10333, "vstup c.") + "3 - " + m_CarIos.Find("BI_03").Name;
            if (m_CarIos.Find("BI_04").Name.Length > 0 && m_CarIos.Find("BI_04").Name != " ")
                chbBinInXor4.Text = m_L.GetString(10333, "vstup c.") + "4 - " + m_CarIos.Find("BI_04").Name;
            if (m_CarIos.Find("BI_05").Name.Length > 0 && m_CarIos.Find("BI_05").Name != " ")
                chbBinInXor5.Text = m_L.GetString(10333, "vstup c.") + "5 - " + m_CarIos.Find("BI_05").Name;
            if (m_CarIos.Find("BI_06").Name.Length > 0 && m_CarIos.Find("BI_06").Name != " ")
                chbBinInXor6.Text = m_L.GetString(10333, "vstup c.") + "6 - " + m_CarIos.Find("BI_06").Name;
            if (m_CarIos.Find("BI_07").Name.Length > 0 && m_CarIos.Find("BI_07").Name != " ")
                chbBinInXor7.Text = m_L.GetString(10333, "vstup c.") + "7 - " + m_CarIos.Find("BI_07").Name;
            if (m_CarIos.Find("BI_08").Name.Length > 0 && m_CarIos.Find("BI_08").Name != " ")
                chbBinInXor8.Text = m_L.GetString(10333, "vstup c.") + "8 - " + m_CarIos.Find("BI_08").Name;


            // polarity is reset first, so a failed FUEL_FLAGS parse yields 0 and does not reuse
            // the BIN_IN_XOR bits left in the variable.
            polarity = 0;
            try
            {
                polarity = Convert.ToInt32(m_BBPs.Find("FUEL_FLAGS").EditValue);
            }
            catch
            {          
            }
            // Bits 0 to 3 of FUEL_FLAGS drive chbFuel1 to chbFuel4. As with the XOR boxes, they
            // are only ever set, never cleared.
            if ((polarity & 0x01) == 1)
                chbFuel1.Checked = true;
            if ((polarity & 0x02) == 2)
                chbFuel2.Checked = true;
            if ((polarity & 0x04) == 4)
                chbFuel3.Checked = true;
            if ((polarity & 0x08) == 8)
                chbFuel4.Checked = true;

            // Reset again, so an unparseable MOTOR_FLAGS counts as 0 rather than keeping the fuel
            // bits.
            polarity = 0;
            try
            {
                polarity = Convert.ToInt32(m_BBPs.Find("MOTOR_FLAGS").EditValue);
            }
            catch
            { }                
            // MOTOR_FLAGS is a plain value, not a bit mask: 0 selects rbEngine1, 1 selects
            // rbEngine2 and 2 selects rbEngine3. Any other number, such as 3, checks none of them,
            // and a failed parse selects rbEngine1.
            if (polarity == 0)
                rbEngine1.Checked = true;                
            if (polarity == 1)
                rbEngine2.Checked = true; 
            if (polarity == 2)
                rbEngine3.Checked = true;

            // The interval goes to a NumericUpDown, while the rev and speed limits below are
            // copied as raw text.
            nudDriveQSaveInterval.Value = Convert.ToDecimal(m_BBPs.Find("DriveQ_SaveInterval").EditValue);
            txtEconomicRevolutionsMin.Text = m_BBPs.Find("DriveQ_EconomicRevolutionsMin").EditValue;
            txtEconomicRevolutionsMax.Text = m_BBPs.Find("DriveQ_EconomicRevolutionsMax").EditValue;
            txtMaxSpeed.Text = m_BBPs.Find("DriveQ_MaxSpeed").EditValue;
            txtMaxRevolutions.Text = m_BBPs.Find("DriveQ_MaxRevolutions").EditValue;
            nudMaxGear.Value = Convert.ToDecimal(m_BBPs.Find("DriveQ_MaxGear").EditValue);
            // Minimum engine thrust and the one-dimensional table settings (interval and item
            // pairs for accelerator, braking and slowdown) each go to a NumericUpDown, under its
            // range rule.
            nudEngineThrustMin.Value = Convert.ToDecimal(m_BBPs.Find("Engine_Thrust_Min").EditValue);
            nudIntervalAccelerator.Value = Convert.ToDecimal(m_BBPs.Find("Tab1d_interval_accelerator").EditValue);
            nudItemAccelerator.Value = Convert.ToDecimal(m_BBPs.Find("Tab1d_item_accelerator").EditValue);
            nudIntervalBraking.Value = Convert.ToDecimal(m_BBPs.Find("Tab1d_interval_brake").EditValue);
            nudItemBraking.Value = Convert.ToDecimal(m_BBPs.Find("Tab1d_item_brake").EditValue);
            nudIntervalSlowdown.Value = Convert.ToDecimal(m_BBPs.Find("Tab1d_interval_slowdown").EditValue);
            nudItemSlowdown.Value = Convert.ToDecimal(m_BBPs.Find("Tab1d_item_slowdown").EditValue);
            // The size of the two-dimensional table sets the row and column counts through
            // NumericUpDowns.
            nudMNRows.Value = Convert.ToDecimal(m_BBPs.Find("Tab2d_rows").EditValue);
            nudMNCols.Value = Convert.ToDecimal(m_BBPs.Find("Tab2d_columns").EditValue);          
            // The start and step for that table are copied as text, unconverted.
            txtMNRevolutionsStart.Text = m_BBPs.Find("Tab2d_revolutions_begin").EditValue;
            txtMNRevolutionsStep.Text = m_BBPs.Find("Tab2d_revolutions_step").EditValue; 
        }

        /// <summary>
        /// Rebuilds the async-event grid from m_Async, then labels the eight binary inputs and sets
        /// their ignored defaults when the list is empty. It is called from FillData and is written
        /// so that it can run again on a grid that already has rows.
        /// </summary>
        private void FillAsync()
        {
            // (-1, -1) marks that no cell was selected, so the reselect step below is skipped.
            Point pointSelected = new Point(-1, -1);
            if (dgvAsync.SelectedCells.Count > 0)
                pointSelected = new Point(dgvAsync.SelectedCells[0].ColumnIndex, dgvAsync.SelectedCells[0].RowIndex);
            // Clearing drops every old row before re-adding, so calling this again never
            // duplicates events.
            dgvAsync.Rows.Clear();
            foreach (AsyncEvent ae in m_Async)
            {
                // Events marked for deletion stay in m_Async but get no row, so they disappear
                // from the grid until they are removed from the list.
                if (ae.DbStatus != DBStatus.Delete)
                {
                    // Rows.Add fills the first two columns in order, the Active value and then the
                    // Name.
                    int rIndex = dgvAsync.Rows.Add(ae.Active, ae.Name);
                    // The row's Tag keeps a reference to its AsyncEvent, so code handling the row
                    // can reach the event without matching by name.
                    dgvAsync.Rows[rIndex].Tag = ae;
                    dgvAsync.Rows[rIndex].Height = 18;
                }
            }
            // Selection is restored by position, not by event. If rows before it vanished, the
            // same coordinates now point at a different event.
            if (pointSelected.X != -1)
            {
                try
                {
                    // If the grid shrank and the old coordinates no longer exist, the indexer
                    // throws ArgumentOutOfRangeException, which is swallowed here and leaves
                    // nothing selected.
                    dgvAsync[pointSelected.X, pointSelected.Y].Selected = true;
                }
                catch
                {
                }
            }
            // Unlike the XOR check boxes in FillData, these labels take each input name as is, so
            // an empty name blanks the label.
            lblBinIn1Desc.Text = m_CarIos.Find("BI_01").Name;
            lblBinIn2Desc.Text = m_CarIos.Find("BI_02").Name;
            lblBinIn3Desc.Text = m_CarIos.Find("BI_03").Name;
            lblBinIn4Desc.Text = m_CarIos.Find("BI_04").Name;
            lblBinIn5Desc.Text = m_CarIos.Find("BI_05").Name;
            lblBinIn6Desc.Text = m_CarIos.Find("BI_06").Name;
            lblBinIn7Desc.Text = m_CarIos.Find("BI_07").Name;
            lblBinIn8Desc.Text = m_CarIos.Find("BI_08").Name;

            // The count includes events marked Delete. If every event is marked that way, the grid
            // shows nothing yet this branch is skipped. When the count is non-zero, the ignored
            // radio buttons are not touched here at all.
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
    }
}
