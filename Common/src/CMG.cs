/*
 * Keeps candidate URLs for map, location and route services, checks which ones respond, and picks
 * one URL per service type. Testers are added either by Load from named settings rows or by
 * TestServices from single settings values. TestServices first takes stored timings for this
 * client IP, and each tester without a stored row is probed on its own BackgroundWorker. The
 * results are written back to the database, and one tester per type is chosen. The chosen URLs are
 * exposed through properties that fall back to placeholder addresses, and the chosen types are
 * published as a flag mask.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;	//BackgroundWorker
using System.Threading;		//Thread

using MelnoVo;
using static Common.CommonObjects;

namespace Common {
	public class CMG {
		/// <summary>
		/// One list per service type, plus the counters that RunTest and the worker threads share
		/// while a test round runs.
		/// </summary>
		class CMGTesters {
			public List<CMGTester> Maps;
			public List<CMGTester> Locates;
			public List<CMGTester> Routes;
			public CMGTester SelectedMap;
			public CMGTester SelectedLocate;
			public CMGTester SelectedRoute;

			public string Results;
			/// <summary>
			/// Worker threads increment this through Interlocked while RunTest polls it, so it is
			/// the only field written by more than one thread.
			/// </summary>
			public int CountFinished;
			public int CountTesters;

			/// <summary>
			/// A new list is built on every read, ordered maps, then locates, then routes, so
			/// adding to it does not change the per-type lists.
			/// </summary>
			public List<CMGTester> Alls {
				get {
					List<CMGTester> Alls = new List<CMGTester>();
					Alls.AddRange(Maps);
					Alls.AddRange(Locates);
					Alls.AddRange(Routes);
					return Alls;
				}
			}
			public int CountAllTesters {get {return Maps.Count + Locates.Count + Routes.Count;}}

			public CMGTesters() {
				CountFinished = 0;
				Maps = new List<CMGTester>();
				Locates = new List<CMGTester>();
				Routes = new List<CMGTester>();
				Results = string.Empty;
			}

			/// <summary>
			/// The new tester is created with IsToTest false; CMGAccesses.SetTime later decides
			/// whether it is probed. Each tester has its own worker wired to BW_DoWork, so testers
			/// can run in parallel.
			/// </summary>
			public void Add(TYPE t, string sUrl, int Number, bool boMain) {
				List<CMGTester> Tester = null;
				switch (t) {
					case TYPE.Map:
						Tester = Maps;
						break;
					case TYPE.Locate:
						Tester = Locates;
						break;
					case TYPE.Route:
						Tester = Routes;
						break;
				}
				Tester.Add(new CMGTester());
				CMGTester c = Tester[Tester.Count-1];
				c.IsToTest = false;
				c.BW = new BackgroundWorker();
				c.BW.DoWork += new DoWorkEventHandler(BW_DoWork);
				c.T = t;
				c.Url = sUrl;
				c.Number = Number;
				c.IsMain = boMain;
			}


			/// <summary>
			/// Appends one line per tester to Results, such as "1.234 - url", or "-1.000" when the
			/// tester has not finished, and returns the chosen tester. Testers whose To is MinValue
			/// are skipped. A main tester that finished is taken and ends the search. Otherwise the
			/// fastest tester under 20 s is taken. With a non-main tester at 3 s listed before a
			/// main tester at 5 s, the 3 s tester is chosen first and then replaced by the main
			/// one. Null means no tester qualified.
			/// </summary>
			public CMGTester Result(List<CMGTester> data) {
				bool IsFinded=false;
				CMGTester r = null;
				TimeSpan Time = new TimeSpan(0,0,0,0,20000);
				foreach (CMGTester t in data) {
					Results += string.Format("{1:0.000} - {0}\r\n", t.Url, (t.Duration<TimeSpan.Zero?-1:t.Duration.TotalSeconds));
					if (IsFinded || t.To==DateTime.MinValue) {continue;}
					if (t.IsMain || t.Duration < Time) {
						r=t;
						Time = t.Duration;
						if (t.IsMain){IsFinded=true;}
					}
				}
				return r;
			}

			/// <summary>
			/// Starts a worker for every flagged tester, then waits until all of them finish or 20
			/// s pass. After that it saves each flagged tester's time in milliseconds through
			/// MapAccess_Save and clears the flag. Any exception ends the round without being
			/// reported.
			/// </summary>
			public void RunTest(ETDBSettings DBSettings) {
				CountFinished = CountTesters = 0;
				SelectedMap = SelectedLocate = SelectedRoute = null;
				try {
					foreach (CMGTester a in Alls) {
						if (a.IsToTest) {
							CountTesters++;
							a.BW.RunWorkerAsync(a);
						}
					}
					DateTime FromGlobal = DateTime.Now;
					// The wait polls every 200 ms. A worker still running at the deadline still
					// has To at MinValue when it is saved, so its time is stored as -1.
					while ((DateTime.Now - FromGlobal).TotalMilliseconds < 20000 && CountFinished < CountTesters) {
						Thread.Sleep(200);
					}
					ETSQLClass SQL = new ETSQLClass();
					foreach (CMGTester a in Alls) {
						if (a.IsToTest) {
							a.IsToTest=false;
							string s = string.Format("execute etuser.MapAccess_Save @name='{0}', @client_ip='{1}', @time={2}", SqlText(a.Url), SqlText(DBSettings.m_sLocalIp), (a.Duration<TimeSpan.Zero?-1:(int)a.Duration.TotalMilliseconds));
							SQL.Exec(DBSettings.m_DBCP, s, ProcType.OutputReturn);
						}
					}
				} catch (Exception) {
					
				}
			}
			/// <summary>
			/// To is reset to MinValue so that Duration stays negative unless the probe succeeds.
			/// Only a return code of 0 from Test sets To. The finally block counts the worker as
			/// finished even when Test throws, so RunTest's wait can end early.
			/// </summary>
			private void BW_DoWork(object sender, DoWorkEventArgs e) {
				int Result=1;
				CMGTester x=(CMGTester)e.Argument;
				x.From = DateTime.Now;
				x.To = DateTime.MinValue;
				try {
					Result=Test(x.T, x.Url, x.Number);
					if (Result==0) {x.To = DateTime.Now;}
				} catch (Exception) {
				} finally {Interlocked.Increment(ref CountFinished); }
			}
		}

		public class CMGTester {
			public bool IsToTest;
			public TYPE T;
			public BackgroundWorker BW;
			public DateTime From;
			public DateTime To;
			public string Url;
			public int Number;
			public bool IsMain;

			/// <summary>
			/// Negative when To is MinValue, which Result and RunTest read as not finished.
			/// </summary>
			public TimeSpan Duration {get {return To-From;}}
		}

		private class CMGAccess {
			public int Id;
			public int Flag;
			public string Name;
			public string Ip;
			public TimeSpan Time;
			public DateTime Stamp;
			/// <summary>
			/// A row with id -1 stops reading after the id, so the other fields keep their
			/// defaults; SetTime skips such rows.
			/// </summary>
			public CMGAccess(ETDataReader rd) {
				Id = rd.GetInt32("id");
				if (Id==-1) {return;}
				Flag = rd.GetInt32("flag");
				Name = rd.GetString("name");
				Ip=rd.GetString("ip");
				Time=TimeSpan.FromMilliseconds(rd.GetInt32("time"));
				Stamp = rd.GetDateTime("stamp").ToLocalTime();
			}
		}
		private class CMGAccesses : List<CMGAccess> {
			public CMGAccesses(DB_CP DBCP, string sLocalIp) {
				string s = string.Format("execute etuser.MapAccess_Get @client_ip='{0}'", SqlText(sLocalIp));
				ETSQLClass SQL = new ETSQLClass();
				ETDataReader rd = SQL.GetDr(DBCP, s, ProcType.OutputReturnTable);
				while (rd.Read()) {
					this.Add(new CMGAccess(rd));
				}
				rd.Close();
			}
			/// <summary>
			/// Flags the tester for probing unless a stored row has the same URL; the first
			/// matching row wins. A stored Stamp of 10:00:00 and a Time of 1500 ms give To
			/// 10:00:01.5, a Duration of 1.5 s. A negative stored time marks the tester as failed.
			/// </summary>
			public void SetTime(CMGTester tester) {
				tester.IsToTest = true;
				foreach (CMGAccess x in this) {
					if (x.Id==-1 || tester.Url!=x.Name) {continue;}
					tester.IsToTest=false;
					tester.From=x.Stamp;
					if (x.Time<TimeSpan.Zero) {
						tester.To=DateTime.MinValue;
						break;
					}
					tester.To = x.Stamp.Add(x.Time);
					break;
				}
			}
		}

		/// <summary>
		/// Milliseconds, set on every probe request in Test.
		/// </summary>
		private const int TIMEOUT = 10000;
		public enum TYPE {Map=0,Locate=1,Route=2}
		private CMGTesters Testers;
		
		public string Results {get {return Testers.Results;}}
		/// <summary>
		/// When no map tester was selected, these properties return placeholder URLs and Quality
		/// returns 50.
		/// </summary>
		public string Map {get {return Testers.SelectedMap!=null?Testers.SelectedMap.Url:"http://mapa-nedostupna";}}
		public string Locate {get {return Testers.SelectedLocate!=null?Testers.SelectedLocate.Url:"http://mista-nedostupna";}}
		public string Route {get {return Testers.SelectedRoute!=null?Testers.SelectedRoute.Url:"http://trasa-nedostupna";}}
		public List<CMGTester> Routes {get {return Testers.Routes;}}
		public int Quality {get {return Testers.SelectedMap!=null?Testers.SelectedMap.Number:50;}}
		/// <summary>
		/// These throw ArgumentOutOfRangeException when the matching list is empty.
		/// </summary>
		public string RouteFirst {get {return Testers.Routes[0].Url;}}
		public string LocateFirst {get {return Testers.Locates[0].Url;}}
		public string MapFirst {get {return Testers.Maps[0].Url;}}

		public CMG() {
			Testers = new CMGTesters();
		}

		/// <summary>
		/// Doubles single quotes so the value can be placed inside a quoted SQL literal; null
		/// passes through unchanged.
		/// </summary>
		private static string SqlText(string s) {
			return s == null ? null : s.Replace("'", "''");
		}
		
		/// <summary>
		/// Sends one fixed request for the given type and returns the library's result code.
		/// BW_DoWork treats 0 as success. An unhandled type returns -1.
		/// </summary>
		public static int Test(TYPE T, string Url, int Number) {
			switch(T) {
				case TYPE.Map:
					MG_M_Request MapRequest = new MG_M_Request(0, 0, 10000, 10000, 48, 48);
					MG_M_Maps MapMaps = new MG_M_Maps(Url, Number.ToString());
					MapMaps.M_TIMEOUT = TIMEOUT;
					return MapMaps.RenderMapBB(MapRequest);
				case TYPE.Locate:
					MG_L_LocationRequest LocateRequest = new MG_L_LocationRequest();
					LocateRequest.locations.AddLocation(new MG_L_Location(new MG_lPoint(942462, 4997787)));
					MG_L_Locate LocateLocate = new MG_L_Locate(Url);
					MG_L_Response LR = new MG_L_Response();
					LocateLocate.L_TIMEOUT = TIMEOUT;
					return LocateLocate.findLocations(LocateRequest, LR);
				case TYPE.Route:
					MG_R_Route RouteRoute = new MG_R_Route(Url);
					MG_R_Response RouteRes = new MG_R_Response();
					MG_R_Request RouteRequest = new MG_R_Request();
					RouteRequest.calculateToll = false;
					RouteRequest.vehicleProfileOnXSrvr = "carfast";
					RouteRequest.waypointsDesc = new MG_R_WaypointDesc();
					RouteRequest.waypointsDesc.AddRouteWayPoint(new MG_R_RequestWaypoint(new MG_lPoint(942462, 4997787), MG_R_LinkType.MAIN));
					RouteRequest.waypointsDesc.AddRouteWayPoint(new MG_R_RequestWaypoint(new MG_lPoint(942501, 4997787), MG_R_LinkType.MAIN));
					RouteRoute.R_TIMEOUT = TIMEOUT;
					return RouteRoute.CalcRoute(RouteRequest, RouteRes);
			}
			return -1;
		}

		/// <summary>
		/// The name prefix chooses the type, and only the exact name marks the main tester, so
		/// "MG_URL2" adds a map tester that is not main. Column 1 holds the URL, and for maps
		/// column 2 holds the number, truncated to int. A name shorter than the prefix being
		/// compared makes Substring throw.
		/// </summary>
		public void Load(string Name, ETDataReader rd) {
			if (Name.Substring(0, 6) == "MG_URL") {
				Testers.Add(TYPE.Map, rd.GetString(1), (int)rd.GetDouble(2), Name=="MG_URL");
			} else if (Name.Substring(0, 8) == "MG_ROUTE") {
				Testers.Add(TYPE.Route, rd.GetString(1), 0, Name=="MG_ROUTE");
			} else if (Name.Substring(0, 9) == "MG_LOCATE") {
				Testers.Add(TYPE.Locate, rd.GetString(1), 0, Name=="MG_LOCATE");
			}
		}

		public static void TestServices(ETSettings Settings, ETDBSettings DBSettings) {
			Settings.MgServices = MG_SERVICES.None;
			if (!Settings.Map_MGEnable) {return;}
			// With no loaded testers, the object from DBSettings.MG replaces this one, or else one
			// main tester per type is built from the single settings values.
			if (Settings.MG.Testers.CountAllTesters == 0) {
				if (Settings.Map_MGDefault) {
					Settings.MG = DBSettings.MG;
				} else {
					Settings.MG.Testers.Add(TYPE.Map, Settings.Map_MGURL, Settings.Map_MGQuality, true);
					Settings.MG.Testers.Add(TYPE.Route, Settings.Map_MGRoute, 0, true);
					Settings.MG.Testers.Add(TYPE.Locate, Settings.Map_MGLocate, 0, true);
				}
			}
			CMGAccesses Accesses = new CMGAccesses(DBSettings.m_DBCP, DBSettings.m_sLocalIp);
			foreach (CMGTester tester in Settings.MG.Testers.Alls) {
				Accesses.SetTime(tester);
			}
			Settings.MG.Testers.RunTest(DBSettings);
			// Results is cleared after RunTest, so it describes only the three Result calls that
			// follow.
			Settings.MG.Testers.Results = string.Empty;
			Settings.MG.Testers.SelectedMap = Settings.MG.Testers.Result(Settings.MG.Testers.Maps);
			Settings.MG.Testers.SelectedLocate = Settings.MG.Testers.Result(Settings.MG.Testers.Locates);
			Settings.MG.Testers.SelectedRoute = Settings.MG.Testers.Result(Settings.MG.Testers.Routes);
			// Each type that has a selected tester adds its flag, and the mask stays None when
			// every selection is null.
			Settings.MgServices = ((Settings.MG.Testers.SelectedMap==null?0:MG_SERVICES.Map)
								 | (Settings.MG.Testers.SelectedLocate==null?0:MG_SERVICES.Locate)
								 | (Settings.MG.Testers.SelectedRoute==null?0:MG_SERVICES.Route));
		}

		/// <summary>
		/// x holds the services that Mask requires but Value lacks, and each one adds a localized
		/// line. With Mask Map|Route and Value Map, only the route line is added. Substring(2)
		/// drops the leading CRLF, and null is returned when nothing is missing.
		/// </summary>
		public static string ErrorServices(MG_SERVICES Value, MG_SERVICES Mask, Localizer L) {
			string Result = string.Empty;
			MG_SERVICES x = Mask & ~Value;
			if ((x & MG_SERVICES.Map) == MG_SERVICES.Map) {
				Result+=string.Format("\r\n{0}", L.GetString(14002, "nejsou dostupne mapy"));
			}
			if ((x & MG_SERVICES.Locate) == MG_SERVICES.Locate) {
				Result+=string.Format("\r\n{0}", L.GetString(14003, "nejsou dostupne mista"));
			}
			if ((x & MG_SERVICES.Route) == MG_SERVICES.Route) {
				Result+=string.Format("\r\n{0}", L.GetString(14004, "nejsou dostupne trasy"));
			}
			return Result.Length>0?Result.Substring(2):null;
		}

	}
}
