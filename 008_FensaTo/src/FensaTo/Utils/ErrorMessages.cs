/*
 * Messages of the address detection and of the detection-file check (Analysis.Validator).
 */
namespace FensaTo.Utils
{
    public static class ErrorMessages
    {
        public const string ERR_INVALID_DETECTION_RULES = "The sender and recipient rules of the check mask are missing.";
        public const string ERR_JSON_DETECTION_FILE_DOESNT_EXIST = "The detection file does not exist.";
        public const string ERR_JSON_FIELD_MISSING_BEG = "Missing field '";
        public const string ERR_JSON_FIELD_MISSING_END = "'";
        public const string ERR_JSON_FIELD_TYPE_ERROR = "A field has the wrong type.";
        public const string ERR_JSON_CHECKMASK_RULE_EMPTY = "A check mask rule is empty or incomplete.";
        public const string ERR_JSON_CHECKMASK_RULE_EMPTY_MANDATORY = "The mandatory check mask rule is empty.";
        public const string ERR_JSON_CHECKMASK_RULE_EMPTY_FORBIDDEN = "The forbidden check mask rule is empty or incomplete.";
        public const string ERR_JSON_RECIPIENT_MISSING = "The recipient address does not match the address type.";
        public const string ERR_JSON_SENDER_MISSING = "The sender address does not match the address type.";
        public const string ERR_JSON_OUTPUT_ADDRESS_TYPE_NOT_SUPPORTED = "The address type is not supported.";
        public const string ERR_JSON_OUTPUT_ADDRESS_INVALID = "The target address box must have four values.";
        public const string ERR_JSON_INPUT_ADDRESS_INVALID = "The original address box must have four values.";
        public const string ERR_JSON_OUTPUT_ADDRESS_EXISTS = "A target address box is given without a recipient address.";
        public const string ERR_JSON_OUTPUT_ADDRESS_INVALID_COLS = "The target address box ends left of its start.";
        public const string ERR_JSON_OUTPUT_ADDRESS_INVALID_ROWS = "The target address box ends above its start.";
        public const string ERR_JSON_ORIGINAL_ADDRESS_EXISTS = "An original address box is given without a sender address.";
        public const string ERR_JSON_ORIGINAL_ADDRESS_INVALID_COLS = "The original address box ends left of its start.";
        public const string ERR_JSON_ORIGINAL_ADDRESS_INVALID_ROWS = "The original address box ends above its start.";
    }
}
