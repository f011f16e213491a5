using System.Collections.Generic;

namespace BrewerUI.Utils
{
    /// <summary>
    /// Set carries values to write; Get lists keys to read, each starting as null until filled.
    /// </summary>
    public class PropertyExchanger
    {
        public Dictionary<string, string> Set = new Dictionary<string, string>();

        public Dictionary<string, string> Get = new Dictionary<string, string>();

        public PropertyExchanger(Dictionary<string, string> Set = null, List<string> Get = null)
        {
            if (Set != null)
            {
                this.Set = Set;
            }

            // Duplicate names in Get throw, because Dictionary.Add rejects repeated keys.
            Get?.ForEach(Property => this.Get.Add(Property, null));
        }
    }
}
