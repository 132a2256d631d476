/*
 * Loads per-car statistics samples, one-dimensional tables, route results, map points and signal
 * definitions from stored procedures through ETDataReader, and builds in-memory lists and
 * dictionaries from them. Statistics and tables are fetched for a date window widened by one
 * period before the start. Their counter sequence is then walked: a single missing counter value
 * is repaired by cloning the previous sample (or, for statistics, by swapping an out-of-order
 * pair), while other gaps mark the data invalid. Sums are computed lazily and cached, and
 * CStatStruct, CTab1Ds and CStatErrors write and read strings through paired Export and Import
 * methods. Map points take colours from the map point types when those are loaded, and signals are
 * found by Cid through an index kept beside the list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Oracle.DataAccess.Client;
using System.Diagnostics;
using System.Drawing;

namespace Common
{
    public partial class CommonObjects
    {
        //
        // Statistics
        //

        public partial class CStatStruct
        {
            /// <summary>
            /// Builds a value directly from its three parts with an empty Periods collection; the
            /// HistoryEntry overloads of Add use it to hold one interval's difference.
            /// </summary>
            public CStatStruct(TimeSpan duration, double distance, float consumption)
            {
                m_Duration = duration;
                m_Distance = distance;
                m_Consumption = consumption;
                Periods = new CStatPeriods();
            }

            /// <summary>
            /// Reads one group of three columns named by prefix, for example prefix "jizda" reads
            /// jizda_cas, jizda_vzdalenost and jizda_palivo.
            /// </summary>
            public CStatStruct(ETDataReader rd, string sPrefix)
            {
                Periods = new CStatPeriods();
                // The duration column is read as whole seconds and the distance column is divided
                // by 1000, so 2500 becomes 2.5.
                m_Duration = TimeSpan.FromSeconds(rd.GetInt32(sPrefix + "_cas"));
                m_Distance = rd.GetInt32(sPrefix + "_vzdalenost") / 1000.0;
                m_Consumption = rd.GetFloat(sPrefix + "_palivo");
                // Consumption above 328 is replaced by zero instead of being kept.
                if (m_Consumption > 328)
                    m_Consumption = 0; // chyba v DB
            }

            /// <summary>
            /// Copies only the three totals; Periods is not copied into the clone.
            /// </summary>
            public CStatStruct Clone()
            {
                return new CStatStruct()
                {
                    m_Duration = this.m_Duration,
                    m_Distance = this.m_Distance,
                    m_Consumption = this.m_Consumption
                    // periods zatim ignorovany
                };
            }

            /// <summary>
            /// Adds another value's three totals into this one; Periods is left untouched, so the
            /// callers that need period entries add them separately.
            /// </summary>
            public void Add(CStatStruct ss)
            {
                m_Duration += ss.m_Duration;
                m_Distance += ss.m_Distance;
                m_Consumption += ss.m_Consumption;
            }

            /// <summary>
            /// Adds the difference between two history samples: elapsed time, distance difference
            /// divided by 1000 and consumption difference, then records the same interval in
            /// Periods. The totals are updated before the trace call, so the trace sees the running
            /// total including this interval.
            /// </summary>
            public void Add(HistoryEntry HE0, HistoryEntry HE1)
            {
                CStatStruct ss = new CStatStruct(HE1.SampleTime - HE0.SampleTime,
                    (HE1.Distance - HE0.Distance) / 1000.0,
                    (float)(HE1.Consumption - HE0.Consumption));
                Add(ss);
                if (Tag != null)
                    VTrace.TraceGrid(false, ss.m_Consumption, m_Consumption);
                Periods.Add(HE0.SampleTime, HE1.SampleTime, ss);
            }

            /// <summary>
            /// Adds only Percent hundredths of the interval between two samples. For 25 percent of
            /// a 60 s interval with distance difference 2000 it adds 15 s and 0.5; the time uses
            /// integer tick division, so fractions of a tick are dropped. Periods still records the
            /// full HE0 to HE1 range with the scaled values.
            /// </summary>
            public void Add(HistoryEntry HE0, HistoryEntry HE1, int Percent)
            {
                CStatStruct ss = new CStatStruct(
                    new TimeSpan(Percent * (HE1.SampleTime - HE0.SampleTime).Ticks / 100),
                    Percent * ((HE1.Distance - HE0.Distance) / 1000.0) / 100.0,
                    Percent * (float)(HE1.Consumption - HE0.Consumption) / 100.0f);
                Add(ss);
                Periods.Add(HE0.SampleTime, HE1.SampleTime, ss);
            }

            /// <summary>
            /// Same as the two-sample overload, but the consumption comes from the caller instead
            /// of the difference of the samples, and no trace is written.
            /// </summary>
            public void Add(HistoryEntry HE0, HistoryEntry HE1, float Consumption)
            {
                CStatStruct ss = new CStatStruct(HE1.SampleTime - HE0.SampleTime,
                    (HE1.Distance - HE0.Distance) / 1000.0,
                    Consumption);
                Add(ss);
                Periods.Add(HE0.SampleTime, HE1.SampleTime, ss);
            }

            /// <summary>
            /// Writes Ticks|Distance|Consumption|PeriodCount, with -1 as the count when Periods is
            /// null, followed by the periods' own export or a bare newline. Numbers are formatted
            /// with the current culture.
            /// </summary>
            public String Export()
            {
                String s = String.Format("{0}|{1}|{2}|{3}",
                    Duration.Ticks, Distance, Consumption,
                    Periods == null ? -1 : Periods.Count);
                if (Periods != null)
                    s += Periods.Export();
                else
                    s += "\n";
                return s;
            }

            /// <summary>
            /// Reverses Export for every version except "v0.0", which leaves the current values
            /// unchanged. Fields 0 to 3 hold ticks, distance, consumption and period count; a count
            /// of -1 sets Periods to null, otherwise periods are read from field 4 on. Consumption
            /// below -328 is read as zero.
            /// </summary>
            public void Import(String version, String data)
            {
                switch (version)
                {
                    case "v0.0":
                        return;

                    default:
                        String[] adt = data.Split('|');
                        m_Duration = new TimeSpan(Convert.ToInt64(adt[0]));
                        m_Distance = CommonMethods.ETConvert.StringToDoubleEx(adt[1]);
                        m_Consumption = CommonMethods.ETConvert.StringToFloatEx(adt[2]);
                        if (m_Consumption < -328)
                            m_Consumption = 0;
                        int iPer = Convert.ToInt32(adt[3]);
                        if (iPer == -1)
                        {
                            Periods = null;
                            break;
                        }
                        Periods = new CStatPeriods();
                        Periods.Import(adt, 4);
                        break;
                }
            }
        };

        /// <summary>
        /// One stored statistics sample of a car: a counter, a time and one CStatStruct per VALUES
        /// member.
        /// </summary>
        public class CStatistic
        {
            /// <summary>
            /// Member names are used verbatim as column prefixes by the reader constructor, so
            /// renaming a member changes which columns are read; END is not a value but the array
            /// length.
            /// </summary>
            public enum VALUES
            {
                jizda,
                volnobeh,
                volny_dojezd,
                volny_neutral,
                usporna,
                tempomat,
                omezovac,
                retarder,
                pto,
                prekroceni_rychl,
                prekroceni_otacek,
                vyssi_prevod,
                brzda,
                motorovka,
                motor_tah,
                END
            }
            public int Id;
            public int IdCar;
            public int Count;
            public DateTime SampleTime;
            public CStatStruct[] aValue;

            public CStatistic()
            {
            }

            /// <summary>
            /// Reads the header columns and then one CStatStruct for every member before END; the
            /// date is converted to local time, while the loading query sends its bounds as UTC.
            /// </summary>
            public CStatistic(ETDataReader rd)
                : this()
            {
                Id = rd.GetInt32("id");
                IdCar = rd.GetInt32("id_car");
                Count = rd.GetInt32("count");
                SampleTime = rd.GetDateTime("date").ToLocalTime();
                aValue = new CStatStruct[(int)VALUES.END];
                for (int v = 0; v < (int)VALUES.END; v++)
                    aValue[v] = new CStatStruct(rd, ((VALUES)v).ToString());
            }

            /// <summary>
            /// Produces the sample inserted where one counter value is missing: time shifted by ts,
            /// Id -1, counter one higher and values copied from this sample.
            /// </summary>
            public CStatistic Clone(TimeSpan ts)
            {
                CStatistic st = new CStatistic();
                st.SampleTime = SampleTime.Add(ts);
                st.Id = -1;
                st.IdCar = IdCar;
                st.Count = this.Count + 1;
                st.aValue = new CStatStruct[(int)VALUES.END];
                for (int v = 0; v < (int)VALUES.END; v++)
                    st.aValue[v] = this.aValue[v].Clone();
                return st;
            }
        };

        /// <summary>
        /// Samples of one car kept in database order and checked for counter continuity; inside
        /// this class a bare Count is the number of list items, while this[i].Count is a sample's
        /// counter.
        /// </summary>
        public class CStatistics : List<CStatistic>
        {
            public enum STATUS
            {
                None,    // not loaded
                Ok,
                Repared, // first object inserted
                Invalid, // load all objects - no result
                Pom=255
            }
            public STATUS Status;
            /// <summary>
            /// Length of one sample's period; ValueSum treats a sample as covering the span from
            /// SampleTime minus this value up to SampleTime.
            /// </summary>
            public TimeSpan m_tsPeriod;
            /// <summary>
            /// Cache of per-value sums indexed by VALUES and filled on demand by ValueSum; a null
            /// entry has not been computed yet.
            /// </summary>
            public CStatStruct[] m_aValueSum;
            /// <summary>
            /// Counter gaps found while loading that made the data invalid.
            /// </summary>
            public List<CStatLeak> StatLeaks;

            /// <summary>
            /// Returns the total of one value over all samples, computing it on first request and
            /// reusing it afterwards, so later changes to the list are not reflected. Each sample
            /// with positive duration also adds a period entry ending at its SampleTime.
            /// </summary>
            public CStatStruct ValueSum(CStatistic.VALUES v)
            {
                // The loading constructor leaves the array null, so it is created here.
                if (m_aValueSum == null)
                {
                    m_aValueSum = new CStatStruct[(int)CStatistic.VALUES.END];
                    for (int i = 0; i < (int)CStatistic.VALUES.END; ++i)
                        m_aValueSum[i] = null;
                }
                if (m_aValueSum[(int)v] == null)
                {
                    m_aValueSum[(int)v] = new CStatStruct();
                    m_aValueSum[(int)v].Periods = new CStatPeriods();
                    foreach (CStatistic st1 in this)
                    {
                        m_aValueSum[(int)v].Add(st1.aValue[(int)v]);
                        if (st1.aValue[(int)v].Duration > new TimeSpan(0))
                            m_aValueSum[(int)v].Periods.Add(st1.SampleTime.Add(-m_tsPeriod), st1.SampleTime, st1.aValue[(int)v]);
                    }
                }
                return m_aValueSum[(int)v];
            }

            /// <summary>
            /// Creates an empty collection with no sums computed yet; m_tsPeriod stays zero.
            /// </summary>
            public CStatistics()
            {
                StatLeaks = new List<CStatLeak>();
                m_aValueSum = new CStatStruct[(int)CStatistic.VALUES.END];
                for (int i = 0; i < (int)CStatistic.VALUES.END; ++i)
                    m_aValueSum[i] = null;
            }

            /// <summary>
            /// Loads samples from one period before dtFrom up to dtTo, sending both bounds as UTC,
            /// and then validates the counter sequence, repairing single missing samples where it
            /// can.
            /// </summary>
            public CStatistics(DB_CP DBCP, int IdCar, DateTime dtFrom, DateTime dtTo, TimeSpan tsPeriod)
            {
                // Periods shorter than five minutes are rejected in debug builds only.
                Debug.Assert(tsPeriod >= new TimeSpan(0, 5, 0));
                StatLeaks = new List<CStatLeak>();
                m_tsPeriod = tsPeriod;
                m_aValueSum = null;
                ETSQLClass etClass = new ETSQLClass();

                // EC 20.2 - Correction of Instantaneous / Average Figures
                // EC 20.1 - Correction of Instantaneous Driver Figures
                String sp1 = String.Format("execute ETUser.CarData_GetStatistics @id_car = {0}",
                    IdCar);
                String sp2 = String.Format(", @date_from = '{0:yyyyMMdd HH:mm:ss}'", dtFrom.Add(-tsPeriod).ToUniversalTime());
                String sp3 = String.Format(", @date_to = '{0:yyyyMMdd HH:mm:ss}'", dtTo.ToUniversalTime());
                String sp =  sp1 + sp2 + sp3;

                ETDataReader rd = etClass.GetDr(DBCP, sp, ProcType.OutputTable);
                while (rd.Read())
                    Add(new CStatistic(rd));
                rd.Close();

                // An empty result gives None and any sample gives Ok, before validation changes
                // it.
                Status = (STATUS)(Count == 0 ? 0 : 1);
                // Each sample's counter should be one more than the previous one; a counter of 0
                // is accepted anywhere, and the next sample is then compared against it.
                for (int i = 1; i < Count; ++i)
                {
                    if (this[i].Count == 0) // Free Run
                        continue;
                    // A jump of two means one counter value is missing here.
                    if (this[i].Count == this[i - 1].Count + 2) // missing sample
                    {
                        // If the missing sample follows right after, out of order, and the next
                        // interval spans at least two periods less 20 s, the two samples are
                        // swapped and the later one is moved to the midpoint. Example with a 5 min
                        // period: counters 5,7,6,8 at 10:00, 10:05, 10:06, 10:16 become 5,6,7,8,
                        // and the sample with counter 7 gets 10:11. The i < Count - 2 test makes
                        // sure i + 2 exists.
                        if (i < Count - 2 && this[i].Count - 1 == this[i + 1].Count && this[i + 2].SampleTime - this[i + 1].SampleTime >= tsPeriod + tsPeriod - TimeSpan.FromSeconds(20))
                        {
                            // 20.2 
                            CStatistic st1 = this[i + 1];
                            this[i + 1] = this[i];
                            this[i] = st1;
                            this[i + 1].SampleTime = new DateTime((this[i].SampleTime.Ticks + this[i + 2].SampleTime.Ticks) / 2);
                            continue;
                        }
                        // 20.1
                        if (this[i].SampleTime - this[i - 1].SampleTime < tsPeriod.Add(tsPeriod))
                        {
                            Status = STATUS.Invalid;
                            StatLeaks.Add(new CStatLeak(this[i - 1].SampleTime, this[i].SampleTime, this[i - 1].Count, this[i].Count));
                            return;
                        }
                        Status = STATUS.Repared;
                        // The inserted clone repeats the previous sample's values one period
                        // later, so sums count them again; i is advanced past the original sample.
                        // Example: counters 5 and 7 at 10:00 and 10:10 with a 5 min period get a
                        // counter 6 sample at 10:05.
                        Insert(i, this[i - 1].Clone(tsPeriod));
                        ++i;
                    }
                    else if (this[i].Count != this[i - 1].Count + 1)
                    {
                        Status = STATUS.Invalid;
                        StatLeaks.Add(new CStatLeak(this[i - 1].SampleTime, this[i].SampleTime, this[i - 1].Count, this[i].Count));
                        return;
                    }
                }
            }
        };
        //
        // Tab1D
        //

        public class CTab1DSum
        {
            public CTab1D.VALUES TType;
            public int Error; // 0 - error, -1 - nothing, 1 - ok, N - count mismatch
            public TimeSpan Time;
            /// <summary>
            /// Per-bucket time summed over all tables; null when the source list is empty.
            /// </summary>
            public TimeSpan[] Times;
            /// <summary>
            /// Each bucket's share of Time in percent.
            /// </summary>
            public float[] Procs;

            public CTab1DSum()
            {
            }

            /// <summary>
            /// Sums the tables bucket by bucket, using the bucket count of the first table. Error
            /// starts at -1 and is set to 1 when a table has a different bucket count, which also
            /// stops summing; percentages are then taken from the tables summed so far. If Time is
            /// zero, the float division gives NaN percentages.
            /// </summary>
            public CTab1DSum(CTab1Ds ts)
            {
                TType = ts.TType;
                Error = -1;
                Time = new TimeSpan(0);
                // An empty list leaves Times and Procs null.
                if (ts.Count == 0)
                    return;
                int I, i1 = ts[0].Data.Length;
                Times = new TimeSpan[i1];
                for (I = 0; I < i1; ++I)
                    Times[I] = new TimeSpan(0);
                foreach (CTab1D t1 in ts)
                {
                    if (i1 != t1.Data.Length)
                    {
                        Error = 1; // count mismatch
                        break;
                    }
                    for (I = 0; I < i1; ++I)
                        Times[I] += t1.Data[I];
                    Time += t1.Time;
                }
                Procs = new float[i1];
                for (I = 0; I < i1; ++I)
                    Procs[I] = 100.0f * (float)Times[I].Ticks / (float)Time.Ticks;
            }

            /// <summary>
            /// Builds one label fewer than there are buckets, with i1 = Times.Length - 1. For
            /// Accelerator and OperBrake with i1 = 10 it gives "1 - 10", then "≤20" up to "≤100";
            /// for Slowdown it gives "≤0.5" up to "≤4.5" and a last "≥4.5". Other types leave the
            /// entries null, and Times must be set.
            /// </summary>
            public String[] Labels
            {
                get
                {
                    String[] s = new String[Times.Length - 1];
                    int i1 = s.Length;
                    switch (TType)
                    {
                        case CTab1D.VALUES.Accelerator:
                            s[0] = String.Format("1 - {0}", 100 / i1);
                            for (int I = 1; I < i1; ++I)
                                s[I] = String.Format("{0}{1}", '≤', ((I + 1) * 100) / i1);
                            break;
                        case CTab1D.VALUES.OperBrake:
                            s[0] = String.Format("1 - {0}", 100 / i1);
                            for (int I = 1; I < i1; ++I)
                                s[I] = String.Format("{0}{1}", '≤', ((I + 1) * 100) / i1);
                            break;
                        case CTab1D.VALUES.Slowdown:
                            for (int I = 0; I < i1 - 1; ++I)
                                s[I] = String.Format("{0}{1}", '≤', ((I + 1) * 5.0) / i1);
                            s[i1 - 1] = String.Format("{0}{1}", '≥', ((i1 - 1) * 5.0) / i1);
                            break;
                    }
                    return s;
                }
            }
        };

        public class CTab1D
        {
            /// <summary>
            /// Members index the array in CTab1DsAll, so their values must stay 0 up to END - 1.
            /// </summary>
            public enum VALUES
            {
                Accelerator = 0x00, //Accelerator pedal position          Plynový pedál v procentech	TYPE_ACCELERATOR
                OperBrake = 0x01, //Ongoing driver's brake demand       Brzdový pedál v procentech	TYPE_OPERBRAKE
                Slowdown = 0x02, //Current slowdown ratio              Příčný sklon v procentech	TYPE_SLOWDOWN
                END
            };
            public int Id;
            public int IdCar;
            public int Count;
            public DateTime SampleTime;
            public TimeSpan Time;
            /// <summary>
            /// Time spent in each bucket during this sample; together the buckets add up to Time,
            /// apart from tick rounding.
            /// </summary>
            public TimeSpan[] Data;
            public VALUES TType;

            public CTab1D()
            {
            }

            /// <summary>
            /// Reads one table row. The stored type is one higher than the VALUES member, so type 1
            /// becomes Accelerator and type 0 becomes -1, which CTab1DsAll skips. A positive
            /// duration column replaces the period passed in.
            /// </summary>
            public CTab1D(ETDataReader rd, TimeSpan tsPeriod)
                : this()
            {
                Id = rd.GetInt32("id");
                IdCar = rd.GetInt32("id_car");
                Count = rd.GetInt32("counter");
                SampleTime = rd.GetDateTime("date").ToLocalTime();
                TType = (VALUES)rd.GetInt32("type") - 1;
                int iDu = rd.GetInt32("duration");
                if (iDu > 0)
                    tsPeriod = TimeSpan.FromSeconds(iDu);
                // The data string holds count bytes as two hex digits each, starting at character
                // 2; bTot is a Byte, so in the default unchecked context a sum above 255 wraps
                // around.
                int iInCount = rd.GetInt32("count");
                String sCur = rd.GetString("data");
                byte[] a1 = new byte[iInCount];
                Byte bTot = 0;
                for (int i1 = 0; i1 < a1.Length; ++i1)
                {
                    a1[i1] = Byte.Parse(sCur.Substring(i1 * 2 + 2, 2), System.Globalization.NumberStyles.HexNumber);
                    bTot += a1[i1];
                }
                // The bytes are percentages of the period: with a 5 min period and bytes 20 and
                // 30, bTot is 50, Time is 150 s and the buckets get 60 s and 90 s. A zero sum
                // gives zero for every bucket.
                Time = new TimeSpan(tsPeriod.Ticks * (long)bTot / 100);
                Data = new TimeSpan[a1.Length];
                for (int i1 = 0; i1 < Data.Length; ++i1)
                    Data[i1] = bTot == 0 ? new TimeSpan(0) : new TimeSpan(Time.Ticks * (long)a1[i1] / (long)bTot);
            }

            /// <summary>
            /// Time and TType are copied, so the clone contributes its period to CTab1DSum.Time.
            /// </summary>
            public CTab1D Clone(TimeSpan ts)
            {
                CTab1D t1 = new CTab1D();
                t1.SampleTime = SampleTime.Add(ts);
                t1.Id = -1;
                t1.IdCar = IdCar;
                t1.Count = Count + 1;
                t1.Time = Time;
                t1.TType = TType;
                t1.Data = new TimeSpan[Data.Length];
                for (int i1 = 0; i1 < Data.Length; ++i1)
                    t1.Data[i1] = Data[i1];
                return t1;
            }
        }

        /// <summary>
        /// Tables of one type in load order, with a status from counter validation and a cached
        /// sum.
        /// </summary>
        public class CTab1Ds : List<CTab1D>
        {
            public CTab1D.VALUES TType;
            public TimeSpan Time;
            public CTab1DsAll.STATUS Status;
            public CTab1DSum m_ValueSum;
            /// <summary>
            /// Computed on first read from the current items and kept until Import resets it.
            /// </summary>
            public CTab1DSum ValueSum { get { if (m_ValueSum == null) m_ValueSum = new CTab1DSum(this); return m_ValueSum; } }

            public CTab1Ds(CTab1D.VALUES ttype)
            {
                m_ValueSum = null;
                Time = new TimeSpan(0);
                TType = ttype;
            }

            /// <summary>
            /// Writes v1.0|type|error|total ticks followed by one field per bucket and a newline;
            /// reading ValueSum here computes the sum if needed.
            /// </summary>
            public String Export()
            {
                String s = String.Format("v1.0|{0}|{1}|{2}", (int)ValueSum.TType, ValueSum.Error, ValueSum.Time.Ticks);
                if (ValueSum.Times != null)
                    foreach (TimeSpan ts1 in ValueSum.Times)
                        s += String.Format("|{0}", ts1.Ticks);
                return s + "\n";
            }

            /// <summary>
            /// Restores the sum from Export's format without touching the list items. Only "v1.0"
            /// is understood; any other version leaves m_ValueSum null, so the next ValueSum read
            /// recomputes it from the items. STARTCOUNT is the number of header fields before the
            /// bucket ticks, and percentages are recalculated instead of being stored.
            /// </summary>
            public void Import(String s)
            {
                const int STARTCOUNT = 4;
                m_ValueSum = null;
                String[] sa1 = s.Split('|');
                switch (sa1[0])
                {
                    case "v1.0":
                        m_ValueSum = new CTab1DSum();
                        m_ValueSum.TType = (CTab1D.VALUES)int.Parse(sa1[1]);
                        m_ValueSum.Error = int.Parse(sa1[2]);
                        m_ValueSum.Time = new TimeSpan(long.Parse(sa1[3]));
                        if (sa1.Length - STARTCOUNT > 0)
                        {
                            m_ValueSum.Times = new TimeSpan[sa1.Length - STARTCOUNT];
                            for (int i = STARTCOUNT; i < sa1.Length; ++i)
                                m_ValueSum.Times[i - STARTCOUNT] = new TimeSpan(long.Parse(sa1[i]));
                            m_ValueSum.Procs = new float[m_ValueSum.Times.Length];
                            for (int I = 0; I < m_ValueSum.Times.Length; ++I)
                                m_ValueSum.Procs[I] = 100.0f * (float)m_ValueSum.Times[I].Ticks / (float)m_ValueSum.Time.Ticks;
                        }
                        break;
                }
            }
        };

        /// <summary>
        /// Holds one CTab1Ds per CTab1D type, filled from a single query and validated type by
        /// type.
        /// </summary>
        public class CTab1DsAll
        {
            public enum STATUS
            {
                None,
                Ok,
                Repared,	//missing sample
                Invalid, // missing samples
                Pom=255
            }
            public TimeSpan m_tsPeriod;
            private CTab1Ds[] Data;

            /// <summary>
            /// Rows whose type falls outside 0 to END - 1 are dropped.
            /// </summary>
            private void Add(CTab1D t1)
            {
                if ((int)(t1.TType) >= 0 && (int)t1.TType < (int)CTab1D.VALUES.END)
                    Data[(int)t1.TType].Add(t1);

            }

            public CTab1DsAll()
            {
                Data = new CTab1Ds[(int)CTab1D.VALUES.END];
                for (int i = 0; i < (int)CTab1D.VALUES.END; ++i)
                    Data[i] = new CTab1Ds((CTab1D.VALUES)i);
            }

            /// <summary>
            /// Uses the same window and repair rule as CStatistics, but with no out-of-order swap
            /// and no recorded gaps. A single missing counter is filled with a clone of the
            /// previous table if at least two periods passed; otherwise that type is marked Invalid
            /// and its checking stops, while the other types are still checked.
            /// </summary>
            public CTab1DsAll(DB_CP DBCP, int IdCar, DateTime dtFrom, DateTime dtTo, TimeSpan tsPeriod) : this()
            {
                m_tsPeriod = tsPeriod;
                ETSQLClass etClass = new ETSQLClass();

                String sp = String.Format("execute ETUser.CarData_GetTab1D @id_car = {0}" +
                    ", @date_from = '{1:yyyyMMdd HH:mm:ss}', @date_to = '{2:yyyyMMdd HH:mm:ss}'",
                    IdCar, dtFrom.Add(-tsPeriod).ToUniversalTime(), dtTo.ToUniversalTime());
                ETDataReader rd = etClass.GetDr(DBCP, sp, ProcType.OutputTable);
                while (rd.Read())
                    Add(new CTab1D(rd, tsPeriod));
                rd.Close();
                for (int i = 0; i < (int)CTab1D.VALUES.END; ++i)
                {
                    Data[i].Status = (STATUS)(Data[i].Count == 0 ? 0 : 1);
                    for (int j = 1; j < Data[i].Count; ++j)
                    {
                        if (Data[i][j].Count == 0) // Free Run
                            continue;
                        if (Data[i][j].Count == Data[i][j - 1].Count + 2) // missing sample
                        {
                            if (Data[i][j].SampleTime - Data[i][j - 1].SampleTime < tsPeriod.Add(tsPeriod))
                            {
                                Data[i].Status = STATUS.Invalid;
                                break;
                            }
                            Data[i].Status = STATUS.Repared;
                            // The clone keeps the previous table's Time, so it adds a full period
                            // to the sum; j then skips the original table.
                            Data[i].Insert(j, Data[i][j - 1].Clone(tsPeriod));
                            ++j;
                        }
                        else if (Data[i][j].Count != Data[i][j - 1].Count + 1)
                        {
                            Data[i].Status = STATUS.Invalid;
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// Indexing by type or by position returns the same lists; positions outside 0 to
            /// Length - 1 throw.
            /// </summary>
            public CTab1Ds this[CTab1D.VALUES v]
            {
                get { return Data[(int)v]; }
            }

            public CTab1Ds this[int i]
            {
                get { return Data[i]; }
            }

            public int Length
            {
                get { return Data.Length; }
            }
        };

        //
        // Validation
        //
        public class CStatErrors
        {
            public enum VALUES
            {
                FreeWheel,      // Kotoules
                FreeDrive,      // Volný doběh - některá kola jsou odpojena
                SpeedControl,   // Tempomat-Omezovač
                MaxSpeed,       // Rychlost vyšší než 90 km/h
                MaxRev,         // Engine speed above 2500 rpm
                MaxTrans,       // Transition speed above 15 km/h abruptly

                PermanentBrake, // Permanent brake
                Brake,          // Pravděpodobná chyba DC

                END
            }
            /// <summary>
            /// One int per VALUES member, read by Get as a bit mask.
            /// </summary>
            public int[] Values;
            public CStatErrors()
            {
                Values = new int[(int)VALUES.END];
                for (int i = 0; i < Values.Length; ++i)
                    Values[i] = 0;
            }

            /// <summary>
            /// True when any of the low eight bits is set.
            /// </summary>
            public bool Get(VALUES value)
            {
                return Get(value, 255);
            }

            /// <summary>
            /// True when the value shares at least one bit with mask i; for example, value 6 is
            /// true with mask 2 and false with mask 1.
            /// </summary>
            public bool Get(VALUES value, int i)
            {
                return !((Values[(int)value] & i) == 0);
            }

            /// <summary>
            /// Stores 1 or 0, replacing any other bits.
            /// </summary>
            public void Set(VALUES value, bool bo)
            {
                Set(value, bo ? 1 : 0);
            }

            public void Set(VALUES value, int i)
            {
                Values[(int)value] = i;
            }

            /// <summary>
            /// Concatenates the decimal form of every value with no separator, so zeros and ones
            /// give a string such as "01000000" plus a newline.
            /// </summary>
            public String Export()
            {
                String s = string.Empty;
                for (int i = 0; i < (int)VALUES.END; ++i)
                    s += Values[i].ToString();
                return s + "\n";
            }

            /// <summary>
            /// Reads one character per position as a digit into Values[i], so it mirrors Export
            /// only while each value is a single digit.
            /// </summary>
            public void Import(String s)
            {
                for (int i = 0; i < s.Length; ++i)
                    Values[i] = Convert.ToInt32(s.Substring(i, 1));
            }
        }

        //
        // Route Results
        //

        public class RouteResult
        {
            public int Flags;
            public int Harmony;
            public DateTime DateFromResult;
            public DateTime DateToResult;
            public double DistanceEnd;
            public double Distance;
            public TimeSpan TimeEnd;
            public TimeSpan Time;
            public TimeSpan TimeFull;

            /// <summary>
            /// The other fields are read only when Flags is not -1 and has the 4 bit set; otherwise
            /// they keep their default values. The three time columns are fractions of a day, so
            /// 0.5 becomes 12 hours.
            /// </summary>
            public RouteResult(ETDataReader rd)
            {
                Flags = rd.GetInt32("rr_flags");
                if (Flags != -1 && (Flags & 4) != 0)
                {
                    DateFromResult = rd.GetDateTime("date_from_result").ToLocalTime();
                    DateToResult = rd.GetDateTime("date_to_result").ToLocalTime();
                    DistanceEnd = rd.GetDouble("rr_distance_end");
                    Distance = rd.GetDouble("route_distance");
                    TimeEnd = TimeSpan.FromDays(rd.GetDouble("rr_time_end"));
                    Time = TimeSpan.FromDays(rd.GetDouble("route_time"));
                    TimeFull = TimeSpan.FromDays(rd.GetDouble("route_time_full"));
                    Harmony = rd.GetInt32("rr_harmony");
                }
            }
        };

        public class CMapPointType
        {
            public int Flag;
            public String MPType;
            public String IdExternal;
            public String Name;
            public Color BC;
            public Color FC;

            /// <summary>
            /// Reads one type row; the display name comes from the localizer for id_msg with the
            /// type string as second argument, and both colours are converted from integers by
            /// VBintToColor.
            /// </summary>
            public CMapPointType(ETDataReader rd, Localizer L)
            {
                Flag = rd.GetInt32("flag");
                MPType = rd.GetString("type");
                Name = L.GetString(rd.GetInt32("id_msg"), MPType);
                IdExternal = rd.GetString("id_external");
                BC = CommonMethods.ETConvert.VBintToColor(rd.GetInt32("backcolor"));
                FC = CommonMethods.ETConvert.VBintToColor(rd.GetInt32("forecolor"));
            }

            public override String ToString()
            {
                return Name;
            }
        };

        public class CMapPointTypes : Dictionary<String, CMapPointType>
        {
            /// <summary>
            /// Keys the entry by its type string; a repeated type throws ArgumentException.
            /// </summary>
            private void Add(CMapPointType mpt)
            {
                base.Add(mpt.MPType, mpt);
            }

            public CMapPointTypes(DB_CP DBCP, Localizer L)
            {
                ETSQLClass etClass = new ETSQLClass();
                String sp = "execute ETUser.MapPointTypes_Get";
                ETDataReader rd = etClass.GetDr(DBCP, sp, ProcType.OutputTable);
                while (rd.Read())
                    Add(new CMapPointType(rd, L));
                rd.Close();
            }
        };

        public class CMapPoint : IId
        {
            public bool Selected;
            public Color FC;
            public Color BC;
            public Point Pixels;
            public int ID;
            public FLAGS Flags;
            public String Type;
            public String Name;
            public String DisplayName;
            public String IdExternal;
            public String IdExternal2;
            public String Postcode;
            public String Country;
            public Double Radius;
            public bool Visible = true;
            public WGS Wgs;

            public int GetId
            {
                get { return ID; }
            }

            /// <summary>
            /// Loads one map point by id; ID is set to -1 first, so it stays -1 when no row comes
            /// back.
            /// </summary>
            public CMapPoint(DB_CP DBCP, int IdMappoint, CMapPointTypes mpts)
            {
                ETSQLClass etClass = new ETSQLClass();
                String sp = String.Format("execute ETUser.MapPoints_Get @id_mappoint = {0}", IdMappoint);
                ETDataReader rd = etClass.GetDr(DBCP, sp, ProcType.OutputTable);
                ID = -1;
                if (rd.Read())
                    Load(rd, mpts);
                rd.Close();
            }

            public CMapPoint(ETDataReader rd, CMapPointTypes mpts)
            {
                Load(rd, mpts);
            }

            /// <summary>
            /// Fills all fields from the current row. With a types dictionary, the colours come
            /// from the entry for Type, which must exist or the lookup throws KeyNotFoundException;
            /// without one, the point is black on white.
            /// </summary>
            public void Load(ETDataReader rd, CMapPointTypes mpts)
            {
                ID = rd.GetInt32("id");
                Flags = (FLAGS)rd.GetInt32("flags");
                Type = rd.GetString("type");
                Name = rd.GetString("name");
                DisplayName = rd.GetString("display_name");
                Radius = rd.GetDouble("radius");
                IdExternal = rd.GetString("id_external");
                Postcode = rd.GetString("postal_code");
                Country = rd.GetString("short_address");
                Wgs = new WGS(rd, null);
                if (mpts != null)
                {
                    FC = mpts[Type].FC;
                    BC = mpts[Type].BC;
                }
                else
                {
                    FC = Color.Black;
                    BC = Color.White;
                }
            }

            public static Dictionary<int, object> LoadItems(DB_CP DBCP, int MapPointId, bool boCars)
            {
                Dictionary<int, object> dic = new Dictionary<int, object>();
                ETSQLClass etClass = new ETSQLClass();
                String sp = String.Format("execute ETUser.MapPoints_GetItems @id_mappoint = {0}, @cars = {1}", MapPointId, boCars ? 1 : 0);
                ETDataReader rd = etClass.GetDr(DBCP, sp, ProcType.OutputTable);
                while (rd.Read())
                    dic.Add(rd.GetInt32("id"), null);
                rd.Close();
                return dic;
            }

            public enum FLAGS
            {
                HomePoint = 0x00000002,
                ForAll = 0x00000004,                // v Category predefinovano
                Parking = 0x00000008,
                EnabledArea = 0x00000010,
                Ignore = 0x00000020,        // ignore mp history SOAP save
                FuelStationClass2 = 0x00000040,
            }
        };

        public class CMapPoints : Dictionary<int, CMapPoint>
        {
            public CMapPoints(DB_CP DBCP, Localizer L, int iCarID, int iDriverID)
            {
                ReadData(DBCP, L, iCarID, iDriverID);
            }

            /// <summary>
            /// Chooses the query by the first of iCarID and iDriverID that is not -1, or else loads
            /// all points; only in that last case are the types loaded, so car and driver lists are
            /// black on white. Key 0 is filled first by a separate query for id 0, so calling this
            /// again, or a row with id 0, throws on the duplicate key.
            /// </summary>
            public void ReadData(DB_CP DBCP, Localizer L, int iCarID, int iDriverID)
            {
                ETSQLClass etClass = new ETSQLClass();
                String sp;
                ETDataReader rd;
                CMapPointTypes mpts = null;
                if (iCarID != -1)
                    sp = String.Format("execute etuser.MapPoints_GetByCar @id_car = {0}", iCarID);
                else if (iDriverID != -1)
                    sp = String.Format("execute etuser.MapPoints_GetByDriver @id_driver = {0}", iDriverID);
                else
                {
                    mpts = new CMapPointTypes(DBCP, L);
                    sp = String.Format("execute etuser.MapPoints_Get");
                }
                rd = etClass.GetDr(DBCP, sp, ProcType.OutputTable);
                Add(0, new CMapPoint(DBCP, 0, mpts));
                while (rd.Read())
                    Add(rd.GetInt32("id"), new CMapPoint(rd, mpts));
                rd.Close();
            }
        };


        //
        //  Signals
        //

        public class CSignal
        {
            public int Id;
            public int Flag;
            public int IdMsg;
            public String Cid;
            public String Name;

            /// <summary>
            /// Sets Id to -1 and Flag to 2, so IsBinary is true.
            /// </summary>
            public CSignal(String cid, String name, int idmsg)
            {
                Cid = cid;
                Name = name;
                IdMsg = idmsg;
                Id = -1;
                Flag = 2;
            }

            /// <summary>
            /// Reads one signal row; the flag column is read as a byte.
            /// </summary>
            public CSignal(ETDataReader rd)
            {
                Id = rd.GetInt32("id");
                IdMsg = rd.GetInt32("id_msg");
                Flag = rd.GetByte("flag");
                Cid = rd.GetString("cid");
                Name = rd.GetString("nazev");
            }

            public override String ToString()
            {
                return Name;
            }

            /// <summary>
            /// Tests the 2 bit of Flag.
            /// </summary>
            public bool IsBinary
            {
                get
                {
                    return (Flag & 2) != 0;
                }
            }
        };

        public class CSignals : List<CSignal>
        {
            /// <summary>
            /// Maps each Cid to its index in the list; it stays correct only while items are added
            /// through Add below, because List methods such as Insert or Remove do not update it.
            /// </summary>
            Dictionary<String, int> datah;

            /// <summary>
            /// Records the index before adding, so the stored index is the item's position; a
            /// repeated Cid throws in the dictionary before the list changes. This method hides
            /// List.Add, so calls through a List&lt;CSignal&gt; reference bypass the map.
            /// </summary>
            public void Add(CSignal sig)
            {
                datah.Add(sig.Cid, Count);
                base.Add(sig);
            }

            /// <summary>
            /// Loads the signals for DBCP.LangID.
            /// </summary>
            public CSignals(DB_CP DBCP)
            {
                datah = new Dictionary<string, int>();
                ETSQLClass etClass = new ETSQLClass();
                String sp = String.Format(
                    "execute ETUser.GetSignals @id_lang = {0}",
                    DBCP.LangID);
                ETDataReader rd = etClass.GetDr(DBCP, sp, ProcType.OutputTable);
                while (rd.Read())
                    Add(new CSignal(rd));
                rd.Close();
            }

            /// <summary>
            /// Returns null for a null or unknown cid instead of throwing.
            /// </summary>
            public CSignal this[String cid]
            {
                get
                {
                    if (cid == null)
                        return null;
                    if (!datah.ContainsKey(cid))
                        return null;
                    return this[datah[cid]];
                }
            }
        };

        //
        // L02 - Monitoring signálů
        //

        public class SignalInfo
        {
            // 32D1
            public String CID;          // CID Signálu - např ah,e0,9f,.... - 12 hodnot
            public String SignalCID;    // 1,2,3,4
            public String SignalName;   // neuz. - ale musi byt null
            // 16D
            public TimeSpan DurationOn;
            public TimeSpan DurationOff;
            public TimeSpan DurationStayOn;
            public TimeSpan DurationStayOff;
            public TimeSpan DurationRunOn;
            public TimeSpan DurationRunOff;
            public int CountOn;
            public int CountOff;
            public int CountStayOn;
            public int CountStayOff;
            public int CountRunOn;
            public int CountRunOff;
            // 32D2
            public long DistanceOn;
            public long DistanceOff;
            // 64D
            public double ConsumptionOn;
            public double ConsumptionOff;


            /// <summary>
            /// Copies only the identifiers; all durations, counts and distances of the copy start
            /// at zero.
            /// </summary>
            public SignalInfo Copy()
            {
                return new SignalInfo(CID, SignalCID, SignalName);
            }

            /// <summary>
            /// Starts with every counter at zero and no signal CID or name; ConsumptionOn and
            /// ConsumptionOff keep their default zero.
            /// </summary>
            public SignalInfo(String sCID)
            {
                CID = sCID;
                SignalCID = SignalName = null;
                DurationOn = DurationOff = DurationStayOn = DurationStayOff =
                    DurationRunOn = DurationRunOff = TimeSpan.Zero;
                CountOn = CountOff = CountStayOn = CountStayOff = CountRunOn = CountRunOff = 0;
                DistanceOn = DistanceOff = 0;
            }

            public SignalInfo(String sCID, String sSignalCID, String sSignalName)
                : this(sCID)
            {
                SignalCID = sSignalCID;
                SignalName = sSignalName;
            }

            public override String ToString()
            {
                return CID;
            }

            /// <summary>
            /// Parses the characters from index 4 of CID as a number n and returns 1 &lt;&lt; (n -
            /// 1), since subtraction binds tighter than the shift; if those characters are "3",
            /// Bits is 4. The result is cut to a Byte, so only n from 1 to 8 lands on one of its
            /// bits.
            /// </summary>
            public Byte Bits
            {
                get
                {
                    return (Byte)(1 << Convert.ToByte(CID.Substring(4)) - 1);
                }
            }
        };

        //
        // Bit sequence signals 32b x 256b
        //
        public partial class Signals : Dictionary<String, SignalInfo>
        {
            /// <summary>
            /// Builds a new dictionary with the same keys and a copy of each entry, so identifiers
            /// are kept and counters are zero.
            /// </summary>
            public Signals Copy()
            {
                Signals c = new Signals();
                foreach (KeyValuePair<String, SignalInfo> kv in this)
                    c.Add(kv.Key, kv.Value.Copy());
                return c;
            }

            /// <summary>
            /// Searches by SignalCID, not by key, and returns the first match in dictionary order,
            /// or null.
            /// </summary>
            public SignalInfo GetByCid(String Cid)
            {
                foreach (KeyValuePair<String, SignalInfo> pair in this)
                    if (pair.Value.SignalCID == Cid)
                        return pair.Value;
                return null;
            }

            /// <summary>
            /// Searches for the entry whose CID is the type name followed by "_0" and the index;
            /// index 3 gives a name ending in "_03", and index 10 gives "_010". The CID field is
            /// compared, not the key.
            /// </summary>
            public SignalInfo GetByIndex(int Index, TYPE SType)
            {
                foreach (KeyValuePair<String, SignalInfo> pair in this)
                    if (pair.Value.CID == SType.ToString() + "_0" + Index.ToString())
                        return pair.Value;
                return null;
            }

            /// <summary>
            /// Keys the entry by its CID; a repeated CID throws ArgumentException.
            /// </summary>
            public void Add(SignalInfo si)
            {
                base.Add(si.CID, si);
            }
        }
    }
};
