/*
 * Fourteen static accessors each return the string in the shared ake array at their own slot. If
 * that slot is null, they return what akf gives for the slot index, a start position and a length.
 * Slots run from 1116 to 1129, and the ranges follow on from each other: each start equals the
 * previous start plus its length, for example 25159 + 8 = 25167.
 */
namespace kt;

internal partial class qq
{
    public static string kM()
    {
        // The ?? operator reaches akf only while ake[1116] is null, so any non-null entry is
        // returned directly.
        return ake[1116] ?? akf(1116, 25159, 8);
    }

    public static string km()
    {
        return ake[1117] ?? akf(1117, 25167, 10);
    }

    public static string kN()
    {
        return ake[1118] ?? akf(1118, 25177, 69);
    }

    public static string kn()
    {
        return ake[1119] ?? akf(1119, 25246, 68);
    }

    public static string kO()
    {
        return ake[1120] ?? akf(1120, 25314, 37);
    }

    public static string ko()
    {
        return ake[1121] ?? akf(1121, 25351, 20);
    }

    public static string kP()
    {
        return ake[1122] ?? akf(1122, 25371, 2);
    }

    public static string kp()
    {
        return ake[1123] ?? akf(1123, 25373, 18);
    }

    public static string kQ()
    {
        return ake[1124] ?? akf(1124, 25391, 1);
    }

    public static string kq()
    {
        return ake[1125] ?? akf(1125, 25392, 1);
    }

    public static string kR()
    {
        return ake[1126] ?? akf(1126, 25393, 10);
    }

    public static string kr()
    {
        return ake[1127] ?? akf(1127, 25403, 20);
    }

    public static string kS()
    {
        return ake[1128] ?? akf(1128, 25423, 33);
    }

    public static string ks()
    {
        // This is the last range in the sequence; it ends at 25456 + 46 = 25502.
        return ake[1129] ?? akf(1129, 25456, 46);
    }
}
