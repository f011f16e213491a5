/*
 * Finds Word content controls in a document, wraps each supported kind in a subclass that records
 * where it sits on the page, and turns each wrapper into a JSON object for a PDF form overlay.
 * CollectContentControls walks Document.ContentControls and picks a wrapper class from the control
 * type. It then sets Top, Left, Page and sometimes Width from Word's position information for the
 * control's range. Each subclass overrides GetPDFRepresentation and returns a one-element list: a
 * JSON object holding the alternative text, a flag array and an array with one appearance
 * dictionary that gives the page and the rectangle. ContentControlTable holds shared string
 * values.
 */
using AddinRibbon.Utils;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using File = System.IO.File;
using IO = System.IO;
using ma;

namespace SydeRel.FormFields
{
    /// <summary>
    /// Abstract base for the wrappers: Control keeps the Word content control, and the base
    /// constructor sets a default size of 80 by 15 that subclass constructors then overwrite.
    /// </summary>
    abstract class ContentControl : FormControl
    {
        /// <summary>
        /// Returns one wrapper per supported control, in the order Word enumerates them; a document
        /// with no supported controls gives an empty list.
        /// </summary>
        public static List<ContentControl> CollectContentControls(Document Document)
        {
            List<ContentControl> ControlsToReturn = new List<ContentControl>();
            foreach (Microsoft.Office.Interop.Word.ContentControl ContentControlNow in Document.ContentControls)
            {
                // Stays null only on the paths that reach continue, so the code after the switch
                // always has a wrapper to fill in.
                ContentControl ControlAdded = null;
                switch (ContentControlNow.Type)
                {
                    case WdContentControlType.wdContentControlCheckBox:
                        ControlAdded = new ContentControlCheckBox(ContentControlNow);
                        break;
                    // Plain and rich text both map to ContentControlTextBox; that class checks the
                    // Word type again later to decide on the multi-line flag.
                    case WdContentControlType.wdContentControlText:
                        ControlAdded = new ContentControlTextBox(ContentControlNow);
                        break;
                    case WdContentControlType.wdContentControlRichText:
                        ControlAdded = new ContentControlTextBox(ContentControlNow);
                        break;
                    case WdContentControlType.wdContentControlComboBox:
                        ControlAdded = new ContentControlComboBox(ContentControlNow);
                        break;
                    // Pictures and any type not listed are skipped with continue, so they get no
                    // position lookup and do not appear in the result.
                    case WdContentControlType.wdContentControlPicture:
                        continue;

                    default:
                        continue;
                }

                // handle top and left
                ControlAdded.Top = (float)ContentControlNow.Range.Information[WdInformation.wdVerticalPositionRelativeToPage];
                ControlAdded.Left = (float)ContentControlNow.Range.Information[WdInformation.wdHorizontalPositionRelativeToPage];

                // handle width
                ControlAdded.Page = (int)ContentControlNow.Range.Information[WdInformation.wdActiveEndPageNumber];
                // Width is estimated as the horizontal distance from the control to the range that
                // follows it. For example, Left 100 and a next range at 180 give Width 80. If the
                // next range starts at or left of the control, for instance on the next line,
                // Width keeps its constructor default.
                float LeftDifferenceToNextObject = (float)ContentControlNow.Range.Next().Information[WdInformation.wdHorizontalPositionRelativeToPage];
                if (LeftDifferenceToNextObject > ControlAdded.Left)
                {
                    ControlAdded.Width = LeftDifferenceToNextObject - ControlAdded.Left;
                }
                ControlsToReturn.Add(ControlAdded);
            }

            return ControlsToReturn;
        }

        /// <summary>
        /// Runs before the subclass constructor body, so these defaults only survive where a
        /// subclass does not assign its own size.
        /// </summary>
        public ContentControl(Microsoft.Office.Interop.Word.ContentControl Control)
        {
            this.Control = Control;
            base.Width = 80F;
            base.Height = 15F;
        }

        public Microsoft.Office.Interop.Word.ContentControl Control { get; set; }
    }

    /// <summary>
    /// Check box wrapper: sized to a CheckSideLength square, 13 high, and exported with an empty
    /// flag array and the range's current text.
    /// </summary>
    class ContentControlCheckBox : ContentControl
    {
        public ContentControlCheckBox(Microsoft.Office.Interop.Word.ContentControl Control)
            : base(Control)
        {
            base.Width = CheckSideLength;
            base.Height = 13;
        }

        /// <summary>
        /// The rectangle is a CheckSideLength square shifted down by half of (Height minus
        /// CheckSideLength), which centres it vertically within the control's height while keeping
        /// the same Left.
        /// </summary>
        public override List<SimpleJSON.JSONObject> GetPDFRepresentation()
        {
            List<SimpleJSON.JSONObject> ReturnList = new List<SimpleJSON.JSONObject>();
            SimpleJSON.JSONObject AppearanceStreamDictionary = new SimpleJSON.JSONObject
            {
                { sa.CN(), Page} ,
                { sa.ko(), sa.dT() } ,
                { sa.fI(), new SimpleJSON.JSONArray
                {
                    base.Left,
                    (base.Top + (base.Height - CheckSideLength) / 2),
                    CheckSideLength,
                    CheckSideLength
                } }
            };

            SimpleJSON.JSONObject PDFObject = new SimpleJSON.JSONObject
            {
                { sa.bB(), sa.lP() },
                { sa.kp(), AlternativeText },
                { sa.lQ(), new SimpleJSON.JSONArray() },
                { sa.jN(), Control.Range.Text.ToString() } ,
                { sa.GF(), new SimpleJSON.JSONArray
                {
                    AppearanceStreamDictionary
                } }
            };
            ReturnList.Add(PDFObject);
            return ReturnList;
        }
        /// <summary>
        /// Side length of the exported check square; the constructor also uses it as the control's
        /// width.
        /// </summary>
        const int CheckSideLength = 10;
    }

    /// <summary>
    /// Combo box wrapper: exports a fixed two-entry flag array plus the text of every dropdown
    /// entry.
    /// </summary>
    class ContentControlComboBox : ContentControl
    {
        public ContentControlComboBox(Microsoft.Office.Interop.Word.ContentControl Control)
            : base(Control)
        {
            base.Width = 80;
            base.Height = 15;
        }

        public override List<SimpleJSON.JSONObject> GetPDFRepresentation()
        {
            List<SimpleJSON.JSONObject> ReturnList = new List<SimpleJSON.JSONObject>();
            SimpleJSON.JSONObject AppearanceStreamDictionary = new SimpleJSON.JSONObject
            {
                { sa.CN(), Page} ,
                { sa.ko(), sa.dT() } ,
                { sa.fI(), new SimpleJSON.JSONArray { Left, Top, Width, Height } }
            };

            SimpleJSON.JSONArray FlagArray = new SimpleJSON.JSONArray { sa.lR(), sa.lr() };

            SimpleJSON.JSONArray OptionsArrary = new SimpleJSON.JSONArray();
            // Options keep the order of DropdownListEntries; a control with no entries gives an
            // empty options array.
            foreach (ContentControlListEntry Entry in Control.DropdownListEntries)
            {
                OptionsArrary.Add(Entry.Text);
            }

            SimpleJSON.JSONObject PDFObject = new SimpleJSON.JSONObject
            {
                { sa.bB(), sa.lT() },
                { sa.kp(), AlternativeText },
                { sa.lQ(), FlagArray },
                { sa.lt(), OptionsArrary },
                { sa.GF(), new SimpleJSON.JSONArray
                {
                    AppearanceStreamDictionary
                } }
            };
            ReturnList.Add(PDFObject);
            return ReturnList;
        }
    }

    /// <summary>
    /// Label wrapper: exports the range's text and its font size along with a one-entry flag array.
    /// </summary>
    class ContentControlLabel : ContentControl
    {
        public ContentControlLabel(Microsoft.Office.Interop.Word.ContentControl Control)
            : base(Control)
        {
            base.Width = 80;
            base.Height = 15;
        }

        public override List<SimpleJSON.JSONObject> GetPDFRepresentation()
        {
            List<SimpleJSON.JSONObject> ReturnList = new List<SimpleJSON.JSONObject>();
            SimpleJSON.JSONObject AppearanceStreamDictionary = new SimpleJSON.JSONObject
            {
                { sa.CN(), Page} ,
                { sa.ko(), sa.dT() } ,
                { sa.fI(), new SimpleJSON.JSONArray { Left, Top, Width, Height } }
            };

            SimpleJSON.JSONObject PDFObject = new SimpleJSON.JSONObject
            {
                { sa.bB(), sa.Cm() },
                { sa.kp(), AlternativeText },
                { sa.lQ(), new SimpleJSON.JSONArray { sa.lU() } },
                { sa.jN(), Control.Range.Text.ToString() } ,
                { sa.fv(), Control.Range.Font.Size } ,
                { sa.GF(), new SimpleJSON.JSONArray
                {
                    AppearanceStreamDictionary
                } }
            };
            ReturnList.Add(PDFObject);
            return ReturnList;
        }
    }
    /// <summary>
    /// Text box wrapper used for both plain and rich text content controls.
    /// </summary>
    class ContentControlTextBox : ContentControl
    {
        public ContentControlTextBox(Microsoft.Office.Interop.Word.ContentControl Control)
            : base(Control)
        {
            base.Width = 80;
            base.Height = 15;
        }

        /// <summary>
        /// Provies the PDF representation of the widget that will overlay the PDF form.
        /// </summary>
        public override List<SimpleJSON.JSONObject> GetPDFRepresentation()
        {
            List<SimpleJSON.JSONObject> ReturnList = new List<SimpleJSON.JSONObject>();
            SimpleJSON.JSONObject AppearanceStreamDictionary = new SimpleJSON.JSONObject
            {
                { sa.CN(), Page} ,
                { sa.ko(), sa.dT() } ,
                { sa.fI(), new SimpleJSON.JSONArray { Left, Top, Width, Height } }
            };

            SimpleJSON.JSONArray FlagArray = new SimpleJSON.JSONArray { sa.ly() };
            // The second flag is added only for plain text controls with MultiLine set. Because
            // the type test comes first, MultiLine is never read for rich text controls, and they
            // always get the single flag.
            if (Control.Type == WdContentControlType.wdContentControlText && Control.MultiLine) FlagArray.Add(sa.lZ());

            SimpleJSON.JSONObject PDFObject = new SimpleJSON.JSONObject
            {
                { sa.bB(), sa.Cm() },
                { sa.kp(), AlternativeText },
                { sa.lQ(), FlagArray},
                { sa.GF(), new SimpleJSON.JSONArray
                {
                    AppearanceStreamDictionary
                } }
            };

            ReturnList.Add(PDFObject);
            return ReturnList;
        }
    }

    /// <summary>
    /// Shared string values set once when the class is first used. Each LayoutTable variant appends
    /// its own suffix to LayoutTable, so all eight share that prefix.
    /// </summary>
    public static class ContentControlTable
    {
        public static string Regular = sa.g();
        public static string Plain = sa.fZ();
        public static string LayoutTable = sa.fz();
        public static string LayoutTableLRTB = LayoutTable + sa.GA();
        public static string LayoutTableTBLR = LayoutTable + sa.Ga();
        public static string LayoutTableRLTB = LayoutTable + sa.GB();
        public static string LayoutTableTBRL = LayoutTable + sa.Gb();
        public static string LayoutTableLRBT = LayoutTable + sa.GC();
        public static string LayoutTableBTLR = LayoutTable + sa.Gc();
        public static string LayoutTableRLBT = LayoutTable + sa.GD();
        public static string LayoutTableBTRL = LayoutTable + sa.Gd();
        public static string List = sa.GE();
    }
}
