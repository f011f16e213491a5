/*
 * Turns a JSON array of record descriptions into EMFRecordMetadata objects, one for each object
 * entry. Each object carries its record type, page, page size, rectangle, text and a list of
 * structure tags paired with string IDs. ParseRecords fills both lists, and Is only reads the tag
 * list.
 */
using kt;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace AddinRibbon.Utils
{
    public class EMFRecordMetadata
    {
        public ENHMETARECORD Type { get; set; }
        public int Page { get; set; }
        public Size PageDimension { get; set; }
        public Rect Rectangle { get; set; }
        /// <summary>
        /// Structure and StructureID are parallel lists: entry i of one belongs with entry i of the
        /// other, which ParseRecords enforces by requiring equal counts.
        /// </summary>
        public List<MSODOCEXSTRUCTTYPE> Structure { get; set; }
        public List<string> StructureID { get; set; }
        public string Text { get; set; }
        public RangeCoords CellCoords { get; set; }
        public bool IsRowHeader { get; set; } = false;
        public bool IsColHeader { get; set; } = false;

        /// <summary>
        /// Structure must be non-null; ParseRecords always sets it, but an instance built by hand
        /// leaves it null.
        /// </summary>
        public bool Is(MSODOCEXSTRUCTTYPE Block)
        {
            return Structure.Contains(Block);
        }

        public static List<EMFRecordMetadata> ParseRecords(string Records)
        {
            var Json  = JSONNode.Parse(Records);

            // Input that does not parse to an array yields null rather than an empty list, so
            // callers must handle both.
            if (Json != null && Json.IsArray)
            {
                var Parsed = new List<EMFRecordMetadata>();
                foreach(JSONNode Item in Json.AsArray)
                {
                    // Array entries that are not objects are skipped without a warning.
                    if(Item.IsObject)
                    {
                        var Record = Item.AsObject;

                        // Coordinates are rounded to two decimals, for example 12.3456 becomes
                        // 12.35. System.Windows.Size and Rect throw on a negative width or height,
                        // and that ends the whole parse.
                        var Metadata = new EMFRecordMetadata
                        {
                            Type = (ENHMETARECORD)Record[qq.cV()].AsInt,
                            Text = Record[qq.cv()]?.Value,
                            Page = Record[qq.m()],
                            PageDimension = new Size(Record[qq.cW()], Record[qq.cw()]),
                            Rectangle = new Rect(
                                Math.Round(Record[qq.cX()].AsDouble, 2), 
                                Math.Round(Record[qq.cx()].AsDouble, 2), 
                                Math.Round(Record[qq.cT()].AsDouble, 2), 
                                Math.Round(Record[qq.ct()].AsDouble, 2)),
                            Structure = new List<MSODOCEXSTRUCTTYPE>(),
                            StructureID = new List<string>(),
                        };

                        // Entries that are not numbers, or are not defined enum values, are
                        // dropped with a warning, which makes Structure shorter than StructureID.
                        foreach (JSONNode s in Record[qq.cY()].AsArray)
                        {
                            if (s.IsNumber && Enum.IsDefined(typeof(MSODOCEXSTRUCTTYPE), s.AsInt))
                            {
                                Metadata.Structure.Add((MSODOCEXSTRUCTTYPE)s.AsInt);
                            }
                            else
                            {
                                QuickLogger.LogWarning(qq.cy());
                            }
                        }
                        foreach (JSONNode s in Record[qq.cZ()].AsArray)
                        {
                            if (s.IsString)
                            {
                                Metadata.StructureID.Add(s.Value);
                            }
                            else
                            {
                                QuickLogger.LogWarning(qq.cz());
                            }
                        }

                        // The header flags are assigned only when their keys are present;
                        // otherwise they keep their false defaults.
                        if (Record[qq.DA()] != null)
                        {
                            Metadata.IsRowHeader = Record[qq.DA()];
                        }

                        if (Record[qq.Da()] != null)
                        {
                            Metadata.IsColHeader = Record[qq.Da()];
                        }

                        // One mismatched record stops the whole parse. If one of two structure
                        // numbers was dropped above while both IDs were strings, the counts are 1
                        // and 2, and the exception leaves no partial list.
                        if (Metadata.Structure.Count != Metadata.StructureID.Count)
                        {
                            QuickLogger.LogError(qq.cz());
                            throw new Exception(qq.DB());
                        }

                        Parsed.Add(Metadata);
                    }
                }
                return Parsed;
            }

            return null;
        }
    }
}
