using App.Strings;
using System;
using System.Collections.Generic;
using System.Windows;

namespace AddinRibbon.Utils
{
    /// <summary>
    /// Coordenadas que dimiensionan un rango de celdas
    /// </summary>
    public class RangeCoords
    {
        /// <summary>
        /// Coordenadas superior izquierda
        /// </summary>
        public Coords From;

        /// <summary>
        /// Coordenadas inferior derecha
        /// </summary>
        public Coords To;
    }

    /// <summary>
    /// Representa un registro obtenido desde los datos de un documento EMF
    /// </summary>
    public class EMFRecordMetadata
    {
        /// <summary>
        /// El tipo de registro copiado desde los identificadores EMF provenientes de Wordsdk
        /// </summary>
        public ENHMETARECORD Type { get; set; }

        /// <summary>
        /// El numero de pagina de este registro
        /// </summary>
        public int Page { get; set; }

        /// <summary>
        /// La dimension de la pagina que contiene este registro
        /// </summary>
        public Size PageDimension { get; set; }

        /// <summary>
        /// El rectangulo del registro
        /// </summary>
        public Rect Rectangle { get; set; }

        /// <summary>
        /// Define el tipo de estructurar de este registro copiado desde los identificadores EMF provenientes de Wordsdk
        /// </summary>
        public List<MSODOCEXSTRUCTTYPE> Structure { get; set; }

        /// <summary>
        /// El identificador de cada tipo de estructura
        /// </summary>
        public List<string> StructureID { get; set; }

        /// <summary>
        /// El texto contenido en este registro
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Especifica si este registro es una celda
        /// </summary>
        public RangeCoords CellCoords { get; set; }

        /// <summary>
        /// Especifica si esta celda es un encabezado de fila
        /// </summary>
        public bool IsRowHeader { get; set; }

        /// <summary>
        /// Especifica si esta celda es un encabezado de columna
        /// </summary>
        public bool IsColHeader { get; set; }

        /// <summary>
        /// Especifica si la estructura de este registro es de un tipo en especifico
        /// </summary>
        /// <param name="Block">El tipo de estructura que se quiere validar</param>
        /// <returns>Verdadero si la estructura corresponde a la propiedad 'Block', falso si es otra</returns>
        public bool HasStructure(MSODOCEXSTRUCTTYPE Block)
        {
            // Throws if Structure is null; ParseRecords always sets it to an empty list, but
            // records built any other way may not.
            return this.Structure.Contains(Block);
        }

        /// <summary>
        /// Genera una lista de datos del EMF según data en formato JSON
        /// </summary>
        /// <param name="Records">La data en formato JSON</param>
        /// <returns>Los registros contenidos en la data</returns>
        public static List<EMFRecordMetadata> ParseRecords(string Records)
        {
            // Returns null (not an empty list) when the input is not a JSON array; callers must
            // check for it.
            var Parsed = SimpleJSON.JSONNode.Parse(Records);
            if (Parsed != null && Parsed.IsArray)
            {
                var Results = new List<EMFRecordMetadata>();
                foreach (var Node in Parsed.AsArray)
                {
                    // Array items that are not objects are skipped without a warning.
                    if (Node.IsObject)
                    {
                        var record = Node.AsObject;
                        var Rec = new EMFRecordMetadata
                        {
                            Type = (ENHMETARECORD)record[StringTable.Text192()].AsInt,
                            Text = record[StringTable.Text193()]?.Value,
                            Page = record[StringTable.Text194()],
                            PageDimension = new Size(record[StringTable.Text195()], record[StringTable.Text196()]),
                            Rectangle = new Rect(Math.Round(record[StringTable.Text197()].AsDouble, 2), Math.Round(record[StringTable.Text198()].AsDouble, 2), Math.Round(record[StringTable.Text187()].AsDouble, 2), Math.Round(record[StringTable.Text188()].AsDouble, 2)),
                            Structure = new List<MSODOCEXSTRUCTTYPE>(),
                            StructureID = new List<string>()
                        };

                        // Invalid or undefined structure values are logged and dropped, which can
                        // leave Structure shorter than StructureID and trigger the count check
                        // below.
                        foreach (var ObjectType in record[StringTable.Text199()].AsArray)
                        {
                            if (ObjectType.IsNumber && Enum.IsDefined(typeof(MSODOCEXSTRUCTTYPE), ObjectType.AsInt))
                            {
                                Rec.Structure.Add((MSODOCEXSTRUCTTYPE)ObjectType.AsInt);
                            }
                            else
                            {
                                QuickLogger.LogWarning(StringTable.Text200());
                            }
                        }

                        foreach (var ObjectID in record[StringTable.Text201()].AsArray)
                        {
                            // Non-string IDs are dropped the same way, which also keeps the two
                            // lists' lengths comparable.
                            if (ObjectID.IsString)
                            {
                                Rec.StructureID.Add(ObjectID.Value);
                            }
                            else
                            {
                                QuickLogger.LogWarning(StringTable.Text202());
                            }
                        }

                        // The header flags keep their default of false when the key is missing.
                        if (record[StringTable.Text203()] != null)
                        {
                            Rec.IsRowHeader = record[StringTable.Text203()];
                        }
                        if (record[StringTable.Text204()] != null)
                        {
                            Rec.IsColHeader = record[StringTable.Text204()];
                        }

                        // Structure and StructureID are paired by index, so a length mismatch
                        // aborts the whole parse with an exception rather than returning partial
                        // results.
                        if (Rec.Structure.Count != Rec.StructureID.Count)
                        {
                            QuickLogger.LogError(StringTable.Text202());
                            throw new Exception(StringTable.Text205());
                        }

                        Results.Add(Rec);
                    }
                }
                return Results;
            }
            else
            {
                return null;
            }
        }
    }
}
