/*
 * Static file logger for the add-in, writing under the user's roaming application data folder to a
 * file named by LogStart. Until then, and after LogShutdown, messages are formatted and dropped.
 * RawLog serialises all writes on one lock, opens the writer on first use and flushes every line,
 * swallowing every exception so logging cannot break the caller. TrimLogFile cuts an existing file
 * down to its newest bytes.
 */
using System;
using System.IO;
using System.Threading;

namespace AddinRibbon
{
    public static class QuickLogger
    {
        /// <summary>
        /// Lock that guards Writer and the file during RawLog.
        /// </summary>
        private static readonly object Mutex = new object();
        private static readonly string LogPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
            + @"\ALVAVEX software GmbH\ALVAVEX pdf brewer\Logs";
        private static StreamWriter Writer = null;

        private static string LogFile = null;
        /// <summary>
        /// 10 MiB, the default cap for TrimLogFile.
        /// </summary>
        private const int MaxLogSize = 10 * 1024 * 1024;
        
        public static void LogStart(string LogFile)
        {
            QuickLogger.LogFile = LogFile;
            LogInfo("==== LOG START ====");
        }

        public static void LogShutdown()
        {
            // Clears the file name so RawLog returns before writing, and closes the open writer.
            lock (Mutex)
            {
                LogFile = null;
                if (Writer != null)
                {
                    Writer.Dispose();
                    Writer = null;
                }
            }
        }

        public static void LogInfo(params string[] Message)
        {
            RawLog("INFO", Message);
        }

        public static void LogWarning(params string[] Message)
        {
            RawLog("WARNING", Message);
        }

        public static void LogError(params string[] Message)
        {
            RawLog("ERROR", Message);
        }

        /// <summary>
        /// Parts of a message are joined with newlines, so only the first line carries the header:
        /// local time to milliseconds with the hour offset, managed thread id, and the tag in
        /// brackets.
        /// </summary>
        private static void RawLog(string Tag, params string[] Message)
        {
            lock (Mutex)
            {
                try
                {
                    string FinalString = "";
                    for (int i = 0; i < Message.Length; ++i)
                    {
                        FinalString += Message[i];
                        if (i != Message.Length - 1)
                            FinalString += Environment.NewLine;
                    }

                    string FinalLogString = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff zz")
                        + " (T:" +Thread.CurrentThread.ManagedThreadId + "): [" + Tag + "] " + FinalString;

                    if (String.IsNullOrWhiteSpace(LogFile))
                        return;

                    // If GenerateWriter fails, Writer stays null, this call writes nothing and the
                    // next call tries again.
                    if (Writer == null)
                        GenerateWriter();

                    if(Writer != null)
                    {
                        Writer.WriteLine(FinalLogString);
                        // Flushed after each line so entries reach disk even if the process ends
                        // abruptly.
                        Writer.Flush();
                    }
                }
                catch (Exception)
                {
                    //Kill Log
                }
            }
        }

        /// <summary>
        /// Creates the folder and a new file when the file is absent, otherwise opens it for
        /// appending; any failure leaves Writer unchanged.
        /// </summary>
        private static void GenerateWriter()
        {
            try
            {
                if (!File.Exists(LogPath + @"\" + LogFile))
                {
                    Directory.CreateDirectory(LogPath);
                    Writer = File.CreateText(LogPath + @"\" + LogFile);
                }
                else
                {
                    Writer = File.AppendText(LogPath + @"\" + LogFile);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps only the newest Size bytes: closes the writer, reads the last Size bytes, shrinks
        /// the file to Size, writes those bytes at the start and reopens for appending. Example: a
        /// 15 MiB file with the default cap keeps its last 10 MiB. Files at or under Size are left
        /// as they are. Any exception ends the trim silently, and the next log opens the writer
        /// again.
        /// </summary>
        public static void TrimLogFile(int Size = MaxLogSize)
        {
            lock (Mutex)
            try
            {
                Writer?.Dispose();
                Writer = null;

                using (FileStream fs = File.Open(LogPath + @"\" + LogFile, FileMode.Open))
                {
                    if (fs.Length > (long)Size)
                    {
                        byte[] temp = new byte[Size];
                        fs.Seek(-Size, SeekOrigin.End);
                        fs.Read(temp, 0, Size);
                        fs.SetLength(Size);
                        fs.Seek(0, SeekOrigin.Begin);
                        fs.Write(temp, 0, Size);
                    }
                }

                Writer = File.AppendText(LogPath + @"\" + LogFile);
            }
            catch (Exception)
            {
                //Nothing to do
            }
        }
    }
}
