/*
 * Placeholder of the hidden string pool ala.bat, which the kit calls but does not hold (its text
 * is not in the code and is not decoded here). Each called
 * accessor returns its own name, so the names stay distinct and usable as keys; they are never
 * the hidden text. Only the accessors that the kit's own files call are here.
 */
namespace ala
{
    public static class bat
    {
        public static string XX() => nameof(XX);
        public static string fb() => nameof(fb);
        public static string yO() => nameof(yO);
        public static string yP() => nameof(yP);
        public static string yQ() => nameof(yQ);
        public static string yR() => nameof(yR);
        public static string yo() => nameof(yo);
        public static string yp() => nameof(yp);
        public static string yq() => nameof(yq);
    }
}
