/*
 * Appends formatted text to log files, with or without a time prefix, appends raw bytes, and shows
 * values in a live grid window. The text methods all end in TraceMain, which opens the file in
 * append mode on each call and retries while it fails with IOException. EtDebug writes only when a
 * registry value is set. TraceGrid keeps one window and its current column offset in static fields
 * across calls.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text;
using System.Drawing;

namespace Common
{


	/// <summary>
	/// Summary description for VTrace.
	/// </summary>
	public static class VTrace
	{
		private const string m_sTraceFileName = @"Trace.txt";

		private static string sDebug = null;

		public static void TraceTimeXDebug(string Format, params object[] Params)
		{
		}

		public static void TraceTimeX(string Format, params object[] Params)
		{
			TraceTimeMain( m_sTraceFileName, Format, Params );
		}

		/// <summary>
		/// Write a comment to a trace file.
		/// Current time is inserted at the beginning of the comment.
		/// </summary>
		public static void TraceTimeMain(string FileName, string Format, params object[] Params)
		{
			// The timestamp is prepended to Format itself, so a line reads dd.MM.yyyy -
			// HH:mm:ss.fff: followed by the formatted text and CRLF.
			DateTime dtt = DateTime.Now;
			TraceMain(
				FileName,
				dtt.ToString( "dd.MM.yyyy - HH:mm:ss." ) +
				dtt.Millisecond.ToString( "000" ) + ": " + Format + "\r\n",
				Params );

		}

		public static void TraceXDebug(string Format, params object[] Params)
		{
		}
		public static void TraceX(string Format, params object[] Params)
		{
			TraceMain( m_sTraceFileName, Format, Params );
		}

		public static void EtDebug(string Format, params object[] Params)
		{
			// The registry is read only once. A null result becomes empty so it is not queried
			// again, and an empty value turns output off.
			if (sDebug == null)
			{
				sDebug = EtRegistry.RegGetValueLM( @"\CustomModules", "Debug" );
			}
			if (sDebug == null)
				sDebug = string.Empty;

			if (sDebug.Length == 0) return;

			TraceX( Format, Params );
		}

		public static void TraceBin(string Filename, byte[] data, int offset, int count)
		{
			FileStream fs = new FileStream( Filename, FileMode.Append, FileAccess.Write );
			// A count of -1 means everything from offset to the end of data.
			if (count == -1)
				count = data.Length - offset;
			fs.Write( data, offset, count );
			fs.Close();
		}

		/// <summary>
		/// Write a comment to a trace file.
		/// </summary>
		public static void TraceMain(string FileName, string Format, params object[] Params)
		{
			// Allows up to 5000 retries 100 ms apart, roughly 500 seconds, before giving up.
			int iRetry = 5000;
			StreamWriter swLog = null;

			while (true)
			{
				try
				{
					// For a bare name such as the default Trace.txt the directory part is empty,
					// so the file is written to the current directory.
					string path = Path.GetDirectoryName( FileName );
					if ((path.Length > 0) && (!Directory.Exists( path )))
						Directory.CreateDirectory( path );
					// Opens the file in append mode with the code page 1250 encoding; the finally
					// block closes the writer whether or not the write succeeded.
					swLog = new StreamWriter( FileName, true, Encoding.GetEncoding( 1250 ) );
					swLog.Write( Format, Params );
				}
				catch (FileLoadException)
				{
					if (iRetry > 0)
					{
						iRetry--;
						Thread.Sleep( 100 );
						continue;
					}
				}
				catch (DirectoryNotFoundException)
				{
				}
				catch (DriveNotFoundException)
				{
				}
				catch (PathTooLongException)
				{
				}
				catch (IOException)
				{
					// The directory, drive and path-length exceptions derive from IOException but
					// are caught above, so they end the call without retrying.
					if (iRetry > 0)
					{
						iRetry--;
						Thread.Sleep( 100 );
						continue;
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					if (swLog != null)
						swLog.Close();
				}
				// Reached after success or after a failure that is not retried; because every
				// exception is swallowed, tracing does not throw to the caller.
				break;
			}
		}

		/// <summary>
		/// Shared by all TraceGrid calls; closing the window resets it to null, so the next call
		/// builds a new one.
		/// </summary>
		private static Form m_Form = null;
		private static int m_FormIndexRow = 0;

		/// <summary>
		/// Example: TraceGrid(true, "a", "b") starts a row, fills columns 0 and 1, and sets Tag to
		/// 2. A following TraceGrid(false, "c") adds a column named C2 with header 3 and fills it.
		/// </summary>
		public static void TraceGrid(bool boNewLine, params object[] Params)
		{
			if (m_Form == null)
			{
				m_Form = new Form();
				m_Form.FormClosed+=new FormClosedEventHandler( m_Form_FormClosed );
				DataGridView dgv = new DataGridView();
				dgv.Name = "lv";
				dgv.Dock = DockStyle.Fill;
				dgv.RowsDefaultCellStyle.BackColor = Color.White;
				dgv.AlternatingRowsDefaultCellStyle.BackColor = Color.Linen;
				dgv.RowHeadersVisible = false;
				dgv.ColumnHeadersVisible = true;

				DataGridView lv = dgv;

				DataGridViewTextBoxColumn col;
				col = new DataGridViewTextBoxColumn();
				col.Name = string.Format( "C0" );
				col.HeaderText = "1";
				lv.Columns.Add( col );
				lv.Tag = null;

				m_Form.Controls.Add( lv );
				m_Form.Show();
			}
			DataGridView lvc = (DataGridView)m_Form.Controls["lv"];
			// Tag holds the next free column in the current row; a null Tag means no row has been
			// started yet.
			if (boNewLine || lvc.Tag == null)
			{
				lvc.Rows.Add();
				lvc.Tag = 0;
			}
			int Offset = (int)lvc.Tag;
			int i;
			for (i = lvc.Columns.Count; i < Offset + Params.Length; i++)
			{
				DataGridViewTextBoxColumn col;
				col = new DataGridViewTextBoxColumn();
				col.Name = string.Format( "C{0}", i );
				col.HeaderText = ( i + 1 ).ToString();
				lvc.Columns.Add( col );
			}
			for (i = Offset; i < Offset + Params.Length; i++)
			{
				// Rows.Count-2 skips the trailing new-row placeholder that the grid keeps by
				// default, so it addresses the last real row.
				lvc.Rows[lvc.Rows.Count-2].Cells[i].Value = Params[i - Offset];
			}
			lvc.Tag = i;
			// Auto-scrolls only while the view still sits where this code last left it, so a user
			// who has scrolled away is not pulled back.
			if (lvc.FirstDisplayedScrollingRowIndex == m_FormIndexRow)
			{
				try
				{
					lvc.FirstDisplayedScrollingRowIndex = lvc.Rows.Count - 2;
					m_FormIndexRow = lvc.FirstDisplayedScrollingRowIndex;
				}
				catch (Exception)
				{
				}
			}
			// Processes pending window messages so the form repaints even when the caller is in a
			// busy loop.
			Application.DoEvents();
		}

		static void m_Form_FormClosed(object sender, FormClosedEventArgs e)
		{
			m_Form = null;
		}
	}
}
