/*
 * Polls the database once a second and downloads tachograph data remotely through TachoReading. At
 * most once a minute, when no reading is in progress, it rechecks the connection and login, then
 * runs one pending user command if there is one. Otherwise, at most once an hour, it resets the
 * service state, downloads vehicle data for each car the database lists as due, and then driver
 * cards. A failed download queues one alarm email per car for the life of Run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Common;
using static Common.CommonObjects;
using static ATR.UC_ATR;
using System.Diagnostics;

namespace ATR
{
    /// <summary>
    /// Created by ATRService with its settings and localizer; Run blocks the calling thread until
    /// Stop is set.
    /// </summary>
    public class Scheduler
    {
        DB_CP m_DBCP;
        ETSettings m_Settings;
        Localizer m_L;
        string m_ServiceName;

        /// <summary>
        /// Set from another thread by ATRService.OnStop; Run checks it only at the top of each
        /// pass.
        /// </summary>
        public bool Stop = false;

        public Scheduler(DB_CP DBCP, ETSettings Settings, Localizer L, string ServiceName)
        {
            m_DBCP = DBCP;
            m_Settings = Settings;
            m_L = L;
            m_ServiceName = ServiceName;
        }

        public void Run()
        {
            ETSQLClass SQLCls = new ETSQLClass();
            DateTime dtLastCommandLoad = DateTime.MinValue;
            DateTime dtLastReset = DateTime.MinValue;
            List<CItem> items = new List<CItem>();

            // Never cleared, so a car alarmed once, whether for vehicle data or a driver card,
            // gets no further alarm while Run lives.
            Dictionary<int, Object> itemsAlarmed = new Dictionary<int, object>(); // Dictionary to obtain that only one alarm will be sent
            // Car ids already taken in the current hourly scan; the scan loops end once the query
            // yields no car outside this set.
            Dictionary<int, Object> itemsLoaded = new Dictionary<int, object>();

            while (!Stop)
            {
                try
                {
                    // dtLastCommandLoad is stamped before the checks below, so a failed check is
                    // retried about a minute later, not on the next one-second pass.
                    if (DateTime.Now - dtLastCommandLoad >= TimeSpan.FromMinutes(1) && !TachoReading.Working)
                    {
                        dtLastCommandLoad = DateTime.Now;

                        // Each failed check below sets m_Settings to null, which forces
                        // TachoTel.xml to be reread on the next attempt.
                        if (m_Settings == null)
                            m_Settings = new ETSettings(true, "TachoTel.xml");

                        // The connection and login checks run only when a service name was given,
                        // as their errors are written to the event log under that name.
                        if (m_ServiceName != null)
                        {
                            try
                            {
                                ETSQLClass.QuickOpen(m_DBCP, 10);
                            }
                            catch (Exception ex)
                            {
                                EventLog.WriteEntry(this.m_ServiceName,
                                    String.Format("TachoTel error - check DB settings ({0})", ex.Message),
                                    EventLogEntryType.Error);
                                m_Settings = null;
                                // continue inside try still runs the finally block, so the
                                // one-second sleep applies.
                                continue;
                            }

                            if (m_Settings.UserInfo == null)
                            {
                                EventLog.WriteEntry(this.m_ServiceName, "TachoTel error - no settings",
                                    EventLogEntryType.Error);
                                m_Settings = null;
                                continue;
                            }

                            try
                            {
                                SQLCls.CheckLogin(m_Settings.UserInfo.Uid, m_Settings.UserInfo.Password, m_DBCP);
                            }
                            catch (Exception)
                            {
                                EventLog.WriteEntry(this.m_ServiceName, "TachoTel error - bad username or password",
                                    EventLogEntryType.Error);
                                m_Settings = null;
                                continue;
                            }
                        }


                        string spz = null;
                        string cmd = null;
                        int id = -1;
                        int idCar = -1;
                        int i;
                        DateTime dtToLast = DateTime.MinValue;

                        // preferencni vozidlo
                        string szSql =
                            String.Format("execute ETUser.CommCommandsDdd_Get @id_user={0}", m_DBCP.UserID);
                        // Only the first returned row is used; dtToLast is its date_to, or
                        // MinValue when null, and feeds the default start of an activities
                        // request.
                        ETDataReader rd = SQLCls.GetDr(m_DBCP, szSql);
                        if (rd.Read())
                        {
                            id = rd.GetInt32("id");
                            idCar = rd.GetInt32("id_car");
                            cmd = rd.GetString("command");
                            spz = rd.GetString("spz");
                            dtToLast = rd.IsDBNull("date_to") ? DateTime.MinValue : rd.GetDateTime("date_to");
                        }
                        rd.Close();

                        if (cmd != null)
                        {
                            CCar car = new CCar();
                            car.IdCar = idCar;
                            car.Spz = spz;

                            car.DownloadConfig = new TachoDownloadConfig();
                            car.DownloadConfig.IdCar = idCar;

                            try
                            {
                            // cmd holds single-character data-type codes, each ORed into
                            // DataTypes; codes '2' and '6' carry extra characters that the loop
                            // skips, and unknown characters are ignored.
                            for (i = 0; i < cmd.Length; i++)
                            {
                                switch (cmd[i])
                                {                                   
                                    case '1': // prehledy
                                        car.DownloadConfig.DataTypes |= TachoDataTypes.T1_Overview;
                                        break;
                                    case '2': // aktivity
                                        car.DownloadConfig.DataTypes |= TachoDataTypes.T2_Activities;
                                        // After '2' come two yyyyMMdd dates, from at i+1 and to at
                                        // i+9; for "2" plus 16 digits plus "3", i += 16 and the
                                        // loop's increment move to index 17, the '3'.
                                        car.DownloadConfig.DateTo = new DateTime(int.Parse(cmd.Substring(i + 9, 4)), int.Parse(cmd.Substring(i + 13, 2)), int.Parse(cmd.Substring(i + 15, 2)));
                                        // A from-date of 00000000 continues from the last stored
                                        // date_to plus one day, or, with none stored, starts ten
                                        // days before the to-date.
                                        if (cmd.Substring(i + 1, 8) == "00000000")
                                        {
                                            if (dtToLast == DateTime.MinValue)
                                                car.DownloadConfig.DateFrom = car.DownloadConfig.DateTo.AddDays(-10);
                                            else
                                                car.DownloadConfig.DateFrom = dtToLast.AddDays(1);
                                        }
                                        else
                                            car.DownloadConfig.DateFrom = new DateTime(int.Parse(cmd.Substring(i + 1, 4)), int.Parse(cmd.Substring(i + 5, 2)), int.Parse(cmd.Substring(i + 7, 2)));

                                        // Moves the to-date to 23:59:59 of that day so the whole
                                        // day is included.
                                        car.DownloadConfig.DateTo = car.DownloadConfig.DateTo.AddDays(1).AddSeconds(-1);
                                        i += 16;
                                        break;                                   
                                    case '3': // udalosti
                                        car.DownloadConfig.DataTypes |= TachoDataTypes.T3_EventsAndFaults;
                                        break;
                                    case '4': // rychlosti
                                        car.DownloadConfig.DataTypes |= TachoDataTypes.T4_DetailedSpeed;
                                        break;
                                    case '5': // kalibrace
                                        car.DownloadConfig.DataTypes |= TachoDataTypes.T5_TechnicalData;
                                        break;
                                    case '6': // karty
                                        // The character after '6' picks the driver card on '1' and
                                        // the codriver card otherwise; i++ skips it.
                                        if (cmd[i + 1] == '1')
                                            car.DownloadConfig.DataTypes |= TachoDataTypes.T61_CardDriver;
                                        else
                                            car.DownloadConfig.DataTypes |= TachoDataTypes.T62_CardCodriver;
                                        i++;
                                        break;
                                }
                            }

                            TachoReading.RemoteTachoDownload(new CCar[] { car }, true, m_Settings, m_DBCP, m_L);
                            }
                            finally
                            {
                                // Runs in finally, so the command is removed through
                                // CommCommandsDdd_Delete with flag 2 whether the download returned
                                // or threw.
                                szSql = String.Format("execute ETUser.CommCommandsDdd_Delete @id={0}, @flag={1}", id, 2);
                                SQLCls.Exec(m_DBCP, szSql);
                            }

                            // Skipping the hourly scan here gives pending commands priority; the
                            // next command is looked for about a minute later.
                            continue;
                        }

                        if (DateTime.Now - dtLastReset < TimeSpan.FromMinutes(60))
                            continue;

                        dtLastReset = DateTime.Now;
                        // Every hourly scan starts by recording RESTATE and calling
                        // ATRCommon.Update.
                        ATRCommon.SetServiceState(m_DBCP, -1, ATRCommon.SERVICE_STATUS.RESTATE, String.Empty);
                        ATRCommon.Update(m_Settings, m_DBCP.UserID, m_ServiceName);

                        itemsLoaded.Clear();

                        // Each pass reruns the query and takes the first row whose car is not yet
                        // in itemsLoaded, so a car is processed at most once per scan and the loop
                        // ends when no new car appears.
                        while (true) // vic vozidle
                        {
                            rd = SQLCls.GetDr(m_DBCP, "execute etuser.DtDp_GetToDownloadCar @id_user = " + m_DBCP.UserID);
                            while (rd.Read())
                            {
                                CItem item = new CItem(rd);

                                if (!itemsLoaded.ContainsKey(item.Car.IdCar))
                                {
                                    itemsLoaded.Add(item.Car.IdCar, null);
                                    items.Add(item);
                                    break;
                                }
                            }
                            rd.Close();

                            if (items.Count == 0)
                                break;

                            foreach (CItem item in items)
                            {
                                item.Car.DownloadConfig = new TachoDownloadConfig();
                                item.Car.DownloadConfig.IdCar = item.Car.IdCar;
                                item.Car.DownloadConfig.DataTypes = TachoDataTypes.T1_Overview |
                                                                    TachoDataTypes.T2_Activities |
                                                                    TachoDataTypes.T3_EventsAndFaults |
                                                                    TachoDataTypes.T5_TechnicalData;
                                // The range runs from the day after the car's stored DateTo to
                                // 23:59:59 of yesterday; overview, activities, events and
                                // technical data are requested, detailed speed is not.
                                item.Car.DownloadConfig.DateFrom = item.Car.DateTo.AddDays(1);
                                item.Car.DownloadConfig.DateTo = DateTime.Now.Date.AddSeconds(-1);


                                // A false return counts as failure; an alarm is queued only when
                                // the row's alarm_days is positive and the car has not been
                                // alarmed before.
                                if (!TachoReading.RemoteTachoDownload(new CCar[] { item.Car }, true, m_Settings, m_DBCP, m_L))
                                {
                                    if (item.AlarmDays > 0 && !itemsAlarmed.ContainsKey(item.Car.IdCar))
                                    {
                                        EMail.AddMail(m_DBCP, "service@mail.example", item.Emails, m_L.GetString(34774, "nepodarilo se nacist data tachografu") + " " + item.Car.Spz, m_L.GetString(34774, "nepodarilo se nacist data tachografu") + " " + item.Car.Spz, null);
                                        itemsAlarmed.Add(item.Car.IdCar, null);
                                    }
                                }
                            }

                            items.Clear();
                        }


                        // Clearing here lets cars handled in the vehicle scan be picked again for
                        // their driver cards.
                        itemsLoaded.Clear();

                        // karty ridicu
                        List<string> cards = new List<string>();

                        while (true) // vic vozidle
                        {
                            // Mirrors the vehicle loop but uses the driver procedure and requests
                            // only driver and codriver card data.
                            rd = new ETSQLClass().GetDr(m_DBCP, "execute etuser.DtDp_GetToDownloadDriver @id_user = " + m_DBCP.UserID);
                            while (rd.Read())
                            {
                                CItem item = new CItem(rd);

                                if (!itemsLoaded.ContainsKey(item.Car.IdCar))
                                {
                                    itemsLoaded.Add(item.Car.IdCar, null);
                                    items.Add(item);
                                    break;
                                }
                            }
                            rd.Close();

                            if (items.Count == 0)
                                break;

                            cards.Clear();
                            // Collects the non-empty driver card numbers of entries sharing
                            // items[0]'s car; they become DownloadConfig.Cards for the download.
                            foreach (CItem item in items)
                            {
                                if (item.Car.IdCar == items[0].Car.IdCar)
                                {
                                    if (item.Car.CardDriver.Length > 0)
                                        cards.Add(item.Car.CardDriver);
                                }
                            }

                            items[0].Car.DownloadConfig = new TachoDownloadConfig();
                            items[0].Car.DownloadConfig.IdCar = items[0].Car.IdCar;
                            items[0].Car.DownloadConfig.DataTypes = TachoDataTypes.T61_CardDriver |
                                                                    TachoDataTypes.T62_CardCodriver;
                            items[0].Car.DownloadConfig.Cards = cards;

                            if (!TachoReading.RemoteTachoDownload(new CCar[] { items[0].Car }, true, m_Settings, m_DBCP, m_L))
                            {
                                if (items[0].AlarmDays > 0 && !itemsAlarmed.ContainsKey(items[0].Car.IdCar))
                                {
                                    EMail.AddMail(m_DBCP, "service@mail.example", items[0].Emails, m_L.GetString(34783, "nepodarilo se nacist kartu ridice") + " " + items[0].Car.CardDriver, m_L.GetString(34783, "nepodarilo se nacist kartu ridice") + " " + items[0].Car.CardDriver + " (" + m_L.GetString(10302, "vozidlo") + " " + items[0].Car.Spz + ")", null);
                                    itemsAlarmed.Add(items[0].Car.IdCar, null);
                                }
                            }

                            // Removes the handled first entry before the next query pass.
                            items.RemoveAt(0);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in a pass is shown through the localizer and the loop carries
                    // on after the one-second sleep.
                    m_L.ShowException(ex, true);
                }
                finally
                {
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Pairs a car read from a download-procedure row with that row's alarm recipients and
        /// alarm_days.
        /// </summary>
        class CItem
        {
            public CCar Car;
            public string Emails;
            public int AlarmDays;

            public CItem(ETDataReader rd)
            {
                Car = new CCar(rd);
                Emails = rd.GetString("emails");
                AlarmDays = rd.GetInt32("alarm_days");
            }
        }
    }
}
