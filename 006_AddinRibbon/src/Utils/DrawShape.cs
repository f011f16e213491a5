using App.Strings;
using SimpleJSON;
using System.Collections.Generic;

namespace AddinRibbon.Utils
{
    /// <summary>
    /// Utilididad que contiene metodos para convertir las posiciones en formato de rectangulo obtenidos de EMFRecordMetadata en un formato entendible por VedAction(*.aex)
    /// </summary>
    public static class DrawShape
    {
        /// <summary>
        /// Convierte la lista de posisiones del rectangulo de una imagen a un objeto JSONArray asociado a un una pagina
        /// </summary>
        /// <param name="page">La pagina en la que esta la imagen</param>
        /// <param name="JsonRectList">Lista de coordenadas del rectangulo de la imagen</param>
        /// <returns>JSONArray serializado salvo por el caso que no se proporcionan posiciones lo cual devolvera un arreglo vacio</returns>
        public static string GetDrawShapeOnePage(int page, List<JSONArray> JsonRectList)
        {
            // Builds one JSON object per accepted rectangle, all tagged with the same page number.
            JSONArray DrawShape = new JSONArray();
            foreach (var jRect in JsonRectList)
            {
                // Only four-element arrays (X, Y, Width, Height) are used; any other length is
                // skipped silently, because ProcessSingleRectangle reads indexes 0 to 3.
                if (jRect.Count == 4)
                {
                    DrawShape.Add(ProcessSingleRectangle(page, jRect));
                }
            }

            // An empty result is returned as the literal "[]", so callers always get a JSON array
            // string and never an empty string.
            if (DrawShape.Count > 0)
            {
                return DrawShape.ToString();
            }
            else
            {
                return "[]";
            }
        }

        /// <summary>
        /// Convierte el diccionario de posisiones del rectangulo de las imagenes obtenidos de multiples paginas, en un objeto JSONArray
        /// </summary>
        /// <param name="JsonRectDict">Diccionario de llave paginas y valor lista de rectangulos de posiciones de la imagen de la pagina</param>
        /// <returns>JSONArray serializado que por cada pagina incluira las posiciones de la imagen del cual se extrajo</returns>
        public static JSONArray GetDrawShapeJSON(Dictionary<int, List<JSONArray>> JsonRectDict)
        {
            // The output is flat: every rectangle becomes its own object carrying its page key,
            // and the page grouping lives only inside each object.
            JSONArray DrawShape = new JSONArray();
            foreach (var record in JsonRectDict)
            {
                foreach (var jRect in record.Value)
                {
                    // Same four-element rule as GetDrawShapeOnePage, so a malformed entry drops
                    // out without failing the whole list.
                    if (jRect.Count == 4)
                    {
                        DrawShape.Add(ProcessSingleRectangle(record.Key, jRect));
                    }
                }
            }
            // An empty dictionary gives back an empty JSONArray, not null.
            return DrawShape;
        }

        /// <summary>
        /// Recibe una lista de EMFRecordMetadata y las convierte coordenadas del tipo. Rectangle en un diccionario de llave numero entero (representando como su ID de pagina de imagen) y valor como Rectangle con sus coordenadas
        /// </summary>
        /// <param name="EMFRecords">List de EMFRecordMetadata que se quiere convertir a formato de posiciones</param>
        /// <returns>JSONArray serializado del formato JS que se usan para crear Rectangles y por lo tanto se usa en VedAction. </returns>
        public static JSONArray DrawEMFRecords(List<EMFRecordMetadata> EMFRecords, bool onlyWithCoordinates = false)
        {
            // Groups rectangles by page number so that GetDrawShapeJSON can tag each one with its
            // page.
            Dictionary<int, List<JSONArray>> JsonRectDict = new Dictionary<int, List<JSONArray>>();

            foreach (EMFRecordMetadata record in EMFRecords)
            {
                // Records without text never produce a rectangle, whatever the flag says.
                if (record.Text != null)
                {
                    //Se mira si se le han definido o hay algun dato para añadir las coordenadas
                    if ((onlyWithCoordinates && record.CellCoords != null) || !onlyWithCoordinates)
                    {
                        // The first record seen for a page creates that page's list; later records
                        // append to it, so the order within a page follows the input order.
                        if (JsonRectDict.TryGetValue(record.Page, out List<JSONArray> rectangles))
                        {
                            JSONArray rect = new JSONArray();
                            // The order X, Y, Width, Height must match the indexes 0 to 3 that
                            // ProcessSingleRectangle reads.
                            rect.Add(record.Rectangle.X);
                            rect.Add(record.Rectangle.Y);
                            rect.Add(record.Rectangle.Width);
                            rect.Add(record.Rectangle.Height);
                            rectangles.Add(rect);
                        }
                        else
                        {
                            List<JSONArray> nRectangles = new List<JSONArray>();
                            JSONArray rect = new JSONArray();
                            rect.Add(record.Rectangle.X);
                            rect.Add(record.Rectangle.Y);
                            rect.Add(record.Rectangle.Width);
                            rect.Add(record.Rectangle.Height);
                            nRectangles.Add(rect);
                            JsonRectDict.Add(record.Page, nRectangles);
                        }
                    }
                }
            }

            return GetDrawShapeJSON(JsonRectDict);
        }

        /// <summary>
        /// Convierte la listta de posiciones(en este caso posiciones de imagenes) a un objeto JSON.
        /// </summary>
        /// <param name="page">Numero de la pagina donde sera aplicado la forma(en este contexto la posicion de la imagen</param>
        /// <param name="jRect">La Lista de coordenadas</param>
        /// <returns></returns>
        private static JSONObject ProcessSingleRectangle(int page, JSONArray jRect)
        {
            JSONObject ShapeData = new JSONObject();
            // The page goes in as a string, not as a number.
            ShapeData.Add(StringTable.Text182(), page.ToString());
            ShapeData.Add(StringTable.Text114(), StringTable.Text183());
            // Indexes 0 and 1 (X, Y) are combined into one string value, and indexes 2 and 3 go
            // into their own entries, each with the same suffix appended.
            ShapeData.Add(StringTable.Text184(), ((string)jRect[0] + StringTable.Text185() + (string)jRect[1] + StringTable.Text186()));
            ShapeData.Add(StringTable.Text187(), (string)jRect[2] + StringTable.Text186());
            ShapeData.Add(StringTable.Text188(), (string)jRect[3] + StringTable.Text186());
            ShapeData.Add(StringTable.Text189(), StringTable.Text190());
            ShapeData.Add(StringTable.Text118(), StringTable.Text191());
            return ShapeData;
        }
    }
}
