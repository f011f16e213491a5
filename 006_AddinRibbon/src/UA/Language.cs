using System.Globalization;

namespace AddinRibbon.UA
{
    // This structure encapsulates the shown Name and the internal CultureInfo.
    public struct Language
    {
        /// <summary>
        /// Culture must be set before Name or ToString is read. A default Language has no Culture,
        /// and those members would throw.
        /// </summary>
        public CultureInfo Culture { get; internal set; }

        public string Name
        {
            get { return Culture.NativeName; }
        }

        public override string ToString()
        {
            return Culture.DisplayName;
        }
    }
}
