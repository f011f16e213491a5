namespace Zxcvbn
{
    /// <summary>
    /// There are a number of supported translations that can be used for feedback.
    /// 
    /// NOTE: At this time translations are incomplete.
    /// </summary>
    public enum Translation
    {
        /// <summary>
        /// English is the default, being value zero.
        /// </summary>
        English,
        German,
        French,
        Spanish
    }
}
