/*
 * Validates and saves the settings edited on this form for one mobile unit, and handles its
 * buttons and dependent checkboxes. CheckData parses each non-empty IP box and reports the first
 * bad one. SaveData pushes every editor value into the parameter collection m_BBPs through
 * Find(name, index).Save(value). Along the way it packs checkbox groups into integer bit masks and
 * rewrites the ALARMS_BINARY rows in the database. The sub-dialog buttons load fields such as
 * AcceleratorBound1 or BrakingMin into a dialog and copy them back only on OK, so SaveData later
 * writes whatever those fields hold. Import and Default replace the form's data through LoadData,
 * LoadDefaults and FillData.
 */
using Common;
using static Common.CommonMethods;
using Common.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;

namespace Protocols
{
    public partial class AltaliaMU_29 : Form
    {
        #region vlastni implementace

        /// <summary>
        /// Returns true when every non-empty IP text box parses with IPAddress.Parse, and false
        /// after showing a message otherwise. Boxes with zero length are skipped, but a box holding
        /// only spaces is not skipped and goes to the parser. Boxes are checked in order 1 to 8,
        /// and the first failure ends the check.
        /// </summary>
        private bool CheckData()
        {
            // The outer handler turns any exception, including the one rethrown below, into a
            // message box and a false result, so callers get a bool and never an exception.
            try
            {
                // Any parse failure in any of the eight boxes, whatever its exception type, ends
                // up in the single catch below.
                try
                {
                    if (txtIP1.Text.Length > 0)
                    {
                        IPAddress.Parse(txtIP1.Text);
                    }

                    if (txtIP2.Text.Length > 0)
                    {
                        IPAddress.Parse(txtIP2.Text);
                    }

                    if (txtIP3.Text.Length > 0)
                    {
                        IPAddress.Parse(txtIP3.Text);
                    }

                    if (txtIP4.Text.Length > 0)
                    {
                        IPAddress.Parse(txtIP4.Text);
                    }

                    if (txtIP5.Text.Length > 0)
                    {
                        IPAddress.Parse(txtIP5.Text);
                    }

                    if (txtIP6.Text.Length > 0)
                    {
                        IPAddress.Parse(txtIP6.Text);
                    }

                    if (txtIP7.Text.Length > 0)
                    {
                        IPAddress.Parse(txtIP7.Text);
                    }

                    if (txtIP8.Text.Length > 0)
                    {
                        IPAddress.Parse(txtIP8.Text);
                    }
                }
                catch
                {
                    // The IP tab is selected before the error is shown, so the user sees the
                    // failing field when the message box appears.
                    tc.SelectedTab = tpIPAddress;
                    // The localized text becomes the exception message, which the outer catch
                    // displays.
                    throw new Exception(m_L.GetString(30309, "neplatny format IP adresy"));
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes every setting into m_BBPs and deletes, then rewrites, the alarm event rows in the
        /// database. Nothing is validated here, and every path that finishes returns true. An
        /// exception from Save or Exec is not caught here and passes to the caller.
        /// </summary>
        private bool SaveData()
        {
            // The SQL helper is used only for the stored-procedure call that deletes the alarm
            // rows.
            ETSQLClass s = new ETSQLClass();
            string sql;
            int n = 0;

            // telefonni cisla
            m_BBPs.Find("PHONE_NUMBER", 0).Save(txtPhone1.Text.Trim());
            // Phone slots 0 to 7 take trimmed text from the eight boxes, so an empty box saves an
            // empty string.
            m_BBPs.Find("PHONE_NUMBER", 1).Save(txtPhone2.Text.Trim());
            m_BBPs.Find("PHONE_NUMBER", 2).Save(txtPhone3.Text.Trim());
            m_BBPs.Find("PHONE_NUMBER", 3).Save(txtPhone4.Text.Trim());
            m_BBPs.Find("PHONE_NUMBER", 4).Save(txtPhone5.Text.Trim());
            m_BBPs.Find("PHONE_NUMBER", 5).Save(txtPhone6.Text.Trim());
            m_BBPs.Find("PHONE_NUMBER", 6).Save(txtPhone7.Text.Trim());
            m_BBPs.Find("PHONE_NUMBER", 7).Save(txtPhone8.Text.Trim());
            // Slots 8 to 15 have no editor on this form and are saved through the parameterless
            // Save overload.
            m_BBPs.Find("PHONE_NUMBER", 8).Save();
            m_BBPs.Find("PHONE_NUMBER", 9).Save();
            m_BBPs.Find("PHONE_NUMBER", 10).Save();
            m_BBPs.Find("PHONE_NUMBER", 11).Save();
            m_BBPs.Find("PHONE_NUMBER", 12).Save();
            m_BBPs.Find("PHONE_NUMBER", 13).Save();
            m_BBPs.Find("PHONE_NUMBER", 14).Save();
            m_BBPs.Find("PHONE_NUMBER", 15).Save();

            // Every DAY_SMS slot is written with a constant: "0" for slots 0 to 14 and an empty
            // string for slot 15.
            m_BBPs.Find("DAY_SMS", 0).Save("0");
            m_BBPs.Find("DAY_SMS", 1).Save("0");
            m_BBPs.Find("DAY_SMS", 2).Save("0");
            m_BBPs.Find("DAY_SMS", 3).Save("0");
            m_BBPs.Find("DAY_SMS", 4).Save("0");
            m_BBPs.Find("DAY_SMS", 5).Save("0");
            m_BBPs.Find("DAY_SMS", 6).Save("0");
            m_BBPs.Find("DAY_SMS", 7).Save("0");
            m_BBPs.Find("DAY_SMS", 8).Save("0");
            m_BBPs.Find("DAY_SMS", 9).Save("0");
            m_BBPs.Find("DAY_SMS", 10).Save("0");
            m_BBPs.Find("DAY_SMS", 11).Save("0");
            m_BBPs.Find("DAY_SMS", 12).Save("0");
            m_BBPs.Find("DAY_SMS", 13).Save("0");
            m_BBPs.Find("DAY_SMS", 14).Save("0");
            m_BBPs.Find("DAY_SMS", 15).Save("");

            // Each phone's two checkboxes are packed into bits: 'a' sets bit 0 and 'b' sets bit 1.
            // For example, 'a' and 'b' both checked give 1|2 = 3, and only 'b' checked gives 2.
            // The variable n is reset to 0 before each phone.
            n = 0;
            if (chbPhone1a.Checked) n |= 1;
            if (chbPhone1b.Checked) n |= 2;
            m_BBPs.Find("PHONE_FLAGS", 0).Save(n.ToString());
            n = 0;
            if (chbPhone2a.Checked) n |= 1;
            if (chbPhone2b.Checked) n |= 2;
            m_BBPs.Find("PHONE_FLAGS", 1).Save(n.ToString());
            n = 0;
            if (chbPhone3a.Checked) n |= 1;
            if (chbPhone3b.Checked) n |= 2;
            m_BBPs.Find("PHONE_FLAGS", 2).Save(n.ToString());
            n = 0;
            if (chbPhone4a.Checked) n |= 1;
            if (chbPhone4b.Checked) n |= 2;
            m_BBPs.Find("PHONE_FLAGS", 3).Save(n.ToString());
            n = 0;
            if (chbPhone5a.Checked) n |= 1;
            if (chbPhone5b.Checked) n |= 2;
            m_BBPs.Find("PHONE_FLAGS", 4).Save(n.ToString());
            n = 0;
            if (chbPhone6a.Checked) n |= 1;
            if (chbPhone6b.Checked) n |= 2;
            m_BBPs.Find("PHONE_FLAGS", 5).Save(n.ToString());
            n = 0;
            if (chbPhone7a.Checked) n |= 1;
            if (chbPhone7b.Checked) n |= 2;
            m_BBPs.Find("PHONE_FLAGS", 6).Save(n.ToString());
            n = 0;
            if (chbPhone8a.Checked) n |= 1;
            if (chbPhone8b.Checked) n |= 2;
            m_BBPs.Find("PHONE_FLAGS", 7).Save(n.ToString());
            // Flag slots 8 to 14 are fixed at "0", and slot 15 uses the parameterless Save, as the
            // phone numbers do.
            m_BBPs.Find("PHONE_FLAGS", 8).Save("0");
            m_BBPs.Find("PHONE_FLAGS", 9).Save("0");
            m_BBPs.Find("PHONE_FLAGS", 10).Save("0");
            m_BBPs.Find("PHONE_FLAGS", 11).Save("0");
            m_BBPs.Find("PHONE_FLAGS", 12).Save("0");
            m_BBPs.Find("PHONE_FLAGS", 13).Save("0");
            m_BBPs.Find("PHONE_FLAGS", 14).Save("0");
            m_BBPs.Find("PHONE_FLAGS", 15).Save();

            // MSG_TEXT is always cleared to an empty string.
            m_BBPs.Find("MSG_TEXT", 0).Save("");

            // IP adresy
            m_BBPs.Find("IP_ADDRESS", 0).Save(txtIP1.Text.Trim());
            // IP slots take the trimmed box text, so an empty box saves an empty address, which
            // CheckData accepted.
            m_BBPs.Find("IP_ADDRESS", 1).Save(txtIP2.Text.Trim());
            m_BBPs.Find("IP_ADDRESS", 2).Save(txtIP3.Text.Trim());
            m_BBPs.Find("IP_ADDRESS", 3).Save(txtIP4.Text.Trim());
            m_BBPs.Find("IP_ADDRESS", 4).Save(txtIP5.Text.Trim());
            m_BBPs.Find("IP_ADDRESS", 5).Save(txtIP6.Text.Trim());
            m_BBPs.Find("IP_ADDRESS", 6).Save(txtIP7.Text.Trim());
            m_BBPs.Find("IP_ADDRESS", 7).Save(txtIP8.Text.Trim());

            int i = 0;
            // A port is kept only if int.TryParse accepts it, which allows surrounding whitespace
            // and a sign. For example, " 8080 " saves "8080", "-5" saves "-5", and "abc" or an
            // empty box saves "0". The parsed value in i is discarded.
            m_BBPs.Find("IP_PORT", 0).Save(int.TryParse(txtPort1.Text, out i) ? txtPort1.Text.Trim() : "0");
            m_BBPs.Find("IP_PORT", 1).Save(int.TryParse(txtPort2.Text, out i) ? txtPort2.Text.Trim() : "0");
            m_BBPs.Find("IP_PORT", 2).Save(int.TryParse(txtPort3.Text, out i) ? txtPort3.Text.Trim() : "0");
            m_BBPs.Find("IP_PORT", 3).Save(int.TryParse(txtPort4.Text, out i) ? txtPort4.Text.Trim() : "0");
            m_BBPs.Find("IP_PORT", 4).Save(int.TryParse(txtPort5.Text, out i) ? txtPort5.Text.Trim() : "0");
            m_BBPs.Find("IP_PORT", 5).Save(int.TryParse(txtPort6.Text, out i) ? txtPort6.Text.Trim() : "0");
            m_BBPs.Find("IP_PORT", 6).Save(int.TryParse(txtPort7.Text, out i) ? txtPort7.Text.Trim() : "0");
            m_BBPs.Find("IP_PORT", 7).Save(int.TryParse(txtPort8.Text, out i) ? txtPort8.Text.Trim() : "0");

            // The IP flags use the same packing as the phone flags: 'a' sets bit 0 and 'b' sets
            // bit 1, giving values 0 to 3.
            n = 0;
            if (chbIP1a.Checked) n |= 1;
            if (chbIP1b.Checked) n |= 2;
            m_BBPs.Find("IP_FLAGS", 0).Save(n.ToString());
            n = 0;
            if (chbIP2a.Checked) n |= 1;
            if (chbIP2b.Checked) n |= 2;
            m_BBPs.Find("IP_FLAGS", 1).Save(n.ToString());
            n = 0;
            if (chbIP3a.Checked) n |= 1;
            if (chbIP3b.Checked) n |= 2;
            m_BBPs.Find("IP_FLAGS", 2).Save(n.ToString());
            n = 0;
            if (chbIP4a.Checked) n |= 1;
            if (chbIP4b.Checked) n |= 2;
            m_BBPs.Find("IP_FLAGS", 3).Save(n.ToString());
            n = 0;
            if (chbIP5a.Checked) n |= 1;
            if (chbIP5b.Checked) n |= 2;
            m_BBPs.Find("IP_FLAGS", 4).Save(n.ToString());
            n = 0;
            if (chbIP6a.Checked) n |= 1;
            if (chbIP6b.Checked) n |= 2;
            m_BBPs.Find("IP_FLAGS", 5).Save(n.ToString());
            n = 0;
            if (chbIP7a.Checked) n |= 1;
            if (chbIP7b.Checked) n |= 2;
            m_BBPs.Find("IP_FLAGS", 6).Save(n.ToString());
            n = 0;
            if (chbIP8a.Checked) n |= 1;
            if (chbIP8b.Checked) n |= 2;
            m_BBPs.Find("IP_FLAGS", 7).Save(n.ToString());

            // APN
            m_BBPs.Find("GPRS_APN").Save(txtAPN.Text.Trim());
            // The APN user and password are saved as trimmed plain text, in the same way as the
            // APN name.
            m_BBPs.Find("GPRS_APN_USER").Save(txtAPNLogin.Text.Trim());
            m_BBPs.Find("GPRS_APN_PASSWORD").Save(txtAPNPassword.Text.Trim());

            // mod zarizeni
            m_BBPs.Find("MODE").Save((cmbMode.SelectedIndex + 1).ToString());

            // doba delta
            m_BBPs.Find("SLEEP_DELAY").Save(nudSleepDelay.Value.ToString());

            // presnost hranic
            m_BBPs.Find("BORDER_MODE").Save("0");
            // Border mode and border name have no editor here and are always reset to "0" and an
            // empty string.
            m_BBPs.Find("BORDER_NAME").Save("");

            // utc2loc
            m_BBPs.Find("UTC2LOC").Save(nudUtc2Loc.Value.ToString());

            // smerovani periodickych zprav v rezimu on/off
            m_BBPs.Find("SAVE_DATA_PERIOD_ON").Save(nudSavePeriodOn.Value.ToString());
            // The on and off periods come straight from the numeric up-downs as decimal strings.
            m_BBPs.Find("SAVE_DATA_PERIOD_OFF").Save(nudSavePeriodOff.Value.ToString());

            // alarmy
            sql = string.Format("execute etuser.MjParam_Delete @id_mj = {0}, @type = 'ALARMS_BINARY'", m_IdMj);
            // All ALARMS_BINARY rows for this unit are deleted before the loop rewrites them.
            // Without this step, an event removed with btnAsyncDelete, or a list that became
            // shorter, would leave stale rows at the higher indexes. The unit id is formatted
            // directly into the SQL text.
            s.Exec(m_DBCP, sql);

            // n is reused here as the 1-based event number that becomes the parameter Index.
            n = 0;
            // A single BBParam instance is reused: before each Save, its Name, Index and both
            // values are overwritten.
            BBParam bbp = new BBParam(m_DBCP, m_IdMj, "", "ALARMS_BINARY", 0, "", "");
            // Each event writes six rows that share one Index. For example, the second event in
            // m_Async writes NAME, ACTIVE, BIN_IN_MASK, BIN_IN_VALUES, BIN_IN_TIME and
            // BIN_OUT_TIME, all with Index 2. EditValue and RealValue always get the same string.
            foreach (AsyncEvent e in m_Async)
            {
                n++;

                bbp.Name = "NAME";
                bbp.Index = n;
                bbp.EditValue = e.Name;
                bbp.RealValue = e.Name;
                bbp.Save();

                bbp.Name = "ACTIVE";
                bbp.Index = n;
                bbp.EditValue = e.Active ? "1" : "0";
                bbp.RealValue = e.Active ? "1" : "0";
                bbp.Save();

                bbp.Name = "BIN_IN_MASK";
                bbp.Index = n;
                bbp.EditValue = e.BinInMask.ToString();
                bbp.RealValue = e.BinInMask.ToString();
                bbp.Save();

                bbp.Name = "BIN_IN_VALUES";
                bbp.Index = n;
                bbp.EditValue = e.BinInValues.ToString();
                bbp.RealValue = e.BinInValues.ToString();
                bbp.Save();

                bbp.Name = "BIN_IN_TIME";
                bbp.Index = n;
                bbp.EditValue = e.BinInTime.ToString();
                bbp.RealValue = e.BinInTime.ToString();
                bbp.Save();

                bbp.Name = "BIN_OUT_TIME";
                bbp.Index = n;
                bbp.EditValue = e.BinOutTime.ToString();
                bbp.RealValue = e.BinOutTime.ToString();
                bbp.Save();
            }

            // polozky podrobne
            UInt32 mask = 0;
            // Checkbox chbMemK sets bit K-1 of a UInt32. Unsigned arithmetic keeps bit 31 from
            // producing a negative number. For example, chbMem1 plus chbMem32 gives 0x80000001,
            // which is saved as "2147483649".
            if (chbMem1.Checked) mask |= 0x00000001u;
            if (chbMem2.Checked) mask |= 0x00000002u;
            if (chbMem3.Checked) mask |= 0x00000004u;
            if (chbMem4.Checked) mask |= 0x00000008u;
            if (chbMem5.Checked) mask |= 0x00000010u;
            if (chbMem6.Checked) mask |= 0x00000020u;
            if (chbMem7.Checked) mask |= 0x00000040u;
            if (chbMem8.Checked) mask |= 0x00000080u;
            if (chbMem9.Checked) mask |= 0x00000100u;
            if (chbMem10.Checked) mask |= 0x00000200u;
            if (chbMem11.Checked) mask |= 0x00000400u;
            if (chbMem12.Checked) mask |= 0x00000800u;
            if (chbMem13.Checked) mask |= 0x00001000u;
            if (chbMem14.Checked) mask |= 0x00002000u;
            if (chbMem15.Checked) mask |= 0x00004000u;
            if (chbMem16.Checked) mask |= 0x00008000u;
            if (chbMem17.Checked) mask |= 0x00010000u;
            if (chbMem18.Checked) mask |= 0x00020000u;
            if (chbMem19.Checked) mask |= 0x00040000u;
            if (chbMem20.Checked) mask |= 0x00080000u;
            if (chbMem21.Checked) mask |= 0x00100000u;
            if (chbMem22.Checked) mask |= 0x00200000u;
            if (chbMem23.Checked) mask |= 0x00400000u;
            if (chbMem24.Checked) mask |= 0x00800000u;
            if (chbMem25.Checked) mask |= 0x01000000u;
            if (chbMem26.Checked) mask |= 0x02000000u;
            if (chbMem27.Checked) mask |= 0x04000000u;
            if (chbMem28.Checked) mask |= 0x08000000u;
            if (chbMem29.Checked) mask |= 0x10000000u;
            if (chbMem30.Checked) mask |= 0x20000000u;
            if (chbMem31.Checked) mask |= 0x40000000u;
            if (chbMem32.Checked) mask |= 0x80000000u;
            m_BBPs.Find("ITEM_CFG").Save(mask.ToString());

            // polozky podrobne HI
            mask = 0;
            // The six HI checkboxes fill bits 0 to 5 of a separate value, so it ranges from 0 to
            // 63.
            if (chbMemHi1.Checked) mask |= 0x01u;
            if (chbMemHi2.Checked) mask |= 0x02u;
            if (chbMemHi3.Checked) mask |= 0x04u;
            if (chbMemHi4.Checked) mask |= 0x08u;
            if (chbMemHi5.Checked) mask |= 0x10u;
            if (chbMemHi6.Checked) mask |= 0x20u;
            m_BBPs.Find("ITEM_CFG_HI").Save(mask.ToString());

            // ostatni
            int ignored = 0;
            // Only bits 0, 1 and 7 are used. For example, checking boxes 1 and 3 gives 0x01|0x80 =
            // 0x81, saved as "129".
            if (chbMemIgnored1.Checked) ignored |= 0x01;
            if (chbMemIgnored2.Checked) ignored |= 0x02;
            if (chbMemIgnored3.Checked) ignored |= 0x80;
            m_BBPs.Find("BYTE_CIDLO").Save(ignored.ToString());

            // These values come from fields that btnCriticalBraking_Click updates, not from
            // controls on the form.
            m_BBPs.Find("CRITICAL_BRAKING_SPEED").Save(CriticalBrakingSpeed.ToString());
            // The braking time is stored in tenths. Convert.ToInt32 rounds half to even, so 0.7
            // becomes 7 and 1.25 becomes 12.5, which rounds to 12.
            m_BBPs.Find("CRITICAL_BRAKING_TIME").Save(Convert.ToInt32(CriticalBrakingTime * 10).ToString());

            // These three bounds are the fields that btnAccelerator_Click edits.
            m_BBPs.Find("ACCELERATOR_BOUND_1").Save(AcceleratorBound1.ToString());
            m_BBPs.Find("ACCELERATOR_BOUND_2").Save(AcceleratorBound2.ToString());
            m_BBPs.Find("ACCELERATOR_BOUND_3").Save(AcceleratorBound3.ToString());

            // The min and max pairs come from the two hysteresis dialogs, and speed stability
            // comes from btnSpeedChanges_Click.
            m_BBPs.Find("Brake_detect_interval_lo").Save(BrakingMin.ToString());
            m_BBPs.Find("Brake_detect_interval_hi").Save(BrakingMax.ToString());
            m_BBPs.Find("Accelerator_detect_interval_lo").Save(AcceleratorMin.ToString());
            m_BBPs.Find("Accelerator_detect_interval_hi").Save(AcceleratorMax.ToString());
            m_BBPs.Find("Speed_stability_constant").Save(SpeedStability.ToString());

            //GPRS
            m_BBPs.Find("GPRS_SMS_TUNNELING").Save(chbGprsSMSTunneling.Checked ? "1" : "0");
            // Each checkbox is saved as "1" or "0".
            m_BBPs.Find("GPRS_NAT_STILL_ALIVE").Save(chbNATStillAlive.Checked ? "1" : "0");
            m_BBPs.Find("autosend_delay").Save(nudGprsDelay.Value.ToString());
                                    
            // The three radio buttons map to 0, 1 and 2. If none is checked, the value stays 0,
            // the same as the first option.
            int gprs_type = 0;
            if (rbGprs1.Checked)
                gprs_type = 0;
            else if (rbGprs2.Checked)
                gprs_type = 1;
            else if (rbGprs3.Checked)
                gprs_type = 2;
            m_BBPs.Find("GPRS_TYPE").Save(gprs_type.ToString());            
            // Each time picker is stored as minutes since midnight. For example, 07:30 gives
            // 7*60+30 = 450. Only the hour and minute are used.
            m_BBPs.Find("GPRS_TIME", 0).Save((dtpGprs1.Value.Hour * 60 + dtpGprs1.Value.Minute).ToString());
            m_BBPs.Find("GPRS_TIME", 1).Save((dtpGprs2.Value.Hour * 60 + dtpGprs2.Value.Minute).ToString());
            m_BBPs.Find("GPRS_TIME", 2).Save((dtpGprs3.Value.Hour * 60 + dtpGprs3.Value.Minute).ToString());
            m_BBPs.Find("GPRS_TIME", 3).Save((dtpGprs4.Value.Hour * 60 + dtpGprs4.Value.Minute).ToString());
            m_BBPs.Find("GPRS_TIME", 4).Save((dtpGprs5.Value.Hour * 60 + dtpGprs5.Value.Minute).ToString());
            m_BBPs.Find("GPRS_TIME", 5).Save((dtpGprs6.Value.Hour * 60 + dtpGprs6.Value.Minute).ToString());

            // Checkbox k sets bit k-1, so each bit marks which of the six GPRS_TIME slots is
            // enabled. All six checked give 0x3F = 63.
            int gprs_time_mask = 0;
            if (chbGprs1.Checked)
                gprs_time_mask |= 0x01;
            if (chbGprs2.Checked)
                gprs_time_mask |= 0x02;
            if (chbGprs3.Checked)
                gprs_time_mask |= 0x04;
            if (chbGprs4.Checked)
                gprs_time_mask |= 0x08;
            if (chbGprs5.Checked)
                gprs_time_mask |= 0x10;
            if (chbGprs6.Checked)
                gprs_time_mask |= 0x20;
            m_BBPs.Find("GPRS_TIME_MASK", 0).Save(gprs_time_mask.ToString());
            
            // The window start is stored as minutes since midnight. For example, 22:00 gives 1320.
            int gprs_timeFrom = dtpGprsFrom.Value.Minute + dtpGprsFrom.Value.Hour * 60;
            m_BBPs.Find("GPRS_TIME_FROM").Save(gprs_timeFrom.ToString());
            // The window length is end minus start with no wrap past midnight. For example, 22:00
            // to 06:00 gives 360 - 1320 = -960, and that value is saved as it stands.
            int gprs_timeLength = dtpGprsTo.Value.Minute + dtpGprsTo.Value.Hour * 60 - gprs_timeFrom; //timeLength
            m_BBPs.Find("GPRS_TIME_LENGTH").Save(gprs_timeLength.ToString());

            // BinInXor
            int bin_in_xor = 0;
            // Eight checkboxes fill bits 0 to 7, so the saved value ranges from 0 to 255.
            if (chbBinInXor1.Checked)
                bin_in_xor |= 0x01;
            if (chbBinInXor2.Checked)
                bin_in_xor |= 0x02;
            if (chbBinInXor3.Checked)
                bin_in_xor |= 0x04;
            if (chbBinInXor4.Checked)
                bin_in_xor |= 0x08;
            if (chbBinInXor5.Checked)
                bin_in_xor |= 0x10;
            if (chbBinInXor6.Checked)
                bin_in_xor |= 0x20;
            if (chbBinInXor7.Checked)
                bin_in_xor |= 0x40;
            if (chbBinInXor8.Checked)
                bin_in_xor |= 0x80;
            m_BBPs.Find("BIN_IN_XOR").Save(bin_in_xor.ToString());

            //FuelFlags
            int fuel_flags = 0;
            // Four checkboxes fill bits 0 to 3, so the saved value ranges from 0 to 15.
            if (chbFuel1.Checked)
                fuel_flags |= 0x01;
            if (chbFuel2.Checked)
                fuel_flags |= 0x02;
            if (chbFuel3.Checked)
                fuel_flags |= 0x04;
            if (chbFuel4.Checked)
                fuel_flags |= 0x08;
            m_BBPs.Find("FUEL_FLAGS").Save(fuel_flags.ToString());

            //MotorFlags
            int motor_flags = 0;
            // The engine radio buttons map to 0, 1 and 2, with the same default of 0 as GPRS_TYPE
            // when none is checked.
            if (rbEngine1.Checked)
                motor_flags = 0;
            else if (rbEngine2.Checked)
                motor_flags = 1;
            else if (rbEngine3.Checked)
                motor_flags = 2;
            m_BBPs.Find("MOTOR_FLAGS").Save(motor_flags.ToString());           

            m_BBPs.Find("DriveQ_SaveInterval").Save(nudDriveQSaveInterval.Value.ToString());
            // These text boxes are saved as trimmed text without a numeric check, so any text
            // typed reaches the parameter.
            m_BBPs.Find("DriveQ_EconomicRevolutionsMin").Save(txtEconomicRevolutionsMin.Text.Trim());
            m_BBPs.Find("DriveQ_EconomicRevolutionsMax").Save(txtEconomicRevolutionsMax.Text.Trim());
            m_BBPs.Find("DriveQ_MaxSpeed").Save(txtMaxSpeed.Text.Trim());
            m_BBPs.Find("DriveQ_MaxRevolutions").Save(txtMaxRevolutions.Text.Trim());
            m_BBPs.Find("DriveQ_MaxGear").Save(nudMaxGear.Value.ToString());
            m_BBPs.Find("Engine_Thrust_Min").Save(nudEngineThrustMin.Value.ToString());

            //Vyhodnocování chování řidiče
            m_BBPs.Find("Tab1d_interval_accelerator").Save(nudIntervalAccelerator.Value.ToString());
            // Each driver-behaviour table is saved as an interval and item pair taken straight
            // from its numeric up-down.
            m_BBPs.Find("Tab1d_item_accelerator").Save(nudItemAccelerator.Value.ToString());

            m_BBPs.Find("Tab1d_interval_brake").Save(nudIntervalBraking.Value.ToString());
            m_BBPs.Find("Tab1d_item_brake").Save(nudItemBraking.Value.ToString());

            m_BBPs.Find("Tab1d_interval_slowdown").Save(nudIntervalSlowdown.Value.ToString());
            m_BBPs.Find("Tab1d_item_slowdown").Save(nudItemSlowdown.Value.ToString());

            m_BBPs.Find("Tab2d_rows").Save(nudMNRows.Value.ToString());
            m_BBPs.Find("Tab2d_columns").Save(nudMNCols.Value.ToString());
            // The revolution start and step are saved as raw text, without the trimming used for
            // the other text boxes.
            m_BBPs.Find("Tab2d_revolutions_begin").Save(txtMNRevolutionsStart.Text);
            m_BBPs.Find("Tab2d_revolutions_step").Save(txtMNRevolutionsStep.Text);

            // The only exit from this method is success. A failure surfaces as an exception from
            // one of the calls above.
            return true;
        }

        #endregion
        #region Button events

        /// <summary>
        /// The three bounds round-trip through the dialog. Setting a NumericUpDown.Value outside
        /// its Minimum and Maximum throws, so a stored bound outside the dialog's range fails here,
        /// before the dialog opens.
        /// </summary>
        private void btnAccelerator_Click(object sender, EventArgs e)
        {
            frmAcceleratorZones f = new frmAcceleratorZones(m_L);

            f.nudBound1.Value = AcceleratorBound1;
            f.nudBound2.Value = AcceleratorBound2;
            f.nudBound3.Value = AcceleratorBound3;

            // Only OK copies values back, so Cancel leaves the fields unchanged. The database
            // changes only when SaveData runs.
            if (f.ShowDialog() == DialogResult.OK)
            {
                // Convert.ToInt32 on a decimal rounds half to even, so a value with decimal places
                // becomes the nearest whole number.
                AcceleratorBound1 = Convert.ToInt32(f.nudBound1.Value);
                AcceleratorBound2 = Convert.ToInt32(f.nudBound2.Value);
                AcceleratorBound3 = Convert.ToInt32(f.nudBound3.Value);
            }
        }

        private void btnCriticalBraking_Click(object sender, EventArgs e)
        {
            frmCriticalBraking f = new frmCriticalBraking(m_L);

            f.nudSpeedChange.Value = CriticalBrakingSpeed;
            // The time travels as text and is read back through ETConvert.StringToDouble, which is
            // the inverse of this ToString.
            f.txtTimeChange.Text = CriticalBrakingTime.ToString();

            if (f.ShowDialog() == DialogResult.OK)
            {
                CriticalBrakingSpeed = Convert.ToInt32(f.nudSpeedChange.Value);
                CriticalBrakingTime = ETConvert.StringToDouble(f.txtTimeChange.Text);
            }
        }

        private void btnBrakingCount_Click(object sender, EventArgs e)
        {
            // The same hysteresis dialog serves both braking and accelerator counts. Only the
            // fields loaded into it and read back out differ.
            frmHysteresis f = new frmHysteresis(m_L);

            f.nudMin.Value = BrakingMin;
            f.nudMax.Value = BrakingMax;

            if (f.ShowDialog() == DialogResult.OK)
            {
                BrakingMin = Convert.ToInt32(f.nudMin.Value);
                BrakingMax = Convert.ToInt32(f.nudMax.Value);
            }
        }

        private void btnAcceleratorCount_Click(object sender, EventArgs e)
        {
            frmHysteresis f = new frmHysteresis(m_L);

            f.nudMin.Value = AcceleratorMin;
            f.nudMax.Value = AcceleratorMax;

            if (f.ShowDialog() == DialogResult.OK)
            {
                AcceleratorMin = Convert.ToInt32(f.nudMin.Value);
                AcceleratorMax = Convert.ToInt32(f.nudMax.Value);
            }
        }

        private void btnSpeedChanges_Click(object sender, EventArgs e)
        {
            frmSpeedStability f = new frmSpeedStability(m_L);

            // The dialog is prefilled from SpeedStability, and SpeedStability is replaced only on
            // OK.
            f.nudValue.Value = SpeedStability;

            if (f.ShowDialog() == DialogResult.OK)
            {
                SpeedStability = Convert.ToInt32(f.nudValue.Value);
            }
        }

        private void btnSMSDays_Click(object sender, EventArgs e)
        {
            // The button's Tag holds the DAY_SMS slot number. For example, a Tag of "2" opens the
            // dialog for slot 2.
            int index = Convert.ToInt32(((Button)sender).Tag);
            // The stored EditValue for that slot must convert to an integer; an empty string there
            // makes Convert.ToInt32 throw.
            frmSMSDays f = new frmSMSDays(m_L, Convert.ToInt32(m_BBPs.Find("DAY_SMS", index).EditValue));

            if (f.ShowDialog() == DialogResult.OK)
            {
                // Only the in-memory EditValue changes here, and nothing is written to the
                // database.
                m_BBPs.Find("DAY_SMS", index).EditValue = f.DayFlag.ToString();
            }
        }

        private void btnGprsRoaming_Click(object sender, EventArgs e)
        {
            // A null result means the roaming settings step finished without an error. Any other
            // result is the text shown to the user.
            string err = GPRSRoamingSettings.GPRSRoamingSettingsStart(m_DBCP, m_IdMj);
            if (err != null)
                MessageBox.Show(err);

            return;
        }

        /// <summary>
        /// Copies settings from a unit in another vehicle into this form. A vehicle whose unit uses
        /// a different protocol number is refused before anything is loaded.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            SelectCars f = new SelectCars(m_DBCP, m_L);
            if (f.ShowDialog() == DialogResult.OK)
            {
                if (f.CarInfo.IdProtocol != m_ProtocolNumber)
                {
                    MessageBox.Show(this, m_L.GetString(31184, "nelze importovat nastaveni z mobilni jednotky s jinym protokolem"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // The vehicle name is appended to the default text after the '|' separator. Yes is
                // the default button.
                if (MessageBox.Show(this, m_L.GetString(30310,
                        "#opravdu si prejete importovat nastaveni z mobilni jednotky ve vozidle '{0}'?|" + f.CarInfo.Name),
                        "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    // LoadData receives the source vehicle's ids, so the form shows that unit's
                    // settings. Roaming settings are copied by a separate call from the source
                    // unit id to this unit's m_IdMj.
                    LoadData(f.CarInfo.IdMj, f.CarInfo.Id);
                    GPRSRoamingSettings.GPRSRoamingSettingsImport(m_DBCP, f.CarInfo.IdMj, m_IdMj);
                }
            }
        }

        private void btnDefault_Click(object sender, EventArgs e)
        {
            // Yes is the default button, so pressing Enter accepts the reset.
            if (MessageBox.Show(this, m_L.GetString(30311,
                    "opravdu si prejete nastavit defaultni konfiguraci?"),
                    "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                // LoadDefaults runs first, and FillData then refreshes the controls.
                LoadDefaults();
                FillData();
            }
        }

        /// <summary>
        /// The digit is the second-to-last character of the sender's name: for chbPhone1e it is
        /// "1". Every other checkbox in gbPhoneNumber whose name contains that digit anywhere is
        /// disabled and unchecked while this one is checked. When this one is unchecked, those
        /// checkboxes are enabled again but not rechecked.
        /// </summary>
        private void chbPhone1e_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chb = (CheckBox)sender;
            string num = chb.Name.Substring(chb.Name.Length - 2, 1);
            foreach (Control cont in gbPhoneNumber.Controls)
            {
                // Skipping the sender itself keeps it from disabling and unchecking itself.
                if (cont.Name.Contains(num) && cont is CheckBox && cont != chb)
                {
                    cont.Enabled = !chb.Checked;
                    if (chb.Checked)
                        ((CheckBox)cont).Checked = false;
                }
            }
        }

        /// <summary>
        /// The digit is taken the same way as above, so chbPhone1a gives "1". Buttons in the group
        /// whose name contains that digit are enabled only while this checkbox is checked.
        /// </summary>
        private void chbPhone1a_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chb = (CheckBox)sender;
            string num = chb.Name.Substring(chb.Name.Length - 2, 1);
            foreach (Control cont in gbPhoneNumber.Controls)
            {
                if (cont.Name.Contains(num) && cont is Button)
                {
                    cont.Enabled = chb.Checked;
                }
            }
        }


        /// <summary>
        /// Removes the event behind the first selected cell's row, read from the row's Tag. The
        /// default button is No, so an accidental Enter keeps the event.
        /// </summary>
        private void btnAsyncDelete_Click(object sender, EventArgs e)
        {
            // With no selected cell, there is no row to resolve, so the method returns before
            // doing anything.
            if (dgvAsync.SelectedCells.Count == 0) return;
            AsyncEvent async = (AsyncEvent)dgvAsync.Rows[dgvAsync.SelectedCells[0].RowIndex].Tag;
            if (MessageBox.Show(this, m_L.GetString(30312,
                    "#opravdu si prejete smazat udalost '{0}'?|" + async.Name),
                    "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;

            // The event leaves only the in-memory list, and FillAsync redraws the grid. The
            // database rows go away when SaveData deletes and rewrites the ALARMS_BINARY set.
            m_Async.Remove(async);
            FillAsync();            
        }
        #endregion
        
    }
}
