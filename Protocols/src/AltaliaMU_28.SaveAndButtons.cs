/*
 * Validates the IP-address fields, writes the form's controls into named, indexed device
 * parameters, and handles the form's buttons and check boxes. SaveData reads every control and
 * stores each value through m_BBPs.Find(name, index).Save(...), rebuilding the binary-alarm event
 * rows from the m_Async list. The button handlers open sub-dialogs and store their results only in
 * form state: accelerator bounds, critical braking values, DAY_SMS edit values and the m_Async
 * list. Those results reach the parameters only when SaveData runs. The phone-row check-box
 * handlers keep each row's options consistent with its 'e' box and its 'a' box.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Common;
using static Common.CommonMethods;

namespace Protocols
{
    public partial class AltaliaMU_28 : Form
    {
        #region DATA

        /// <summary>
        /// Returns false after showing the error in a message box, so callers only need to test the
        /// result and never see an exception from here.
        /// </summary>
        private bool CheckData()
        {
            try
            {
                #region VERIFY IP ADDRESS

                // The inner try turns any parse failure into a localized message, and the outer
                // catch turns that message into a message box.
                try
                {
                    // An empty field is allowed and skipped; only non-empty text must parse as an
                    // IPv4 or IPv6 address. The first field that fails stops the checks, so later
                    // fields are not examined.
                    if (txtIP1.Text.Length > 0)
                    {
                        System.Net.IPAddress.Parse(txtIP1.Text);
                    }

                    if (txtIP2.Text.Length > 0)
                    {
                        System.Net.IPAddress.Parse(txtIP2.Text);
                    }

                    if (txtIP3.Text.Length > 0)
                    {
                        System.Net.IPAddress.Parse(txtIP3.Text);
                    }

                    if (txtIP4.Text.Length > 0)
                    {
                        System.Net.IPAddress.Parse(txtIP4.Text);
                    }

                    if (txtIP5.Text.Length > 0)
                    {
                        System.Net.IPAddress.Parse(txtIP5.Text);
                    }

                    if (txtIP6.Text.Length > 0)
                    {
                        System.Net.IPAddress.Parse(txtIP6.Text);
                    }

                    if (txtIP7.Text.Length > 0)
                    {
                        System.Net.IPAddress.Parse(txtIP7.Text);
                    }

                    if (txtIP8.Text.Length > 0)
                    {
                        System.Net.IPAddress.Parse(txtIP8.Text);
                    }
                }
                catch
                {
                    // Switches to the IP tab before the message appears, so the user sees the
                    // fields that need correcting.
                    tc.SelectedTab = tpIPAddress;
                    throw new Exception(
                        m_L.GetString(30309, "neplatny format IP adresy"));
                }

                #endregion

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes every parameter in one straight pass with no validation of its own; any exception
        /// from Find or Save propagates to the caller. The only return statement is the final one,
        /// so the result is always true.
        /// </summary>
        private bool SaveData()
        {
            #region SMS

            m_BBPs.Find("PHONE_NUMBER", 0).Save(txtPhone1.Text.Trim());
            m_BBPs.Find("PHONE_NUMBER", 1).Save(txtPhone2.Text.Trim());
            m_BBPs.Find("PHONE_NUMBER", 2).Save(txtPhone3.Text.Trim());
            m_BBPs.Find("PHONE_NUMBER", 3).Save(txtPhone4.Text.Trim());
            m_BBPs.Find("PHONE_NUMBER", 4).Save(txtPhone5.Text.Trim());
            m_BBPs.Find("PHONE_NUMBER", 5).Save(txtPhone6.Text.Trim());
            m_BBPs.Find("PHONE_NUMBER", 6).Save(txtPhone7.Text.Trim());
            m_BBPs.Find("PHONE_NUMBER", 7).Save(txtPhone8.Text.Trim());
            // Slots 8 to 15 have no controls on this form, so they are saved without a new value.
            m_BBPs.Find("PHONE_NUMBER", 8).Save();
            m_BBPs.Find("PHONE_NUMBER", 9).Save();
            m_BBPs.Find("PHONE_NUMBER", 10).Save();
            m_BBPs.Find("PHONE_NUMBER", 11).Save();
            m_BBPs.Find("PHONE_NUMBER", 12).Save();
            m_BBPs.Find("PHONE_NUMBER", 13).Save();
            m_BBPs.Find("PHONE_NUMBER", 14).Save();
            m_BBPs.Find("PHONE_NUMBER", 15).Save();

            // No DAY_SMS value comes from a control here. The per-phone day selection is put into
            // each entry's EditValue by btnSMSDays_Click, and these calls save it.
            m_BBPs.Find("DAY_SMS", 0).Save();
            m_BBPs.Find("DAY_SMS", 1).Save();
            m_BBPs.Find("DAY_SMS", 2).Save();
            m_BBPs.Find("DAY_SMS", 3).Save();
            m_BBPs.Find("DAY_SMS", 4).Save();
            m_BBPs.Find("DAY_SMS", 5).Save();
            m_BBPs.Find("DAY_SMS", 6).Save();
            m_BBPs.Find("DAY_SMS", 7).Save();
            m_BBPs.Find("DAY_SMS", 8).Save();
            m_BBPs.Find("DAY_SMS", 9).Save();
            m_BBPs.Find("DAY_SMS", 10).Save();
            m_BBPs.Find("DAY_SMS", 11).Save();
            m_BBPs.Find("DAY_SMS", 12).Save();
            m_BBPs.Find("DAY_SMS", 13).Save();
            m_BBPs.Find("DAY_SMS", 14).Save();
            m_BBPs.Find("DAY_SMS", 15).Save();

            // Checking the 'e' box excludes the other four options: the result is 16 alone, and
            // the a to d boxes are ignored. Otherwise a=1, b=2, c=4 and d=8 are combined, so
            // checking a and c gives 5. chbPhone1e_CheckedChanged also disables and unchecks a to
            // d in the UI.
            UInt32 flags = 0;
            if (chbPhone1e.Checked) flags |= 16;
            else
            {
                if (chbPhone1a.Checked) flags |= 1;
                if (chbPhone1b.Checked) flags |= 2;
                if (chbPhone1c.Checked) flags |= 4;
                if (chbPhone1d.Checked) flags |= 8;
            }
            m_BBPs.Find("PHONE_FLAGS", 0).Save(flags.ToString());

            flags = 0;
            if (chbPhone2e.Checked) flags |= 16;
            else
            {
                if (chbPhone2a.Checked) flags |= 1;
                if (chbPhone2b.Checked) flags |= 2;
                if (chbPhone2c.Checked) flags |= 4;
                if (chbPhone2d.Checked) flags |= 8;
            }
            m_BBPs.Find("PHONE_FLAGS", 1).Save(flags.ToString());

            flags = 0;
            if (chbPhone3e.Checked) flags |= 16;
            else
            {
                if (chbPhone3a.Checked) flags |= 1;
                if (chbPhone3b.Checked) flags |= 2;
                if (chbPhone3c.Checked) flags |= 4;
                if (chbPhone3d.Checked) flags |= 8;
            }
            m_BBPs.Find("PHONE_FLAGS", 2).Save(flags.ToString());

            flags = 0;
            if (chbPhone4e.Checked) flags |= 16;
            else
            {
                if (chbPhone4a.Checked) flags |= 1;
                if (chbPhone4b.Checked) flags |= 2;
                if (chbPhone4c.Checked) flags |= 4;
                if (chbPhone4d.Checked) flags |= 8;
            }
            m_BBPs.Find("PHONE_FLAGS", 3).Save(flags.ToString());

            flags = 0;
            if (chbPhone5e.Checked) flags |= 16;
            else
            {
                if (chbPhone5a.Checked) flags |= 1;
                if (chbPhone5b.Checked) flags |= 2;
                if (chbPhone5c.Checked) flags |= 4;
                if (chbPhone5d.Checked) flags |= 8;
            }
            m_BBPs.Find("PHONE_FLAGS", 4).Save(flags.ToString());

            flags = 0;
            if (chbPhone6e.Checked) flags |= 16;
            else
            {
                if (chbPhone6a.Checked) flags |= 1;
                if (chbPhone6b.Checked) flags |= 2;
                if (chbPhone6c.Checked) flags |= 4;
                if (chbPhone6d.Checked) flags |= 8;
            }
            m_BBPs.Find("PHONE_FLAGS", 5).Save(flags.ToString());

            flags = 0;
            if (chbPhone7e.Checked) flags |= 16;
            else
            {
                if (chbPhone7a.Checked) flags |= 1;
                if (chbPhone7b.Checked) flags |= 2;
                if (chbPhone7c.Checked) flags |= 4;
                if (chbPhone7d.Checked) flags |= 8;
            }
            m_BBPs.Find("PHONE_FLAGS", 6).Save(flags.ToString());

            flags = 0;
            if (chbPhone8e.Checked) flags |= 16;
            else
            {
                if (chbPhone8a.Checked) flags |= 1;
                if (chbPhone8b.Checked) flags |= 2;
                if (chbPhone8c.Checked) flags |= 4;
                if (chbPhone8d.Checked) flags |= 8;
            }
            m_BBPs.Find("PHONE_FLAGS", 7).Save(flags.ToString());

            m_BBPs.Find("PHONE_FLAGS", 8).Save();
            m_BBPs.Find("PHONE_FLAGS", 9).Save();
            m_BBPs.Find("PHONE_FLAGS", 10).Save();
            m_BBPs.Find("PHONE_FLAGS", 11).Save();
            m_BBPs.Find("PHONE_FLAGS", 12).Save();
            m_BBPs.Find("PHONE_FLAGS", 13).Save();
            m_BBPs.Find("PHONE_FLAGS", 14).Save();
            m_BBPs.Find("PHONE_FLAGS", 15).Save();

            m_BBPs.Find("MSG_TEXT", 0).Save(txtAlarmSMS.Text.Trim());

            #endregion

            #region IP ADDRESS

            m_BBPs.Find("IP_ADDRESS", 0).Save(txtIP1.Text.Trim());
            m_BBPs.Find("IP_ADDRESS", 1).Save(txtIP2.Text.Trim());
            m_BBPs.Find("IP_ADDRESS", 2).Save(txtIP3.Text.Trim());
            m_BBPs.Find("IP_ADDRESS", 3).Save(txtIP4.Text.Trim());
            m_BBPs.Find("IP_ADDRESS", 4).Save(txtIP5.Text.Trim());
            m_BBPs.Find("IP_ADDRESS", 5).Save(txtIP6.Text.Trim());
            m_BBPs.Find("IP_ADDRESS", 6).Save(txtIP7.Text.Trim());
            m_BBPs.Find("IP_ADDRESS", 7).Save(txtIP8.Text.Trim());

            Int32 iPort = 0;
            // Int32.TryParse accepts leading and trailing whitespace by default, so " 8080 "
            // passes and the trimmed "8080" is saved. Any text that is not a 32-bit integer,
            // including an empty field, is saved as "0". The range of the number is not checked.
            m_BBPs.Find("IP_PORT", 0).Save(Int32.TryParse(txtPort1.Text, out iPort)
                ? txtPort1.Text.Trim() : "0");
            m_BBPs.Find("IP_PORT", 1).Save(Int32.TryParse(txtPort2.Text, out iPort)
                ? txtPort2.Text.Trim() : "0");
            m_BBPs.Find("IP_PORT", 2).Save(Int32.TryParse(txtPort3.Text, out iPort)
                ? txtPort3.Text.Trim() : "0");
            m_BBPs.Find("IP_PORT", 3).Save(Int32.TryParse(txtPort4.Text, out iPort)
                ? txtPort4.Text.Trim() : "0");
            m_BBPs.Find("IP_PORT", 4).Save(Int32.TryParse(txtPort5.Text, out iPort)
                ? txtPort5.Text.Trim() : "0");
            m_BBPs.Find("IP_PORT", 5).Save(Int32.TryParse(txtPort6.Text, out iPort)
                ? txtPort6.Text.Trim() : "0");
            m_BBPs.Find("IP_PORT", 6).Save(Int32.TryParse(txtPort7.Text, out iPort)
                ? txtPort7.Text.Trim() : "0");
            m_BBPs.Find("IP_PORT", 7).Save(Int32.TryParse(txtPort8.Text, out iPort)
                ? txtPort8.Text.Trim() : "0");

            // Each IP slot has two option bits, a=1 and b=2; checking both gives 3.
            flags = 0;
            if (chbIP1a.Checked) flags |= 1;
            if (chbIP1b.Checked) flags |= 2;
            m_BBPs.Find("IP_FLAGS", 0).Save(flags.ToString());

            flags = 0;
            if (chbIP2a.Checked) flags |= 1;
            if (chbIP2b.Checked) flags |= 2;
            m_BBPs.Find("IP_FLAGS", 1).Save(flags.ToString());

            flags = 0;
            if (chbIP3a.Checked) flags |= 1;
            if (chbIP3b.Checked) flags |= 2;
            m_BBPs.Find("IP_FLAGS", 2).Save(flags.ToString());

            flags = 0;
            if (chbIP4a.Checked) flags |= 1;
            if (chbIP4b.Checked) flags |= 2;
            m_BBPs.Find("IP_FLAGS", 3).Save(flags.ToString());

            flags = 0;
            if (chbIP5a.Checked) flags |= 1;
            if (chbIP5b.Checked) flags |= 2;
            m_BBPs.Find("IP_FLAGS", 4).Save(flags.ToString());

            flags = 0;
            if (chbIP6a.Checked) flags |= 1;
            if (chbIP6b.Checked) flags |= 2;
            m_BBPs.Find("IP_FLAGS", 5).Save(flags.ToString());

            flags = 0;
            if (chbIP7a.Checked) flags |= 1;
            if (chbIP7b.Checked) flags |= 2;
            m_BBPs.Find("IP_FLAGS", 6).Save(flags.ToString());

            flags = 0;
            if (chbIP8a.Checked) flags |= 1;
            if (chbIP8b.Checked) flags |= 2;
            m_BBPs.Find("IP_FLAGS", 7).Save(flags.ToString());

            #endregion

            #region GPRS APN

            m_BBPs.Find("GPRS_APN").Save(txtAPN.Text.Trim());
            m_BBPs.Find("GPRS_APN_USER").Save(txtAPNLogin.Text.Trim());
            m_BBPs.Find("GPRS_APN_PASSWORD").Save(txtAPNPassword.Text.Trim());

            #endregion

            #region ZIVOTNOST

            // The stored mode is one-based: the first combo entry saves "1". With no selection,
            // SelectedIndex is -1, so "0" is saved.
            m_BBPs.Find("MODE").Save((cmbMode.SelectedIndex + 1).ToString());
            m_BBPs.Find("SLEEP_DELAY").Save(nudSleepDelay.Value.ToString());

            #endregion

            #region POHRANICI

            // Border settings have no controls here and are always reset to mode "0" with an empty
            // name.
            m_BBPs.Find("BORDER_MODE").Save("0");
            m_BBPs.Find("BORDER_NAME").Save("");

            #endregion

            #region CAS

            m_BBPs.Find("UTC2LOC").Save(nudUtc2Loc.Value.ToString());

            #endregion

            #region ZAZNAMY

            m_BBPs.Find("SAVE_DATA_PERIOD_ON").Save(nudSavePeriodOn.Value.ToString());
            m_BBPs.Find("SAVE_DATA_PERIOD_OFF").Save(nudSavePeriodOff.Value.ToString());

            #endregion

            #region ASYNC EVENTS

            {
                // Deletes every ALARMS_BINARY row of this unit before the rewrite. Without this,
                // events removed with btnAsyncDelete_Click, or rows with indexes beyond the
                // current count, would stay in the database.
                string sql = String.Format("execute etuser.MjParam_Delete @id_mj = {0}, @type = 'ALARMS_BINARY'",
                    m_IdMj);
                ETSQLClass sq = new ETSQLClass();
                sq.Exec(m_DBCP, sql, ProcType.None);
            }

            int index = 0;
            // A single BBParam instance is reused; Name, Index and both values are overwritten
            // before each Save, so every field must be set each time.
            BBParam prmAsync = new BBParam(m_DBCP, m_IdMj, "", "ALARMS_BINARY", 0, "", "");

            foreach (AsyncEvent ae in m_Async)
            {
                // Indexes are one-based and follow list order. For example, three events become
                // indexes 1 to 3, with six rows each, which is 18 saves.
                index++;

                prmAsync.Name = "NAME";
                prmAsync.Index = index;
                prmAsync.EditValue = ae.Name;
                prmAsync.RealValue = ae.Name;
                prmAsync.Save();

                prmAsync.Name = "ACTIVE";
                prmAsync.Index = index;
                // Booleans are stored as "1" or "0", with EditValue and RealValue kept identical.
                prmAsync.EditValue = ae.Active ? "1" : "0";
                prmAsync.RealValue = ae.Active ? "1" : "0";
                prmAsync.Save();

                prmAsync.Name = "BIN_IN_MASK";
                prmAsync.Index = index;
                prmAsync.EditValue = ae.BinInMask.ToString();
                prmAsync.RealValue = ae.BinInMask.ToString();
                prmAsync.Save();

                prmAsync.Name = "BIN_IN_VALUES";
                prmAsync.Index = index;
                prmAsync.EditValue = ae.BinInValues.ToString();
                prmAsync.RealValue = ae.BinInValues.ToString();
                prmAsync.Save();

                prmAsync.Name = "BIN_IN_TIME";
                prmAsync.Index = index;
                prmAsync.EditValue = ae.BinInTime.ToString();
                prmAsync.RealValue = ae.BinInTime.ToString();
                prmAsync.Save();

                prmAsync.Name = "BIN_OUT_TIME";
                prmAsync.Index = index;
                prmAsync.EditValue = ae.BinOutTime.ToString();
                prmAsync.RealValue = ae.BinOutTime.ToString();
                prmAsync.Save();
            }

            #endregion

            #region SEND STATUS

            // Unlike MODE, this stores the zero-based SelectedIndex directly.
            m_BBPs.Find("SEND_STATUS_MODE").Save(cmbStatusSendMode.SelectedIndex.ToString());
            // Times are stored as minutes since midnight, and the date part of the picker is
            // ignored. For example, 07:30 becomes 7*60+30 = 450.
            m_BBPs.Find("SEND_STATUS_TIME", 0).Save((dtpSendStatusTime1.Value.Hour * 60 + dtpSendStatusTime1.Value.Minute).ToString());
            m_BBPs.Find("SEND_STATUS_TIME", 1).Save((dtpSendStatusTime2.Value.Hour * 60 + dtpSendStatusTime2.Value.Minute).ToString());
            m_BBPs.Find("SEND_STATUS_TIME", 2).Save((dtpSendStatusTime3.Value.Hour * 60 + dtpSendStatusTime3.Value.Minute).ToString());
            m_BBPs.Find("SEND_STATUS_TIME", 3).Save((dtpSendStatusTime4.Value.Hour * 60 + dtpSendStatusTime4.Value.Minute).ToString());
            m_BBPs.Find("SEND_STATUS_TIME", 4).Save((dtpSendStatusTime5.Value.Hour * 60 + dtpSendStatusTime5.Value.Minute).ToString());
            m_BBPs.Find("SEND_STATUS_TIME", 5).Save((dtpSendStatusTime6.Value.Hour * 60 + dtpSendStatusTime6.Value.Minute).ToString());

            m_BBPs.Find("SEND_STATUS_PERIOD_NORMAL", 0).Save(nudPeriodNormal.Value.ToString());
            m_BBPs.Find("SEND_STATUS_PERIOD_ALARM", 0).Save(nudPeriodAlarm.Value.ToString());
            #endregion

            #region EVENT OR POSITION SEND CONFIGURATION

            // Check box chbMem n sets bit n-1, so chbMem1 and chbMem5 give 0x11 = 17. Only 28 bits
            // are used, so the signed value stays positive, at most 0x0FFFFFFF = 268435455.
            Int32 val32 = 0;
            if (chbMem1.Checked) val32 |= 0x00000001;
            if (chbMem2.Checked) val32 |= 0x00000002;
            if (chbMem3.Checked) val32 |= 0x00000004;
            if (chbMem4.Checked) val32 |= 0x00000008;
            if (chbMem5.Checked) val32 |= 0x00000010;
            if (chbMem6.Checked) val32 |= 0x00000020;
            if (chbMem7.Checked) val32 |= 0x00000040;
            if (chbMem8.Checked) val32 |= 0x00000080;
            if (chbMem9.Checked) val32 |= 0x00000100;
            if (chbMem10.Checked) val32 |= 0x00000200;
            if (chbMem11.Checked) val32 |= 0x00000400;
            if (chbMem12.Checked) val32 |= 0x00000800;
            if (chbMem13.Checked) val32 |= 0x00001000;
            if (chbMem14.Checked) val32 |= 0x00002000;
            if (chbMem15.Checked) val32 |= 0x00004000;
            if (chbMem16.Checked) val32 |= 0x00008000;
            if (chbMem17.Checked) val32 |= 0x00010000;
            if (chbMem18.Checked) val32 |= 0x00020000;
            if (chbMem19.Checked) val32 |= 0x00040000;
            if (chbMem20.Checked) val32 |= 0x00080000;
            if (chbMem21.Checked) val32 |= 0x00100000;
            if (chbMem22.Checked) val32 |= 0x00200000;
            if (chbMem23.Checked) val32 |= 0x00400000;
            if (chbMem24.Checked) val32 |= 0x00800000;
            if (chbMem25.Checked) val32 |= 0x01000000;
            if (chbMem26.Checked) val32 |= 0x02000000;
            if (chbMem27.Checked) val32 |= 0x04000000;
            if (chbMem28.Checked) val32 |= 0x08000000;
            m_BBPs.Find("ITEM_CFG").Save(val32.ToString());

            #endregion

            #region CIDLO_BYTE

            // Only bits 0x01, 0x02 and 0x80 are used. All three checked gives 131.
            Byte valByte = 0;
            if (chbMemIgnored1.Checked) valByte |= 0x01;
            if (chbMemIgnored2.Checked) valByte |= 0x02;
            if (chbMemIgnored3.Checked) valByte |= 0x80;

            m_BBPs.Find("BYTE_CIDLO").Save(valByte.ToString());

            #endregion

            #region CRITICAL BRAKING

            m_BBPs.Find("CRITICAL_BRAKING_SPEED").Save(CriticalBrakingSpeed.ToString());
            // The time is stored in tenths. Convert.ToInt32 rounds half to even, so 1.5 becomes
            // 15, while 0.25 becomes 2.5, which rounds to 2.
            m_BBPs.Find("CRITICAL_BRAKING_TIME").Save(Convert.ToInt32(CriticalBrakingTime * 10).ToString());

            #endregion

            #region ACCELERATOR

            m_BBPs.Find("ACCELERATOR_BOUND_1").Save(AcceleratorBound1.ToString());
            m_BBPs.Find("ACCELERATOR_BOUND_2").Save(AcceleratorBound2.ToString());
            m_BBPs.Find("ACCELERATOR_BOUND_3").Save(AcceleratorBound3.ToString());

            #endregion

            #region GPRS

            m_BBPs.Find("GPRS_SMS_TUNNELING").Save((chbGprsSMSTunneling.Checked ? 1 : 0).ToString());
            m_BBPs.Find("GPRS_NAT_STILL_ALIVE").Save((chbNATStillAlive.Checked ? 1 : 0).ToString());

            m_BBPs.Find("autosend_delay").Save((nudGprsDelay.Value).ToString());

            // If several radio buttons report checked, the last test wins. With none checked, the
            // type stays 0.
            Int32 intGprsType = 0;
            if (rbGprs1.Checked) intGprsType = 0;
            if (rbGprs2.Checked) intGprsType = 1;
            if (rbGprs3.Checked) intGprsType = 2;

            m_BBPs.Find("GPRS_TYPE").Save(intGprsType.ToString());
            m_BBPs.Find("GPRS_TIME", 0).Save((dtpGprs1.Value.Hour * 60 + dtpGprs1.Value.Minute).ToString());
            m_BBPs.Find("GPRS_TIME", 1).Save((dtpGprs2.Value.Hour * 60 + dtpGprs2.Value.Minute).ToString());
            m_BBPs.Find("GPRS_TIME", 2).Save((dtpGprs3.Value.Hour * 60 + dtpGprs3.Value.Minute).ToString());
            m_BBPs.Find("GPRS_TIME", 3).Save((dtpGprs4.Value.Hour * 60 + dtpGprs4.Value.Minute).ToString());
            m_BBPs.Find("GPRS_TIME", 4).Save((dtpGprs5.Value.Hour * 60 + dtpGprs5.Value.Minute).ToString());
            m_BBPs.Find("GPRS_TIME", 5).Save((dtpGprs6.Value.Hour * 60 + dtpGprs6.Value.Minute).ToString());

            // Each of the six GPRS time check boxes sets one bit, 0x01 to 0x20, matching GPRS_TIME
            // slots 0 to 5.
            Int32 gprsTimeMask = 0;
            if (chbGprs1.Checked) gprsTimeMask |= 0x01;
            if (chbGprs2.Checked) gprsTimeMask |= 0x02;
            if (chbGprs3.Checked) gprsTimeMask |= 0x04;
            if (chbGprs4.Checked) gprsTimeMask |= 0x08;
            if (chbGprs5.Checked) gprsTimeMask |= 0x10;
            if (chbGprs6.Checked) gprsTimeMask |= 0x20;

            m_BBPs.Find("GPRS_TIME_MASK", 0).Save(gprsTimeMask.ToString());

            Int32 gprsTimeMaskFrom = 0;
            gprsTimeMaskFrom = dtpGprsFrom.Value.Minute + dtpGprsFrom.Value.Hour * 60;

            m_BBPs.Find("GPRS_TIME_FROM").Save(gprsTimeMaskFrom.ToString());

            Int32 gprsTimeMaskTo = 0;
            // The window is stored as a start and a length in minutes, not as an end time. For
            // example, 08:00 to 17:30 gives a start of 480 and a length of 1050-480 = 570. No wrap
            // past midnight is applied, so 22:00 to 06:00 gives 360-1320 = -960.
            gprsTimeMaskTo = dtpGprsTo.Value.Minute + dtpGprsTo.Value.Hour * 60 - gprsTimeMaskFrom;

            m_BBPs.Find("GPRS_TIME_LENGTH").Save(gprsTimeMaskTo.ToString());

            m_BBPs.Find("SEND_STATUS_NOGPS_DELAY").Save(nudSendStatusTimeNoGps.Value.ToString());

            m_BBPs.Find("ALARM_NOGPS_DELAY").Save(nudAlaramNoGpsDealy.Value.ToString());

            #endregion

            #region BIN IN XOR

            // Input n of eight sets bit n-1. Checking inputs 1 and 8 gives 0x81 = 129.
            Int32 binXor = 0;
            if (chbBinInXor1.Checked) binXor |= 0x01;
            if (chbBinInXor2.Checked) binXor |= 0x02;
            if (chbBinInXor3.Checked) binXor |= 0x04;
            if (chbBinInXor4.Checked) binXor |= 0x08;
            if (chbBinInXor5.Checked) binXor |= 0x10;
            if (chbBinInXor6.Checked) binXor |= 0x20;
            if (chbBinInXor7.Checked) binXor |= 0x40;
            if (chbBinInXor8.Checked) binXor |= 0x80;

            m_BBPs.Find("BIN_IN_XOR").Save(binXor.ToString());

            #endregion

            #region FUEL CONSUMTION

            Int32 fuelFlags = 0;
            if (chbFuel1.Checked) fuelFlags |= 0x1;
            if (chbFuel2.Checked) fuelFlags |= 0x2;
            if (chbFuel3.Checked) fuelFlags |= 0x4;
            if (chbFuel4.Checked) fuelFlags |= 0x8;

            m_BBPs.Find("FUEL_FLAGS").Save(fuelFlags.ToString());

            // The engine mode is the index of the checked radio button, 0 to 2, chosen the same
            // way as GPRS_TYPE.
            Int32 engineFlags = 0;
            if (rbEngine1.Checked) engineFlags = 0;
            if (rbEngine2.Checked) engineFlags = 1;
            if (rbEngine3.Checked) engineFlags = 2;

            m_BBPs.Find("MOTOR_FLAGS").Save(engineFlags.ToString());

            #endregion

            #region DRIVER QUALITY

            m_BBPs.Find("DriveQ_SaveInterval").Save(nudDriveQSaveInterval.Value.ToString());
            // These text fields are saved trimmed but not parsed, so non-numeric text is stored as
            // typed.
            m_BBPs.Find("DriveQ_EconomicRevolutionsMin").Save(txtEconomicRevolutionsMin.Text.Trim());
            m_BBPs.Find("DriveQ_EconomicRevolutionsMax").Save(txtEconomicRevolutionsMax.Text.Trim());
            m_BBPs.Find("DriveQ_MaxSpeed").Save(txtMaxSpeed.Text.Trim());
            m_BBPs.Find("DriveQ_MaxRevolutions").Save(txtMaxRevolutions.Text.Trim());
            m_BBPs.Find("DriveQ_MaxGear").Save(nudMaxGear.Value.ToString());

            #endregion

            return true;
        }

        #endregion

        #region CONTROLS EVENTS

        /// <summary>
        /// The dialog is seeded with the current bounds, and they are copied back only on OK.
        /// Setting a NumericUpDown Value outside the dialog's Minimum and Maximum throws
        /// ArgumentOutOfRangeException, so stored bounds must fit the dialog's range. The new
        /// bounds are persisted by SaveData.
        /// </summary>
        private void btnAccelerator_Click(object sender, EventArgs e)
        {
            frmAcceleratorZones f = new frmAcceleratorZones(m_L);
            f.nudBound1.Value = AcceleratorBound1;
            f.nudBound2.Value = AcceleratorBound2;
            f.nudBound3.Value = AcceleratorBound3;

            if (f.ShowDialog() == DialogResult.OK)
            {
                AcceleratorBound1 = Convert.ToInt32(f.nudBound1.Value);
                AcceleratorBound2 = Convert.ToInt32(f.nudBound2.Value);
                AcceleratorBound3 = Convert.ToInt32(f.nudBound3.Value);
            }
        }

        /// <summary>
        /// The time travels through the dialog as text and comes back through StringToDouble.
        /// SaveData later stores it multiplied by 10.
        /// </summary>
        private void btnCriticalBraking_Click(object sender, EventArgs e)
        {
            frmCriticalBraking f = new frmCriticalBraking(m_L);
            f.nudSpeedChange.Value = CriticalBrakingSpeed;
            f.txtTimeChange.Text = CriticalBrakingTime.ToString();

            if (f.ShowDialog() == DialogResult.OK)
            {
                CriticalBrakingSpeed = Convert.ToInt32(f.nudSpeedChange.Value);
                CriticalBrakingTime = CommonMethods.ETConvert.StringToDouble(f.txtTimeChange.Text);
            }
        }

        private void btnSMSDays_Click(object sender, EventArgs e)
        {
            // The clicked button's Tag holds the phone slot index, so one handler serves every
            // row.
            int phr = Convert.ToInt32((((Button)sender).Tag));
            // The current day flags are read from the parameter's EditValue as an integer and
            // handed to the dialog. A non-numeric EditValue makes Convert.ToInt32 throw.
            frmSMSDays f = new frmSMSDays(m_L, Convert.ToInt32(m_BBPs.Find("DAY_SMS", phr).EditValue));
            if (f.ShowDialog() == DialogResult.OK)
            {
                // Only the in-memory EditValue changes here. The database is updated when SaveData
                // calls Save() on this DAY_SMS entry.
                m_BBPs.Find("DAY_SMS", phr).EditValue = f.DayFlag.ToString();
            }
        }

        private void btnGprsRoaming_Click(object sender, EventArgs e)
        {
            // A non-null result is treated as a message for the user; null means nothing to
            // report.
            string strResult = GPRSRoamingSettings.GPRSRoamingSettingsStart(m_DBCP, m_IdMj);
            if (strResult != null)
            {
                MessageBox.Show(strResult);
            }
        }

        /// <summary>
        /// Copies another vehicle's unit configuration into this form, but only from a unit that
        /// uses the same protocol number.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            Common.Forms.SelectCars f = new Common.Forms.SelectCars(m_DBCP, m_L, null, false);
            if (f.ShowDialog() == DialogResult.OK)
            {
                if (f.CarInfo.IdProtocol != m_ProtocolNumber)
                {
                    MessageBox.Show(this, m_L.GetString(31184,
                        "nelze importovat nastaveni z mobilni jednotky s jinym protokolem"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // The default button is Yes, so pressing Enter confirms the import. The vehicle
                // name is added to the localized prompt.
                if (MessageBox.Show(this, m_L.GetString(30310,
                        "#opravdu si prejete importovat nastaveni z mobilni jednotky ve vozidle '{0}'?|" +
                        f.CarInfo.Name),
                        "", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    // LoadData loads the other unit's parameters into this form. The roaming
                    // settings are then copied directly in the database from the source unit to
                    // this unit.
                    LoadData(f.CarInfo.IdMj, f.CarInfo.Id);
                    GPRSRoamingSettings.GPRSRoamingSettingsImport(m_DBCP, f.CarInfo.IdMj, m_IdMj);
                }
            }
        }

        private void btnDefault_Click(object sender, EventArgs e)
        {
            // LoadDefaults must run before FillData so the controls show the default values rather
            // than the previous ones.
            if (MessageBox.Show(this, m_L.GetString(30311, "opravdu si prejete nastavit defaultni konfiguraci?"), "",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                LoadDefaults();
                FillData();
            }
        }

        /// <summary>
        /// Shared by the 'e' boxes of all phone rows. The row digit is the second-to-last character
        /// of the name, so "chbPhone3e" gives "3".
        /// </summary>
        private void chbPhone1e_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chb = (CheckBox)sender;
            string number = chb.Name.Substring(chb.Name.Length - 2, 1);

            foreach (Control c in gbPhoneNumber.Controls)
            {
                // Any check box in the group whose name contains that digit, other than the
                // sender, is treated as part of the row. Checking 'e' disables and clears a to d,
                // which matches SaveData ignoring them. Unchecking 'e' re-enables them but does
                // not restore their earlier state.
                if (c.Name.Contains(number) && c is CheckBox && c != chb)
                {
                    c.Enabled = !chb.Checked;
                    if (chb.Checked) ((CheckBox)c).Checked = false;
                }
            }
        }

        /// <summary>
        /// Uses the same name rule to find the row's buttons, such as its SMS-days button, and
        /// enables them only while the 'a' option is checked. Clearing 'a' from the 'e' handler
        /// therefore disables them too.
        /// </summary>
        private void chbPhone1a_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chb = (CheckBox)sender;
            string number = chb.Name.Substring(chb.Name.Length - 2, 1);

            foreach (Control c in gbPhoneNumber.Controls)
            {
                if (c.Name.Contains(number) && c is Button)
                {
                    c.Enabled = chb.Checked;
                }
            }
        }

        private void btnAsyncDelete_Click(object sender, EventArgs e)
        {
            // With no selected cell there is nothing to delete. When several cells are selected,
            // only the row of the first one is used.
            if (dgvAsync.SelectedCells.Count == 0) return;

            // Each grid row's Tag holds the AsyncEvent it displays, so the grid can be removed
            // from m_Async by reference.
            AsyncEvent ae = (AsyncEvent)dgvAsync.Rows[dgvAsync.SelectedCells[0].RowIndex].Tag;

            // The default button is No, so pressing Enter does not delete.
            if (MessageBox.Show(this, m_L.GetString(30312,
                    "#opravdu si prejete smazat udalost '{0}'?|" + ae.Name),
                    "", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;

            // Only the in-memory list and the grid change here. The database rows go away when
            // SaveData deletes all ALARMS_BINARY rows and rewrites the remaining events with new
            // consecutive indexes.
            m_Async.Remove(ae);
            FillAsync();
        }

        #endregion
    }
}
