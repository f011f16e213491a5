using SimpleJSON;
using System.Collections.Generic;

namespace AddinRibbon.UA
{
    /// <summary>
    /// Struct to hold the collected data by the UA wizard.
    /// </summary>
    public struct CollectedData
    {
        /// <summary>
        /// If the collection was a success or not.
        /// </summary>
        public bool Success;
        /// <summary>
        /// All the pages of the wizard and their respective metadata.
        /// </summary>
        public List<ObjectInspectorControl> Pages;
        /// <summary>
        /// The additional information gathered before starting the wizard.
        /// </summary>
        public JSONObject ComplementaryInformation;
        /// <summary>
        /// The Form editor metadata.
        /// </summary>
        public JSONObject FormEditor;
        /// <summary>
        /// The Form editor redact metadata.
        /// </summary>
        public JSONArray FormEditorRedact;
    }
}
