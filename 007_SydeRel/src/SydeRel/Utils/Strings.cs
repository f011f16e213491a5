// Hidden string pool read by OpenXMLProcessor (Strings): its text is not in this repository.
// Placeholder: each called member returns its own name.
namespace SydeRel.Utils
{
    internal static class Strings
    {
        public static readonly string CmConvertRegex = nameof(CmConvertRegex);
        public static readonly string TQ = nameof(TQ);
        public static readonly string TZ = nameof(TZ);
        public static string Pd() => nameof(Pd);
        public static string VL() => nameof(VL);
        public static string ZG() => nameof(ZG);
        public static string ZH() => nameof(ZH);
        public static string ZI() => nameof(ZI);
        public static string sQI() => nameof(sQI);
        public static string sQZL() => nameof(sQZL);
    }
}
