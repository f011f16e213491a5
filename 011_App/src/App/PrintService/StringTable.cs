/*
 * Placeholder for the service's hidden string pool (Resources.StringTable). Its byte pool is not in
 * this repository, so each called accessor returns its own name ("GetText194" for GetText194()),
 * never the hidden text; nothing here decodes anything. The names are distinct and safe in paths,
 * keys and URLs, so the code around them keeps working.
 */
using System.Runtime.CompilerServices;

namespace Resources
{
	internal static class StringTable
	{
		static string Slot([CallerMemberName] string name = null) => name;

		public static string GetText0() => Slot();
		public static string GetText37() => Slot();
		public static string GetText79() => Slot();
		public static string GetText81() => Slot();
		public static string GetText83() => Slot();
		public static string GetText84() => Slot();
		public static string GetText85() => Slot();
		public static string GetText86() => Slot();
		public static string GetText87() => Slot();
		public static string GetText88() => Slot();
		public static string GetText89() => Slot();
		public static string GetText90() => Slot();
		public static string GetText91() => Slot();
		public static string GetText92() => Slot();
		public static string GetText93() => Slot();
		public static string GetText94() => Slot();
		public static string GetText95() => Slot();
		public static string GetText96() => Slot();
		public static string GetText97() => Slot();
		public static string GetText98() => Slot();
		public static string GetText99() => Slot();
		public static string GetText100() => Slot();
		public static string GetText101() => Slot();
		public static string GetText102() => Slot();
		public static string GetText103() => Slot();
		public static string GetText104() => Slot();
		public static string GetText105() => Slot();
		public static string GetText106() => Slot();
		public static string GetText107() => Slot();
		public static string GetText108() => Slot();
		public static string GetText109() => Slot();
		public static string GetText110() => Slot();
		public static string GetText111() => Slot();
		public static string GetText112() => Slot();
		public static string GetText113() => Slot();
		public static string GetText114() => Slot();
		public static string GetText115() => Slot();
		public static string GetText116() => Slot();
		public static string GetText117() => Slot();
		public static string GetText118() => Slot();
		public static string GetText119() => Slot();
		public static string GetText120() => Slot();
		public static string GetText121() => Slot();
		public static string GetText122() => Slot();
		public static string GetText123() => Slot();
		public static string GetText124() => Slot();
		public static string GetText125() => Slot();
		public static string GetText126() => Slot();
		public static string GetText127() => Slot();
		public static string GetText128() => Slot();
		public static string GetText129() => Slot();
		public static string GetText130() => Slot();
		public static string GetText131() => Slot();
		public static string GetText132() => Slot();
		public static string GetText133() => Slot();
		public static string GetText134() => Slot();
		public static string GetText135() => Slot();
		public static string GetText136() => Slot();
		public static string GetText137() => Slot();
		public static string GetText138() => Slot();
		public static string GetText139() => Slot();
		public static string GetText140() => Slot();
		public static string GetText141() => Slot();
		public static string GetText142() => Slot();
		public static string GetText143() => Slot();
		public static string GetText144() => Slot();
		public static string GetText145() => Slot();
		public static string GetText146() => Slot();
		public static string GetText147() => Slot();
		public static string GetText148() => Slot();
		public static string GetText149() => Slot();
		public static string GetText150() => Slot();
		public static string GetText151() => Slot();
		public static string GetText152() => Slot();
		public static string GetText153() => Slot();
		public static string GetText154() => Slot();
		public static string GetText155() => Slot();
		public static string GetText156() => Slot();
		public static string GetText157() => Slot();
		public static string GetText158() => Slot();
		public static string GetText159() => Slot();
		public static string GetText160() => Slot();
		public static string GetText161() => Slot();
		public static string GetText162() => Slot();
		public static string GetText163() => Slot();
		public static string GetText164() => Slot();
		public static string GetText165() => Slot();
		public static string GetText166() => Slot();
		public static string GetText167() => Slot();
		public static string GetText168() => Slot();
		public static string GetText169() => Slot();
		public static string GetText170() => Slot();
		public static string GetText171() => Slot();
		public static string GetText174() => Slot();
		public static string GetText175() => Slot();
		public static string GetText194() => Slot();
		public static string GetText195() => Slot();
		public static string GetText196() => Slot();
		public static string GetText197() => Slot();
		public static string GetText198() => Slot();
		public static string GetText199() => Slot();
		public static string GetText200() => Slot();
		public static string GetText201() => Slot();
		public static string GetText202() => Slot();
		public static string GetText203() => Slot();
		public static string GetText204() => Slot();
		public static string GetText205() => Slot();
		public static string GetText206() => Slot();
		public static string GetText207() => Slot();
		public static string GetText208() => Slot();
		public static string GetText209() => Slot();
		public static string GetText210() => Slot();
		public static string GetText211() => Slot();
		public static string GetText212() => Slot();
		public static string GetText213() => Slot();
		public static string GetText214() => Slot();
		public static string GetText215() => Slot();
		public static string GetText216() => Slot();
	}
}
