/*
 * Builds the single sign-on redirect address and makes a random one-time value plus its SHA-256
 * hex digest; the value from GenerateNonce is the input to GenerateHashedNonce.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace FensaTo.Utils
{
	internal static class SSOUtils
	{
		public static readonly String FairbriefURIScheme = Strings.FairbriefURIScheme;
		public static readonly String FairbriefRedirectURL = FairbriefURIScheme + "login";

		/// <summary>
		/// Quotes are escaped first, and then forward slashes are replaced with
		/// Strings.EscapedForwardSlash.
		/// </summary>
		public static String EscapedFairbriefRedirectURL => FairbriefRedirectURL
				.Replace(
						Strings.Quote,
						Strings.Backslash + Strings.Quote
				)
				.Replace(
						Strings.ForwardSlash,
						Strings.EscapedForwardSlash
				);

		public static String GenerateNonce()
		{
			using (RandomNumberGenerator random = RandomNumberGenerator.Create())
			{
				Char[] chars = new Char[128];
				Byte[] bytes = new Byte[4];
				// Each of the 128 characters draws four fresh random bytes and picks from
				// Strings.NonceCharacters by the remainder of their unsigned value.
				for (Int32 i = 0; i < chars.Length; i++)
				{
					random.GetBytes(bytes);
					chars[i] = Strings.NonceCharacters[(Int32)(BitConverter.ToUInt32(bytes, 0) % (UInt32)Strings.NonceCharacters.Length)];
				}

				return new String(chars);
			}
		}

		public static String GenerateHashedNonce(String Nonce)
		{
			using (SHA256 Sha256 = SHA256.Create())
			{
				Byte[] Hash = Sha256.ComputeHash(Encoding.UTF8.GetBytes(Nonce));
				StringBuilder Combined = new StringBuilder();
				// The 32 digest bytes are formatted with Strings.Hexadecimal and joined in order.
				foreach (Byte Byte in Hash)
				{
					Combined.Append(Byte.ToString(Strings.Hexadecimal));
				}

				return Combined.ToString();
			}
		}
	}
}
