using System.Collections.Generic;
using System.Globalization;
using AddinRibbon.EInvoice;
using AddinRibbon.Interfaces;
using AddinRibbon.Native;
using SimpleJSON;
using Xunit;

// The engine stand-in is reached through one process-wide kernel32 shim: the tests take turns.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace AddinRibbon.Tests
{
	public class EInvoiceParserTests
	{
		private const string Catalogue = @"{
  ""zugferd23Basic"": { ""groups"": [
    { ""label"": { ""default"": ""Seller"", ""1031"": ""Verkaeufer"" }, ""items"": [
      { ""label"": { ""default"": ""Name"" }, ""type"": 1, ""path"": ""seller_name"", ""color"": ""#FF0000"" },
      { ""label"": { ""default"": ""VAT id"" }, ""type"": 2, ""path"": ""seller_vat"" },
      { ""label"": { ""default"": ""Phone"" }, ""type"": 0, ""path"": ""seller_phone"" },
      { ""label"": { ""default"": ""Fax"" }, ""type"": 0, ""path"": ""seller_fax"", ""disabled"": true }
    ] },
    { ""label"": { ""default"": ""Notes"" }, ""items"": [
      { ""label"": { ""default"": ""Remark"" }, ""type"": 4, ""path"": ""note"" }
    ] }
  ] },
  ""xrechnung200"": { ""groups"": [
    { ""label"": { ""default"": ""Payment"" }, ""items"": [
      { ""label"": { ""default"": ""Means"" }, ""type"": 1, ""path"": ""payment_means"" },
      { ""label"": { ""default"": ""IBAN"" }, ""type"": 1, ""path"": ""iban"" }
    ] }
  ] }
}";

		[Fact]
		public void CatalogueGroupsSplitIntoMandatoryAndOptionalWithTheirCounts()
		{
			EInvoiceParser.ParseItemGroups(JSON.Parse(Catalogue), EInvoiceFormat.FacturXBasic, CultureInfo.GetCultureInfo("de-DE"),
				out List<EInvoiceItemGroup> mandatory, out List<EInvoiceItemGroup> optional);

			// Factur-X Basic reads the ZUGFeRD 2.3 Basic catalogue; labels follow the LCID.
			EInvoiceItemGroup seller = Assert.Single(mandatory);
			Assert.Equal("Verkaeufer", seller.Name);
			Assert.Equal(new[] { "seller_name", "seller_vat" }, seller.Items.ConvertAll(i => i.Path));
			Assert.Equal(1, seller.CountMandatory);
			Assert.Equal(System.Drawing.Color.FromArgb(0xFF0000).ToArgb(), seller.Items[0].Color.ToArgb());

			Assert.Equal(new[] { "Verkaeufer", "Notes" }, optional.ConvertAll(g => g.Name));
			Assert.Equal(new[] { "seller_phone" }, optional[0].Items.ConvertAll(i => i.Path));
			Assert.Equal(0, optional[0].CountMandatory);

			Assert.False(seller.Completed);
			seller.Items[0].Completed = true;
			seller.Items[1].Completed = true;
			Assert.True(seller.Completed);
			Assert.Equal(1, seller.CountCompletedMandatory);
			seller.Items[0].HasChanges = () => true;
			Assert.Equal(1, seller.CountToComplete);
			Assert.Equal(1, seller.CountToCompleteMandatory);
		}

		[Fact]
		public void OlderXRechnungDropsThePaymentMeansItem()
		{
			EInvoiceParser.ParseItemGroups(JSON.Parse(Catalogue), EInvoiceFormat.XRechnung231, CultureInfo.InvariantCulture,
				out List<EInvoiceItemGroup> older, out _);
			EInvoiceParser.ParseItemGroups(JSON.Parse(Catalogue), EInvoiceFormat.XRechnung302, CultureInfo.InvariantCulture,
				out List<EInvoiceItemGroup> latest, out _);

			Assert.Equal(new[] { "iban" }, Assert.Single(older).Items.ConvertAll(i => i.Path));
			Assert.Equal(2, Assert.Single(latest).CountMandatory);
		}

		[Fact]
		public void UnknownOrMissingCatalogueGivesNoGroups()
		{
			EInvoiceParser.ParseItemGroups(JSON.Parse(Catalogue), EInvoiceFormat.FatturaPA, CultureInfo.InvariantCulture,
				out List<EInvoiceItemGroup> mandatory, out List<EInvoiceItemGroup> optional);
			Assert.Empty(mandatory);
			Assert.Empty(optional);

			EInvoiceParser.ParseItemGroups(null, EInvoiceFormat.ZUGFeRD23Basic, CultureInfo.InvariantCulture, out mandatory, out optional);
			Assert.Empty(mandatory);
		}
	}
}
