/*
 * Describes which Office application owns a process id and which release it is.
 * GetApplicationString classifies the process name by substring, then appends a release name
 * picked from the main module's file major version, so a Word process at major 15 gives "Word
 * Office 2013!". For major 16, the registry App Paths entry for Winword is read instead, and its
 * Version value is classified the same way.
 */
using System.Diagnostics;
using System.Windows;
using Microsoft.Win32;

namespace AddinRibbon.Utils
{
	public static class Version
	{

		//
		// Try and read a version number from a Microsoft Office Registry Key
		//
		private static bool CheckRegistryKey( RegistryKey Key, out string ver )
		{
			ver = string.Empty;

			if( Key != null )
			{
				var VersionValue = Key.GetValue("Version");
				if( VersionValue != null )
				{
					// Lowercasing makes the match case-insensitive, and the first substring in the
					// chain wins.
					var VersionText = VersionValue.ToString().ToLower();
					if( VersionText.Contains( "word" ) )
					{
						ver = "Word";
					}
					else if( VersionText.Contains( "excel" ) )
					{
						ver = "Excel";
					}
					else if( VersionText.Contains( "frontpage" ) )
					{
						ver = "FrontPage";
					}
					else if( VersionText.Contains( "outlook" ) )
					{
						ver = "Outlook";
					}
					else if( VersionText.Contains( "powerpnt" ) )
					{
						ver = "PowerPoint";
					}

					// True only when one of the five names matched; an unrecognised Version value
					// leaves ver empty.
					return !string.IsNullOrEmpty( ver );
				}
			}

			return false;
		}


		//
		// Return a Microsoft Office version
		//
		private static string CheckOfficeVersion( int MajorVersion )
		{
			string Output = string.Empty;

			switch( MajorVersion )
			{
				case 16:
				{
					using( RegistryKey Key = Registry.LocalMachine.OpenSubKey( @"Software\Microsoft\Windows\CurrentVersion\App Paths\Winword.exe" ) )
						if( CheckRegistryKey( Key, out Output ) )
							return Output;

					// Repeats the lookup in the 64-bit registry view, which a 32-bit process would
					// not see through the default view above.
					using( RegistryKey BaseKey = RegistryKey.OpenBaseKey( RegistryHive.LocalMachine, RegistryView.Registry64 ) )
						using( RegistryKey Key = BaseKey.OpenSubKey( @"Software\Microsoft\Windows\CurrentVersion\App Paths\Winword.exe" ) )
							if( CheckRegistryKey( Key, out Output ) )
								return Output;
				}
				// Reached when neither view yields a recognised Version value.
				return "new";

				case 15:
					return "Office 2013";

				case 14:
					return "Office 2010";

				case 12:
					return "Office 2007";

				case 11:
					return "Office 2003";

				case 10:
					return "Office XP";

				case 9:
					return "Office 2000";

				case 8:
					return "Office 97";

				case 7:
					return "old version";
			}
			// Major versions with no case, such as 13 or 17, append an empty string.
			return string.Empty;
		}


		//
		// Return the version we're currently executing in
		//
		public static string GetApplicationString( string PID )
		{
			// int.Parse throws on text that is not a whole number.
			return GetApplicationString( int.Parse( PID ) );
		}


		//
		// Return the version of the Office application running under the given process id
		//
		public static string GetApplicationString( int PID )
		{
			// A zero id skips the process lookup entirely.
			if( PID == 0 )
				return "office";

			var MyProcess = Process.GetProcessById( PID );
			var MyProcessName = MyProcess.ProcessName.ToLower();

			var PDFVersion = "";
			if( MyProcessName.Contains( "winword" ) )
			{
				PDFVersion = "Word";
			}
			else if( MyProcessName.Contains( "excel" ) )
			{
				PDFVersion = "Excel";
			}
			else if( MyProcessName.Contains( "frontpage" ) )
			{
				PDFVersion = "FrontPage";
			}
			else if( MyProcessName.Contains( "outlook" ) )
			{
				PDFVersion = "Outlook";
			}
			else if( MyProcessName.Contains( "powerpnt" ) )
			{
				PDFVersion = "PowerPoint";
			}
			else
			{
				return "an unknown variant";
			}


			PDFVersion += " " + CheckOfficeVersion(MyProcess.MainModule.FileVersionInfo.FileMajorPart);
			PDFVersion += "!";

			return PDFVersion;
		}


	}
}
