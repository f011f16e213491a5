using System;
using System.Xml.Linq;
using System.Linq;

namespace AddinRibbon.Utils
{
	/// <summary>
	/// Extends XDocument to add the ability to merge one document into another.
	/// </summary>
	public static class XDocumentExtensions
	{
		/// <summary>
		/// Matches on name plus an identical attribute set, ignoring attribute order and child
		/// content.
		/// </summary>
		private static bool IsSameElement( this XElement First, XElement Second )
		{
			return	First.Name == Second.Name
					&&//And
					//They must have the same number of attributes
					First.Attributes().Count() == Second.Attributes().Count()
					&&//And
					//Every one of the first element's attributes MUST BE PRESENT in the second one with the same value
					First.Attributes().All( attribute => Second.Attributes( attribute.Name ).Where( other => other.Value == attribute.Value ).Count() != 0 );
		}


		public static void Merge( this XElement ElementA, XElement ElementB )
		{
			// Each node of B is compared against every element of A, with recursion, so cost grows
			// with both tree sizes.
			foreach( XElement ElementBDescendant in ElementB.DescendantNodes().OfType<XElement>() )
			{
				bool MatchFound = false;
				foreach( var ElementADescendant in ElementA.Descendants() )
				{
					if( IsSameElement( ElementADescendant, ElementBDescendant ) )
					{
						Merge( ElementADescendant, ElementBDescendant );
						MatchFound = true;
						break;
					}
				}

				if( !MatchFound )
				{
					// Unmatched nodes go in before A's existing children, so additions appear
					// first.
					ElementA.AddFirst( ElementBDescendant );
				}
			}
		}


		/// <summary>
		/// Update DocumentA to be the superset of DocumentA and DocumentB.
		/// This is useful for robust document updates, as it conservatively adds in all the missing elements.
		/// Moreover, it leaves "DocumentA" untouched for all elements/attributes that are the same and not present in DocumentB.
		/// </summary>
		public static void Merge( this XDocument DocumentA, XDocument DocumentB )
		{
			Merge( DocumentA.Root, DocumentB.Root );
		}
	}
}
