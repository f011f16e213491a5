// Hidden string pool read by LegacyTextBox (SydeRel.WordControl.Strings): its text is not in
// this repository. Placeholder: each called accessor returns its own name.
namespace SydeRel.WordControl
{
    internal static class Strings
    {
        public static string A() => nameof(A);
        public static string FF() => nameof(FF);
        public static string Page() => nameof(Page);
        public static string Rect() => nameof(Rect);
        public static string S() => nameof(S);
        public static string StdF() => nameof(StdF);
        public static string Subtype() => nameof(Subtype);
        public static string T() => nameof(T);
        public static string TU() => nameof(TU);
        public static string URI() => nameof(URI);
        public static string Widget() => nameof(Widget);
    }
}
