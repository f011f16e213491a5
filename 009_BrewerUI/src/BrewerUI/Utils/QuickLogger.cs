/*
 * Appends timestamped, tagged lines to a log file in a fixed subfolder of the user's roaming
 * AppData folder. Logging stays off until LogStart supplies a file name. The writer is opened
 * lazily on the first message, flushed after each line, and kept open until LogShutdown or
 * TrimLogFile closes it. One lock serialises writing, shutdown and trimming, and I/O failures
 * inside it are swallowed.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO;
using System.Threading;

namespace BrewerUI.Utils
{
    static class QuickLogger
    {
        private static readonly Object Mutex = new Object();
        private static readonly String LogPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\InetSoft";
        private static StreamWriter Writer = null;
        private static String LogFile = null;

        /// <summary>
        /// Default byte limit for TrimLogFile: 10 × 1024 × 1024 = 10,485,760 bytes.
        /// </summary>
        private const int MaxLogSize = 1024 * 1024 * 10; //10MB

        /// <summary>
        /// Logging stays off until a file name is set here; LogShutdown clears the name again and
        /// closes the open writer.
        /// </summary>
        public static void LogStart(String LogFile)
        {
            QuickLogger.LogFile = LogFile;
            LogInfo("QuickLogger starting up");
        }

        public static void LogShutdown()
        {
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

        public static void LogExecutionTime(System.Action Code, String What)
        {
            var Start = DateTime.Now;
            Code();
            var Elapsed = (DateTime.Now - Start).Duration();
            String Time;
            // Example: 90 s prints as 1:30, 2.5 s as 2.5s, 40 ms as 40ms, and exactly 60 s as 60s,
            // because the minutes branch needs more than one minute.
            if (Elapsed.TotalMinutes > 1)
            {
                Time = $"{(int)Elapsed.TotalMinutes}:{Elapsed.Seconds}";
            }
            else if (Elapsed.TotalSeconds > 1)
            {
                Time = $"{Elapsed.TotalSeconds}s";
            }
            else
            {
                Time = $"{Elapsed.TotalMilliseconds}ms";
            }
            RawLog("Performance", "Took " + Time + " to execute " + What);
        }

        /// <summary>
        /// Times the action the same way as the overload above, but the label is the caller's
        /// member name and line, which the compiler fills in.
        /// </summary>
        public static void LogExecutionTime(System.Action Code, [CallerMemberName] String CallerName = "", [CallerLineNumber] int CallerLine = -1)
        {
            var Start = DateTime.Now;
            Code();
            var Elapsed = (DateTime.Now - Start).Duration();
            String Time;
            if (Elapsed.TotalMinutes > 1)
            {
                Time = $"{(int)Elapsed.TotalMinutes}:{Elapsed.Seconds}";
            }
            else if (Elapsed.TotalSeconds > 1)
            {
                Time = $"{Elapsed.TotalSeconds}s";
            }
            else
            {
                Time = $"{Elapsed.TotalMilliseconds}ms";
            }
            RawLog("Performance", String.Format("Execution of {0}#{1} completed in {2}", CallerName, CallerLine, Time));
        }

        public static void LogInfo(params string[] Message)
        {
            RawLog("Info", Message);
        }
        
        public static void LogWarning(params string[] Message)
        {
            RawLog("Warn", Message);
        }        

        public static void LogError(params string[] Message)
        {
            RawLog("Error", Message);
        }

        private static void RawLog(String Tag, params String[] Message)
        {
            lock (Mutex)
            {
                try
                {
                    // Messages are dropped silently while no file name is set, both before
                    // LogStart and after LogShutdown.
                    if (String.IsNullOrWhiteSpace(LogFile))
                    {
                        return;
                    }
                    String FullMessage = "";
                    // Message parts become separate lines, joined with the platform newline and
                    // without a trailing break.
                    for (int x = 0; x < Message.Length; x++)
                    {
                        FullMessage += Message[x];
                        if (x != Message.Length - 1)
                        {
                            FullMessage += Environment.NewLine;
                        }
                    }
                    // Each line starts with the timestamp, the managed thread id and the bracketed
                    // tag, followed by the message.
                    String Final = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss.fff") + "  " + Thread.CurrentThread.ManagedThreadId.ToString() + " [ " + Tag + " ] " + FullMessage;
                    if (Writer == null)
                    {
                        // If opening fails, Writer stays null, the line is dropped, and the next
                        // call tries again.
                        GenerateWriter();
                    }
                    if (Writer != null)
                    {
                        Writer.WriteLine(Final);
                        Writer.Flush();
                    }
                }
                catch (Exception)
                {
                    //I don't care if we fail here... who logs the loggers log errors?
                }
            }
        }

        private static void GenerateWriter()
        {
            try
            {
                // An existing file is appended to; otherwise the folder is created first, because
                // File.CreateText needs it to exist.
                if (File.Exists(LogPath + @"\" + LogFile))
                {
                    Writer = File.AppendText(LogPath + @"\" + LogFile);
                }
                else
                {
                    Directory.CreateDirectory(LogPath);
                    Writer = File.CreateText(LogPath + @"\" + LogFile);
                }
            }
            catch (Exception)
            {

            }
        }

        public static void TrimLogFile(int Size = MaxLogSize)
        {
            // The lock covers the whole try block, and the writer is closed first so that the file
            // can be opened for rewriting.
            lock (Mutex)
            try
            {
                Writer?.Dispose();
                Writer = null;
                using (FileStream stream = File.Open(LogPath + @"\" + LogFile, FileMode.Open))
                {
                    // Keeps only the newest Size bytes. For a 15 MB file and the 10 MB default,
                    // the last 10 MB are read, the file is cut to 10 MB, and those bytes are
                    // written at its start.
                    if (stream.Length > Size)
                    {
                        byte[] buffer = new byte[Size];
                        stream.Seek(-Size, SeekOrigin.End);
                        stream.Read(buffer, 0, Size);
                        stream.SetLength(Size);
                        stream.Seek(0, SeekOrigin.Begin);
                        stream.Write(buffer, 0, Size);
                    }
                }
                // The writer is reopened for appending so that later log calls reuse it.
                Writer = File.AppendText(LogPath + @"\" + LogFile);
            }
            catch (Exception)
            {

            }
        }
    }
}
