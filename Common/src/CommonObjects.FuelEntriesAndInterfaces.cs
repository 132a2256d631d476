/*
 * Post-processes a car's detected fuel-level events for one period. ReadData loads the car's
 * history samples, refuelling records and terminal records into the shared car-info object, so it
 * must run before ModifyFuelEntries. ModifyFuelEntries then drops small events, merges close ones
 * for a defective sensor, and attaches or inserts terminal and refuelling entries by time and
 * distance. It can also fill in a fuel correction per event and store it in the database. Nested
 * helpers keep a running weight total, distance and consumption pairs, and stored corrections, and
 * shared enums, interfaces and a progress callback follow.
 */
using System;
using System.Collections.Generic;
using Common;

namespace Common
{
    public partial class CommonObjects
    {
        public partial class FEFuelEntries
        {

            #region class WEIGHT
            /// <summary>
            /// Records one point of a running weight total with its date; the total lives in a
            /// static field, so instances must be built in time order and every instance in the
            /// process shares one sequence.
            /// </summary>
            protected class WEIGHT
            {
                public double Weight;
                public DateTime Date;
                /// <summary>
                /// Shared running total, changed only by the constructor; -1 marks the total as
                /// unknown.
                /// </summary>
                public static double staticWeight;
                public WEIGHT
                    (
                        double    dWeight
                        ,DateTime dtDate
                        ,CommonObjects.TerminalData.Types TDT
                    )
                {
                    // A weight of -1, or a type other than Load or Unload, sets the total to -1;
                    // otherwise Load adds and Unload subtracts, so from 0 a load of 5, a load of 3
                    // and an unload of 2 give 5, 8 and 6.
                    if (dWeight == -1)
                        WEIGHT.staticWeight = -1;
                    else if (TDT == CommonObjects.TerminalData.Types.Load)
                        WEIGHT.staticWeight += dWeight;
                    else if (TDT == CommonObjects.TerminalData.Types.Unload)
                        WEIGHT.staticWeight -= dWeight;
                    else
                        WEIGHT.staticWeight = -1;

                    // Takes the total as it stands now, so later instances leave this one's Weight
                    // unchanged.
                    Weight = staticWeight;
                    Date   = dtDate;
                }
            }
            #endregion class WEIGHT

            #region class WEIGHT_SUMMARY
            protected class WEIGHT_SUMMARY
            {
                public WEIGHT_SUMMARY
                    (
                        double dDistance
                        ,double dConsumption
                    )
                {
                    Distance    = dDistance;
                    Consumption = dConsumption;
                }
                public double Distance;
                public double Consumption;
            }
            #endregion class WEIGHT_SUMMARY

            #region class CFuelCorr
            protected class CFuelCorr
            {
                public int Id;
                public DateTime Date;
                public double Amount;

                #region public CFuelCorr(ETDataReader rd)
                /// <summary>
                /// Reads one stored correction row; the date is stored in UTC (queries and saves
                /// convert to UTC) and is turned into local time so it can be compared with event
                /// times.
                /// </summary>
                public CFuelCorr(ETDataReader rd)
                {
                    Id = rd.GetInt32("id");
                    Date = rd.GetDateTime("date").ToLocalTime();
                    Amount = rd.GetDouble("amount");

                }
                #endregion public CFuelCorr(ETDataReader rd)
            }
            #endregion class CFuelCorr

            #region class CFuelCorrs
            protected class CFuelCorrs : List<CFuelCorr>
            {
                #region public CFuelCorrs(CommonObjects.DB_CP DBCP, int IdCar, DateTime dtFrom, DateTime dtTo)
                /// <summary>
                /// Loads the stored corrections for one car in the given range, in the order the
                /// procedure returns them; ModifyFuelEntries walks them with a forward-only index,
                /// so that order is expected to be by date.
                /// </summary>
                public CFuelCorrs(CommonObjects.DB_CP DBCP, int IdCar, DateTime dtFrom, DateTime dtTo)
                {
                    // Bounds go out in UTC with second precision, the same form used when
                    // corrections are saved.
                    string sQ = string.Format(
                        "execute ETUser.FuelCorr_Get @id_car={0}, @date_from='{1:yyyyMMdd HH:mm:ss}', @date_to='{2:yyyyMMdd HH:mm:ss}'"
                        , IdCar
                        , dtFrom.ToUniversalTime()
                        , dtTo.ToUniversalTime()
                        );
                    ETSQLClass SQL = new ETSQLClass();
                    ETDataReader rd = SQL.GetDr(DBCP, sQ, ProcType.OutputTable);
                    while (rd.Read())
                    {
                        this.Add(new CFuelCorr(rd));
                    }
                    rd.Close();
                    
                }
                #endregion public CFuelCorrs(CommonObjects.DB_CP DBCP, int IdCar, DateTime dtFrom, DateTime dtTo)
            }
            #endregion class CFuelCorrs

            #region ModifyFuelEntries
            /// <summary>
            /// Edits the passed event list in place using the samples, refuellings and terminal
            /// records that ReadData put into ci; the steps run in a fixed order because later
            /// steps match against the filtered list.
            /// </summary>
            public static void ModifyFuelEntries(CommonObjects.FECarInfo ci, CommonObjects.FEFuelEvents pFuelEvents)
            {
                int i, j;
                i = j = 0;
                // Drops events whose change is too small: a rise below LimitFuelPlus or a drop
                // smaller than LimitFuelMinus; the i-- keeps the index on the element that slides
                // into the removed slot.
                for (; i < pFuelEvents.Count; i++)
                {
                    if 
                    (
                        ( pFuelEvents[i].FuelDiff >= 0 && pFuelEvents[i].FuelDiff < ci.LimitFuelPlus)
                        ||
                        ( pFuelEvents[i].FuelDiff < 0 && -pFuelEvents[i].FuelDiff < ci.LimitFuelMinus)
                    )
                    {
                        pFuelEvents.RemoveAt(i);
                        i--;
                    }
                }

                //Defective sensor
                if 
                (
                    ci.Data.MjParams.FlagFuelDefect1
                )
                {
                    // Walks backward so a chain of close events folds into its earliest member;
                    // with events at 10:00 (50 to 60) and 11:00 (60 to 75), the gap is 1 hour, so
                    // the 10:00 event ends at 75 and the 11:00 one is removed.
                    i = pFuelEvents.Count - 1;
                    //Consecutive in period - MERGE
                    for (; i > 0; i--)
                    {
                        FEFuelEvent fe_Before = pFuelEvents[i-1];
                        FEFuelEvent fe_After = pFuelEvents[i];
                        if ((fe_After.m_dtTime - fe_Before.m_dtTime).TotalHours < 2)
                        {
                            fe_Before.m_dFuelEnd += fe_After.m_dFuelEnd - fe_After.m_dFuelBegin;
                            pFuelEvents.RemoveAt(i);
                        }
                    }
                    // After merging, removes events with FuelDiff <= LimitFuelPlus and -FuelDiff
                    // <= LimitFuelMinus, inclusive limits unlike the first pass; walking backward
                    // keeps indexes valid without adjusting i.
                    i = pFuelEvents.Count - 1;
                    for (; i >= 0; i--)
                    {
                        if 
                        (
                            pFuelEvents[i].FuelDiff <= ci.LimitFuelPlus
                            && -pFuelEvents[i].FuelDiff <= ci.LimitFuelMinus
                        )
                        {
                            pFuelEvents.RemoveAt(i);
                        }
                    }
                }

                // The event index i, terminal index j and sample index iData only move forward and
                // are not reset per event, so events, terminal records and samples are all
                // expected in time order.
                int iData = 0;
                //Add fuel terminals
                for (i = j = 0; i < pFuelEvents.Count; i++)
                {
                    for (; j < ci.TerminalData.Count; j++)
                    {
                        // Only terminal records of type 133 are matched; any other record is
                        // passed over as j advances.
                        if (ci.TerminalData[j].type == 133)
                        {
                            for (; iData < ci.Data.Count; iData++)
                            {
                                // Finds the first sample at or after the terminal time, to get the
                                // odometer there. If none exists, the last sample is used.
                                if (ci.Data[iData].SampleTime >= ci.TerminalData[j].Date)
                                    break;
                            }
                            // When no sample is at or after the record's time, the index is
                            // stepped back to the last sample.
                            if (iData == ci.Data.Count)
                                iData--;

                            // A record counts for this event if it is at most
                            // Report_FcMinutesAfter after the event and the odometer there is at
                            // most Report_FcMetresAfter past the event's distance (m_dDistance
                            // times 1000). Otherwise the loop breaks with j unchanged, so the same
                            // record is tried against the next event, and records past the last
                            // event's window are never used.
                            if 
                                (
                                    ci.TerminalData[j].Date <= pFuelEvents[i].m_dtTime.AddMinutes(ci.DBSettings.Report_FcMinutesAfter)
                                    && (ci.Data[iData].Distance - (long)(pFuelEvents[i].m_dDistance * 1000)) <= ci.DBSettings.Report_FcMetresAfter
                                )
                            {
                                // A record that is more than Report_FcMinutesBefore earlier and
                                // more than Report_FcMetresBefore of distance before the event
                                // gets its own inserted event; with 30 minutes and an event at
                                // 12:00, a record at 11:20 passes the time test. Otherwise its
                                // amount text is attached to the event, joined with ", ".
                                if 
                                    (
                                        ci.TerminalData[j].Date < pFuelEvents[i].m_dtTime.AddMinutes(-ci.DBSettings.Report_FcMinutesBefore)
                                        && ((long)(pFuelEvents[i].m_dDistance * 1000) - ci.Data[iData].Distance) > ci.DBSettings.Report_FcMetresBefore
                                    )
                                {
                                    FEFuelEvent fe = new FEFuelEvent();
                                    fe.m_dFuelTerminal = ci.TerminalData[j].FuelAmountString;
                                    fe.m_dtTime = ci.TerminalData[j].Date;
                                    CommonObjects.HistoryEntry he = CommonObjects.History.GetEntryP(ci.DBCP, ci.m_iCarID, ci.TerminalData[j].Date);
                                    if (he != null)
                                        fe.Locality = he.CountryCodeLocality;
                                    // Inserting at i pushes the current event to i+1, so i++ keeps
                                    // pointing at it and it can still collect later records.
                                    pFuelEvents.Insert(i, fe);
                                    i++;
                                }
                                else if (pFuelEvents[i].m_dFuelTerminal == null)
                                    pFuelEvents[i].m_dFuelTerminal = ci.TerminalData[j].FuelAmountString;
                                else
                                    pFuelEvents[i].m_dFuelTerminal += ", " + ci.TerminalData[j].FuelAmountString;
                            }
                            else
                                break;
                        }
                    }
                }
                //Add fuels
                iData = 0;
                // Applies the same windows to refuelling records, with no type filter; j and iData
                // restart from 0 for this pass.
                for (i = j = 0; i < pFuelEvents.Count; i++)
                {
                    CommonObjects.CFuel fa;
                    for (; j < ci.Fuels.Count; j++)
                    {
                        fa = ci.Fuels[j];
                        for (; iData < ci.Data.Count; iData++)
                        {
                            if (ci.Data[iData].SampleTime >= fa.Date)
                                break;
                        }
                        if (iData == ci.Data.Count)
                            iData--;

                        if 
                            (
                                fa.Date <= pFuelEvents[i].m_dtTime.AddMinutes(ci.DBSettings.Report_FcMinutesAfter) 
                                && (ci.Data[iData].Distance - (long)(pFuelEvents[i].m_dDistance * 1000)) <= ci.DBSettings.Report_FcMetresAfter
                            )
                        {
                            if 
                                (
                                    fa.Date < pFuelEvents[i].m_dtTime.AddMinutes(-ci.DBSettings.Report_FcMinutesBefore)
                                    &&((long)(pFuelEvents[i].m_dDistance*1000) - ci.Data[iData].Distance) > ci.DBSettings.Report_FcMetresBefore
                                )
                            {
                                FEFuelEvent fe = new FEFuelEvent();
                                fe.m_dFuelling = fa.Amount;
                                // The {1:0} format rounds to whole litres, so a refuelling at
                                // 08:15 of 45.6 gives "08:15 - 46 l".
                                fe.m_sFuelling = string.Format("{0:HH:mm} - {1:0} l", fa.Date, fa.Amount);
                                fe.m_dtTime = fa.Date;
                                fe.m_sNote = fa.Location;
                                CommonObjects.HistoryEntry he = CommonObjects.History.GetEntryP(ci.DBCP, ci.m_iCarID, fa.Date);
                                if (he != null)
                                    fe.Locality = he.CountryCodeLocality;
                                pFuelEvents.Insert(i, fe);
                                i++;
                            }
                            else
                            {
                                // Several refuellings attached to one event add up their amounts
                                // and each is listed in the text, but the note keeps only the last
                                // one's location.
                                pFuelEvents[i].m_dFuelling += fa.Amount;
                                pFuelEvents[i].m_sNote = fa.Location;

                                if (pFuelEvents[i].m_sFuelling == null)
                                    pFuelEvents[i].m_sFuelling = string.Format("{0:HH:mm} - {1:0} l", fa.Date, fa.Amount);
                                else
                                    pFuelEvents[i].m_sFuelling += string.Format(", {0:HH:mm} - {1:0} l", fa.Date, fa.Amount);
                            }
                        }
                        else
                            break;
                    }
                }
                

                //Fuel correction
                if (ci.DBSettings.FuelCorrMin > 0)
                {
                    // Corrections are only loaded and computed when FuelCorrMin is positive.
                    CFuelCorrs FuelCorrs = new CFuelCorrs(ci.DBCP, ci.m_iCarID, ci.m_dtTimeFrom, ci.m_dtTimeTo);
                    ETSQLClass SQL = new ETSQLClass();
                    
                    // i now serves as a forward-only index into the stored corrections, advanced
                    // to the first one not earlier than each event.
                    i = 0;
                    foreach (FEFuelEvent fe in pFuelEvents)
                    {
                        for (; i < FuelCorrs.Count; i++)
                        {
                            if (FuelCorrs[i].Date >= fe.m_dtTime)
                                break;
                        }
                        // A stored correction with exactly the event's time is reused as is.
                        if ((i < FuelCorrs.Count) && (FuelCorrs[i].Date == fe.m_dtTime))
                            //existuje
                            fe.m_dFuelCorr = FuelCorrs[i].Amount;
                        else if (fe.FuelDiff >= 0 && fe.m_dFuelling != 0)
                        {
                            //neexistuje
                            double dFC = Math.Abs(fe.FuelDiff - fe.m_dFuelling);
                            // A new value is made only when the gap between the measured rise and
                            // the refuelled amount lies strictly between FuelCorrMin and
                            // FuelCorrMax. It is then spread uniformly over fuelling ±
                            // FuelCorrMin, so fuelling 50 with FuelCorrMin 2 gives a value from 48
                            // to 52.
                            if (dFC > ci.DBSettings.FuelCorrMin && dFC < ci.DBSettings.FuelCorrMax)
                            {
                                // The generator is seeded from the current clock ticks, reduced to
                                // fit an int.
                                Random RndGen = new Random((int)(DateTime.Now.Ticks % int.MaxValue));
                                fe.m_dFuelCorr = fe.m_dFuelling - ci.DBSettings.FuelCorrMin + ci.DBSettings.FuelCorrMin*2 * RndGen.NextDouble();
                            }

                            //zapis
                            string sQ = string.Format
                            (
                                "execute ETUser.FuelCorr_Save @id={0}, @id_car={1}, @date='{2:yyyyMMdd HH:mm:ss}', @amount={3}"
                                , -1
                                , ci.m_iCarID
                                , fe.m_dtTime.ToUniversalTime()
                                , CommonMethods.ETConvert.DoubleToString(fe.m_dFuelCorr)
                            );
                            // Runs for every rising event with a refuelling and no stored match,
                            // also when the range test failed, writing whatever m_dFuelCorr holds
                            // with -1 as id; later calls then find the row by its time.
                            SQL.Exec(ci.DBCP, sQ, ProcType.None);
                        }
                    }
                }
            }
            #endregion ModifyFuelEntries

            #region ReadData
            /// <summary>
            /// Fills ci.Data, ci.Fuels and ci.TerminalData for the car and period in ci, replacing
            /// any earlier contents; ModifyFuelEntries reads all three.
            /// </summary>
            public static void ReadData(CommonObjects.FECarInfo ci, CCarsDriveQ CarsDriveQ)
            {
                ci.Data = new History();
                // History is read with the FuelEntries load type and honours the HidePrivateDrive
                // setting.
                ci.Data.ReadData(ci.m_iCarID, -1, ci.m_dtTimeFrom, ci.m_dtTimeTo, ci.DBCP
                    , History.LOAD_TYPE.FuelEntries, CarsDriveQ
                    , ci.DBSettings.HidePrivateDrive, false);
                ci.Fuels = new CFuels();
                ci.Fuels.Load(ci.m_iCarID, ci.m_dtTimeFrom, ci.m_dtTimeTo, ci.DBCP);
                ci.TerminalData = new TerminalDataCollection(ci.DBCP, ci.m_iCarID, ci.m_dtTimeFrom, ci.m_dtTimeTo);
            }
            #endregion ReadData

            #region ReadRecalcSet
            /// <summary>
            /// Adds, for each analog fuel source switched on in the car's parameters, the DstMax of
            /// the last entry in that source's recalculation set, and returns 0 when none is on.
            /// Sources are passed numbered from 1 (i + 1), and each set is taken to have at least
            /// one entry.
            /// </summary>
            public static double ReadRecalcSet(int IdCar, CommonObjects.DB_CP DBCP)
            {
                double dVal = 0;

                CommonObjects.CarMJParams CarMJParams = new CarMJParams(DBCP, IdCar, "FUEL_SOURCE_ANALOG");
                CRecalcSet RcSet;
                for (int i = 0; i < CarMJParams.FuelSourceAnalog.Length; i++)
                {
                    if (CarMJParams.FuelSourceAnalog[i])
                    {
                        RcSet = new CRecalcSet(DBCP, IdCar, i + 1, 1);
                        dVal += RcSet[RcSet.Count - 1].DstMax;
                    }
                }
                
                return dVal;
            }
            #endregion ReadRecalcSet
        }

        #region enum CountryFormat
        public enum CountryFormat
        {
            Default,
            CountryCode,
            CountryCodeName
        }
        #endregion enum CountryFormat

        #region enum UserFormat
        public enum UserFormat
        {
            Name,
            NameCID,
            UserList,
            UserListMultiselect
        }
        #endregion enum UserFormat

        #region interface IColorSet
        public interface IColorSet
        {
            System.Drawing.Color FC {get; set;}
            System.Drawing.Color BC { get; set; }
            string Name { get; }

        }
        #endregion interface IColorSet

        #region interface IColorSets
        /// <summary>
        /// Offers the sets both through foreach and through indexed access with Count and GetItem,
        /// plus a SaveColors call.
        /// </summary>
        public interface IColorSets : System.Collections.IEnumerable
        {
            int IdMsg {get;}

            int Count { get; }
            IColorSet GetItem(int i);
            void SaveColors();

        }
        #endregion interface IColorSets

        #region interface IId
        public interface IId
        {
            int GetId {get;}
            
        }
        #endregion interface IId

        #region interface IWorks
        /// <summary>
        /// Index-based access to a list of WorkBasic items, with removal and insertion at a
        /// position.
        /// </summary>
        public interface IWorks
        {
            int Count { get; }

            WorkBasic Get(int i);
            void RemoveAt(int i);
            void Insert(int i, WorkBasic wb);
        }

        #endregion interface IWorks

        #region enum PROGRESS_TYPE
        public enum PROGRESS_TYPE
        {
            MIN_MAX,
            VAL
        }
        #endregion enum PROGRESS_TYPE

        #region delegate ProgressHandler
        /// <summary>
        /// Takes a PROGRESS_TYPE and two int values and returns a bool; the meaning of the values
        /// is left to the caller.
        /// </summary>
        public delegate bool ProgressHandler(CommonObjects.PROGRESS_TYPE pt, int value1, int value2);
        #endregion delegate ProgressHandler


        #region enum MG_SERVICES
        /// <summary>
        /// The values are distinct powers of two, so services can be combined with bitwise OR and
        /// tested one by one; NA uses a bit well above the others.
        /// </summary>
        public enum MG_SERVICES
        {
            None = 0
            ,Map = 1
            ,Route = 2
            ,Locate = 4
            ,NA = 0x10000000
        }
        #endregion enum MG_SERVICES
    }
}
