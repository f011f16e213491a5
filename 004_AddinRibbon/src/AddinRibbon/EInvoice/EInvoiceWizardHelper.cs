/*
 * Turns a JSON description of e-invoice input fields into mandatory and optional item groups for a
 * chosen invoice format. The format is mapped to a top-level JSON key; each group and item under
 * it gets localized captions by culture LCID with a fallback to 1033, plus defaults for any
 * missing attributes. Items split by their Option value into two lists, and a group is emitted
 * into each list only when it has items there. Any exception is logged and leaves whatever was
 * collected so far.
 */
using AddinRibbon.Interfaces;
using AddinRibbon.Utils;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace AddinRibbon.EInvoice
{
    internal static class EInvoiceWizardHelper
    {
        /// <summary>
        /// Several formats share one JSON section: all four XRechnung versions read "XRECHNUNG1",
        /// and Factur-X reuses the ZUGFeRD 2 sections. A format missing here throws
        /// KeyNotFoundException, which the catch in ExtractEInvoiceData logs.
        /// </summary>
        public static Dictionary<EInvoiceFormat, string> EInvoiceMap = new Dictionary<EInvoiceFormat, string>()
        {
            { EInvoiceFormat.ZUGFeRD10Basic, "ZUGFeRD1BASIC" },
            { EInvoiceFormat.ZUGFeRD10Comfort, "ZUGFeRD1COMFORT" },
            { EInvoiceFormat.ZUGFeRD23Basic, "ZUGFeRD2BASIC" },
            { EInvoiceFormat.ZUGFeRD23Comfort, "ZUGFeRD2COMFORT" },
            { EInvoiceFormat.ZUGFeRD23Extended, "ZUGFeRD2EXTENDED" },
            { EInvoiceFormat.XRechnung200, "XRECHNUNG1" },
            { EInvoiceFormat.XRechnung220, "XRECHNUNG1" },
            { EInvoiceFormat.XRechnung231, "XRECHNUNG1" },
            { EInvoiceFormat.XRechnung302, "XRECHNUNG1" },
            { EInvoiceFormat.FacturXBasic, "ZUGFeRD2BASIC" },
            { EInvoiceFormat.FacturXComfort, "ZUGFeRD2COMFORT" },
            { EInvoiceFormat.FatturaPA, "ITALIA" },
        };

        /// <summary>
        /// Extracts the mandatory and optional fields from the Json per Invoice type
        /// </summary>
        public static void ExtractEInvoiceData(JSONNode Node, EInvoiceFormat Invoice, CultureInfo Culture, out List<EInvoiceItemGroup> Mandatory, out List<EInvoiceItemGroup> Optional)
        {
            // Assigned before the try so callers always get lists, empty if the JSON is missing or
            // malformed.
            Mandatory = new List<EInvoiceItemGroup>();
            Optional = new List<EInvoiceItemGroup>();

            try
            {
                if ((Node != null) && (Node.IsObject) && (Node.AsObject[EInvoiceMap[Invoice]].IsObject))
                {
                    JSONObject InvoiceType = Node.AsObject[EInvoiceMap[Invoice]].AsObject;
                    if (InvoiceType["Groups"].IsArray)
                    {
                        int LCID = Culture.LCID;
                        // Each array element is cast to JSONObject; an element of another kind
                        // throws, and groups already added are kept.
                        foreach (JSONObject Group in InvoiceType["Groups"].AsArray)
                        {
                            string GroupCaption = GetLocalized(Group["Title"], Culture);

                            if (Group["Items"].IsArray)
                            {
                                List<EInvoiceItem> Items = new List<EInvoiceItem>();
                                List<EInvoiceItem> ItemsOptional = new List<EInvoiceItem>();

                                foreach (JSONObject Item in Group["Items"].AsArray)
                                {
                                    // Items marked Hidden are skipped entirely; a missing flag
                                    // counts as visible.
                                    if ((bool)SafeNodeRead(Item["Hidden"], new JSONBool(false)) == false)
                                    {
                                        string Caption = GetLocalized(Item["Title"], Culture);
                                        string Hint = GetLocalized(Item["Hint"], Culture);
                                        string InitialValue = (string)SafeNodeRead(Item["InitialValue"], new JSONString(""));

                                        Color ForeColor = Color.Black;

                                        // The text must start with "#"; otherwise, or if the hex
                                        // fails to parse, the color stays black.
                                        string ColorString = (string)SafeNodeRead(Item["ForeColor"], new JSONString("#000000"));

                                        int i;
                                        // The parsed number is read as 32-bit ARGB, so the alpha
                                        // comes from the top two hex digits, e.g. "#FFFF0000" is
                                        // opaque red.
                                        if ((ColorString.StartsWith("#")) && (int.TryParse(ColorString.Replace("#", ""), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out i)))
                                            ForeColor = Color.FromArgb(i);

                                        string Path = (string)SafeNodeRead(Item["Path"], new JSONString(""));

                                        // A missing Option defaults to 1; every value except
                                        // Optional and OptionalDefaulted lands in the mandatory
                                        // list.
                                        EInvoiceItemType Type = (EInvoiceItemType)(SafeNodeRead(Item["Option"], new JSONNumber(1)).AsInt);

                                        if ((Type == EInvoiceItemType.Optional) || (Type == EInvoiceItemType.OptionalDefaulted))
                                        {
                                            ItemsOptional.Add(new EInvoiceItem(Caption, Hint, ForeColor, Type, Path, InitialValue));
                                        }
                                        else
                                        {
                                            Items.Add(new EInvoiceItem(Caption, Hint, ForeColor, Type, Path, InitialValue));
                                        }
                                    }
                                }

                                // The count is checked before the removal below, so a group whose
                                // only mandatory item is the buyer reference is still added, with
                                // an empty list.
                                if (Items.Count > 0)
                                {
                                    // XRechnung 3.0.2 is not included, so its buyer reference
                                    // stays in the list.
                                    if ((Invoice == EInvoiceFormat.XRechnung200) || (Invoice == EInvoiceFormat.XRechnung220) || (Invoice == EInvoiceFormat.XRechnung231))
                                    {
                                        try
                                        {
                                            // adding many data items resets some details (such as the sellers address), 
                                            // so we mustn't add the buyer reference after adding the mandatory fields.
                                            // Solution: add it to Mandatory but remove it from the list.
                                            EInvoiceItem BuyerRef = Items.Where<EInvoiceItem>(ei => (ei.Path == "Delivery/LocationID")).First<EInvoiceItem>();
                                            // If no item has that path, First throws and the empty
                                            // catch leaves the list unchanged.
                                            Items.Remove(BuyerRef);
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    // Mandatory and optional groups for the same JSON group share
                                    // the same caption.
                                    Mandatory.Add(new EInvoiceItemGroup(GroupCaption, Items));
                                }

                                if (ItemsOptional.Count > 0)
                                    Optional.Add(new EInvoiceItemGroup(GroupCaption, ItemsOptional));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QuickLogger.LogError(string.Format(@"[ExtractEInvoiceData]: {0}", ex));
            }
        }

        /// <summary>
        /// Returns the node unless it compares equal to null, in which case the supplied default
        /// stands in.
        /// </summary>
        private static JSONNode SafeNodeRead(JSONNode Node, JSONNode DefaultValue)
        {
            if (Node != null)
                return Node;
            else
                return DefaultValue;
        }

        /// <summary>
        /// localizes a JSON node by checking all available Targelanguages (by LCID) and choosing the one which matches.
        /// If no match was found en_US is tried. Returns an empty string if none was found.
        /// </summary>
        private static string GetLocalized(JSONNode Node, CultureInfo Culture)
        {
            // Language keys in the JSON are decimal LCIDs, e.g. "1031" for German (Germany).
            string Locale = Culture.LCID.ToString();

            if ((Node != null) && (Node.IsObject))
            {
                JSONObject Obj = Node.AsObject;
                if (Obj[Locale] != null)
                {
                    return Obj[Locale];
                }
                else if (Obj["1033"] != null)
                {
                    // default is en-US, if the selected language is not available
                    return Obj["1033"];
                }
            }

            // Also returned when the node is missing or is a plain string rather than an object.
            return "";
        }
    }
}
