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
        /// Values are concatenated between quotes without escaping; a null field becomes an empty
        /// string.
        /// </summary>
        public string GetJSONString(){ return "{" + "\"FIRSTNAME\":\"" + FirstName + "\"," + "\"LASTNAME\":\"" + LastName + "\"," + "\"STREETNAME\":\"" + StreetName + "\"," + "\"STREETNR\":\"" + StreetNumber + "\"," + "\"POSTALCODE\":\"" + PostalCode + "\"," + "\"CITY\":\"" + City + "\"," + "\"COUNTRY\":\"" + Country + "\"}"; }

        public override string ToString()
        {
            return GetJSONString();
        }
    }
}
