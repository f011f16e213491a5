/*
 * Internal contract for objects that expose JSON metadata with a label, identifier, description
 * and state flags.
 */
using SimpleJSON;

namespace AddinRibbon.Native{
    internal interface IMetadataSource {
        JSONObject GetMetadata();
        bool IsReady();
        bool IsEnabled();
        string GetLabel();
        bool IsVisible();
        bool IsLocked();
        string GetDescription();
        string GetIdentifier();
    }
}
