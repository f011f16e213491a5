namespace SydeRel.FormFields
{
    /// <summary>
    /// Keys and names of the PDF form-field dictionaries that the radio-button group writes.
    /// </summary>
    internal static class Names
    {
        public const string Page = "Page";
        public const string SubType = "Subtype";
        public const string Widget = "Widget";
        public const string Rect = "Rect";
        public const string FieldType = "FT";
        public const string Btn = "Btn";
        public const string TU = "TU";
        public const string T = "T";
        public const string V = "V";
        public const string Ff = "Ff";
        public const string Kids = "Kids";
        public const string FG = "FG";
    }

    /// <summary>
    /// Field flags of a PDF radio-button group.
    /// </summary>
    internal static class Ap
    {
        public const string FflagNoToggleToOff = "NoToggleToOff";
        public const string FflagRadioInUnison = "RadioInUnison";
    }

    /// <summary>
    /// Keys of the PDF list-box field.
    /// </summary>
    internal static class ConstantsAndLiterals
    {
        public const string page = "page";
        public const string subtype = "subtype";
        public const string Rect = "Rect";
        public const string TU = "TU";
        public const string V = "V";
    }
}

namespace SydeRel.FormFields
{
    /// <summary>
    /// Names of the PDF list-box field and its appearance.
    /// </summary>
    internal static class LiteralsForCSable
    {
        public const string Widget = "Widget";
        public const string n = "N";
        public const string ft = "FT";
        public const string Ch = "Ch";
        public const string ff = "Ff";
        public const string Opt = "Opt";
        public const string Kids = "Kids";
    }
}
