/*
 * The engine properties of the compression utility's options, beside the job's own
 * Settings/Compression inputs.
 */
namespace BrewerUI.Compression
{
    internal static class SettingKeys
    {
        internal static class Names
        {
            public static string OverwriteKey() => "Settings/Compression/Overwrite";
            public static string OpenAfterwardsKey() => "Settings/Compression/OpenAfterwards";
            public static string SliderResetKey() => "Settings/Compression/SliderReset";
            public static string SliderValueKey() => "Settings/Compression/SliderValue";
        }
    }
}
