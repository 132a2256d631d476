/*
 * A text trace listener that writes each message as a line to a log file whose path is built from
 * a format chosen by log type, the current date, line number and type strings. The constructor
 * picks the format and opens the file through InitFile. Every Write checks whether the day has
 * changed (or, for ATR, the month) and, if so, reopens a new file before writing. Optionally, each
 * opened file gets NTFS compression through DeviceIoControl. All other Write and WriteLine
 * overloads end up in Write(string).
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

using Common;

namespace Protocols
{
    /// <summary>
    /// Zapisuje wiadomość do pliku.
    /// </summary>
    public class EtTraceListener : TextWriterTraceListener
    {
		public const string BaseDirectoryMask = "{0}\\{1:yyyy}_{1:MM}\\";
		public const string IP_DirectoryMask = "{0}\\{1:yyyy}_{1:MM}\\IP_Line_2{2:00}_{3}\\";
		public const string GSM_DirectoryMask = "{0}\\{1:yyyy}_{1:MM}\\GSM_Line_{2:00}\\";

		public const string IPLineFormat = "{0}\\{1:yyyy}_{1:MM}\\IP_Line_2{2:00}_{3}\\{1:yyyyMMdd}_IP_Line_2{2:00}_{3}_{4}.log";
		public const string GSM_LineFormat = "{0}\\{1:yyyy}_{1:MM}\\GSM_Line_{2:00}\\{1:yyyyMMdd}_GSM_Line_{2:00}_{3}{4}.log";

		/// <summary>
		/// ATR keeps one file per month in the month folder, named only by Type.
		/// </summary>
		public const string ATR_Format = "{0}\\{1:yyyy}_{1:MM}\\{4}.log";
        public string FileName
        {
            get { return m_strLogFileD; }
        }
        
		[DllImport("kernel32.dll")]
		public static extern int DeviceIoControl(IntPtr hDevice, int dwIoControlCode, ref Int16 lpInBuffer, int nInBufferSize, IntPtr lpOutBuffer, int nOutBufferSize, ref int lpBytesReturned, IntPtr lpOverlapped);
        
		public enum  LogType:int { GSM, GPRS, ATR };

		private LogType m_LogType ;	
		
		public readonly string LineFormat;
		/// <summary>
		/// Read in InitFile each time a file is opened, so a change after construction only affects
		/// later rollovers.
		/// </summary>
		public bool Compresed = true;
		private readonly String Type = String.Empty;
		private readonly int Line = -1;
        private readonly string LType;
		/// <summary>
		/// Decides which dated file is current; Write compares it with the clock to trigger
		/// rollover.
		/// </summary>
		private DateTime    Date = DateTime.Now;
		
		private readonly String m_strLogFile;
		/// <summary>
		/// Stays empty until InitFile runs; the FileName property exposes it.
		/// </summary>
		private String m_strLogFileD=String.Empty;
		private StreamWriter m_StreamWriter ;

		/// <summary>
		/// Tworzy obiekt zapisujący listę wiadomości do pliku.
		/// </summary>
		public EtTraceListener(LogType logType , String LogDirectory , string Type,string LType , int Line )
        {
			m_LogType = logType;

			switch (logType)
			{
                case LogType.GPRS:
					LineFormat = IPLineFormat;
					break;
				case LogType.GSM:
					LineFormat = GSM_LineFormat;
					break;
				case LogType.ATR:
					LineFormat=ATR_Format;	
					break;
                default:
					LineFormat="";
					break;

			}
			m_strLogFile = LogDirectory;
			this.Type = Type;
			this.LType = LType;
			this.Line = Line;
			// FileName is still empty here, so InitFile builds the path from LineFormat.
			InitFile(FileName);
        }

		private void InitFile(string fullFileName)
		{
			// With an empty argument, or before any file exists, the path is rebuilt from
			// LineFormat and Date; Write always passes "".
			if (FileName.Length>0 && fullFileName.Length >0)
			{
				m_strLogFileD=fullFileName;
			}
			else
			{
				m_strLogFileD = String.Format( LineFormat, m_strLogFile,Date,Line ,LType,Type);
			}

			try
			{
				if (!Directory.Exists(Path.GetDirectoryName(m_strLogFileD)))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(m_strLogFileD));
				}
				FileStream Strm;

				if (!File.Exists(m_strLogFileD))
				{
					Strm = new FileStream(m_strLogFileD , FileMode.Create , FileAccess.Write, FileShare.ReadWrite);      
				}
				else
				{
					try
					{
						Strm = new FileStream(m_strLogFileD , FileMode.Append , FileAccess.Write, FileShare.ReadWrite);      
					}
					catch
					{
						// If appending fails, for example because another process holds the file,
						// GetUniqueFileName supplies a different name to use.
						m_strLogFileD = Common.CommonMethods.GetUniqueFileName(new FileInfo(m_strLogFileD));


						Strm = new FileStream(m_strLogFileD , FileMode.Append , FileAccess.Write, FileShare.ReadWrite);      
					}
				}
				// Compression needs an exclusive handle, so the stream is closed first and
				// reopened afterwards with read-only sharing.
				if (Compresed)
				{
					Strm.Close();
					SetLogCompressed(m_strLogFileD);
					Strm = new FileStream(m_strLogFileD , FileMode.Append , FileAccess.Write, FileShare.Read);      
				}

				// On rollover the previous file's writer is closed before it is replaced.
				if (m_StreamWriter!=null && m_StreamWriter.BaseStream.CanWrite)
				  m_StreamWriter.Close();	

				// Text is encoded with Windows code page 1250.
				m_StreamWriter = new StreamWriter(Strm , System.Text.Encoding.GetEncoding(1250));
				m_StreamWriter.BaseStream.Seek(0,SeekOrigin.End);

				// The header goes through Write; Date is already current, so these calls do not
				// trigger another rollover.
				WriteLineSeparator();
				Write(Common.CommonMethods.GetTimeStamp() + " Log File Started" );
				WriteLineSeparator();
			}
			catch(Exception e) { throw new Exception("Failed to create log file" + e.Message); }
		}
		
		/// <summary>
		/// Zamyka plik zapisu.
		/// </summary>
		public override void Close()
		{
			// Writes straight to the writer and bypasses Write, so no rollover check happens on
			// close.
			m_StreamWriter.WriteLine( Common.CommonMethods.GetTimeStamp() + " Log File Closed" );
			m_StreamWriter.WriteLine( "--------------------------------------------------------------------------------");
			m_StreamWriter.WriteLine( "\r\n");
			m_StreamWriter.Flush();
			m_StreamWriter.Close();
			
		}

		/// <summary>
		/// Zapisuje wiadomość w pliku.
		/// </summary>
		/// <param name="Message">Wiadomość do zapisu.</param>
		public override void Write(string Message)
		{
			// Serialises rollover and writing across threads; the lock is reentrant, so InitFile's
			// nested Write calls on the same thread do not block.
			lock(this)
			{
				switch (m_LogType)
				{
                    case LogType.ATR:
						// ATR compares only the month value, unlike the day comparison in the
						// default branch.
						if (Date.Date.Month!=DateTime.Now.Date.Month)
						{
							Date = System.DateTime.Now;
							InitFile("");	
						}
						break;
					default:
						if (Date.Date!=DateTime.Now.Date)
						{
							// Date is updated before InitFile so the header lines it writes see no
							// date change.
							Date = System.DateTime.Now;
							InitFile("");	
						}
						break;
				}
        

				try
				{
					// Flushing after every line keeps the file current for readers that share it.
					m_StreamWriter.WriteLine(Message);
					m_StreamWriter.Flush();
				}
				catch(IOException ex)
				{
					Console.Write(ex.Message);
				}
			}

		
		}

		//Reimplemented functions
		public override void Write(object obj)
        {
            Write(obj.ToString());
        }
		
		public override void Write(object obj, string strCatgory)
		{
			Write( obj.ToString() + ":" + strCatgory );
		}

		public override void Write(string strCat, string Message)
		{
			Write( strCat + ":" + Message );
		}

		

		/// <summary>
		/// Zapisuje wiadomość i znak Separator do końca linii Lenght raz w pliku
		/// Np.-------------------------------
		/// </summary>
		public void WriteSeparator(string Separator, int Lenght )
		{
            // Repeats the whole Separator string, so ("-=", 3) gives "-=-=-=".
            string temp = new StringBuilder().Insert(0,Separator,Lenght).ToString();

			Write(temp);
		}
	
		#region Line
		public  override void  WriteLine(string Message)
		{
			Write(Message);
		}

		
		public  override void  WriteLine(object obj)
		{
			Write(obj);
		}
		
		
		public  override void  WriteLine(object obj, string strCatgory)
		{
			Write(obj.ToString() + ":" + strCatgory);
		}

		public  override void  WriteLine(string strCat, string Message)
		{
			Write(strCat + ":" + Message);
		}

		/// <summary>
		/// Zapisuje tablicę bajtów do bieżącej linii jako liczbę hexadecymalną
		/// </summary>
		/// <param name="bytes"> tablica danych</param>
		public  void  WriteLine(byte[] bytes)
		{
			Write(new ByteArr(bytes).Hex);
		}
		
		public  void  WriteLine(string Message,byte[] bytes)
		{
			Write(Message + new ByteArr(bytes).Hex);
		}

		public  void  WriteLineStamp(string Message)
		{
			Write(GetTimeStamp() + " " + Message);
		}

		public  void  WriteLineError(string Message)
		{
			Write("Error -> " + Message);
		}

		public void WriteLineWarning(string Message)
		{
			Write("Warning -> " + Message);
		}

		public  void  WriteLineSeparator()
		{
			WriteLineSeparator("-", 80);
        }

        public  void  WriteLineSeparator(string separator)
		{
			WriteLineSeparator(separator,80);
		}
	
		public  void  WriteLineSeparator(string separator, int length)
		{
            // Only the first character of separator is used; ("=", 5) gives "=====".
            Write(new String(separator[0], length));
		}

		public  void  WriteLineStampSeparator()
		{
			Write(GetTimeStamp()+ "---------------------------------------------------------------------------------------------------------------");
		}
		
		public String GetTimeStamp()
		{
            // Produces "[dd.MM.yyyy HH:mm:ss.fff]"; DateTime.Now is read twice, so the
            // milliseconds come from a second reading.
            return String.Format("[{0:dd.MM.yyyy HH:mm:ss}.{1:000}]", DateTime.Now, DateTime.Now.Millisecond);
        
		}

		private void SetLogCompressed(String FileNameToCompress)
		{
			try
			{
				Int32 BytesReturned = 0;
				Int16 Compress = 1;  
				int FSCTL_SET_COMPRESSION = 0x9C040;

                // Opened with no sharing, so this fails while any other handle is open; the empty
                // catch then leaves the file uncompressed.
                FileStream oDirectory = File.Open(FileNameToCompress, FileMode.Open, FileAccess.ReadWrite, FileShare.None);

				IntPtr hDevice = oDirectory.SafeFileHandle.DangerousGetHandle();

				using (oDirectory)
					DeviceIoControl(hDevice , FSCTL_SET_COMPRESSION , ref Compress , 2 , (IntPtr)0, 0, ref BytesReturned, (IntPtr)0);

				oDirectory.Close();
			}
			catch
			{}

		}

		#endregion

    }
}
