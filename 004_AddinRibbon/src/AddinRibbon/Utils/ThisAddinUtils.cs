using System.Diagnostics;

namespace AddinRibbon.Utils
{
	/// <summary>Facts about the Office host the add-in runs in.</summary>
	public static class ThisAddinUtils
	{
		/// <summary>
		/// The host's version as "major.minor" (for example "16.0"), read from the program that
		/// loaded the add-in; ThemeUtils picks the theme registry key by it.
		/// </summary>
		public static string AppVersion
		{
			get
			{
				FileVersionInfo Info = Process.GetCurrentProcess().MainModule.FileVersionInfo;
				return Info.FileMajorPart + "." + Info.FileMinorPart;
			}
		}
	}
}
