/*
 * Holds one address found on a page: its text, the rectangle around it and an optional font name.
 * Being a struct, ExtendBoundingBox changes only the value it is called on, so AIUtils passes the
 * stored address by ref while adding words.
 */
using System;
using System.Drawing;
using FensaTo.UI;
using SimpleJSON;

namespace FensaTo.AddressExtraction
{
    public struct AddressInfo
    {
        public string Address;
        public Rectangle BoundingBox;
        public string FontFamily;
        public AddressInfo(string Address, Rectangle BoundingBox, string FontFamily = null)
        {
            this.Address = Address;
            this.BoundingBox = BoundingBox;
            this.FontFamily = FontFamily;
        }
        /// <summary>
        /// The array is read as left, top, right, bottom, so [10, 20, 110, 80] gives a 100 by 60
        /// box at (10, 20).
        /// </summary>
        public AddressInfo(string Address, JSONArray Coordinates, string FontFamily = null)
            : this(Address, Rectangle.FromLTRB(Coordinates[0], Coordinates[1], Coordinates[2], Coordinates[3]), FontFamily) { }

        /// <summary>
        /// Modifies the internal bounding box to include the given rectangle
        /// </summary>
        /// <param name="Extension"></param>
        public void ExtendBoundingBox(Rectangle Extension)
        {
            // A default box is all zeros and counts as empty, so the first word replaces it
            // instead of stretching the union to the origin.
            if (BoundingBox.IsEmpty)
            {
                BoundingBox = Extension;
                return;
            }

            BoundingBox = Rectangle.Union(BoundingBox, Extension);
        }


        public override string ToString()
        {
            return String.Format("Address: '{0}', BB top-left: ({1}, {2}), BB btm-right: ({3}, {4}), FontFamily: {5}",
                Address != null ? Address.Replace("\n", Strings.VERTICAL_SEPARATOR) : Strings.NULL, BoundingBox.Left,
                BoundingBox.Top, BoundingBox.Right, BoundingBox.Bottom, FontFamily);
        }
    }
}
