/*
 * Collects every form control in the window's document and converts them into two JSON results: a
 * form object whose Kids hold each control's PDF field descriptions, and an array of redaction
 * entries, one per control, covering that control's rectangle. Screen updating is switched off
 * during collection and switched back on in a finally block. With no controls, the form object
 * stays empty and the redaction array has no entries.
 */
using AddinRibbon;
using BrewerSettings = AddinRibbon.BrewerSettings;
using SydeRel.Utils;
using DocumentFormat.OpenXml.Wordprocessing;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;

namespace SydeRel.FormFields
{
    public static class FormFields
    {
        public static Tuple<SimpleJSON.JSONObject, SimpleJSON.JSONArray> Export(Microsoft.Office.Interop.Word.Application App, Microsoft.Office.Interop.Word.Window Window, BrewerSettings.CheckBoxStyle CheckBoxStyle)
        {
            App.ScreenUpdating = false;

            // Records whether field codes were shown, so the finally block turns them back on only
            // in that case.
            bool HideFieldCodesEnabled = false;
            List<FormControl> Controls;
            try
            {
                HideFieldCodesEnabled = Window.View.ShowFieldCodes;
                // Field codes are hidden during collection so positions are measured on the
                // displayed field results, then restored, also when collecting fails.
                if(HideFieldCodesEnabled)
                {
                    Window.View.ShowFieldCodes = false;
                }

                Controls = FormControl.CollectControls(Window.Document, CheckBoxStyle, DocumentUtils.IsRTFOrCompatibilityMode(App, Window.Document));
            }
            finally
            {
                if(HideFieldCodesEnabled)
                {
                    Window.View.ShowFieldCodes = true;
                }

                App.ScreenUpdating = true;
            }

            SimpleJSON.JSONNode Form = new SimpleJSON.JSONObject();
            var Redact = new SimpleJSON.JSONArray();
            if (Controls.Count > 0)
            {
                var PDFControls = new SimpleJSON.JSONArray();
                Controls.ForEach((Control) =>
                {
                    // Page is written as a string, while the Rect values are numbers read from the
                    // overridable Rect properties rather than from the placement values.
                    Redact.Add(new SimpleJSON.JSONObject {
                        ["Type"] = "Redact",
                        ["Page"] = Control.Page.ToString(),
                        ["Rect"] = new SimpleJSON.JSONArray {
                            new SimpleJSON.JSONObject {
                                ["Left"] = Control.RectLeft,
                                ["Top"] = Control.RectTop,
                                ["Width"] = Control.RectWidth,
                                ["Height"] = Control.RectHeight,
                            }
                        }
                    });

                    foreach (var Kid in Control.GetPDFRepresentation())
                    {
                        PDFControls.Add(Kid);
                    }
                });
                Form["Kids"] = PDFControls;
            }
            return new Tuple<SimpleJSON.JSONObject, SimpleJSON.JSONArray>((SimpleJSON.JSONObject)Form, Redact);
        }
    }
}
