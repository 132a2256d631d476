/*
 * Appends formatted text to a trace file, optionally prefixed with the current time; all entry
 * points lead into TraceMain, which creates the target directory, writes with code page 1250 and
 * retries while the file cannot be opened.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace MelnoVo
{
    public static class VTraceMG
    {
        /// <summary>
        /// A bare file name, so the file lands in the process's current directory.
        /// </summary>
        private const string m_sTraceFileName = @"Trace.txt";

        public static void TraceTimeX(string Format, params object[] Params)
        {
            TraceTimeMain(m_sTraceFileName, Format, Params);
        }

        public static void TraceTimeMain(string FileName, string Format, params object[] Params)
        {
            DateTime aktDate = DateTime.Now;
            // The timestamp and line break are added to the format string itself, so braces in
            // Format are still read as placeholders for Params.
            TraceMain(FileName, aktDate.ToString("dd.MM.yyyy - HH:mm:ss.") + aktDate.Millisecond.ToString("000") + ": " + Format + "\r\n", Params);
        }

        public static void TraceX(string Format, params object[] Params)
        {
            TraceMain(m_sTraceFileName, Format, Params);
        }

        public static void TraceMain(string FileName, string Format, params object[] Params)
        {
            // Up to 5000 retries 100 ms apart, roughly 500 seconds of waiting at most.
            int Counter = 5000;
            StreamWriter Writer = null;
            
            while (true)
            {
                try
                {
                    // For a bare file name the directory part is empty and nothing is created.
                    string sDir = Path.GetDirectoryName(FileName);
                    if (sDir.Length > 0)
                    {
                        if (!Directory.Exists(sDir))
                        {
                            Directory.CreateDirectory(sDir);
                        }
                    }
                    Writer = new StreamWriter(FileName, true, Encoding.GetEncoding(1250));
                    Writer.Write(Format, Params);
                }
                catch (FileLoadException)
                {
                    if (Counter > 0)
                    {
                        Counter--;
                        Thread.Sleep(100);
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
                    // Directory, drive and path-length errors are IOException subclasses but are
                    // caught earlier, so only the remaining I/O errors, such as a file held by
                    // another writer, are retried.
                    if (Counter > 0)
                    {
                        Counter--;
                        Thread.Sleep(100);
                        continue;
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (Writer != null)
                    {
                        // Closing after each attempt flushes the appended text to the file.
                        Writer.Close();
                    }
                }
                // Other failures, and I/O errors once the retries run out, are swallowed and the
                // entry is dropped.
                break;
            }
        }
    }
}
