using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DocumentFormat.OpenXml;

namespace SydeRel.Utils
{
    /// <summary>
    /// Compares Open XML elements by identity: the same node of the same document.
    /// </summary>
    public class OpenXmlElementComparers : IEqualityComparer<OpenXmlElement>
    {
        public static readonly OpenXmlElementComparers Default = new OpenXmlElementComparers();

        public bool Equals(OpenXmlElement A, OpenXmlElement B) => ReferenceEquals(A, B);

        public int GetHashCode(OpenXmlElement Element) => RuntimeHelpers.GetHashCode(Element);
    }
}
