using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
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

		/// <summary>The control ids that each public method of Ribbon.cs tells apart, by method name.</summary>
		private static Dictionary<string, HashSet<string>> IdsHandled([CallerFilePath] string TestFile = "")
		{
			string Source = File.ReadAllText(Path.Combine(Path.GetDirectoryName(TestFile), "../../004_AddinRibbon/src/AddinRibbon/Ribbon.cs"));
			Dictionary<string, HashSet<string>> Handled = new Dictionary<string, HashSet<string>>();
			foreach (string Method in Regex.Split(Source, @"\n\t\tpublic ").Skip(1))
			{
				string Name = Regex.Match(Method, @"^[\w<>]+ (\w+)\(").Groups[1].Value;
				// Switches on the id; the image getters also compare it in if statements.
				string Ids = Name.StartsWith("Get") ? @"(?:case |Control\.Id == )""([^""]+)""" : @"case ""([^""]+)""";
				HashSet<string> Named = new HashSet<string>(Regex.Matches(Method, Ids).Cast<Match>().Select(m => m.Groups[1].Value),
					Method.Contains("Control.Id.ToLower()") ? System.StringComparer.OrdinalIgnoreCase : System.StringComparer.Ordinal);
				if (Named.Count > 0)
				{
					Handled[Name] = Named;
				}
			}
			return Handled;
		}

		/// <summary>
		/// Each callback of the shipped ribbon XML that tells controls apart by id (the get* switches,
		/// the action switches, the format and version images) names the id of the control that
		/// carries it, and the export-area and sheet menu items carry the get* callbacks whose
		/// switches name them.
		/// </summary>
		[Theory]
		[InlineData("AddinRibbon.Ribbon1.xml")]
		[InlineData("AddinRibbon.Ribbon1Word.xml")]
		public void ShippedRibbonXmlNamesOnlyIdsThatItsCallbacksHandle(string Name)
		{
			Dictionary<string, HashSet<string>> Handled = IdsHandled();
			Assert.Contains("GetButtonEnabled", Handled.Keys);
			XDocument Xml = Resource(Name);

			List<string> Unhandled = Xml.Descendants().SelectMany(e => e.Attributes())
				.Where(a => Handled.ContainsKey(a.Value) && !Handled[a.Value].Contains((string)a.Parent.Attribute("id") ?? ""))
				.Select(a => (string)a.Parent.Attribute("id") + " " + a.Name.LocalName + "=" + a.Value).ToList();
			Assert.Empty(Unhandled);

			List<string> Missing = Xml.Descendants().Where(e => e.Attribute("id") != null)
				.SelectMany(e => new[] { "getLabel:GetButtonLabel", "getImage:GetButtonImage", "getEnabled:GetButtonEnabled", "getVisible:GetButtonVisibility" }
					.Select(c => c.Split(':')).Where(c => e.Name.LocalName != "menuSeparator" && Handled[c[1]].Contains((string)e.Attribute("id")) && e.Attribute(c[0]) == null)
					.Select(c => (string)e.Attribute("id") + " lacks " + c[0])).ToList();
			Assert.Empty(Missing);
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
			XNamespace Ns = Xml.Root.Name.Namespace;
			// A built-in tab, named by idMso and without an id, is passed over.
			Xml.Descendants(Ns + "tabs").First().AddFirst(new XElement(Ns + "tab", new XAttribute("idMso", "TabHome")));
			RibbonUtils.RenameALVAVEXTab(Xml, "My PDF");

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
