/*
 * Parses pipe-separated text into alarm success records and into a set of vehicle numbers. A
 * record list is read only when the first field is "v1", after which fields are taken three at a
 * time: from, to and percent. The vehicle numbers become dictionary keys with null values, and
 * repeated numbers are kept once.
 */
using System;
using System.Collections.Generic;
using static Common.CommonMethods;

namespace Common {
	public class CAlarmSuccess {
		public DateTime From;
		public DateTime To;
		public int Percent;
		public CAlarmSuccess(string from, string to, string percent) {
			From = ETConvert.ToDateTime(from);
			To = ETConvert.ToDateTime(to);
			Percent = int.Parse(percent);

		}
	}
	public class CAlarmSuccessCollection : List<CAlarmSuccess> {
		public CAlarmSuccessCollection(string s) {
			string[] parts = s.Split(new char[] { '|' });
			switch (parts[0]) {
				case "v1":
					// For "v1|a|b|50|c|d|75" the loop runs at i=1 and i=4 and adds two records; an
					// incomplete final group makes parts[i+1] or parts[i+2] throw.
					for (int i = 1; i < parts.Length; i+=3) {
						this.Add(new CAlarmSuccess(parts[i+0], parts[i+1], parts[i+2]));
					}
					break;
			}
		}
	}
	public class CAlarmSuccessCars : Dictionary<int, object> {
		public CAlarmSuccessCars(string s) {
			// An empty string gives an empty set, because Split would otherwise yield one empty
			// field that int.Parse rejects.
			if (s.Length==0) {return;}
			string[] parts = s.Split(new char[]{'|'});
			foreach (string x in parts) {
				int y = int.Parse(x);
				if (!ContainsKey(y)) {this.Add(y, null);}
			}
		}
	}
}
