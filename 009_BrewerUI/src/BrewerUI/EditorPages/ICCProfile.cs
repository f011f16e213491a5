/*
 * One ICC profile entry. ToString gives its display text, which is Name, or I.String when Name is
 * null. Default marks the entries that the selection logic falls back to.
 */
using BrewerUI.ProfileEditor;
using System;

namespace BrewerUI.EditorPages
{
    public class ICCProfile
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public ColorSpace ColorSpace { get; set; }
        public bool Default { get; set; }

        public override string ToString()
        {
            return Name ?? I.String;
        }
    }
}
