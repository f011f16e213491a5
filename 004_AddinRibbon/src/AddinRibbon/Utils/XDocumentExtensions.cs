/*
 * Merges XML trees. Each descendant of the second element is matched to the first descendant of
 * the first element with the same name and attribute values, matches are merged recursively, and
 * descendants with no match are inserted at the front of the first element.
 */
using System.Linq;
using System.Xml.Linq;

namespace AddinRibbon.Utils
{
    public static class XDocumentExtensions
    {
        /// <summary>
        /// Attributes must match by name and value in any order, and child content is ignored. For
        /// example, a x=1 y=2 equals a y=2 x=1, but not a x=1.
        /// </summary>
        private static bool SoftEquals(this XElement ElementA, XElement ElementB)
        {
            return ElementA.Name == ElementB.Name
                && ElementA.Attributes().Count() == ElementB.Attributes().Count()
                && ElementA.Attributes().All(AttributeA => ElementB.Attributes(AttributeA.Name).Count(AttributeB => AttributeB.Value == AttributeA.Value) != 0);
        }

        public static void Merge(this XElement ElementA, XElement ElementB)
        {
            foreach (XElement Source in ElementB.Descendants())
            {
                bool Found = false;
                foreach (XElement Target in ElementA.Descendants())
                {
                    if (SoftEquals(Target, Source))
                    {
                        // On a match, the recursion merges the source's own descendants into the
                        // target.
                        Merge(Target, Source);
                        Found = true;
                        break;
                    }
                }
                if (!Found)
                    ElementA.AddFirst(Source);
            }
        }

        /// <summary>
        /// The roots themselves are not compared; only their descendants are merged.
        /// </summary>
        public static void Merge(this XDocument DocumentA, XDocument DocumentB)
        {
            Merge(DocumentA.Root, DocumentB.Root);
        }
    }
}
