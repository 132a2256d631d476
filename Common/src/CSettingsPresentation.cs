/*
 * Stores map presentation settings: an enabled flag, the delay between views, and a list of
 * rectangular WGS views shown in turn. The settings are read from and written to a pipe-separated
 * string, which Save stores through System_Save under the name Presentation.
 */
using System;
using System.Collections.Generic;
using static Common.CommonObjects;
using static Common.CommonMethods;

namespace Common
{
	public class CSettingsPresentationWgs {
		public WGS TopLeft;
		public WGS BottomRight;
		public CSettingsPresentationWgs(WGS tl, WGS br) {
			TopLeft = tl;
			BottomRight = br;
		}
		public override string ToString() {
			return string.Format("{0} - {1}", TopLeft.ToString(), BottomRight.ToString());
		}
	}

	public class CSettingsPresentation {
		private int m_Index;
		public bool Enabled;
		public List<CSettingsPresentationWgs> Views;
		public TimeSpan Delay;
		/// <summary>
		/// Every read advances the index. Because m_Index starts at -1, the first read returns
		/// Views[0], and with two views the reads go 0, 1, 0, 1.
		/// </summary>
		public CSettingsPresentationWgs NextView {
			get {
				if (Views.Count == 0) {return null;}
				m_Index++;
				if (m_Index >= Views.Count) {m_Index=0;}
				return Views[m_Index];
			}
		}

		/// <summary>
		/// A null string keeps the defaults: disabled, 5 s and no views. A first field of "1" only
		/// enables. A first field of "v1.0" is followed by the enabled flag, the seconds and four
		/// coordinates per view. Any other first field is ignored.
		/// </summary>
		public CSettingsPresentation(string sInit) {
			m_Index=-1;
			Enabled=false;
			Views = new List<CSettingsPresentationWgs>();
			Delay = TimeSpan.FromSeconds(5);
			if (sInit==null) {return;}
			string[] s=sInit.Split('|');

			if (s[0]=="1") {
				Enabled=true;
				return;
			}

			if (s[0]=="v1.0") {
				Enabled = s[1]=="1";
				Delay = TimeSpan.FromSeconds(Convert.ToInt32(s[2]));
				for (int i = 3; i < s.Length; i+=4) {
					this.Views.Add(new CSettingsPresentationWgs(
						new WGS(ETConvert.StringToDoubleEx(s[i+0]), ETConvert.StringToDoubleEx(s[i+1])),
						new WGS(ETConvert.StringToDoubleEx(s[i+2]), ETConvert.StringToDoubleEx(s[i+3]))
					));
				}
				return;
			}
		}

		public string Export() {
			// The delay is written in whole seconds. The coordinates use default double
			// formatting, which depends on the current culture.
			string s=string.Format("v1.0|{0}|{1:0}", (Enabled?"1":"0"), Delay.TotalSeconds);
			foreach (CSettingsPresentationWgs x in Views) {
				s+=string.Format("|{0}|{1}|{2}|{3}", x.TopLeft.x, x.TopLeft.y, x.BottomRight.x, x.BottomRight.y);
			}
			return s;
		}

		public void Save(DB_CP DBCP) {
			ETSQLClass SQL=new ETSQLClass();
			string Query = string.Format("execute etuser.System_Save @name = N'Presentation', @value_text = N'{0}'", Export().Replace("'", "''"));
			SQL.Exec(DBCP, Query, ProcType.None);
		}
	}
}
