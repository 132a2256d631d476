/*
 * Loads a car's or a driver's recorded samples from stored procedures into a list of HistoryEntry
 * objects, converting query times to UTC and the returned sample times back to local time. The
 * driver loader also builds Logoffs, the sample indices where a driver's stint ends, and Messages,
 * warnings about gaps, invalid positions, long stays and suspicious switches between vehicles. The
 * fuel recalculation reads refuelling events around the loaded window and loads extra samples
 * before and after it. It then shifts each sample's Fuel value so that fuel falls linearly between
 * the adjusted event levels. CStatPeriods merges statistic intervals that lie close together and
 * writes them to or reads them from pipe-separated text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Common
{
    public partial class CommonObjects
    {
        public partial class History : List<HistoryEntry>
        {
            /// <summary>
            /// Passed to the HistoryEntry reader constructor and to ReadData; in this file All is
            /// used for single-record lookups and Fuel for the extended histories around fuel
            /// events.
            /// </summary>
            public enum LOAD_TYPE
            {
                All,
                DriveQ,
                Score,
                Fuel,
                FuelEntries,
            }

            /// <summary>
            /// Appends to the list without clearing it. Only Id, SampleTime, CountryCode, Locality
            /// and Distance are filled on each entry, and the range ends are sent as UTC in
            /// yyyyMMdd HH:mm:ss form.
            /// </summary>
            public void ReadDataBorderCross(int iCarID, DateTime dtFrom, DateTime dtTo, DB_CP DBCP)
            {
                // vsechna crossborder data bez dalsich podrobnych dat, parametr je id objektu, od a do
                ETSQLClass ETDB = new ETSQLClass();
                string strCom;
                ETDataReader dr;
                HistoryEntry HE;

                strCom = String.Format("execute etuser.CarData_GetHistoryBorderCross @id_car = {0}, @date_from = '{1:yyyyMMdd HH:mm:ss}', @date_to = '{2:yyyyMMdd HH:mm:ss}'", iCarID, dtFrom.ToUniversalTime(), dtTo.ToUniversalTime());
                dr = ETDB.GetDr(DBCP, strCom, ProcType.OutputReturnTable);
                while (dr.Read())
                {
                    HE = new HistoryEntry(false);
                    HE.Id = dr.GetInt32("id");
                    // Rounding through CommonMethods.Round happens on the UTC value before
                    // conversion, so entries end up in local time like the dtFrom and dtTo the
                    // caller passed.
                    HE.SampleTime = (CommonMethods.Round(dr.GetDateTime("sample_time"))).ToLocalTime();
                    HE.CountryCode = dr.GetString("country_code");
                    HE.Locality = dr.GetString("locality");
                    HE.Distance = dr.GetInt64("distance");
                    this.Add(HE);
                }
                dr.Close();
            }

            /// <summary>
            /// Returns the first row of CarData_GetPrevRecord for the car at the given local time
            /// as a fully loaded entry, or null when the procedure returns no row.
            /// </summary>
            public static HistoryEntry GetEntryP(DB_CP DBCP, int iCarID, DateTime dtSampleTime)
            {
                HistoryEntry entry = null;
                ETSQLClass ETDB = new ETSQLClass();
                string strCom = String.Format("execute etuser.CarData_GetPrevRecord @id_car = {0}, @date = '{1:yyyyMMdd HH:mm:ss}', @language = {2}", iCarID, dtSampleTime.ToUniversalTime(), DBCP.LangID);
                ETDataReader dr = ETDB.GetDr(DBCP, strCom, ProcType.OutputReturnTable);

                if (dr.Read())
                {
                    entry = new HistoryEntry(dr, LOAD_TYPE.All);
                }
                dr.Close();
                return entry;
            }

            /// <summary>
            /// Mirror of GetEntryP using CarData_GetNextRecord; null when no later record exists.
            /// </summary>
            public static HistoryEntry GetEntryN(DB_CP DBCP, int iCarID, DateTime dtSampleTime)
            {
                HistoryEntry entry = null;
                ETSQLClass ETDB = new ETSQLClass();
                string strCom = String.Format("execute etuser.CarData_GetNextRecord @id_car = {0}, @date = '{1:yyyyMMdd HH:mm:ss}', @language = {2}", iCarID, dtSampleTime.ToUniversalTime(), DBCP.LangID);
                ETDataReader dr = ETDB.GetDr(DBCP, strCom, ProcType.OutputReturnTable);

                if (dr.Read())
                {
                    entry = new HistoryEntry(dr, LOAD_TYPE.All);
                }
                dr.Close();
                return entry;
            }

            /// <summary>
            /// Returns whichever of the previous and next records lies closer in time to
            /// dtSampleTime, or the one that exists if only one does. Example: target 10:00,
            /// previous 09:58, next 10:01: 1 min &lt; 2 min, so the next record wins; on a tie the
            /// previous one is kept.
            /// </summary>
            public static HistoryEntry GetEntry(DB_CP DBCP, int iCarID, DateTime dtSampleTime)
            {
                HistoryEntry entry = null;
                ETSQLClass ETDB = new ETSQLClass();
                ETDataReader dr = ETDB.GetDr(DBCP, String.Format("execute ETuser.CarData_GetPrevRecord @id_car={0}, @date='{1:yyyyMMdd HH:mm:ss}', @language={2}", iCarID, dtSampleTime.ToUniversalTime(), DBCP.LangID), ProcType.OutputReturnTable);
                if (dr.Read()) entry = new HistoryEntry(dr, LOAD_TYPE.All);
                dr.Close();
                // The same reader variable is reused for the second procedure, so the first reader
                // must be closed before this call.
                dr = ETDB.GetDr(DBCP, String.Format("execute ETuser.CarData_GetNextRecord @id_car={0}, @date='{1:yyyyMMdd HH:mm:ss}', @language={2}", iCarID, dtSampleTime.ToUniversalTime(), DBCP.LangID), ProcType.OutputReturnTable);
                if (dr.Read())
                {
                    if (entry != null)
                    {
                        // The next record's time is converted to local here so both differences
                        // are measured on the same clock as dtSampleTime.
                        if (dr.GetDateTime("sample_time").ToLocalTime() - dtSampleTime < dtSampleTime - entry.SampleTime)
                            entry = new HistoryEntry(dr, LOAD_TYPE.All);
                    }
                    else
                        entry = new HistoryEntry(dr, LOAD_TYPE.All);
                }
                dr.Close();
                return entry;
            }

            /// <summary>
            /// Evaluates per-entry restriction flags against a drive-queue collection supplied at
            /// construction.
            /// </summary>
            private class CRestrictions
            {
                private DB_CP m_DBCP;
                private CCarsDriveQ m_aDriveQ;
                private Dictionary<int, int> m_aPrivateDrive;

                public CRestrictions(DB_CP DBCP, CCarsDriveQ aDriveQ)
				{
					m_DBCP = DBCP;
                    m_aDriveQ = aDriveQ;
                    m_aPrivateDrive = new Dictionary<int, int>();
                }

                /// <summary>
                /// Only the DriveQ flag can be produced here, set when the entry's CarID is a key
                /// of the drive-queue collection; otherwise the result is TYPE.None.
                /// </summary>
                public TYPE GetResult(HistoryEntry HE)
                {
                    TYPE Type = TYPE.None;

                    if (m_aDriveQ.ContainsKey(HE.CarID))
                        Type |= TYPE.DriveQ;
                    return Type;
				}

                /// <summary>
                /// Flags so that DriveQ and PrivateDrive can be combined with | and tested bit by
                /// bit.
                /// </summary>
                [Flags]
                public enum TYPE
                {
                    None = 0,
                    DriveQ = 1,
                    PrivateDrive = 2
                }
            }

            /// <summary>
            /// Caches per car a bit mask taken from the signal whose CID is looked up by the text
            /// "PRIVATE DRIVE". Example: CID "BI_03" gives 1 &lt;&lt; (3 - 1) = 4. Any other CID
            /// shape, or no signal, caches 0, so the Signals lookup runs at most once per car.
            /// </summary>
            private int MaskPrivateDrive(DB_CP DBCP, int IdCar)
            {
                if(!m_MaskPrivateDrive.ContainsKey(IdCar))
                {
                    Signals signals = new Signals(DBCP, IdCar);
                    SignalInfo signal = signals.GetByCid("PRIVATE DRIVE");
                    m_MaskPrivateDrive.Add(IdCar, signal != null && signal.CID.Length == 5 && signal.CID.StartsWith("BI_0") ? 1 << (int.Parse(signal.CID.Substring(4)) - 1) : 0);
                }

                return m_MaskPrivateDrive[IdCar];
			}

			/// <summary>
			/// Resets Messages and Logoffs but not the list itself, then appends the driver's
			/// samples and runs a series of checks over them. Each check adds a message carrying a
			/// sample index, or -1 when the message is not tied to one sample.
			/// </summary>
			public void ReadDataDriver(int iDriverID, DateTime dtFrom, DateTime dtTo, DB_CP DBCP, Localizer L, LOAD_TYPE LoadType)
            {
				ETSQLClass ETDB = new ETSQLClass();

                Messages = new IntDateStringCollection();
                Logoffs = new List<int>();
				string strCom;
				ETDataReader dr;

                // Per-car SAVE_DATA_PERIOD_OFF parameters; their DoublePeriodOff is the gap length
                // above which a same-car gap is examined for a driver change.
                CarMJParamsCollection Params = new CarMJParamsCollection(DBCP, "SAVE_DATA_PERIOD_OFF");

                Cars cars = new Cars(DBCP, 0);
                DriverInfo di = new DriverInfo(DBCP, iDriverID);

				// Unlike the other queries in this file, the range is passed as UTC OLE Automation
				// date numbers formatted by ETConvert.DoubleToString rather than as quoted date
				// strings.
				strCom = String.Format("execute etuser.CarData_GetHistoryByDriver @id_driver = {0}, @date_from = {1}, @date_to = {2}, @language = {3}",
					iDriverID, 
                    CommonMethods.ETConvert.DoubleToString(dtFrom.ToUniversalTime().ToOADate()),
                    CommonMethods.ETConvert.DoubleToString(dtTo.ToUniversalTime().ToOADate()),
                    DBCP.LangID);
				dr = ETDB.GetDr(DBCP, strCom, ProcType.OutputReturnTable);
				while(dr.Read())
				{
                    Add(new HistoryEntry(dr, LoadType));
				}
				dr.Close();

                // With no samples, a single message with index -1 and DateTime.MinValue is
                // recorded, and all later checks do nothing because their loops need at least two
                // entries.
                if (Count == 0)
                {
                    Messages.Add(new IntDateString(-1, DateTime.MinValue, L.GetString(31236, "nejsou data")));
                }

                // Checks whether the car has any record after the last loaded sample and before
                // the first one; when a procedure returns no row, a message carrying that boundary
                // sample's time is added.
                if (Count > 0)
                {
                    strCom = String.Format("execute etuser.CarData_GetNextRecord @id_car = {0}, @date = '{1:yyyyMMdd HH:mm:ss}'", this[Count - 1].CarID, this[Count - 1].SampleTime.ToUniversalTime());
                    dr = ETDB.GetDr(DBCP, strCom, ProcType.OutputReturnTable);
                    if (!dr.Read())
                    {
                        Messages.Add(new IntDateString(-1, this[Count - 1].SampleTime, String.Format(L.GetString(31234, "nejsou nactena data na konci vybraneho obdobi (od {0:dd.MM.yyyy HH:mm:ss})"), this[Count - 1].SampleTime)));
                    }
                    dr.Close();

                    strCom = String.Format("execute etuser.CarData_GetPrevRecord @id_car = {0}, @date = '{1:yyyyMMdd HH:mm:ss}'", this[0].CarID, this[0].SampleTime.ToUniversalTime());
                    dr = ETDB.GetDr(DBCP, strCom, ProcType.OutputReturnTable);
                    if (!dr.Read())
                    {
                        Messages.Add(new IntDateString(-1, this[0].SampleTime, String.Format(L.GetString(31235, "nejsou nactena data na zacatku vybraneho obdobi (do {0:dd.MM.yyyy HH:mm:ss})"), this[0].SampleTime)));
                    }
                    dr.Close();
                }

                if (Count > 0)
                {
                    // Index i is recorded as a logoff when the next sample belongs to a different
                    // car. Within one car, it is recorded only when the gap exceeds the car's
                    // period-off value and other evidence shows that someone else drove in
                    // between.
                    for (int i = 0; i < Count - 1; i++)
                    {
                        if (this[i].CarID != this[i + 1].CarID)
                        {
                            Logoffs.Add(i);
                        }
                        else
                        {
                            // Params is indexed by car id, so every car appearing in the driver's
                            // history is expected to have an entry there.
                            if (this[i + 1].SampleTime - this[i].SampleTime > Params[this[i].CarID].DoublePeriodOff)
                            {
                                strCom = String.Format("execute etuser.CarData_GetNextRecord @id_car = {0}, @date = '{1:yyyyMMdd HH:mm:ss}'", this[i].CarID, this[i].SampleTime.ToUniversalTime());
                                dr = ETDB.GetDr(DBCP, strCom, ProcType.OutputReturnTable);
                                if (dr.Read())
                                {
                                    // The car's next record counts as driven by someone else when
                                    // neither the driver nor the co-driver column equals this
                                    // driver, null counting as different.
                                    if (((dr.IsDBNull("id_driver")) || (dr.GetInt32("id_driver") != di.ID)) && ((dr.IsDBNull("id_codriver")) || (dr.GetInt32("id_codriver") != di.ID)))
                                    {
                                        DateTime next_sample_time = dr.GetDateTime("date").ToLocalTime();

                                        // Example: sample i at 08:00, sample i+1 at 14:00, the
                                        // car's next record at 09:00 with another driver: 09:00 <
                                        // 14:00, so the driver logged off after sample i.
                                        if (next_sample_time < this[i + 1].SampleTime)
                                        {
                                            Logoffs.Add(i);
                                        }
                                    }
                                }
                                else
                                {
                                    // The message text is fixed here rather than localized; it is
                                    // raised when a longer same-car gap exists but no next record
                                    // is found after sample i.
                                    Messages.Add(new IntDateString(i, this[i].SampleTime, string.Format("Nepředvídaná situace v datech za vzorkem {0} - {1:dd.MM.yyyy HH:mm:ss}", i, this[i].SampleTime)));
                                }
                                dr.Close();
							}
						}
                    }

                    // Same test for the last sample, but compared with the end of the requested
                    // range: another person driving the car before dtTo closes the final stint.
                    strCom = String.Format("execute etuser.CarData_GetNextRecord @id_car = {0}, @date = '{1:yyyyMMdd HH:mm:ss}'", this[Count - 1].CarID, this[Count - 1].SampleTime.ToUniversalTime());
                    dr = ETDB.GetDr(DBCP, strCom, ProcType.OutputReturnTable);
                    if (dr.Read())
                    {
                        if (((dr.IsDBNull("id_driver")) || (dr.GetInt32("id_driver") != di.ID)) && ((dr.IsDBNull("id_codriver")) || (dr.GetInt32("id_codriver") != di.ID)))
                        {
                            DateTime next_sample_time = dr.GetDateTime("date").ToLocalTime();

                            if (next_sample_time < dtTo)
                            {
                                Logoffs.Add(Count - 1);
                            }
                        }
                    }
                    dr.Close();
                }

                // Flags a switch between cars less than 2 hours apart whose positions are more
                // than 200 km apart by Wgs.DistanceKm. Example: car A at 10:00 and car B at 11:00
                // with the positions 250 km apart gives a message.
                for (int i = 0; i < Count - 1; i++)
                {
                    if ((this[i].CarID != this[i + 1].CarID) && (this[i + 1].SampleTime - this[i].SampleTime < TimeSpan.FromHours(2)) && (this[i].Wgs.DistanceKm(this[i + 1].Wgs) > 200))
                    {
                        Messages.Add(new IntDateString(i, this[i].SampleTime, string.Format(L.GetString(31228, "podezrely prestup mezi vozidly {0} ({1:dd.MM.yyyy HH:mm:ss}) a {2} ({3:dd.MM.yyyy HH:mm:ss})"), cars.ByID(this[i].CarID).Name, this[i].SampleTime, cars.ByID(this[i + 1].CarID).Name, this[i + 1].SampleTime)));
                    }
                }

                // Reports a same-car gap of more than 12 hours between consecutive samples as
                // missing data for that car.
                for (int i = 0; i < Count - 1; i++)
                {
                    if ((this[i].CarID == this[i + 1].CarID) && (this[i + 1].SampleTime - this[i].SampleTime > TimeSpan.FromHours(12)))
                    {
                        Messages.Add(new IntDateString(i, this[i].SampleTime, string.Format(L.GetString(31229, "chybi data u vozidla {0} od {1:dd.MM.yyyy HH:mm:ss} do {2:dd.MM.yyyy HH:mm:ss}"), cars.ByID(this[i].CarID).Name, this[i].SampleTime, this[i + 1].SampleTime)));
                    }
                }

                // Finds a run of samples with GpsValid == 0 starting at i. j stops at the first
                // sample with valid GPS or a different car, so j - 1 is the last invalid one, even
                // when j reaches Count.
                for (int i = 0; i < Count - 1; i++)
                {
                    if (this[i].GpsValid == 0)
                    {
                        int j;

                        for (j = i + 1; j < Count; j++)
                        {
                            if ((this[j].GpsValid != 0) || (this[j].CarID != this[i].CarID))
                                break;
                        }

                        // Only runs whose Distance grows by more than 50000 are reported. Example:
                        // Distance 100000 at i and 160000 at j - 1 differ by 60000, so a message
                        // is added.
                        if ((this[j - 1].Distance - this[i].Distance) > 50000)
                        {
                            Messages.Add(new IntDateString(i, this[i].SampleTime, string.Format(L.GetString(31230, "neplatna poloha u vozidla {0} od {1:dd.MM.yyyy HH:mm:ss} do {2:dd.MM.yyyy HH:mm:ss}"), cars.ByID(this[i].CarID).Name, this[i].SampleTime, this[j - 1].SampleTime)));
                            // Combined with the loop's i++, scanning resumes at j, so a reported
                            // run is not reported again from its inner samples.
                            i = j - 1;
                        }
                    }
                }

                // For each start i, j is the first sample more than 24 hours after sample i. j is
                // never reset, so it only moves forward, which relies on samples being in time
                // order.
                for (int i = 0, j = 0; i < Count - 1; )
                {
                    TimeSpan ts;
                    TimeSpan max_ts = TimeSpan.FromHours(24);

                    for (; j < Count; j++)
                    {
                        ts = this[j].SampleTime - this[i].SampleTime;
                        if (ts > max_ts)
                            break;
                    }

                    // A span longer than 24 hours in which Distance grew by less than 2000 is
                    // treated as a stay; j is then pushed to the first sample that has moved 2000
                    // or more, and the stay runs from i to j - 1.
                    if ((j < Count) && (this[j].SampleTime - this[i].SampleTime > max_ts) && (this[j].Distance - this[i].Distance < 2000))
                    {
                        for (; j < Count; j++)
                        {
                            if (this[j].Distance - this[i].Distance >= 2000)
                                break;
                        }

                        Messages.Add(new IntDateString(i, this[i].SampleTime, string.Format(L.GetString(31231, "podezrele stani vozidla {0} od {1:dd.MM.yyyy HH:mm:ss} do {2:dd.MM.yyyy HH:mm:ss}"), cars.ByID(this[i].CarID).Name, this[i].SampleTime, this[j - 1].SampleTime)));
                        // The next window starts at j after the i++ below, skipping samples inside
                        // the reported stay.
                        i = j - 1;
                    }

                    // Once j reaches Count, no later sample can lie more than 24 hours after any
                    // remaining start, so the scan ends.
                    if (j >= Count)
                        break;

                    i++;
                }
			}

            /// <summary>
            /// Works on the time span of this list, first to last sample, and processes only the
            /// car whose Id equals CS.CarID, and only when that car has a non-zero
            /// FULL_TANK_TOLERANCE parameter.
            /// </summary>
            private void CalcFuelLinearTransposed(DB_CP DBCP)
            {
                if (Count == 0)
                    return;

                // Fuel events are gathered up to 4 days outside the window, and only rising events
                // (positive fuel difference) are kept.
                int iDays = 4;
                bool only_growing_fuel_events = true;

                ETDBSettings DBSettings = new ETDBSettings(DBCP);
                CCarsDriveQ CarsDriveQ = new CCarsDriveQ(DBCP);
                DateTime dtTimeFrom = this[0].SampleTime;
                DateTime dtTimeTo = this[Count - 1].SampleTime;
                double full_tank_tolerance;

                // pro vsechna vozidla
                foreach (CarInfo ci in m_Cars)
                {
                    if (ci.Id != CS.CarID)
                        continue;

                    full_tank_tolerance = 0;
                    string strCom;

                    strCom = String.Format("execute etuser.Car_GetMJParams @id_car = {0}, @name = N'{1}'", ci.Id, "FULL_TANK_TOLERANCE");
                    ETSQLClass ETDB = new ETSQLClass();
                    ETDataReader dr = ETDB.GetDr(DBCP, strCom, ProcType.OutputReturnTable);
                    while (dr.Read())
                    {
                        // If the procedure returns several rows, the last one wins; a null
                        // edit_value gives 0, which skips the car.
                        full_tank_tolerance = dr.IsDBNull("edit_value") == false ? CommonMethods.ETConvert.StringToDouble(dr.GetString("edit_value")) : 0;
                    }
                    dr.Close();

                    if (full_tank_tolerance != 0)
                    {
                        FECarInfo veh_ci = new FECarInfo();
                        veh_ci.DBCP = DBCP;
                        veh_ci.m_dtTimeFrom = dtTimeFrom;
                        veh_ci.m_dtTimeTo = dtTimeTo;
                        veh_ci.m_iCarID = ci.Id;
                        veh_ci.DBSettings = DBSettings;

                        FEFuelEvents fuel_events = GetFuelEvents(CarsDriveQ, veh_ci, iDays, only_growing_fuel_events);
                        History history_extended_prev = GetExtendedHistoryPrev(DBCP, DBSettings, CarsDriveQ, fuel_events, veh_ci);
                        History history_extended_next = GetExtendedHistoryNext(DBCP, DBSettings, CarsDriveQ, fuel_events, veh_ci);
                        // Samples loaded before the window, this list's own entries, then samples
                        // loaded after it, in that order, so FuelModify can adjust Fuel on a
                        // time-ordered sequence that includes this list's entries.
                        History history_extended = new History();

                        history_extended.AddRange(history_extended_prev);
                        history_extended.AddRange(this);
                        history_extended.AddRange(history_extended_next);
                        FuelModify(history_extended, fuel_events, veh_ci, full_tank_tolerance);
                    }
                }
            }



            /// <summary>
            /// Builds adjusted copies of the events, then, for each pair of consecutive events,
            /// shifts the Fuel of every sample between them. The shift is the difference between
            /// the line joining the adjusted levels and the line joining the original levels, both
            /// taken over Distance.
            /// </summary>
            private static void FuelModify(History history_extended, FEFuelEvents fuel_events, FECarInfo ci, double dFullTankTolerance)
            {
                const double fuel_min = 0;

                double fuel_max = GetFuelMax(ci);
                FEFuelEvents fuel_events_tfm = new FEFuelEvents();

                foreach (FEFuelEvent fe in fuel_events)
                {
                    FEFuelEvent fe_tfm = new FEFuelEvent();

                    fe_tfm.m_boEngine = fe.m_boEngine;
                    fe_tfm.m_dDistance = fe.m_dDistance;
                    fe_tfm.m_dFuelCorr = 0;
                    fe_tfm.m_dFuelFlow = fe.m_dFuelFlow;
                    fe_tfm.m_dFuelling = fe.m_dFuelling;
                    fe_tfm.m_dFuelTerminal = fe.m_dFuelTerminal;
                    fe_tfm.m_dtTime = fe.m_dtTime;
                    fe_tfm.m_iID = fe.m_iID;
                    fe_tfm.m_sCountry = fe.m_sCountry;
                    fe_tfm.m_sDriverName = fe.m_sDriverName;
                    fe_tfm.m_sFuelling = fe.m_sFuelling;
                    fe_tfm.m_sLocation = fe.m_sLocation;
                    fe_tfm.m_sNote = fe.m_sNote;
                    // An end level within the tolerance of the tank maximum snaps to full.
                    // Example: maximum 400, tolerance 10, measured end 392 gives 400. With a diff
                    // of 150, the begin level below then becomes 250.
                    fe_tfm.m_dFuelEnd = fuel_max - fe.m_dFuelEnd <= dFullTankTolerance ? fuel_max : fe.m_dFuelEnd;
                    // A non-zero manual correction replaces the computed FuelDiff, matching how
                    // GetFuelEvents filters events.
                    double fFuelDiff = fe.m_dFuelCorr == 0 ? fe.FuelDiff : fe.m_dFuelCorr;
                    fe_tfm.m_dFuelBegin = fe_tfm.m_dFuelEnd - fFuelDiff;
                    fe_tfm.m_dFuelEnd = Math.Min(fe_tfm.m_dFuelEnd, fuel_max);
                    fe_tfm.m_dFuelBegin = Math.Max(fuel_min, fe_tfm.m_dFuelBegin);

                    fuel_events_tfm.Add(fe_tfm);
                }
                fuel_events_tfm.Sort(CompareFuelEventsByDateAsc);

                // At least two events are needed to form a segment; the last event has no
                // successor, so nothing is done for it.
                if (fuel_events_tfm.Count > 1)
                {
                    for (int i = 0; i < fuel_events_tfm.Count; i++)
                    {
                        FEFuelEvent fetfm0 = fuel_events_tfm[i];
                        FEFuelEvent fetfm1 = i + 1 < fuel_events_tfm.Count ? fuel_events_tfm[i + 1] : null;
                        FEFuelEvent fe0 = fuel_events[i];
                        FEFuelEvent fe1 = i + 1 < fuel_events.Count ? fuel_events[i + 1] : null;

                        if (fetfm1 != null)
                        {
                            // The sample range runs from the first sample at or after the earlier
                            // event to the last sample before the later one, both found in
                            // history_extended.
                            int iHist_fetfm0 = GetNextHistoryEntryIndexByDate(history_extended, fetfm0.m_dtTime);
                            int iHist_fetfm1 = GetPrevHistoryEntryIndexByDate(history_extended, fetfm1.m_dtTime);
                            // When fuel falls between the two events, samples are clamped between
                            // the earlier end level and the later begin level; otherwise only the
                            // tank limits apply. Example: end 300 and next begin 120 clamp samples
                            // to 120..300.
                            double fuel_max_tf = fetfm0.m_dFuelEnd >= fetfm1.m_dFuelBegin ? Math.Min(fuel_max, fetfm0.m_dFuelEnd) : fuel_max;
                            double fuel_min_tf = fetfm0.m_dFuelEnd >= fetfm1.m_dFuelBegin ? Math.Max(fuel_min, fetfm1.m_dFuelBegin) : fuel_min;

                            if ((iHist_fetfm0 >= 0) && (iHist_fetfm1 >= 0))
                            {
                                // Lines of fuel against Distance: A through the adjusted levels, B
                                // through the original ones. Event distances were scaled by 1000
                                // in GetFuelEvents before being compared with the sample Distance
                                // values here.
                                double fkAa = (fetfm1.m_dFuelBegin - fetfm0.m_dFuelEnd) / (fetfm1.m_dDistance - fetfm0.m_dDistance);
                                double fqAa = fetfm1.m_dFuelBegin - fkAa * fetfm1.m_dDistance;
                                double fkBb = (fe1.m_dFuelBegin - fe0.m_dFuelEnd) / (fe1.m_dDistance - fe0.m_dDistance);
                                double fqBb = fe1.m_dFuelBegin - fkBb * fe1.m_dDistance;

                                for (int j = iHist_fetfm0; j <= iHist_fetfm1; j++)
                                {
                                    HistoryEntry fetew0 = history_extended[j];
                                    // fR is the adjusted line's level at this sample and fS the
                                    // original line's level. Their difference is added to the
                                    // measured fuel so the sample keeps its own deviation.
                                    // Example: fR 250, fS 230, Fuel 228 gives 248 before clamping.
                                    double fR = fkAa * fetew0.Distance + fqAa;
                                    fR = Math.Max(fuel_min, Math.Min(fuel_max, fR));
                                    double fS = fkBb * fetew0.Distance + fqBb;
                                    double fT = fR - fS;
                                    double fu1 = fetew0.Fuel + fT;
                                    fu1 = Math.Max(fuel_min_tf, Math.Min(fuel_max_tf, fu1));
                                    fetew0.Fuel = fu1;
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Linear scan returning the index of the last sample strictly before dt, 0 when dt is
            /// at or before the first sample, and the last index when dt is at or after the last.
            /// Example: times 8:00, 9:00, 10:00 and dt 9:30 give 1, dt 9:00 gives 0; only an empty
            /// list gives -1.
            /// </summary>
            private static int GetPrevHistoryEntryIndexByDate(History history_extended, DateTime dt)
            {
                for (int i = 0; i < history_extended.Count; i++)
                {
                    HistoryEntry he0 = history_extended[i];
                    HistoryEntry he1 = i + 1 < history_extended.Count ? history_extended[i + 1] : null;

                    if ((i == 0) && (he0.SampleTime.Ticks >= dt.Ticks))
                        return i;
                    if ((i == history_extended.Count - 1) && (dt.Ticks >= he0.SampleTime.Ticks))
                        return i;
                    if ((he1 != null) && (he0.SampleTime.Ticks < dt.Ticks) && (dt.Ticks <= he1.SampleTime.Ticks))
                        return i;
                }
                return -1;
            }

            /// <summary>
            /// Like GetPrevHistoryEntryIndexByDate but returns the first sample at or after dt.
            /// Example: times 8:00, 9:00, 10:00 and dt 9:30 give 2, dt 9:00 gives 1; an empty list
            /// gives -1, which FuelModify checks.
            /// </summary>
            private static int GetNextHistoryEntryIndexByDate(History history_extended, DateTime dt)
            {
                for (int i = 0; i < history_extended.Count; i++)
                {
                    HistoryEntry he0 = history_extended[i];
                    HistoryEntry he1 = i + 1 < history_extended.Count ? history_extended[i + 1] : null;

                    if ((i == 0) && (he0.SampleTime.Ticks >= dt.Ticks))
                        return i;
                    if ((i == history_extended.Count - 1) && (dt.Ticks >= he0.SampleTime.Ticks))
                        return i;
                    if ((he1 != null) && (he0.SampleTime.Ticks < dt.Ticks) && (dt.Ticks <= he1.SampleTime.Ticks))
                        return i + 1;
                }
                return -1;
            }

            /// <summary>
            /// Tank maximum used as the upper clamp for all fuel levels in FuelModify.
            /// </summary>
            private static double GetFuelMax(FECarInfo ci)
            {
                return FEFuelEntries.ReadRecalcSet(ci.m_iCarID, ci.DBCP);
            }

            private static int CompareFuelEventsByDateAsc(FEFuelEvent fe1, FEFuelEvent fe2)
            {
                return Math.Sign(DateTime.Compare(fe1.m_dtTime, fe2.m_dtTime));
            }

            /// <summary>
            /// Both ends are inclusive, so an event exactly at the window start or end counts as
            /// inside.
            /// </summary>
            private static bool DateTimeInInterval(DateTime dt, DateTime interval_from, DateTime interval_to)
            {
                return (dt.Ticks >= interval_from.Ticks) && (dt.Ticks <= interval_to.Ticks);
            }

            /// <summary>
            /// Temporarily widens ci's window so FEFuelEntries reads events around it. The later
            /// part is limited to the whole days elapsed since the window end, so for an end 3 days
            /// ago with iDays 4 it reaches 3 days ahead.
            /// </summary>
            private static FEFuelEvents GetFuelEvents(CCarsDriveQ CarsDriveQ, FECarInfo ci, int iDays, bool only_growing_fuel_events)
            {
                int iDaysBefore = iDays;
                int iDaysAfter = Math.Min(iDays, (int)(DateTime.Now.Subtract(ci.m_dtTimeTo).TotalDays));
                DateTime dtFrom = ci.m_dtTimeFrom;
                DateTime dtTo = ci.m_dtTimeTo;
                
                ci.m_dtTimeFrom = dtFrom.AddDays(-iDaysBefore);
                ci.m_dtTimeTo = dtTo.AddDays(iDaysAfter);

                FEFuelEvents tfm_fuel_events = new FEFuelEvents();
                // These three calls run in this order on the widened window in ci, filling
                // tfm_fuel_events.
                FEFuelEntries.ReadData(ci, CarsDriveQ);
                FEFuelEntries.CalcFuelEntries(ci, tfm_fuel_events);
                FEFuelEntries.ModifyFuelEntries(ci, tfm_fuel_events);

                FEFuelEvents fe_events = new FEFuelEvents();
                foreach (FEFuelEvent fetf in tfm_fuel_events)
                {
                    double fFuelDiff = fetf.m_dFuelCorr == 0 ? fetf.FuelDiff : fetf.m_dFuelCorr;

                    if ((fFuelDiff > 0) || (only_growing_fuel_events == false))
                    {
                        fe_events.Add(fetf);
                    }
                }
                fe_events.Sort(CompareFuelEventsByDateAsc);

                FEFuelEvents fuel_events = new FEFuelEvents();

                // Keeps events inside the original window plus the nearest event just before and
                // just after it. The first and last segments that reach into the window then have
                // both endpoints for FuelModify.
                for (int i = 0; i < fe_events.Count; i++)
                {
                    FEFuelEvent fe_p = i - 1 >= 0 ? fe_events[i - 1] : null;
                    FEFuelEvent fe = fe_events[i];
                    FEFuelEvent fe_n = i + 1 < fe_events.Count ? fe_events[i + 1] : null;

                    if ((fe_p != null) && (DateTimeInInterval(fe_p.m_dtTime, dtFrom, dtTo) == false) && (DateTimeInInterval(fe.m_dtTime, dtFrom, dtTo) == true))
                    {
                        fuel_events.Add(fe_p);
                    }
                    if (DateTimeInInterval(fe.m_dtTime, dtFrom, dtTo) == true)
                    {
                        fuel_events.Add(fe);
                    }
                    if ((fe_n != null) && (DateTimeInInterval(fe_n.m_dtTime, dtFrom, dtTo) == false) && (DateTimeInInterval(fe.m_dtTime, dtFrom, dtTo) == true))
                    {
                        fuel_events.Add(fe_n);
                    }
                }
                fuel_events.Sort(CompareFuelEventsByDateAsc);

                for (int i = 0; i < fuel_events.Count; i++)
                {
                    // The events are scaled in place, so the objects returned carry Distance
                    // multiplied by 1000.
                    fuel_events[i].m_dDistance = (fuel_events[i].m_dDistance * 1000);
                }

                // Restores the caller's window, which the caller then uses to size the extended
                // histories.
                ci.m_dtTimeFrom = dtFrom;
                ci.m_dtTimeTo = dtTo;

                return fuel_events;
            }

            /// <summary>
            /// Loads Fuel-type samples from the first event's time up to the window start, only
            /// when that event lies before the window; otherwise the returned history is empty.
            /// </summary>
            private static History GetExtendedHistoryPrev(DB_CP DBCP, ETDBSettings DBSettings, CCarsDriveQ CarsDriveQ, FEFuelEvents FuelEvents, FECarInfo ci)
            {
                History history = new History();

                if (FuelEvents.Count == 0)
                {
                    return history;
                }

                DateTime dtFrom = FuelEvents[0].m_dtTime.Ticks < ci.m_dtTimeFrom.Ticks ? FuelEvents[0].m_dtTime : ci.m_dtTimeFrom;
                DateTime dtTo = ci.m_dtTimeFrom;

                if (dtFrom.Ticks >= dtTo.Ticks)
                {
                    return history;
                }

                history.ReadData(ci.m_iCarID, -1, dtFrom, dtTo, DBCP, LOAD_TYPE.Fuel, CarsDriveQ, DBSettings.HidePrivateDrive, false);

                return history;
            }

            /// <summary>
            /// Loads Fuel-type samples from the window end up to the last event's time, only when
            /// that event lies after the window; otherwise the returned history is empty.
            /// </summary>
            private static History GetExtendedHistoryNext(DB_CP DBCP, ETDBSettings DBSettings, CCarsDriveQ CarsDriveQ, FEFuelEvents FuelEvents, FECarInfo ci)
            {
                History history = new History();

                if (FuelEvents.Count == 0)
                {
                    return history;
                }

                DateTime dtFrom = ci.m_dtTimeTo;
                DateTime dtTo = FuelEvents[FuelEvents.Count - 1].m_dtTime.Ticks > ci.m_dtTimeTo.Ticks ? FuelEvents[FuelEvents.Count - 1].m_dtTime : ci.m_dtTimeTo;

                if (dtFrom.Ticks >= dtTo.Ticks)
                {
                    return history;
                }

                history.ReadData(ci.m_iCarID, -1, dtFrom, dtTo, DBCP, LOAD_TYPE.Fuel, CarsDriveQ, DBSettings.HidePrivateDrive, false);

                return history;
            }
        }

        public class CStatLeak
        {
            public DateTime From;
            public DateTime To;
            public int CountFrom;
            public int CountTo;

            public CStatLeak(DateTime from, DateTime to, int countfrom, int countto)
            {
                From = from;
                To = to;
                CountFrom = countfrom;
                CountTo = countto;
            }
        }

        /// <summary>
        /// One merged interval of statistics. The constructor accumulates ss into a new CStatStruct
        /// through Add rather than keeping the passed object.
        /// </summary>
        public class CStatPeriod
        {
            public DateTime From;
            public DateTime To;
            public CStatStruct Stat;

            public CStatPeriod(DateTime from, DateTime to, CStatStruct ss)
            {
                From = from;
                To = to;
                Stat = new CStatStruct();
				Stat.Add(ss);
            }

            /// <summary>
            /// Extends the interval's end to the given time and adds ss to the totals.
            /// </summary>
            public void Add(DateTime to, CStatStruct ss)
            {
                To = to;
                Stat.Add(ss);
            }
        }

        public class CStatPeriods : List<CStatPeriod>
        {
            /// <summary>
            /// Ignores entries with zero or negative duration. It merges into the last period when
            /// the new interval starts within 30 seconds of that period's end. Example: last end
            /// 10:00:00, start 10:00:25 merges; start 10:00:31 opens a new period.
            /// </summary>
            public void Add(DateTime from, DateTime to, CStatStruct ss)
            {
                if (ss.Duration <= TimeSpan.Zero)
                    return;

                if ((Count == 0) || (this[Count - 1].To.AddSeconds(30) < from))
                {
                    Add(new CStatPeriod(from, to, ss));
                    return;
                }

                this[Count - 1].Add(to, ss);
            }

            /// <summary>
            /// Writes five fields per period, each preceded by '|': start and end ticks, duration
            /// ticks, distance and consumption, with a newline after the last period.
            /// </summary>
            public string Export()
            {
                string s = string.Empty;

                foreach (CStatPeriod sp in this)
                {
                    s += string.Format("|{0}|{1}|{2}|{3}|{4}",
                        sp.From.Ticks,
                        sp.To.Ticks,
                        sp.Stat.Duration.Ticks,
                        sp.Stat.Distance,
                        sp.Stat.Consumption);
                }
                return s + "\n";
            }

            /// <summary>
            /// Reads consecutive groups of five values from index i0 onward; a trailing group with
            /// fewer than five values is ignored. Periods are rebuilt through Add, so the 30-second
            /// merge and the zero-duration skip apply again.
            /// </summary>
            public void Import(string[] sa, int i0)
            {
                CStatStruct ss;

                for (int i = 0; i < (sa.Length - i0) / 5; i++)
                {
                    ss = new CStatStruct(
                        new TimeSpan(Convert.ToInt64(sa[i * 5 + i0 + 2])),
                        CommonMethods.ETConvert.StringToDoubleEx(sa[i * 5 + i0 + 3]),
                        CommonMethods.ETConvert.StringToFloatEx(sa[i * 5 + i0 + 4]));
                    // The DateTime values are rebuilt from raw ticks, so their Kind is Unspecified
                    // whatever it was when exported.
                    Add(new DateTime(Convert.ToInt64(sa[i * 5 + i0])), new DateTime(Convert.ToInt64(sa[i * 5 + i0 + 1])), ss);
                }
            }
        }

        public partial class CStatStruct
        {
            private TimeSpan m_Duration;
            private double m_Distance;
            private float m_Consumption;
            /// <summary>
            /// Created empty by the constructor and exported or imported through CStatPeriods.
            /// </summary>
            public CStatPeriods Periods;

            public object Tag;

            public TimeSpan Duration
            {
                get
                {
                    return m_Duration;
                }
                set
                {
                    m_Duration = value;
                }
            }
            public double Distance
            {
                get
                {
                    return m_Distance;
                }
                set
                {
                    m_Distance = value;
                }
            }
            public float Consumption
            {
                get
                {
                    return m_Consumption;
                }
                set
                {
                    m_Consumption = value;
                }
            }
            public string DurationHMMSS
            {
                get
                {
                    return CommonMethods.TimeSpanToString(m_Duration);
                }
            }
            public string DurationHHMM
            {
                get
                {
                    return CommonMethods.TimeSpanToString2(m_Duration);
                }
            }
            /// <summary>
            /// Returns null when the duration is under one whole second (TotalSeconds truncated to
            /// 0), otherwise the total days as a boxed double. Example: 0.9 s gives null, 12 h
            /// gives 0.5.
            /// </summary>
            public object Duration2
            {
                get
                {
                    if ((int)m_Duration.TotalSeconds == 0)
                        return null;
                    return m_Duration.TotalDays;
                }
            }

            public CStatStruct()
            {
                m_Duration = TimeSpan.Zero;
                m_Distance = 0;
                m_Consumption = 0;
				Periods = new CStatPeriods();
			}
        }
    }
}
