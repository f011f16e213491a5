/*
 * Settings for one detection run; copies of the struct share the same two HashSet instances.
 */
using System.Collections.Generic;

namespace FensaTo.AddressExtraction
{
    public struct DetectionInfo
    {
        public string InputFile;
        public HashSet<string> FailedMandatory, FailedForbidden;
        public bool UseOCRAsFallback;
        public bool TestMode;
        public TargetAddressesRule Rules;
        public bool GermanizeAndUppercaseCountry;
    }
}
