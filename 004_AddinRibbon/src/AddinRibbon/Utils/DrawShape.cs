/*
 * Turns rectangles into JSON draw-shape objects, one per rectangle, each tagged with the page it
 * belongs to. Rectangles arrive as JSONArrays of X, Y, width and height, either for a single page
 * or grouped by page number; DrawEMFRecords builds that grouping from EMF record metadata and
 * passes it to GetDrawShapeJSON. Arrays without exactly four entries are skipped.
 */
using SimpleJSON;
using System.Collections.Generic;
using System.Drawing;

namespace AddinRibbon.Utils
{
    /// <summary>
    /// This class is responsible for the temporary drawed rectangles feature.
    /// It fills the drawShape buffer with given rect coordinates.
    /// It will be called with GetDrawShapeOnePage for that page which will be
    /// drawn
    /// </summary>
    public static class DrawShape
    {
        /// <summary>
        /// This method should be called of a page prior to convert to base64.
        /// This method will call private methods according to need and generate
        /// and returns the temporary drawShape buffer.
        /// </summary>
        /// <param name="page">Effected page for rectangles</param>
        /// <returns>drawShape buffer for that page</returns>
        public static string GetDrawShapeOnePage(int page,
            List<JSONArray> JsonRectList)
        {
            JSONArray drawShapeArray = new JSONArray();
            foreach (JSONArray cellRect in JsonRectList)
            {
                if (cellRect.Count == 4)
                {
                    drawShapeArray.Add(DrawShapeJSONObject(page, cellRect));
                }
            }

            // Returns the serialized array, or the kt.qq.i() string when no rectangle had four
            // entries, including for an empty list.
            if (drawShapeArray.Count > 0)
            {
                return drawShapeArray.ToString();
            }
            return kt.qq.i();
        }

        public static JSONArray GetDrawShapeJSON(Dictionary<int, List<JSONArray>> JsonRectDict)
        {
            // Flattens all pages into one array; each object takes its page from the dictionary
            // key.
            JSONArray drawShapeArray = new JSONArray();
            foreach (KeyValuePair<int, List<JSONArray>> kvp in JsonRectDict)
            {
                foreach (JSONArray cellRect in kvp.Value)
                {
                    if (cellRect.Count == 4)
                    {
                        drawShapeArray.Add(DrawShapeJSONObject(kvp.Key, cellRect));
                    }
                }
            }
            return drawShapeArray;
        }

        /// <param name="page"></param>
        /// <param name="rectArray"></param>
        /// <returns></returns>
        private static JSONObject DrawShapeJSONObject(int page,
            JSONArray rectArray)
        {
            // The page is stored as text, the first two rectangle entries are joined into one
            // value, and the third and fourth each get the same suffix; the remaining pairs are
            // constants from kt.qq.
            JSONObject drawShapeObject = new JSONObject();
            drawShapeObject.Add(kt.qq.V(), page.ToString());
            drawShapeObject.Add(kt.qq.p(), kt.qq.cr());
            drawShapeObject.Add(kt.qq.P(), (rectArray[0] +
                kt.qq.cS() + rectArray[1] + kt.qq.cs()));
            drawShapeObject.Add(kt.qq.cT(), rectArray[2] + kt.qq.cs());
            drawShapeObject.Add(kt.qq.ct(), rectArray[3] + kt.qq.cs());
            drawShapeObject.Add(kt.qq.cU(), kt.qq.cu());
            drawShapeObject.Add(kt.qq.Cl(), kt.qq.N());
            return drawShapeObject;
        }

        /// <summary>
        /// Keeps records with text; when onlyWithCoordinates is true they must also have
        /// CellCoords. Each kept record adds [X, Y, Width, Height] of its Rectangle to the list for
        /// its Page.
        /// </summary>
        public static JSONArray DrawEMFRecords(List<EMFRecordMetadata> EMFRecords, bool onlyWithCoordinates = false)
        {
            Dictionary<int, List<JSONArray>> JsonDictOnePage = new Dictionary<int, List<JSONArray>>();
            foreach (EMFRecordMetadata recordMetadata in EMFRecords)
            {
                if (recordMetadata.Text != null)
                {
                    if ((onlyWithCoordinates && recordMetadata.CellCoords != null) || (!onlyWithCoordinates))
                    {
                        List<JSONArray> dictValue;
                        // The first record of a page creates its list and later ones append, so
                        // order within a page follows EMFRecords.
                        if (JsonDictOnePage.TryGetValue(recordMetadata.Page, out dictValue))
                        {
                            JSONArray jsonArray = new JSONArray();
                            jsonArray.Add(recordMetadata.Rectangle.X);
                            jsonArray.Add(recordMetadata.Rectangle.Y);
                            jsonArray.Add(recordMetadata.Rectangle.Width);
                            jsonArray.Add(recordMetadata.Rectangle.Height);
                            dictValue.Add(jsonArray);
                        }
                        else
                        {
                            List<JSONArray> dictValueNew = new List<JSONArray>();
                            JSONArray jsonArray = new JSONArray();
                            jsonArray.Add(recordMetadata.Rectangle.X);
                            jsonArray.Add(recordMetadata.Rectangle.Y);
                            jsonArray.Add(recordMetadata.Rectangle.Width);
                            jsonArray.Add(recordMetadata.Rectangle.Height);
                            dictValueNew.Add(jsonArray);
                            JsonDictOnePage.Add(recordMetadata.Page, dictValueNew);
                        }
                    }
                }
            }
            // Every array built here has four entries, so none is dropped downstream.
            return GetDrawShapeJSON(JsonDictOnePage);
        }
    }

    /// <summary>
    /// Pairs a start and an end Coords.
    /// </summary>
    public class RangeCoords
    {
        public Coords From; 
        public Coords To;
    }
}
