using System.IO;
using FensaTo.Analysis;
using FensaTo.Utils;
using Xunit;

namespace FensaTo.Tests
{
    public class ValidatorTests
    {
        const string Valid = "{\"version\": 1, \"useAllCheckmaskRules\": false, \"mandatoryCheckmaskRule\": \"[First;mandatory;20mm;48mm;105mm;53mm;sender;0:0]\", " +
            "\"targetAddressesType\": \"_FULL_ADDRESS_TYPE_\", \"applyROBRule\": true, \"forbiddenCheckmaskRule\": \"\", " +
            "\"fullRecipientAddress\": \"Erika Muster\\nHauptstr. 5\\n54321 Berlin\", \"fullSenderAddress\": \"Max Muster Weg 1 12345 Stadt\", " +
            "\"targetAddresses\": [20, 70, 105, 90], \"originalAddresses\": [20, 48, 105, 53], \"useOCRAsFallback\": true}";

        static string Check(string Name, string Detection)
        {
            string File = Path.Combine(TestSetup.Folder, Name);
            if (Detection != null) System.IO.File.WriteAllText(File + "_DETECTION", Detection);
            Validator.Validate(File);
            return System.IO.File.Exists(File + "_VALIDATION_ERROR") ? System.IO.File.ReadAllText(File + "_VALIDATION_ERROR") : null;
        }

        [Fact]
        public void Validate_AcceptsACompleteDetectionFile()
        {
            Assert.Null(Check("valid.tif", Valid));
            Assert.Null(Check("recipientonly.tif", Valid.Replace("_FULL_ADDRESS_TYPE_", "_FULL_RECIPIENT_ADDRESS_ONLY_TYPE_").Replace("Max Muster Weg 1 12345 Stadt", "").Replace("[20, 48, 105, 53]", "[0, 0, 0, 0]")));
        }

        [Fact]
        public void Validate_WritesWhatIsWrongBesideTheFile()
        {
            Assert.Equal(ErrorMessages.ERR_JSON_DETECTION_FILE_DOESNT_EXIST, Check("none.tif", null));
            Assert.Equal("Missing field 'version'", Check("noversion.tif", Valid.Replace("\"version\"", "\"release\"")));
            Assert.Equal(ErrorMessages.ERR_JSON_FIELD_TYPE_ERROR, Check("type.tif", Valid.Replace("\"applyROBRule\": true", "\"applyROBRule\": \"yes\"")));
            Assert.Equal(ErrorMessages.ERR_JSON_CHECKMASK_RULE_EMPTY_FORBIDDEN, Check("forbidden.tif", Valid.Replace("\"applyROBRule\": true", "\"applyROBRule\": false")));
            Assert.Equal(ErrorMessages.ERR_JSON_RECIPIENT_MISSING, Check("type2.tif", Valid.Replace("_FULL_ADDRESS_TYPE_", "_NO_ADDRESSES_TYPE_")));
            Assert.Equal(ErrorMessages.ERR_JSON_OUTPUT_ADDRESS_INVALID_COLS, Check("cols.tif", Valid.Replace("[20, 70, 105, 90]", "[105, 70, 20, 90]")));
            Assert.Equal(ErrorMessages.ERR_JSON_INPUT_ADDRESS_INVALID, Check("count.tif", Valid.Replace("[20, 48, 105, 53]", "[20, 48, 105]")));
        }
    }
}
