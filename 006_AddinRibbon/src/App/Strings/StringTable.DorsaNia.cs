// Accessors of the hidden pool App.Strings.StringTable that the PowerPoint add-in's ThisAddIn
// calls and the pool lacks: each returns its own name,
// never the hidden text. The pool is built in the AddinRibbon library; the add-in reads it there.
namespace App.Strings
{
	internal partial class StringTable
	{
		public static string Text360() => "Text360";
		public static string Text366() => "Text366";
		public static string Text505() => "Text505";
		public static string Text512() => "Text512";
		public static string Text535() => "Text535";
		public static string Text536() => "Text536";
	}
}
