// Placeholder for the hidden string pool App.Strings.StringTable. The pool
// bytes (EncodedData) are not in this repository and are not decoded: at start
// every cache slot holds the name of the accessor that reads it (slot 194 of Text194() holds
// "Text194"), and each called accessor the pool lacks returns its own name. These names
// are not the hidden text.
using System.Reflection;
using System.Text.RegularExpressions;

namespace App.Strings
{
	internal partial class StringTable
	{
		static StringTable()
		{
			Cache = new string[940];
			foreach (MethodInfo Accessor in typeof(StringTable).GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				Match Slot = Regex.Match(Accessor.Name, @"^(Text|GetString)(\d+)$");
				if (Slot.Success)
				{
					Cache[int.Parse(Slot.Groups[2].Value)] = Accessor.Name;
				}
			}
		}

		public static string GetString438() => "GetString438";
		public static string GetString439() => "GetString439";
		public static string GetString440() => "GetString440";
		public static string GetString441() => "GetString441";
		public static string GetString467() => "GetString467";
		public static string GetString469() => "GetString469";
		public static string GetString476() => "GetString476";
		public static string GetString477() => "GetString477";
		public static string Text354() => "Text354";
		public static string Text355() => "Text355";
		public static string Text356() => "Text356";
		public static string Text357() => "Text357";
		public static string Text358() => "Text358";
		public static string Text359() => "Text359";
		public static string Text361() => "Text361";
		public static string Text362() => "Text362";
		public static string Text363() => "Text363";
		public static string Text364() => "Text364";
		public static string Text365() => "Text365";
		public static string Text367() => "Text367";
		public static string Text368() => "Text368";
		public static string Text369() => "Text369";
		public static string Text370() => "Text370";
		public static string Text371() => "Text371";
		public static string Text372() => "Text372";
		public static string Text373() => "Text373";
		public static string Text374() => "Text374";
		public static string Text375() => "Text375";
		public static string Text464() => "Text464";
		public static string DW() => "DW";
		public static string EL() => "EL";
		public static string EN() => "EN";
		public static string EO() => "EO";
		public static string EP() => "EP";
		public static string EQ() => "EQ";
		public static string ER() => "ER";
		public static string ES() => "ES";
		public static string ET() => "ET";
		public static string EU() => "EU";
		public static string EV() => "EV";
		public static string EW() => "EW";
		public static string EX() => "EX";
		public static string EY() => "EY";
		public static string EZ() => "EZ";
		public static string Em() => "Em";
		public static string En() => "En";
		public static string Eo() => "Eo";
		public static string Ep() => "Ep";
		public static string Eq() => "Eq";
		public static string Er() => "Er";
		public static string Es() => "Es";
		public static string Et() => "Et";
		public static string Eu() => "Eu";
		public static string Ev() => "Ev";
		public static string Ew() => "Ew";
		public static string Ex() => "Ex";
		public static string Ey() => "Ey";
		public static string Ez() => "Ez";
		public static string eA() => "eA";
		public static string eB() => "eB";
		public static string eC() => "eC";
		public static string eD() => "eD";
		public static string eE() => "eE";
		public static string ea() => "ea";
		public static string eb() => "eb";
		public static string ec() => "ec";
		public static string ed() => "ed";
		public static string ee() => "ee";
	}
}
