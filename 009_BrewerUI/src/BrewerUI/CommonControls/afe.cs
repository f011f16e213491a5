/*
 * Placeholder of the hidden string pool afe.ato (its text is not in the code and is not decoded
 * here): each call returns the slot it is asked for, its argument, unchanged, per the project's
 * placeholder rule, so the names stay distinct.
 */
internal static class afe
{
    internal static class ato
    {
        public static string EndsWithNullMarker(string Slot) => Slot;
    }
}
