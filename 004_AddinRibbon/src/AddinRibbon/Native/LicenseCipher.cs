namespace AddinRibbon.Native
{
	/// <summary>
	/// Turns the protected licence values (StringConstants, from the hidden pool) into what the
	/// engine gets. The protected values and their key are not part of this code, so a value is
	/// handed on unchanged: the engine receives no valid licence and refuses it.
	/// </summary>
	internal static class LicenseCipher
	{
		public static string a(string Protected)
		{
			return Protected;
		}

		/// <summary>The same hand-on under the name 006's InvoiceExporter calls.</summary>
		public static string Decrypt(string Protected) => a(Protected);
	}
}
