using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using AddinRibbon.Utils;
using Xunit;

namespace AddinRibbon.Tests
{
	[Collection("AppData")]
	public class RibbonTests
	{
		public RibbonTests()
		{
			TestEnvironment.Ensure();
		}

		private static XDocument Resource(string Name)
		{
			using (Stream Xml = typeof(Ribbon).Assembly.GetManifestResourceStream(Name))
			{
				return XDocument.Load(Xml);
			}
		}

		/// <summary>
		/// What GetCustomUI does with the shipped ribbon XML for a Word host: the create group gets
		/// its label, the Word part joins the add-in's tab, the tab takes the configured name; and
		/// every callback the XML names is a public method of Ribbon.
		/// </summary>
		[Fact]
		public void ShippedRibbonXmlMergesForWordAndNamesOnlyRibbonCallbacks()
		{
			XDocument Xml = Resource("AddinRibbon.Ribbon1.xml");
			Ribbon.FixContentGroupCreation(Xml, "Export", true);
			Xml.Merge(Resource("AddinRibbon.Ribbon1Word.xml"));
			RibbonUtils.RenameALVAVEXTab(Xml, "My PDF");

			XNamespace Ns = Xml.Root.Name.Namespace;
			XElement Tab = Xml.Descendants(Ns + "tab").Single(t => (string)t.Attribute("id") == "ALVAVEX_Tab");
			Assert.Equal("My PDF", (string)Tab.Attribute("label"));
			List<string> Groups = Tab.Elements(Ns + "group").Select(g => (string)g.Attribute("id")).ToList();
			Assert.Contains("Ribbon_PDFUAGroup", Groups);
			Assert.Contains("Ribbon_FormFieldsGroup", Groups);
			Assert.Equal(1, Groups.Count(g => g == "GroupCreatePDF"));
			XElement Create = Tab.Elements(Ns + "group").Single(g => (string)g.Attribute("id") == "GroupCreatePDF");
			Assert.Equal("Export", (string)Create.Attribute("label"));
			Assert.Single(Xml.Descendants(Ns + "button").Where(b => (string)b.Attribute("id") == "Ribbon_CheckBoxControl"));

			HashSet<string> Callbacks = new HashSet<string>(typeof(Ribbon).GetMethods(BindingFlags.Public | BindingFlags.Instance).Select(m => m.Name));
			List<string> Unknown = Xml.Descendants().SelectMany(e => e.Attributes())
				.Where(a => a.Name.LocalName.StartsWith("on") || a.Name.LocalName.StartsWith("get"))
				.Select(a => a.Value).Where(v => !Callbacks.Contains(v)).Distinct().ToList();
			Assert.Empty(Unknown);
		}
	}
}
