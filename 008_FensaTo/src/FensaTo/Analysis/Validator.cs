/*
 * Checks a detection settings file that sits next to a given file, named after it with a
 * _DETECTION suffix. The first problem found is written to a sibling _VALIDATION_ERROR file.
 * Checks run in a fixed order: all required keys present, then each key's JSON type, then the
 * mandatory and forbidden checkmask strings, then how the target address type fits the full
 * address strings, and last the two coordinate arrays. Each check throws, and the single catch
 * turns the message into the error file, so the caller gets no return value and a valid file
 * produces no output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FensaTo.Utils;
using SimpleJSON;

namespace FensaTo.Analysis
{
    public class Validator
    {
        /// <summary>
        /// FileName serves only as the prefix for the two sibling files; the file with that exact
        /// name is never opened.
        /// </summary>
        public static void Validate(string FileName)
        {
            try
            {
                // A missing settings file is reported through the same error file as any failed
                // check.
                if (!File.Exists(FileName + "_DETECTION"))
                {
                    throw new Exception(ErrorMessages.ERR_JSON_DETECTION_FILE_DOESNT_EXIST);
                }

                // Any exception from reading or parsing the file also ends in the catch at the
                // bottom.
                JSONNode Root = JSON.Parse(File.ReadAllText(FileName + "_DETECTION"));
                // In SimpleJSON, looking up an absent key gives a node that compares equal to
                // null, and this test relies on that to spot missing keys.
                Action<string> CheckField = delegate (string Field)
                {
                    if (Root[Field] == null)
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_FIELD_MISSING_BEG + Field + ErrorMessages.ERR_JSON_FIELD_MISSING_END);
                    }
                };

                // Check we have every required field in the settings file
                CheckField(FensaTo.UI.Constants.SETTINGS_VERSION);
                CheckField(FensaTo.UI.Constants.SETTINGS_USE_ALL_CHECKMASK_RULES);
                CheckField(FensaTo.UI.Constants.SETTINGS_MANDATORY_CHECKMASK_RULE);
                CheckField(FensaTo.UI.Constants.SETTINGS_TARGET_ADDRESSES_TYPE);
                CheckField(FensaTo.UI.Constants.SETTINGS_APPLY_ROB_RULE);
                CheckField(FensaTo.UI.Constants.SETTINGS_FORBIDDEN_CHECKMASK_RULE);
                CheckField(FensaTo.UI.Constants.SETTINGS_FULL_RECIPIENT_ADDRESS);
                CheckField(FensaTo.UI.Constants.SETTINGS_FULL_SENDER_ADDRESS);
                CheckField(FensaTo.UI.Constants.SETTINGS_TARGET_ADDRESSES);
                CheckField(FensaTo.UI.Constants.SETTINGS_ORIGINAL_ADDRESSES);
                // Every presence check runs before any type check, so a file that lacks a key
                // reports the missing-field message even if other keys have wrong types.
                CheckField(FensaTo.UI.Constants.SETTINGS_USE_OCR_AS_FALLBACK);

                // Check field types
                if (!Root[FensaTo.UI.Constants.SETTINGS_VERSION].IsNumber)
                {
                    // Every type check throws the same generic type error, so the message does not
                    // name the key that failed.
                    throw new Exception(ErrorMessages.ERR_JSON_FIELD_TYPE_ERROR);
                }

                if (!Root[FensaTo.UI.Constants.SETTINGS_USE_ALL_CHECKMASK_RULES].IsBoolean)
                {
                    throw new Exception(ErrorMessages.ERR_JSON_FIELD_TYPE_ERROR);
                }

                if (!Root[FensaTo.UI.Constants.SETTINGS_MANDATORY_CHECKMASK_RULE].IsString)
                {
                    throw new Exception(ErrorMessages.ERR_JSON_FIELD_TYPE_ERROR);
                }

                if (!Root[FensaTo.UI.Constants.SETTINGS_TARGET_ADDRESSES_TYPE].IsString)
                {
                    throw new Exception(ErrorMessages.ERR_JSON_FIELD_TYPE_ERROR);
                }

                if (!Root[FensaTo.UI.Constants.SETTINGS_APPLY_ROB_RULE].IsBoolean)
                {
                    throw new Exception(ErrorMessages.ERR_JSON_FIELD_TYPE_ERROR);
                }

                if (!Root[FensaTo.UI.Constants.SETTINGS_FORBIDDEN_CHECKMASK_RULE].IsString)
                {
                    throw new Exception(ErrorMessages.ERR_JSON_FIELD_TYPE_ERROR);
                }

                if (!Root[FensaTo.UI.Constants.SETTINGS_FULL_RECIPIENT_ADDRESS].IsString)
                {
                    throw new Exception(ErrorMessages.ERR_JSON_FIELD_TYPE_ERROR);
                }

                if (!Root[FensaTo.UI.Constants.SETTINGS_FULL_SENDER_ADDRESS].IsString)
                {
                    throw new Exception(ErrorMessages.ERR_JSON_FIELD_TYPE_ERROR);
                }

                if (!Root[FensaTo.UI.Constants.SETTINGS_TARGET_ADDRESSES].IsArray)
                {
                    throw new Exception(ErrorMessages.ERR_JSON_FIELD_TYPE_ERROR);
                }

                if (!Root[FensaTo.UI.Constants.SETTINGS_ORIGINAL_ADDRESSES].IsArray)
                {
                    throw new Exception(ErrorMessages.ERR_JSON_FIELD_TYPE_ERROR);
                }

                if (!Root[FensaTo.UI.Constants.SETTINGS_USE_OCR_AS_FALLBACK].IsBoolean)
                {
                    throw new Exception(ErrorMessages.ERR_JSON_FIELD_TYPE_ERROR);
                }

                if (!String.IsNullOrEmpty(Root[FensaTo.UI.Constants.SETTINGS_MANDATORY_CHECKMASK_RULE]))
                {
                    // A non-empty mandatory string is parsed into rule ids. Ids from both returned
                    // sets count toward the rule total.
                    CheckMaskUtils.CheckMaskViolationToShapes(Root[FensaTo.UI.Constants.SETTINGS_MANDATORY_CHECKMASK_RULE], out HashSet<string> mandatoryIds, out HashSet<string> forbiddenIds);
                    int totalrules = mandatoryIds.Count + forbiddenIds.Count;
                    // Each rule needs at least seven semicolons, plus one between neighbouring
                    // rules, which gives 8n - 1 in all: two rules need 15 and three need 23.
                    int minSemicolons = 7 * totalrules + totalrules - 1;
                    int semicolonCount = Root[FensaTo.UI.Constants.SETTINGS_MANDATORY_CHECKMASK_RULE].Value.Count(x => x == ';');
                    // A string in which no rules are recognised fails even if it contains
                    // semicolons.
                    if (totalrules == 0 || semicolonCount < minSemicolons)
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_CHECKMASK_RULE_EMPTY);
                    }
                }
                else
                {
                    // An empty mandatory rule is accepted only when the use-all-rules flag is
                    // true.
                    if (!Root[FensaTo.UI.Constants.SETTINGS_USE_ALL_CHECKMASK_RULES].AsBool)
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_CHECKMASK_RULE_EMPTY_MANDATORY);
                    }
                }
                if (!String.IsNullOrEmpty(Root[FensaTo.UI.Constants.SETTINGS_FORBIDDEN_CHECKMASK_RULE]))
                {
                    // The forbidden string goes through the same parse and semicolon count as the
                    // mandatory one, but throws the forbidden-specific message.
                    CheckMaskUtils.CheckMaskViolationToShapes(Root[FensaTo.UI.Constants.SETTINGS_FORBIDDEN_CHECKMASK_RULE], out HashSet<string> mandatoryIds, out HashSet<string> forbiddenIds);
                    int totalrules = mandatoryIds.Count + forbiddenIds.Count;
                    int minSemicolons = 7 * totalrules + totalrules - 1;
                    int semicolonCount = Root[FensaTo.UI.Constants.SETTINGS_FORBIDDEN_CHECKMASK_RULE].Value.Count(x => x == ';');
                    if (totalrules == 0 || semicolonCount < minSemicolons)
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_CHECKMASK_RULE_EMPTY_FORBIDDEN);
                    }
                }
                else
                {
                    // An empty forbidden rule passes if either the use-all-rules flag or the ROB
                    // flag is true.
                    if (!Root[FensaTo.UI.Constants.SETTINGS_USE_ALL_CHECKMASK_RULES].AsBool && !Root[FensaTo.UI.Constants.SETTINGS_APPLY_ROB_RULE].AsBool)
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_CHECKMASK_RULE_EMPTY_FORBIDDEN);
                    }
                }

                // Five type strings are accepted, each with its own pattern of required or
                // forbidden address text; any other value throws the not-supported error.
                string TargetAddressesType = Root[FensaTo.UI.Constants.SETTINGS_TARGET_ADDRESSES_TYPE].Value;
                if (TargetAddressesType == FensaTo.UI.Strings._FULL_ADDRESS_TYPE_ || TargetAddressesType == FensaTo.UI.Strings._FULL_RECIPIENT_ADDRESS_ONLY_TYPE_)
                {
                    // Both full types need recipient text that is not blank; whitespace alone
                    // counts as missing here.
                    if (String.IsNullOrWhiteSpace(Root[FensaTo.UI.Constants.SETTINGS_FULL_RECIPIENT_ADDRESS].Value))
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_RECIPIENT_MISSING);
                    }

                    // Only the full address type needs the sender; recipient-only needs none.
                    if (TargetAddressesType == FensaTo.UI.Strings._FULL_ADDRESS_TYPE_ && String.IsNullOrWhiteSpace(Root[FensaTo.UI.Constants.SETTINGS_FULL_SENDER_ADDRESS].Value))
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_SENDER_MISSING);
                    }
                }
                else if (TargetAddressesType == FensaTo.UI.Strings._FULL_SENDER_ADDRESS_ONLY_TYPE_)
                {
                    // In sender-only mode any recipient text is rejected, whitespace included,
                    // because this test uses IsNullOrEmpty; the error raised is the recipient
                    // message.
                    if (!String.IsNullOrEmpty(Root[FensaTo.UI.Constants.SETTINGS_FULL_RECIPIENT_ADDRESS].Value))
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_RECIPIENT_MISSING);
                    }

                    if (String.IsNullOrWhiteSpace(Root[FensaTo.UI.Constants.SETTINGS_FULL_SENDER_ADDRESS].Value))
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_SENDER_MISSING);
                    }
                }
                else if (TargetAddressesType == FensaTo.UI.Strings._SHORT_ADDRESS_TYPE_)
                {
                    // The short type needs a recipient and rejects any sender text, whitespace
                    // included.
                    if (String.IsNullOrWhiteSpace(Root[FensaTo.UI.Constants.SETTINGS_FULL_RECIPIENT_ADDRESS].Value))
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_RECIPIENT_MISSING);
                    }

                    if (!String.IsNullOrEmpty(Root[FensaTo.UI.Constants.SETTINGS_FULL_SENDER_ADDRESS].Value))
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_SENDER_MISSING);
                    }
                }
                else if (TargetAddressesType == FensaTo.UI.Strings._NO_ADDRESSES_TYPE_)
                {
                    // The no-addresses type rejects any text in either address field.
                    if (!String.IsNullOrEmpty(Root[FensaTo.UI.Constants.SETTINGS_FULL_RECIPIENT_ADDRESS].Value))
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_RECIPIENT_MISSING);
                    }

                    if (!String.IsNullOrEmpty(Root[FensaTo.UI.Constants.SETTINGS_FULL_SENDER_ADDRESS].Value))
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_SENDER_MISSING);
                    }
                }
                else
                {
                    throw new Exception(ErrorMessages.ERR_JSON_OUTPUT_ADDRESS_TYPE_NOT_SUPPORTED);
                }

                // Ensure that any target address will always be the 4-element array [0,0,0,0]=[X0,Y0,X1,Y1]
                if (Root[FensaTo.UI.Constants.SETTINGS_TARGET_ADDRESSES].AsArray.Count != 4)
                {
                    throw new Exception(ErrorMessages.ERR_JSON_OUTPUT_ADDRESS_INVALID);
                }
                // The original addresses array must also have exactly four elements, read as [X0,
                // Y0, X1, Y1].
                if (Root[FensaTo.UI.Constants.SETTINGS_ORIGINAL_ADDRESSES].AsArray.Count != 4)
                {
                    throw new Exception(ErrorMessages.ERR_JSON_INPUT_ADDRESS_INVALID);
                }

                // Enforce that target address is null iff no recipient address is available
                if (String.IsNullOrEmpty(Root[FensaTo.UI.Constants.SETTINGS_FULL_RECIPIENT_ADDRESS].Value))
                {
                    // An empty recipient string requires the target array to be all zeros. A
                    // whitespace-only recipient is not empty here, so it goes to the ordering
                    // checks below instead.
                    if ((Root[FensaTo.UI.Constants.SETTINGS_TARGET_ADDRESSES].AsArray[0].AsInt != 0) ||
                        (Root[FensaTo.UI.Constants.SETTINGS_TARGET_ADDRESSES].AsArray[1].AsInt != 0) ||
                        (Root[FensaTo.UI.Constants.SETTINGS_TARGET_ADDRESSES].AsArray[2].AsInt != 0) ||
                        (Root[FensaTo.UI.Constants.SETTINGS_TARGET_ADDRESSES].AsArray[3].AsInt != 0))
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_OUTPUT_ADDRESS_EXISTS);
                    }
                }
                else
                {
                    // A present recipient needs X0 < X1 and Y0 < Y1: [10, 20, 110, 80] passes,
                    // [110, 20, 10, 80] fails the column test, and [10, 80, 110, 80] fails the row
                    // test.
                    if (Root[FensaTo.UI.Constants.SETTINGS_TARGET_ADDRESSES].AsArray[0].AsInt >= Root[FensaTo.UI.Constants.SETTINGS_TARGET_ADDRESSES].AsArray[2].AsInt)
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_OUTPUT_ADDRESS_INVALID_COLS);
                    }

                    if (Root[FensaTo.UI.Constants.SETTINGS_TARGET_ADDRESSES].AsArray[1].AsInt >= Root[FensaTo.UI.Constants.SETTINGS_TARGET_ADDRESSES].AsArray[3].AsInt)
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_OUTPUT_ADDRESS_INVALID_ROWS);
                    }
                }

                // Enforce that input address is null iff no sender address is available
                if (String.IsNullOrEmpty(Root[FensaTo.UI.Constants.SETTINGS_FULL_SENDER_ADDRESS].Value))
                {
                    // The original address box follows the same rule tied to the sender string:
                    // all zeros when it is empty, otherwise ordered corners.
                    if ((Root[FensaTo.UI.Constants.SETTINGS_ORIGINAL_ADDRESSES].AsArray[0].AsInt != 0) ||
                        (Root[FensaTo.UI.Constants.SETTINGS_ORIGINAL_ADDRESSES].AsArray[1].AsInt != 0) ||
                        (Root[FensaTo.UI.Constants.SETTINGS_ORIGINAL_ADDRESSES].AsArray[2].AsInt != 0) ||
                        (Root[FensaTo.UI.Constants.SETTINGS_ORIGINAL_ADDRESSES].AsArray[3].AsInt != 0))
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_ORIGINAL_ADDRESS_EXISTS);
                    }
                }
                else
                {
                    // Same corner ordering as the target box: [10, 20, 110, 80] passes, while
                    // equal or reversed X values throw the column error.
                    if (Root[FensaTo.UI.Constants.SETTINGS_ORIGINAL_ADDRESSES].AsArray[0].AsInt >= Root[FensaTo.UI.Constants.SETTINGS_ORIGINAL_ADDRESSES].AsArray[2].AsInt)
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_ORIGINAL_ADDRESS_INVALID_COLS);
                    }

                    if (Root[FensaTo.UI.Constants.SETTINGS_ORIGINAL_ADDRESSES].AsArray[1].AsInt >= Root[FensaTo.UI.Constants.SETTINGS_ORIGINAL_ADDRESSES].AsArray[3].AsInt)
                    {
                        throw new Exception(ErrorMessages.ERR_JSON_ORIGINAL_ADDRESS_INVALID_ROWS);
                    }
                }
            }
            catch (Exception ex)
            {
                // WriteAllText replaces any error file from an earlier run, but a run that passes
                // writes nothing, so an older error file stays where it is.
                File.WriteAllText(FileName + "_VALIDATION_ERROR", ex.Message);
            }
        }
    }
}
