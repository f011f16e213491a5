using System;
using System.IO;
using System.Threading;
using System.Runtime.CompilerServices;

namespace AddinRibbon.Utils
{
	/// <summary>
	/// This is a very lightweight logger that tries to stay out of your face as best it can.
	/// To get started just tell it what file you want to log to with LogStart().
	/// LogFiles are written to %appdata% path/filename.txt
	/// You don't have to clean up or close the logger, just stop using it and it goes away.
	/// </summary>
	public static class QuickLogger
	{
		//Single Thread Lock Object
		private static readonly object _LockObject = new object();

		//Log Directory in the user's AppData folder
		private static readonly string _LogDirectory = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) + "\\contoso\\log\\";

		//Stream Writer that we write to when it's time
		private static StreamWriter _LogWriter = null;

		//Name of the file that we log to.
		private static string _LogFileName = null;

		//Default trim size of ten megabytes
		private const int _MaxLogSize = 1024 * 1024 * 10;




		/// <summary>
		/// You must call this method first before the logger will work. Pass in a name for the file.
		/// </summary>
		public static void LogStart( string LogFile )
		{
			// Setting the name enables logging; the writer itself is opened lazily on the first
			// Log call.
			_LogFileName = LogFile;

			LogInfo( "Log Start" );
		}


		/// <summary>
		/// Call this rarely, the logger just shuts itself off if you just stop using it.
		/// </summary>
		public static void LogShutdown()
		{
			// Clears the name, so later calls return early, and closes the writer opened earlier.
			lock ( _LockObject )
			{
				_LogFileName = null;
				if( _LogWriter != null )
				{
					_LogWriter.Dispose();
					_LogWriter = null;
				}
			}
		}


		/// <summary>
		/// Log how long a block of code takes to execute.
		/// </summary>
		/// <example>LogExecutionTime( () => { /* your code here. */ }, "your message" );</example>
		public static void LogExecutionTime( Action Code, string What )
		{
			DateTime Clock = DateTime.Now;

			Code.Invoke();

			TimeSpan Time = ( DateTime.Now - Clock ).Duration();
			// Over one minute shows whole minutes and seconds, as 125 seconds gives "2 minutes and
			// 5 seconds"; over one second gives three significant digits; otherwise raw
			// milliseconds.
			string Message = Time.TotalMinutes > 1 ? string.Format( "{0} minutes and {1} seconds", (int)Time.TotalMinutes, Time.Seconds ) :
							 Time.TotalSeconds > 1 ? string.Format( "{0:g3} seconds", Time.TotalSeconds ) : Time.TotalMilliseconds + " milliseconds";

			Log( "EXECUTION", "Code executed in " + Message + " => " + What );
		}


		//This is the same thing as the other overload but using the new CallerMemberName and FileLineAttributes!
		/// <summary>
		/// Log how long a block of code takes to execute. No need to specify a message. It's automatic!
		/// </summary>
		/// <example>LogExecutionTime( () => { /* your code here. */ } );</example>
		public static void LogExecutionTime(
			Action Code,
			[CallerMemberName] string CallerName = "",
			[CallerLineNumber] int CallerLine = -1 )
		{
			DateTime Clock = DateTime.Now;

			Code.Invoke();

			TimeSpan Time = ( DateTime.Now - Clock ).Duration();
			string Message = Time.TotalMinutes > 1 ? string.Format( "{0} minutes and {1} seconds", (int)Time.TotalMinutes, Time.Seconds ) :
							 Time.TotalSeconds > 1 ? string.Format( "{0:g3} seconds", Time.TotalSeconds ) : Time.TotalMilliseconds + " milliseconds";

			Log( "EXECUTION", string.Format( "Code executed in {0}, line {1} took {2}", CallerName, CallerLine, Message ) );
		}


		/// <summary>
		/// Log some Information
		/// </summary>
		public static void LogInfo( params string[] Message )
		{
			Log( "INFO", Message );
		}


		/// <summary>
		/// Log a warning
		/// </summary>
		public static void LogWarning( params string[] Message )
		{
			Log( "WARNING", Message );
		}


		/// <summary>
		/// Log an error that should be addressed ASAP
		/// </summary>
		public static void LogError( params string[] Message )
		{
			Log( "ERROR", Message );
		}




		//This is the actual log method that does all the work. All of the LogInfo, LogError methods just call this one.
		private static void Log( string LogType, params string[] Message )
		{
			// One lock serialises the line build, the lazy writer creation and the write, so lines
			// from different threads never interleave.
			lock ( _LockObject )
			{
				// Every failure is swallowed, so logging never throws into the caller.
				try //NEVER FAILS TO LOG.
				{
					//We only log if user wants to.
					if ( string.IsNullOrWhiteSpace( _LogFileName ) )
					{
						return;
					}


					// Each line is tab-indented; several message parts are joined with newlines
					// and no trailing one.
					string LogMessage = "\t";
					for ( int i = 0; i < Message.Length; i++ )
					{
						LogMessage += Message[i];
						if ( i != Message.Length - 1 )
						{
							LogMessage += Environment.NewLine;
						}
					}

					//Format our log line
					string LogLine =
						DateTime.Now.ToString( "MM/dd/yyyy hh:mm:ss:fff" )
						+
						" - " + Thread.CurrentThread.ManagedThreadId
						+
						" (" + LogType + ") "
						+
						LogMessage;


					// If the file cannot be opened, the writer stays null and each later call
					// retries the open.
					if ( _LogWriter == null )
					{
						InitLogWriter();
					}

					if( _LogWriter != null )
					{
						_LogWriter.WriteLine( LogLine );
						// Flushing every line keeps the file complete even if the process ends
						// without shutdown.
						_LogWriter.Flush();
					}
				}
				catch( Exception )
				{
					return;
				}
			}
		}

		private static void InitLogWriter()
		{
			try
			{
				// An existing file is appended to; otherwise the directory is created first so
				// CreateText has somewhere to write.
				if( File.Exists( _LogDirectory + "\\" + _LogFileName ) )
					_LogWriter = File.AppendText( _LogDirectory + "\\" + _LogFileName );
				else
				{
					Directory.CreateDirectory( _LogDirectory );
					_LogWriter = File.CreateText( _LogDirectory + "\\" + _LogFileName );
				}

			}
			catch (Exception)
			{
			}
		}




		/// <summary>
		/// Everytime you call LogInfo() or one of the others they are appended to one file here: %appdata%\logFile.txt
		/// Sometimes, you might log continuously, and the file will grow too large for you. Feel free to trim it to save
		/// space on the client's system. Of course, the best way to use this is to only log what is important.
		/// </summary>
		///<param name="Size">The number of bytes to keep from the end of the file, so you can pass in 1024 * 1024 to keep the last megabyte of the file. Default is 10mb</param>
		public static void TrimLogFile( int Size = _MaxLogSize )
		{
			lock ( _LockObject )
			try
			{
				// The writer is closed first so the file can be opened again for trimming.
				_LogWriter?.Dispose();
				_LogWriter = null;

				using( var BigLogFile = File.Open(_LogDirectory + "\\" + _LogFileName, FileMode.Open))
				{
					// Files at or under Size are left unchanged; the writer is still reopened
					// afterwards.
					if( BigLogFile.Length > Size )
					{
						var KeptTail = new byte[Size];

						//Move the cursor to the last MB in the file
						BigLogFile.Seek( -Size, SeekOrigin.End );

						// Reads the last Size bytes; with the default this keeps the final ten
						// megabytes.
						BigLogFile.Read( KeptTail, 0, Size );

						//This is a destructive operation. I'm not sure why anyone other than me would be using this
						//library so I'm not terribly concerned about the destroying the rest of the log file.
						BigLogFile.SetLength( Size);

						// The kept tail is written back over the start of the file, which was
						// already cut to Size bytes, so the result is exactly the old tail.
						BigLogFile.Seek( 0, SeekOrigin.Begin );
						BigLogFile.Write( KeptTail, 0, Size );
					}
				}

				// Reopen for appending so logging carries on after the trim.
				_LogWriter = File.AppendText( _LogDirectory + "\\" + _LogFileName );
			}
			catch( Exception )
			{
			}
		}
	}
}
