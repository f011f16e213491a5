/*
 * Holds one postal address as public string fields, reports whether every field is blank, and
 * writes the fields as a flat JSON object, which ToString also returns.
 */
namespace Alvavex.Wrappers
{
    public class FairbriefAddress
    {
        public string FirstName;
        public string LastName;
        public string StreetName;
        public string StreetNumber;
        public string PostalCode;
        public string City;
        public string Country;

        /// <summary>
        /// True only when all seven fields are null, empty or whitespace.
        /// </summary>
        public bool IsEmpty { get { return string.IsNullOrWhiteSpace(FirstName) && string.IsNullOrWhiteSpace(LastName) && string.IsNullOrWhiteSpace(StreetName) && string.IsNullOrWhiteSpace(StreetNumber) && string.IsNullOrWhiteSpace(PostalCode) && string.IsNullOrWhiteSpace(City) && string.IsNullOrWhiteSpace(Country); } }
        /// <summary>
        /// Values are escaped and concatenated between quotes; a null field becomes an empty
        /// string.
        /// </summary>
        public string GetJSONString(){ return "{" + "\"FIRSTNAME\":\"" + Esc(FirstName) + "\"," + "\"LASTNAME\":\"" + Esc(LastName) + "\"," + "\"STREETNAME\":\"" + Esc(StreetName) + "\"," + "\"STREETNR\":\"" + Esc(StreetNumber) + "\"," + "\"POSTALCODE\":\"" + Esc(PostalCode) + "\"," + "\"CITY\":\"" + Esc(City) + "\"," + "\"COUNTRY\":\"" + Esc(Country) + "\"}"; }

        private static string Esc(string s)
        {
            if (s == null) return "";
            var sb = new System.Text.StringBuilder(s.Length);
            foreach (char c in s)
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            }
            return sb.ToString();
        }

        public override string ToString()
        {
            return GetJSONString();
        }
    }
}
