/*
 * Turns a JSON definition of e-invoice fields into two lists of item groups, one for mandatory
 * items and one for optional items. The JSON section to read is chosen through FormatGuidelineIds,
 * so several formats share one definition. Each group's items get a localized label and help text,
 * a color, a path and a type, and the type decides which list they join. Any exception stops
 * parsing, is logged, and leaves the out lists with whatever had been added up to that point.
 */
using AddinRibbon.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using AddinRibbon.Interfaces;
using AddinRibbon.EInvoice;
using App.Strings;

namespace AddinRibbon.Native
{
    internal static class EInvoiceParser
    {
        /// <summary>
        /// Maps each format to the key of its JSON section. A format absent from this map makes the
        /// lookup in ParseItemGroups throw, which its catch logs, returning empty lists.
        /// </summary>
        public static Dictionary<EInvoiceFormat, string> FormatGuidelineIds = new Dictionary<EInvoiceFormat, string>{
            { EInvoiceFormat.ZUGFeRD10Basic, "zugferd10Basic" },
            { EInvoiceFormat.ZUGFeRD10Comfort, "zugferd10Comfort" },

            { EInvoiceFormat.ZUGFeRD23Basic, "zugferd23Basic" },
            { EInvoiceFormat.ZUGFeRD23Comfort, "zugferd23Comfort" },
            { EInvoiceFormat.ZUGFeRD23Extended, "zugferd23Extended" },

            { EInvoiceFormat.XRechnung200, "xrechnung200" },
            { EInvoiceFormat.XRechnung220, "xrechnung200" }, // Same mandatory items as version 2.0.0
            { EInvoiceFormat.XRechnung231, "xrechnung200" }, // Same mandatory items as version 2.0.0
            { EInvoiceFormat.XRechnung302, "xrechnung200" }, // Same mandatory items as version 2.0.0

            { EInvoiceFormat.FacturXBasic, "zugferd23Basic" }, // Same mandatory items as ZUGFeRD 2.3 Basic
            { EInvoiceFormat.FacturXComfort, "zugferd23Comfort"}, // Same mandatory items as ZUGFeRD 2.3 Comfort

            { EInvoiceFormat.FatturaPA, "fatturaPA" }
        };


        /// <summary>
        /// Both out lists are assigned before the try block, so callers always receive non-null
        /// lists, even when the input is null, malformed or causes an exception partway through.
        /// </summary>
        public static void ParseItemGroups(JSONNode jsonItems, EInvoiceFormat format, System.Globalization.CultureInfo cultureInfo, out List<EInvoiceItemGroup> mandatoryItems, out List<EInvoiceItemGroup> optionalItems)
        {
            mandatoryItems = new List<EInvoiceItemGroup>();
            optionalItems = new List<EInvoiceItemGroup>();
            try
            {
                if (jsonItems != null)
                {
                    if (jsonItems.IsObject)
                    {
                        if (jsonItems[FormatGuidelineIds[format]].IsObject)
                        {
                            JSONObject definition = jsonItems[FormatGuidelineIds[format]].AsObject;
                            if (definition["groups"].IsArray)
                            {
                                // Each array element is cast to JSONObject. An element that is not
                                // an object throws, and the outer catch then ends parsing for all
                                // remaining groups.
                                foreach (JSONObject jsonGroup in definition["groups"].AsArray)
                                {
                                    string groupLabel = GetLanguageDependentLabel(jsonGroup["label"], cultureInfo);
                                    if (jsonGroup["items"].IsArray)
                                    {
                                        List<EInvoiceItem> mandatories = new List<EInvoiceItem>();
                                        List<EInvoiceItem> optionals = new List<EInvoiceItem>();

                                        foreach (JSONObject jsonItem in jsonGroup["items"].AsArray)
                                        {
                                            // GetArrayElement substitutes its default only when
                                            // the node compares equal to null, so an item without
                                            // a disabled flag counts as enabled.
                                            if (!(bool)GetArrayElement(jsonItem["disabled"], new JSONBool(false)))
                                            {
                                                string label = GetLanguageDependentLabel(jsonItem["label"], cultureInfo);
                                                // The help text is read from the item property whose
                                                // name StringTable.Text112() returns, and it is
                                                // localized the same way as the label.
                                                string helpText = GetLanguageDependentLabel(jsonItem[StringTable.Text112()], cultureInfo);
                                                string helpTextStringId = (string)GetArrayElement(jsonItem["helpTextStringId"], new JSONString(""));
                                                // Color falls back to the string "#000000" when
                                                // missing, while a value without a leading '#' or
                                                // one that fails hex parsing leaves the opaque Black
                                                // set on the next line.
                                                string colorCode = (string)GetArrayElement(jsonItem["color"], new JSONString("#000000"));
                                                System.Drawing.Color color = System.Drawing.Color.Black;
                                                if (colorCode.StartsWith("#"))
                                                {
                                                    int colorValue;
                                                    // Every '#' is stripped and the rest is parsed as
                                                    // hex. Eight digits wrap into a negative int, so
                                                    // "#FFFF0000" parses to 0xFFFF0000 and gives opaque
                                                    // red.
                                                    if (int.TryParse(colorCode.Replace("#", ""),
                                                        System.Globalization.NumberStyles.HexNumber,
                                                        System.Globalization.CultureInfo.InvariantCulture,
                                                        out colorValue))
                                                    {
                                                        // FromArgb(int) takes alpha from the top byte, so
                                                        // six-digit codes get alpha 0. For example,
                                                        // "#FF0000" becomes 0x00FF0000, red with zero alpha,
                                                        // and the default "#000000" gives zero-alpha black.
                                                        color = System.Drawing.Color.FromArgb(colorValue);
                                                    }
                                                }

                                                string path = (string)GetArrayElement(jsonItem["path"], new JSONString(""));

                                                // A missing type defaults to 1, and the number is
                                                // cast to EInvoiceItemType without any range check.
                                                EInvoiceItemType itemType = (EInvoiceItemType)GetArrayElement(jsonItem["type"], new JSONNumber(1)).AsInt;
                                                // Optional and OptionalDefaulted items go into the
                                                // optionals list, and every other type goes into the
                                                // mandatories list.
                                                if (itemType == EInvoiceItemType.Optional || itemType == EInvoiceItemType.OptionalDefaulted)
                                                {
                                                    optionals.Add(new EInvoiceItem(label, helpText, color, itemType, path, helpTextStringId));
                                                }
                                                else
                                                {
                                                    mandatories.Add(new EInvoiceItem(label, helpText, color, itemType, path, helpTextStringId));
                                                }
                                            }
                                        }

                                        // A group is added to a list only when it contributed
                                        // items to that list, so the same group label can appear
                                        // in both results.
                                        if (mandatories.Count > 0)
                                        {
                                            if (format == EInvoiceFormat.XRechnung200 || format == EInvoiceFormat.XRechnung220 || format == EInvoiceFormat.XRechnung231)
                                            {
                                                // In XRechnung 2 the property payment means is handeled as group
                                                // To avoid wrong error markers we remove the value in this field
                                                try
                                                {
                                                    // First throws when no mandatory item has the path
                                                    // "payment_means"; the empty catch absorbs that, and
                                                    // the group is kept unchanged.
                                                    EInvoiceItem paymentMeansItem = mandatories.Where(m => m.Path == "payment_means").First();
                                                    mandatories.Remove(paymentMeansItem);
                                                }
                                                catch
                                                {
                                                    // Nothing to do in case we not found the associated item
                                                }
                                            }
                                            // The count was checked before the removal, so a group
                                            // whose only mandatory item was payment_means is still
                                            // added, with an empty item list.
                                            mandatoryItems.Add(new EInvoiceItemGroup(groupLabel, mandatories));
                                        }
                                        if (optionals.Count > 0)
                                        {
                                            optionalItems.Add(new EInvoiceItemGroup(groupLabel, optionals));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QuickLogger.LogError($"Error getting missing E-Invoice data. {ex}");
            }
        }

        /// <summary>
        /// Returns the given node unless it compares equal to null, in which case the supplied
        /// default node is returned.
        /// </summary>
        private static JSONNode GetArrayElement(JSONNode value, JSONNode defaultValue)
        {
            return value != null ? value : defaultValue;
        }
        /// <summary>
        /// Looks up the label under the culture's LCID as a decimal string, falls back to a
        /// "default" key, and returns "" when the label is missing, is not an object, or has
        /// neither key.
        /// </summary>
        private static string GetLanguageDependentLabel(JSONNode label, System.Globalization.CultureInfo cultureInfo)
        {
            // For example, de-DE has LCID 1031, so its text is read from the key "1031".
            string cultureCode = cultureInfo.LCID.ToString();
            if (label != null)
            {
                if (label.IsObject)
                {
                    JSONObject languageLabels = label.AsObject;
                    if (languageLabels[cultureCode] != null)
                    {
                        // The JSON node is converted implicitly to its string value on return.
                        return languageLabels[cultureCode];
                    }
                    else if (languageLabels["default"] != null)
                    {
                        return languageLabels["default"];
                    }
                }
            }
            return "";
        }
    }
}
