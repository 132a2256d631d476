/*
 * Holds the expense calculation settings and a lookup of minimum time per interval type and
 * country code. Both indexers fall back to built-in rules when a key is not stored, so lookups
 * never throw for a missing key.
 */
using System;
using System.Collections.Generic;

namespace Common
{
	public class CSettingsExpenses {
		public class CMinOtherTimeWithHome : Dictionary<string, TimeSpan> {
			private int m_Flag;
			/// <summary>
			/// Any other interval type leaves m_Flag at 0, which lookups treat the same as "2011".
			/// </summary>
			public CMinOtherTimeWithHome(string IntervalType) {
				switch(IntervalType) {
					case "2011":
						m_Flag=1;
						break;
					case "2012":
						m_Flag=2;
						break;
				}
			}
			/// <summary>
			/// A stored value wins. Otherwise "CZ" gives 5 hours only under the "2012" rules, and
			/// every other code gives zero.
			/// </summary>
			public new TimeSpan this[string CountryCode] {
				get {
					if (this.ContainsKey(CountryCode)) {return base[CountryCode];}
					switch (CountryCode) {
						case "CZ":
							if (m_Flag!=2) {return TimeSpan.Zero;}
							return TimeSpan.FromHours(5);
					}
					return TimeSpan.Zero;
				}
			}
		}
		public class CMinOtherTimeWithHomes : Dictionary<string, CSettingsExpenses.CMinOtherTimeWithHome> {
			/// <summary>
			/// A missing key returns a new object that is not stored. An empty type gets the "2012"
			/// rules, and any other unknown type gets the "2011" rules.
			/// </summary>
			public new CMinOtherTimeWithHome this[string IntervalType] {
				get {
					if (ContainsKey(IntervalType)) {return base[IntervalType];}
					if (IntervalType.Length==0){return new CMinOtherTimeWithHome("2012");}
					return new CMinOtherTimeWithHome("2011");
				}
			}
		}
		public enum SUMMARY_EXPENSES:int {
			Zalnovan=0x01,
			DALSARIA=0x02
		}
		public enum ALG:int {
			MASK=0x07,
			ROUND=0x08,
			FIRM=0xF0
		}
		public enum FIRM_ALG:int {
			Pritemex=0x10
		}

		public int Alg;
		public bool RoundDay;
		public SUMMARY_EXPENSES SummaryExpenses;
		public FIRM_ALG FirmAlg;
		public TimeSpan ParkDuration;
		public CMinOtherTimeWithHomes MinOtherTimeWithHome;
		public CSettingsExpenses() {
			Alg = 1;
			RoundDay = false;
			SummaryExpenses = 0;
			FirmAlg = 0;
			ParkDuration = TimeSpan.Zero;
			MinOtherTimeWithHome = new CMinOtherTimeWithHomes();
		}
	}
}
