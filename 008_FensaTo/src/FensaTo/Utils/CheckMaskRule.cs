/*
 * Parses bracketed rule text into rules keyed by lower-cased name, each holding a scope or page
 * list, a core, an integer left-top-right-bottom rectangle and a unit. CheckMaskRuleSet.Parse
 * finds each bracketed span and hands it to CheckMaskRule.Parse, which splits it on semicolons and
 * passes the fields to ParseScope, ParseApplication and ParseArea. GetRect converts the stored
 * rectangle to another unit through whole millimeters, and the string and JSON helpers emit it as
 * x, y, width and height. CheckMaskViolationToShapes separately turns eight-field violation
 * records into SVG rect elements and sorts their names into mandatory and forbidden sets.
 */
using System.Collections.Generic;
using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;

namespace FensaTo.Utils
{
    /// <summary>
    /// Feets has no text suffix, so ParseArea never yields it, though GetRect converts to and from
    /// it; Invalid only marks an unknown suffix while parsing.
    /// </summary>
    public enum CheckMaskRuleDistanceUnit { Millimeters, Inches, Centimeters, Points, Feets, Invalid }

    public class CheckMaskRuleException : System.Exception
    {
        public CheckMaskRuleException(string Message) : base(Message) { }
    }

    public enum CheckMaskRuleCore { Allowed, Recommended, Mandatory, Forbidden, Check }

    public class CheckMaskRule
    {
        public const string EmptyRule = "EMPTY_RULE";

        public CheckMaskRuleScope Scope { get; }
        public CheckMaskRuleCore Core { get; }
        public Rectangle Rect { get; }
        public CheckMaskRuleDistanceUnit Unit { get; }
        public string Name { get; }
        public List<int> Pages { get; }

        public CheckMaskRule(CheckMaskRuleScope Scope, List<int> Pages, CheckMaskRuleCore Core, Rectangle Rect, CheckMaskRuleDistanceUnit Unit, string Name)
        {
            this.Scope = Scope;
            this.Pages = Pages;
            this.Core = Core;
            this.Rect = Rect;
            this.Unit = Unit;
            this.Name = Name;
        }

        /// <summary>
        /// Expects the fields scope;core;left;top;right;bottom;name and ignores any further fields.
        /// A CheckMaskRuleException from any helper is wrapped in a plain Exception that quotes the
        /// whole text.
        /// </summary>
        public static CheckMaskRule Parse(string Text)
        {
            try
            {
                // Full-width semicolons and commas are deleted outright rather than turned into
                // ASCII ones, so only ASCII semicolons separate fields.
                string[] Toks = Text.Replace("；", "").Replace("，", "").Split(';');
                if( Toks.Length < 7 )
                    throw new CheckMaskRuleException("Invalid check mask rule.");

                Tuple<CheckMaskRuleScope, List<int>> S = ParseScope(Toks[0]);
                CheckMaskRuleCore C = ParseApplication(Toks[1]);
                Tuple<Rectangle, CheckMaskRuleDistanceUnit> A = ParseArea(Toks[2], Toks[3], Toks[4], Toks[5]);
                string N = Toks[6];

                return new CheckMaskRule(S.Item1, S.Item2, C, A.Item1, A.Item2, N);
            }
            catch( CheckMaskRuleException P )
            {
                // Other exception types pass through unwrapped, such as the NullReferenceException
                // from a null Text.
                throw new Exception("Error parsing check mask rule '" + Text + "'" + ".", P);
            }
        }

        /// <summary>
        /// Each edge is an integer followed by a two-letter unit, hence the three-character
        /// minimum, and all four suffixes must agree case-insensitively. Example: 5mm, 10mm, 105mm,
        /// 30mm gives FromLTRB(5, 10, 105, 30), that is X 5, Y 10, width 100, height 20, in
        /// Millimeters.
        /// </summary>
        private static Tuple<Rectangle, CheckMaskRuleDistanceUnit> ParseArea(string Left, string Top, string Right, string Bottom)
        {
            if( Left.Length < 3 )
                throw new CheckMaskRuleException("Left component must specify units, got: " + Left);
            
            if( Top.Length < 3 )
                throw new CheckMaskRuleException("Top component must specify units, got: " + Top);
            
            if( Right.Length < 3 )
                throw new CheckMaskRuleException("Right component must specify units, got: " + Right);
            
            if( Bottom.Length < 3 )
                throw new CheckMaskRuleException("Bottom component must specify units, got: " + Bottom);

            string LU = Left.Substring(Left.Length - 2, 2).ToLower();
            string TU = Top.Substring(Top.Length - 2, 2).ToLower();
            string RU = Right.Substring(Right.Length - 2, 2).ToLower();
            string BU = Bottom.Substring(Bottom.Length - 2, 2).ToLower();

            if( !(LU == TU && LU == RU && LU == BU) )
                throw new CheckMaskRuleException("Units must be specified in all four components.");

            // Only mm, in, cm and pt are recognized; any other pair becomes Invalid and is
            // rejected below.
            CheckMaskRuleDistanceUnit U = LU == "mm" ? CheckMaskRuleDistanceUnit.Millimeters : (LU == "in" ? CheckMaskRuleDistanceUnit.Inches : (LU == "cm" ? CheckMaskRuleDistanceUnit.Centimeters : (LU == "pt" ? CheckMaskRuleDistanceUnit.Points : CheckMaskRuleDistanceUnit.Invalid)));

            if( U == CheckMaskRuleDistanceUnit.Invalid )
                throw new CheckMaskRuleException("Invalid units in distance component, got: " + LU);

            string Lv = Left.Substring(0, Left.Length - 2).ToLower();
            string Tv = Top.Substring(0, Top.Length - 2).ToLower();
            string Rv = Right.Substring(0, Right.Length - 2).ToLower();
            string Bv = Bottom.Substring(0, Bottom.Length - 2).ToLower();

            int Il, It, Ir, Ib;

            // int.TryParse rejects fractional text such as 2.5in, so edges must be whole numbers
            // in the given unit.
            if( int.TryParse(Lv, out Il) && int.TryParse(Tv, out It) && int.TryParse(Rv, out Ir) && int.TryParse(Bv, out Ib) )
                return Tuple.Create(Rectangle.FromLTRB(Il, It, Ir, Ib), U);
            else
                throw new CheckMaskRuleException("Distances in rule are not integers.");
        }

        /// <summary>
        /// Text that Enum.TryParse accepts case-insensitively, which includes names like initial
        /// and also plain numbers, becomes the scope with an empty page list. Any other text is
        /// read as a comma list of pages and inclusive ranges, with order and duplicates kept,
        /// under scope Custom. For example, 1,3-5 gives 1, 3, 4, 5, while a reversed range such as
        /// 5-3 adds nothing.
        /// </summary>
        private static Tuple<CheckMaskRuleScope, List<int>> ParseScope(string Text)
        {
            CheckMaskRuleScope Scp = CheckMaskRuleScope.Custom;
            List<int> Pages = new List<int>();

            CheckMaskRuleScope ScpS;
            if( Enum.TryParse(Text, true, out ScpS) )
                Scp = ScpS;
            else
            {
                foreach( string Tok in Text.Split(',') )
                {
                    // A negative page such as -2 also lands here and fails, because splitting
                    // leaves an empty first part.
                    if( Tok.Contains("-") )
                    {
                        string[] Toks = Tok.Split('-');
                        int Ps, Pe;
                        if( Toks.Length == 2 && int.TryParse(Toks[0], out Ps) && int.TryParse(Toks[1], out Pe) )
                            for( int P = Ps; P <= Pe; P++ )
                                Pages.Add(P);
                        else
                            throw new CheckMaskRuleException("Invalid token in page range specification: '" + Tok + "' in '" + Text + "'" + ".");
                    }
                    else
                    {
                        int P;
                        if( int.TryParse(Tok, out P) )
                            Pages.Add(P);
                        else
                            throw new CheckMaskRuleException("Invalid token in page range specification: '" + Tok + "' in '" + Text + "'" + ".");
                    }
                }
            }

            return Tuple.Create(Scp, Pages);
        }

        /// <summary>
        /// The core name is matched case-insensitively; the Allowed default is always either
        /// replaced or followed by an exception.
        /// </summary>
        private static CheckMaskRuleCore ParseApplication(string Text)
        {
            CheckMaskRuleCore Core = CheckMaskRuleCore.Allowed;

            CheckMaskRuleCore CoreS;
            if( Enum.TryParse(Text, true, out CoreS) )
                Core = CoreS;
            else
                throw new CheckMaskRuleException("Unrecognized core specification: '" + Text + "'" + ".");

            return Core;
        }

        /// <summary>
        /// The margin is applied in the rule's own unit before conversion and moves each side
        /// outward, so width and height grow by twice AddedMargin. Conversion truncates to whole
        /// millimeters and then truncates again in the target unit. For example, an inches rect
        /// with edges 1,1,3,2 becomes 25,25,76,50 mm and then 70,70,215,141 pt.
        /// </summary>
        public Rectangle GetRect(CheckMaskRuleDistanceUnit DesiredUnit, int AddedMargin = 0)
        {
            Rectangle R = Rect;
            R.Inflate(AddedMargin, AddedMargin);

            if( Unit == DesiredUnit )
                return R;

            Rectangle TR = R;
            switch( Unit )
            {
                case CheckMaskRuleDistanceUnit.Centimeters:
                    TR = Rectangle.FromLTRB(R.Left * 10, R.Top * 10, R.Right * 10, R.Bottom * 10); break;
                case CheckMaskRuleDistanceUnit.Inches:
                    TR = Rectangle.FromLTRB((int)(R.Left * 25.4), (int)(R.Top * 25.4), (int)(R.Right * 25.4), (int)(R.Bottom * 25.4)); break;
                case CheckMaskRuleDistanceUnit.Feets:
                    TR = Rectangle.FromLTRB((int)(R.Left * 304.8), (int)(R.Top * 304.8), (int)(R.Right * 304.8), (int)(R.Bottom * 304.8)); break;
                case CheckMaskRuleDistanceUnit.Points:
                    TR = Rectangle.FromLTRB((int)(R.Left * 0.352778), (int)(R.Top * 0.352778), (int)(R.Right * 0.352778), (int)(R.Bottom * 0.352778)); break;
            }

            switch( DesiredUnit )
            {
                case CheckMaskRuleDistanceUnit.Millimeters:
                    return TR;
                case CheckMaskRuleDistanceUnit.Centimeters:
                    // Integer division truncates, so 25 mm becomes 2 cm.
                    return Rectangle.FromLTRB(TR.Left / 10, TR.Top / 10, TR.Right / 10, TR.Bottom / 10);
                case CheckMaskRuleDistanceUnit.Inches:
                    return Rectangle.FromLTRB((int)(TR.Left * 0.04), (int)(TR.Top * 0.04), (int)(TR.Right * 0.04), (int)(TR.Bottom * 0.04));
                case CheckMaskRuleDistanceUnit.Feets:
                    return Rectangle.FromLTRB((int)(TR.Left * 0.0033), (int)(TR.Top * 0.0033), (int)(TR.Right * 0.0033), (int)(TR.Bottom * 0.0033));
                case CheckMaskRuleDistanceUnit.Points:
                    return Rectangle.FromLTRB((int)(TR.Left * 2.83465), (int)(TR.Top * 2.83465), (int)(TR.Right * 2.83465), (int)(TR.Bottom * 2.83465));
            }

            // Reached only for an Invalid target; it returns the stored rectangle without the
            // margin.
            return Rect;
        }

        /// <summary>
        /// Returns x, y, width and height in the requested unit, separated by spaces, with no
        /// margin added.
        /// </summary>
        public string GetRectStr(CheckMaskRuleDistanceUnit Unit)
        {
            Rectangle R = GetRect(Unit);
            return string.Format("{0} {1} {2} {3}", R.X, R.Y, R.Width, R.Height);
        }

        public SimpleJSON.JSONArray GetRectJSONArray(CheckMaskRuleDistanceUnit Unit)
        {
            Rectangle R = GetRect(Unit);
            SimpleJSON.JSONArray Ar = new SimpleJSON.JSONArray();
            Ar.Add(R.X);
            Ar.Add(R.Y);
            Ar.Add(R.Width);
            Ar.Add(R.Height);

            return Ar;
        }
    }

    /// <summary>
    /// Rules are stored under lower-cased names and every lookup lower-cases its key, so names
    /// match regardless of case.
    /// </summary>
    public class CheckMaskRuleSet
    {
        private Dictionary<string, CheckMaskRule> Rules = new Dictionary<string, CheckMaskRule>();

        public CheckMaskRuleSet() { }

        public int Count => Rules.Count;

        /// <summary>
        /// Each lazily matched bracketed span becomes one rule. A name that repeats another, even
        /// in different case, makes Dictionary.Add throw; that error, like any parse error, is
        /// wrapped with the full text.
        /// </summary>
        public static CheckMaskRuleSet Parse(string Text)
        {
            try
            {
                CheckMaskRuleSet CS = new CheckMaskRuleSet();
              
                foreach( Match Mtc in Regex.Matches(Text, @"\[(.*?)]") )
                {
                    CheckMaskRule Rule = CheckMaskRule.Parse(Mtc.Groups[1].Value);
                    CS.Rules.Add(Rule.Name.ToLower(), Rule);
                }
                
                return CS;
            }
            catch( Exception P )
            {
                throw new Exception("Error parsing check mask rule '" + Text + "'" + ".", P);
            }
        }

        public bool Has(string Key)
        {
            return Rules.ContainsKey(Key.ToLower());
        }

        /// <summary>
        /// Returns null rather than throwing when the name is absent.
        /// </summary>
        public CheckMaskRule Get(string Key)
        {
            CheckMaskRule Rule;

            if( !Rules.TryGetValue(Key.ToLower(), out Rule) )
                return null;

            return Rule;
        }

        /// <summary>
        /// Tries the keys in order and returns the first rule present, or null if none match or no
        /// keys are given.
        /// </summary>
        public CheckMaskRule Get(params string[] Keys)
        {
            foreach( string Key in Keys )
            {
                CheckMaskRule Rule;
                if( Rules.TryGetValue(Key.ToLower(), out Rule) )
                    return Rule;
            }

            return null;
        }
    }

    public static class CheckMaskUtils
    {
        /// <summary>
        /// Each bracketed record must have eight fields: scope, core, four edges, name and a
        /// colon-separated page token. The first record with any other field count stops the loop,
        /// dropping it and every later record, though the closing tags are still appended.
        /// </summary>
        public static string CheckMaskViolationToShapes(string ViolatedRules, out HashSet<string> MandatoryRules, out HashSet<string> ForbiddenRules)
        {
            MandatoryRules = new HashSet<string>();
            ForbiddenRules = new HashSet<string>();

            string Shapes = "";

            foreach( Match Mtc in Regex.Matches(ViolatedRules, @"\[(.*?)\]") )
            {
                string[] Toks = Mtc.Groups[1].Value.Split(';');
                if( Toks.Length != 8 )
                    break;

                string Core = Toks[1];
                string Ar1 = Toks[2];
                string Ar2 = Toks[3];
                string Ar3 = Toks[4];
                string Ar4 = Toks[5];
                string Name = Toks[6];
                string Page = "";

                // The index after the colon is written one higher, so a token ending in :0 yields
                // page 1. A token without exactly one colon leaves the page attribute empty.
                string[] PageToks = Toks[7].Split(':');
                if( PageToks.Length == 2 )
                    Page = ((int.Parse(PageToks[1]) + 1)).ToString();

                // Edges are stripped to digits, commas and dots before invariant parsing, so 10mm
                // and 110mm give a width of 100; a minus sign is stripped as well.
                double W = Math.Abs(double.Parse(Regex.Replace(Ar3, @"[^0-9,.]", ""), CultureInfo.InvariantCulture) - double.Parse(Regex.Replace(Ar1, @"[^0-9,.]", ""), CultureInfo.InvariantCulture));
                double H = Math.Abs(double.Parse(Regex.Replace(Ar4, @"[^0-9,.]", ""), CultureInfo.InvariantCulture) - double.Parse(Regex.Replace(Ar2, @"[^0-9,.]", ""), CultureInfo.InvariantCulture));
                // The unit is taken from the left edge only, checking in, then cm, then pt, with
                // mm as the default.
                string Unit = Ar1.Contains("in") ? "in" : (Ar1.Contains("cm") ? "cm" : (Ar1.Contains("pt") ? "pt" : "mm"));

                // x and y reuse the edge text with its unit. Core is compared case-sensitively, so
                // only exactly mandatory gets the green stroke; every other core is drawn red and
                // its name goes into the forbidden set.
                Shapes = Shapes + "<rect x=\"" + Ar1 + "\" y=\"" + Ar2 + "\" stroke=\"#" + (Core == "mandatory" ? "218758" : "f44336") + "\" width=\"" + W.ToString() + Unit + "\" height=\"" + H.ToString() + Unit + "\" page=\"" + Page + "\"/>\n";

                if( Core == "mandatory" )
                    MandatoryRules.Add(Name);
                else
                    ForbiddenRules.Add(Name);
            }

            // Only the closing tags are appended; this method never writes the matching opening
            // tags.
            Shapes += "</SecondSkeleton></svg>\n";

            return Shapes;
        }
    }
}
