/*
 * Builds Tacho download requests from one set of data-type flags, dates and card numbers, in two
 * forms: pipe-separated text and a byte array. Both forms are filled in the same order, so the two
 * outputs describe the same request. The class also records service status changes by running a
 * stored procedure through ETSQLClass, using one static field to drop repeated states. Its
 * self-update works in three steps: CheckUpdate reads a line-based manifest and compares local
 * file hashes, UpdateFile downloads each changed file, and Update starts UOR.exe and then waits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

using Common;
using static Common.CommonObjects;
using static Common.CommonMethods;
using GemCard;


namespace ATR
{
	public class ATRCommon
	{
		public const string ExceptionFile = "Exceptions_ATR.txt";

		/// <summary>
		/// Last status written by SetServiceState, shared by every caller; it starts as NONE, so
		/// the first real status is always written.
		/// </summary>
		static ATRCommon.SERVICE_STATUS m_OldServiceStatus = SERVICE_STATUS.NONE;

		public enum SERVICE_STATUS
		{
			RESTATE = -2,
			NONE = -1,
			ERROR,
			STOPPED,
			RUNNING,
			WAIT_LINE,
			WAIT_COMM,
			AUTHORIZE,
			DOWNLOAD,
		}

		/// <summary>
		/// Get command text for dowload Tacho data
		/// </summary>
		/// <param name="TDC"></param>
		/// <returns></returns>
		public static string GetTachoCommandText(TachoDownloadConfig TDC)
		{
			return GetTachoCommandText
			(
				 TDC.DataTypes
				,TDC.DateFrom
				,TDC.DateTo
				,TDC.Cards
			);
		}

		/// <summary>
		/// Get command text for dowload Tacho data
		/// </summary>
		/// <param name="DataTypes"></param>
		/// <param name="DateFrom"></param>
		/// <param name="DateTo"></param>
		/// <param name="Cards"></param>
		/// <returns></returns>
		public static string GetTachoCommandText
		(
			TachoDataTypes	DataTypes
			,DateTime DateFrom
			,DateTime DateTo
			,List<String> Cards
		)
		{
			// Each selected data type adds one '|'-terminated segment, in a fixed order. Example:
			// T1 plus cards "AB" gives "DTRT1 |DTRT7 CNAB". With no flags and no cards the result
			// is an empty string.
			string s=String.Empty;

			if((DataTypes&TachoDataTypes.T1_Overview)>0)
			{
				s+=String.Format("DTRT{0} |",1);
			}
			if((DataTypes&TachoDataTypes.T2_Activities)>0)
			{
				// This holds only when DateFrom is exactly midnight of DateTo's day. In that case
				// one date item (DIT1) is sent; otherwise a start item (DIT2) and an end item
				// (DIT3) are sent.
				if(DateFrom==DateTo.Date)
				{
					s+=String.Format("DTRT{0} DIT{1} CD{2}|",2,1,DateFrom.UTCDatetimeToUnixTimeStamp());
				}
				else
				{
					s+=String.Format("DTRT{0} DIT{1} CD{2} DIT{3} CD{4}|",2,2,DateFrom.UTCDatetimeToUnixTimeStamp(),3,DateTo.UTCDatetimeToUnixTimeStamp());
				}
			}
			if((DataTypes&TachoDataTypes.T3_EventsAndFaults)>0)
			{
				s+=String.Format("DTRT{0} |",3);
			}
			if((DataTypes&TachoDataTypes.T4_DetailedSpeed)>0)
			{
				s+=String.Format("DTRT{0} |",4);
			}
			if((DataTypes&TachoDataTypes.T5_TechnicalData)>0)
			{
				s+=String.Format("DTRT{0} |",5);
			}
			if((DataTypes&TachoDataTypes.T61_CardDriver)>0)
			{
				s+=String.Format("DTRT{0} CS{1}|",6,1);
			}
			if((DataTypes&TachoDataTypes.T62_CardCodriver)>0)
			{
				s+=String.Format("DTRT{0} CS{1}|",6,2);
			}
			
			if(Cards!=null&&Cards.Count>0)
			{
				foreach(string c in Cards)
				{
					s+=String.Format("DTRT{0} CN{1}|",7,c);
				}
			}

			//delete last '|'
			if(s.EndsWith("|"))
				return s.Remove(s.Length-1);

			return s;
		}

			/// <summary>
		/// Get command for download Tacho data
		/// </summary>
		/// <param name="TDC"></param>
		/// <returns></returns>
		public static byte[] GetTachoCommand(TachoDownloadConfig TDC)
		{
			return GetTachoCommand
			(										 
				 TDC.DataTypes
				,TDC.DateFrom
				,TDC.DateTo
				,TDC.Cards
			); 
		}

		/// <summary>
		/// Get command for download Tacho data
		/// </summary>
		/// <param name="DataTypes"></param>
		/// <param name="DateFrom"></param>
		/// <param name="DateTo"></param>
		/// <param name="Cards"></param>
		/// <returns></returns>
		public static byte[] GetTachoCommand
		(
			TachoDataTypes	DataTypes
			,DateTime DateFrom
			,DateTime DateTo
			,List<String> Cards
		)
		{
			// Each section after the fixed header is a type byte, a length byte and a payload.
			// Types with no parameters have length 0.
			List<byte> data=new List<byte>();
			data.AddRange(new byte[]{0x31,0x1,0x1,0x80,0x7});

			byte len;
			byte[] b;

			if((DataTypes&TachoDataTypes.T1_Overview)>0)
			{
				data.AddRange(new byte[]{0x01,0x00});
			}
			if((DataTypes&TachoDataTypes.T2_Activities)>0)
			{
				if(DateFrom==DateTo.Date)
				{
					// Length 5 counts the item byte plus the timestamp bytes that follow.
					// BitConverter gives bytes in machine order, and Array.Reverse puts the most
					// significant byte first on little-endian hosts.
					data.AddRange(new byte[]{0x02,0x05,0x01});
					b = BitConverter.GetBytes(DateFrom.UTCDatetimeToUnixTimeStamp());
					Array.Reverse(b);
					data.AddRange(b);
				}
				else
				{
					data.AddRange(new byte[]{0x02,0x0a,0x02});
					b = BitConverter.GetBytes(DateFrom.UTCDatetimeToUnixTimeStamp());
					Array.Reverse(b);
					data.AddRange(b);
					data.Add(0x03);
					b = BitConverter.GetBytes(DateTo.UTCDatetimeToUnixTimeStamp());
					Array.Reverse(b);
					data.AddRange(b);
				}
			}
			if((DataTypes&TachoDataTypes.T3_EventsAndFaults)>0)
			{
				data.AddRange(new byte[]{0x03,0x00});
			}
			if((DataTypes&TachoDataTypes.T4_DetailedSpeed)>0)
			{
				data.AddRange(new byte[]{0x04,0x00});
			}
			if((DataTypes&TachoDataTypes.T5_TechnicalData)>0)
			{
				data.AddRange(new byte[]{0x05,0x00});
			}
			if((DataTypes&TachoDataTypes.T61_CardDriver)>0)
			{
				data.AddRange(new byte[]{0x06,0x01,0x01});
			}
			if((DataTypes&TachoDataTypes.T62_CardCodriver)>0)
			{
				data.AddRange(new byte[]{0x06,0x01,0x02});
			}
			
			if(Cards!=null&&Cards.Count>0)
			{
				// The length starts at 1 for the count byte, and each card adds its text plus its
				// own length prefix. Example: "AB" and "CDE" give 1+3+4=8, encoded as 07 08 02 02
				// 'A' 'B' 03 'C' 'D' 'E'. All lengths are single bytes, so totals only fit up to
				// 255.
				len=0x01;
				foreach(string c in Cards)
				{
					len+=(byte)(c.Length+1);
				}
 
				data.AddRange(new byte[]{0x07,len,(byte)Cards.Count});
				foreach(string c in Cards)
				{
					data.Add((byte)c.Length);
					data.AddRange(Encoding.ASCII.GetBytes(c));
				}
			}

			return data.ToArray();
		}

		#region ServiceState
		/// <summary>
		/// Doubles single quotes so a value stays inside the N'...' literals it is placed in.
		/// </summary>
		private static string SqlText(string Value)
		{
			return Value==null ? null : Value.Replace("'","''");
		}

		public static void SetServiceState(DB_CP DBCP, int IdCar,SERVICE_STATUS Status, string Error)
		{
			// Repeated states are skipped. RESTATE passes this check and is then replaced by the
			// last stored status, so the previous row is written again.
			if (Status == m_OldServiceStatus) return;
			if (Status == SERVICE_STATUS.RESTATE)
				Status = m_OldServiceStatus;
			string s=String.Format
			(
				"execute ETUser.ServiceDDD_Save @id_user={0}, @id_car={1}, @device=N'{2}', @info=N'VER: {6}, OS: {3}', @error=N'{4}', @status={5}"
				, DBCP.UserID
				, IdCar
				, SqlText(System.Environment.MachineName + @"\" + System.Environment.UserName)
				, SqlText(System.Environment.OSVersion.ToString())
				, SqlText(Error)
				, (int)Status
				, Version(true)
			);

			ETSQLClass sql = new ETSQLClass();
			sql.Exec(DBCP, s, ProcType.None);

			// This is updated only after Exec returns, so if the call throws, the same status will
			// be tried again next time.
			m_OldServiceStatus = Status;
		}
		#endregion ServiceState

		#region Update
		public enum HASH : byte
		{
			None,
			MD5,
			SHA1,
			CRC32
		}

		public class UpdateItems:List<UpdateItem>
		{
			public string Version;
			public bool IsToUpdate;
		}

		public class UpdateItem
		{
			public int		Id;
			public string	Filename;
			public string	Folder;
			public string	Version;
			public DateTime	FileDate;
			public uint		FileLength;
			public uint		Flag;
			public HASH		CrcType;
			public byte[]	Crc;
			public bool		IsToupdate;

			/// <summary>
			/// Replaces the %DESKTOP% token in Folder with the current user's desktop path before
			/// joining the file name to it.
			/// </summary>
			public string FilePath
			{
				get
				{
					string s=Folder.Replace("%DESKTOP%",Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
					return Path.Combine(s,Filename);
				}
			}

			/// <summary>
			/// Only lines whose first field is "v1" are parsed, as
			/// id|file|flag|folder|ticks|length|hashType|hexHash|version. Any other line leaves
			/// Filename null, and CheckUpdate skips it. A malformed v1 line throws.
			/// </summary>
			public UpdateItem(string sLine)
			{
				IsToupdate=false;
				string[] arrChank=sLine.Split('|');
				switch(arrChank[0])
				{
					case "v1":
						Id=Int32.Parse(arrChank[1]);
						Filename	= arrChank[2];
						Flag		= UInt32.Parse(arrChank[3]);
						Folder		= arrChank[4];
						FileDate	= new DateTime(Int64.Parse(arrChank[5]));
						FileLength	= UInt32.Parse(arrChank[6]);
						CrcType		= (HASH)Byte.Parse(arrChank[7]);
						Crc			= arrChank[8].HexStringToBytes();
						Version		= arrChank[9];
						break;
				}
			}

			public override string ToString()
			{
				return String.Format("{0} ({1})", Filename, FileLength);
			}
		}

		public static UpdateItems CheckUpdate(string sUrl, int IdUser)
		{
			UpdateItems l=new UpdateItems();

			WebRequest req=null;
			HttpWebResponse resp=null;
			StreamReader sr=null;
			Stream receiveStream=null;

			try
			{
				// id_file=-1 asks for the manifest. Because '&' is appended, sUrl must already
				// contain a query string.
				sUrl += String.Format("&id_file=-1&id_user={0}",IdUser);
				req = WebRequest.Create(sUrl);
				req.Credentials = CredentialCache.DefaultCredentials;
				resp=(HttpWebResponse)req.GetResponse();
				if(resp.StatusCode!=HttpStatusCode.OK)
				{
					throw new Exception("Error connect to '"+sUrl+"' - "+resp.StatusDescription);
				}

		        receiveStream = resp.GetResponseStream();
                sr = new StreamReader(receiveStream, Encoding.UTF8);

				string sLine;
				UpdateItem ui;
				while ((sLine = sr.ReadLine())!=null)
				{
					ui=new UpdateItem(sLine);
					if(ui.Filename!=null)
					{
						// If the manifest line names the running executable, its version is stored
						// as the list's version.
						if(Application.ExecutablePath.ToLower().EndsWith(ui.Filename.ToLower()))
						{
							l.Version=ui.Version;
						}

						bool boNewVersion=false;
						if(File.Exists(ui.FilePath))
						{
							// For a file that already exists, ALWAYS_REPLACE forces an update
							// without reading the file. Otherwise the whole file is hashed and
							// compared with the manifest hash.
							if((ui.Flag&(uint)ATR_FILE_FLAG.ALWAYS_REPLACE)!=0)
							{
								boNewVersion=true;
							}
							else
							{
								FileStream fs=new FileStream(ui.FilePath,FileMode.Open,FileAccess.Read,FileShare.Read);
								
								byte[] f=new byte[fs.Length];
								int l2=fs.Read(f,0,(int)fs.Length);
								if(l2!=fs.Length)
								{
									throw new Exception(String.Format("{0}: Read {1}/{2} bytes",ui.FilePath,l2,fs.Length));
								}
								fs.Close();

								byte[] h;
								switch(ui.CrcType)
								{
									case ATRCommon.HASH.MD5:
										MD5CryptoServiceProvider MD5CSP=new MD5CryptoServiceProvider();
										h=MD5CSP.ComputeHash(f);
										break;
									case ATRCommon.HASH.SHA1:
										SHA1Managed SHA1=new SHA1Managed();
										h=SHA1.ComputeHash(f);
										break;
									// Only MD5 and SHA1 are handled. Any other hash type throws
									// here, and the catch below turns that into a null result.
									default:
										throw new Exception(String.Format("Unsupported algorithm {0}",ui.CrcType.ToString()));
								}

								boNewVersion=!CommonMethods.CompareByteArray(ui.Crc,h);
							}
							
						}
						else
						{
							// A missing file is fetched unless it is marked ALWAYS_REPLACE.
							boNewVersion=(ui.Flag&(uint)ATR_FILE_FLAG.ALWAYS_REPLACE)==0;
						}

						if(boNewVersion)
						{
							l.IsToUpdate=true;
						}

						ui.IsToupdate=boNewVersion;
						l.Add(ui);
					}
				}

				return l;
			}
			catch(Exception e)
			{
				// Any failure shows the error and returns null, which Update treats the same as
				// "nothing to update".
				Localizer.ShowExceptionS(e, true);
				return null;
			}
			finally
			{
				if (sr != null) sr.Close();
				if (receiveStream != null) receiveStream.Close();
				if (resp != null) resp.Close();
			}
		}

		/// <summary>
		/// Resolves the name against the current directory and throws if it points outside it.
		/// Example: "..\x.dll" is rejected. The name is returned unchanged, so callers write
		/// relative to the current directory and not to FilePath.
		/// </summary>
		private static string UpdateTargetPath(string Filename)
		{
			string baseDir = Path.GetFullPath(".");
			string prefix = baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseDir : baseDir + Path.DirectorySeparatorChar;
			string full = Path.GetFullPath(Path.Combine(baseDir, Filename));
			if (!full.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
			{
				throw new Exception(String.Format("Invalid file name '{0}'", Filename));
			}
			return Filename;
		}

		private static void UpdateFile(string sUrl, int IdUser, UpdateItem ui)
		{
			WebRequest req=null;
			HttpWebResponse resp=null;
			Stream receiveStream=null;
			string sFilePath=null;

			FileStream output=null;
			byte[] buff=new byte[0x4000];
			int l;

			bool boIsOk=false;
			try
			{
				sUrl += String.Format("&id_file={1}&id_user={0}",IdUser,ui.Id);
				req = WebRequest.Create(sUrl);
				req.Credentials = CredentialCache.DefaultCredentials;
				resp=(HttpWebResponse)req.GetResponse();
				if(resp.StatusCode!=HttpStatusCode.OK)
				{
					throw new Exception("Error connect to '"+sUrl+"' - "+resp.StatusDescription);
				}

		        receiveStream = resp.GetResponseStream();
				sFilePath=UpdateTargetPath(ui.Filename);
				// Only UOR.exe is written under its real name. Every other file is saved beside
				// its target with the ".ETUpdate" suffix.
				if(sFilePath!="UOR.exe")
				{
					sFilePath += ".ETUpdate";
				}
				output = new FileStream(sFilePath,FileMode.Create);
				while((l=receiveStream.Read(buff,0,0x4000))!=0)
				{
					output.Write(buff,0,l);
				}
				boIsOk=true;
			}
			catch(Exception e)
			{
				Localizer.ShowExceptionS(e, true);
				// The exception is rethrown after it is shown, so Update's cleanup of the
				// .ETUpdate files runs.
				throw e;
			}
			finally
			{
				if (output != null) output.Close();
				// The creation time is set only when the whole stream was copied. A partial file
				// keeps its current timestamp.
				if (boIsOk) File.SetCreationTime(sFilePath, ui.FileDate);
				if (receiveStream != null) receiveStream.Close();
				if (resp != null) resp.Close();
			}
		}

		public static void Update(ETSettings Settings, int IdUser, string sServiceName)
		{
			if(Settings.UpdateInfo==null)
			{
				Settings.UpdateInfo=new ETSettings.CUpdateInfo();
			}

			UpdateItems l=CheckUpdate(Settings.UpdateInfo.Data, IdUser);
			if(l==null||!l.IsToUpdate)
				return;
			
			try
			{
				foreach(UpdateItem ui in l)
				{
					if((ui.Flag&(uint)ATR_FILE_FLAG.ALWAYS_REPLACE)!=0)
					{
						// Every ALWAYS_REPLACE item gets an empty .ETUpdate file, even when it was
						// not downloaded.
						File.WriteAllBytes(UpdateTargetPath(ui.Filename)+".ETUpdate",new byte[0]);
					}
					if(ui.IsToupdate)
					{
						UpdateFile(Settings.UpdateInfo.Data, IdUser, ui);
					}
				}

				// Starts UOR.exe with the service name, then blocks this thread for 30 seconds.
				Process.Start("UOR.exe","service:"+sServiceName);
				System.Threading.Thread.Sleep(30000);
			}
			catch(Exception)
			{
				try
				{
					// On failure, every .ETUpdate file in the current directory is deleted,
					// including files left from earlier runs. Errors during this cleanup are
					// ignored.
					foreach(string f in Directory.GetFiles(".","*.ETUpdate"))
					{
						File.Delete(f);
					}
				}
				catch(Exception)
				{
				}
			}
		}
		#endregion Update

		public static string Version(bool boFull)
		{
			FileVersionInfo info = FileVersionInfo.GetVersionInfo(typeof(ATRCommon).Assembly.Location); // under mono-service the executable is mono-service.exe
			if(boFull)
			{
				// The full form puts the private part before the build part.
				return String.Format("{0}.{1}.{2}.{3}", info.FileMajorPart, info.FileMinorPart, info.FilePrivatePart, info.FileBuildPart);
			}
			return String.Format("{0}.{1}", info.FileMajorPart, info.FileMinorPart);
		}
	}

	/// <summary>
	/// Holds the inputs for the GetTachoCommand and GetTachoCommandText overloads. IdCar is not
	/// read by either builder.
	/// </summary>
	public class TachoDownloadConfig
	{
		public int IdCar;
		public TachoDataTypes DataTypes;
		public DateTime DateFrom;
		public DateTime DateTo;
		public List<String> Cards;
	}

	/// <summary>
	/// An exception type with no extra state or message.
	/// </summary>
	public class StopException:Exception
	{
		public StopException():base()
		{
		}
	}
}
