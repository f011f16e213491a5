// Hidden string pool ma.sa: its byte pool is not in this repository. Placeholder:
// each called accessor returns its own name; no text is decoded.
namespace ma
{
    public static class sa
    {
        public static string CN() => nameof(CN);
        public static string Cm() => nameof(Cm);
        public static string GA() => nameof(GA);
        public static string GB() => nameof(GB);
        public static string GC() => nameof(GC);
        public static string GD() => nameof(GD);
        public static string GE() => nameof(GE);
        public static string GF() => nameof(GF);
        public static string Ga() => nameof(Ga);
        public static string Gb() => nameof(Gb);
        public static string Gc() => nameof(Gc);
        public static string Gd() => nameof(Gd);
        public static string Ge() => nameof(Ge);
        public static string MA() => nameof(MA);
        public static string MC() => nameof(MC);
        public static string MG() => nameof(MG);
        public static string Ma() => nameof(Ma);
        public static string Mb() => nameof(Mb);
        public static string Mc() => nameof(Mc);
        public static string Me() => nameof(Me);
        public static string Mg() => nameof(Mg);
        public static string Mh() => nameof(Mh);
        public static string bB() => nameof(bB);
        public static string dT() => nameof(dT);
        public static string fI() => nameof(fI);
        public static string fZ() => nameof(fZ);
        public static string fv() => nameof(fv);
        public static string fz() => nameof(fz);
        public static string g() => nameof(g);
        public static string jN() => nameof(jN);
        public static string kP() => nameof(kP);
        public static string kQ() => nameof(kQ);
        public static string kR() => nameof(kR);
        public static string ko() => nameof(ko);
        public static string kp() => nameof(kp);
        public static string kq() => nameof(kq);
        public static string kr() => nameof(kr);
        public static string lP() => nameof(lP);
        public static string lQ() => nameof(lQ);
        public static string lR() => nameof(lR);
        public static string lT() => nameof(lT);
        public static string lU() => nameof(lU);
        public static string lZ() => nameof(lZ);
        public static string lr() => nameof(lr);
        public static string lt() => nameof(lt);
        public static string ly() => nameof(ly);
    }
}
