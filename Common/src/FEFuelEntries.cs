using System;
using System.Collections.Generic;

namespace Common
{
    public partial class CommonObjects
    {
        public class FECarInfo
        {
            public int m_iCarID;
            public DateTime m_dtTimeFrom;
            public DateTime m_dtTimeTo;
            public DB_CP DBCP;
            public ETDBSettings DBSettings;
            public History Data;
            public CFuels Fuels;
            public TerminalDataCollection TerminalData;
            public double LimitFuelPlus;
            public double LimitFuelMinus;
        }

        public class FEFuelEvent
        {
            public int m_iID;
            public DateTime m_dtTime;
            public double m_dDistance; // km
            public double m_dFuelBegin;
            public double m_dFuelEnd;
            public double m_dFuelCorr;
            public double m_dFuelFlow;
            public string m_dFuelTerminal;
            public double m_dFuelling;
            public bool m_boEngine;
            public string m_sCountry;
            public string m_sDriverName;
            public string m_sFuelling;
            public string m_sLocation;
            public string m_sNote;
            public string Locality;

            public double FuelDiff { get { return m_dFuelEnd - m_dFuelBegin; } }
        }

        public class FEFuelEvents : List<FEFuelEvent>
        {
        }

        public partial class FEFuelEntries
        {
            /// <summary>
            /// One event per stop: a run of samples with speed 0. The level at the first standing
            /// sample is the begin, the level at the first sample moving again (or the last one) is
            /// the end. The flowmeter consumption over the stop and whether the engine (bit 0 of
            /// BinIn) ran during it are kept with the event.
            /// </summary>
            public static void CalcFuelEntries(CommonObjects.FECarInfo ci, CommonObjects.FEFuelEvents pFuelEvents)
            {
                History d = ci.Data;
                for (int i = 0; i < d.Count; i++)
                {
                    if (d[i].Speed != 0)
                        continue;
                    FEFuelEvent fe = new FEFuelEvent();
                    int j = i;
                    for (; j < d.Count && d[j].Speed == 0; j++)
                        fe.m_boEngine |= (d[j].BinIn & 0x01) != 0;
                    HistoryEntry b = d[i], e = d[Math.Min(j, d.Count - 1)];
                    i = j;
                    if (b == e)
                        continue;

                    fe.m_iID = b.Id;
                    fe.m_dtTime = b.SampleTime;
                    fe.m_dDistance = b.Distance / 1000d;
                    fe.m_dFuelBegin = b.Fuel;
                    fe.m_dFuelEnd = e.Fuel;
                    fe.m_dFuelFlow = e.Consumption - b.Consumption;
                    fe.m_sCountry = b.CountryCode;
                    fe.m_sLocation = b.Locality;
                    fe.m_sDriverName = b.Driver;
                    fe.Locality = b.CountryCodeLocality;
                    pFuelEvents.Add(fe);
                }
            }
        }
    }
}
