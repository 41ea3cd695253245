using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Triple DES for the licence store: Encrypt turns text into Base64, Decrypt turns it back and
/// throws on text that is not such Base64. The key and IV are fixed, so the same text always
/// encrypts the same way (GetRegistryPath builds a key name from it).
/// </summary>
internal static class TripleDesHelper
{
	/// <summary>
	/// The callers pass no key; the 24-byte key and the 8-byte IV are the SHA-256 of this text.
	/// </summary>
	private const string KeyText = "LicenseManager";

	public static string Encrypt(string text)
	{
		byte[] data = Encoding.UTF8.GetBytes(text);
		using (TripleDES des = CreateAlgorithm())
		using (ICryptoTransform transform = des.CreateEncryptor())
		{
			return Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
		}
	}

	public static string Decrypt(string text)
	{
		byte[] data = Convert.FromBase64String(text.Trim());
		if (data.Length == 0)
		{
			throw new FormatException("No encrypted data.");
		}
		using (TripleDES des = CreateAlgorithm())
		using (ICryptoTransform transform = des.CreateDecryptor())
		{
			return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
		}
	}

	/// <summary>
	/// The decimal code of each character, written one after another without a separator
	/// ("A+" gives "6543"), so the result holds digits only.
	/// </summary>
	public static string ToCharCodes(string text)
	{
		StringBuilder builder = new StringBuilder();
		foreach (char c in text)
		{
			builder.Append((int)c);
		}
		return builder.ToString();
	}

	private static TripleDES CreateAlgorithm()
	{
		byte[] hash;
		using (SHA256 sha = SHA256.Create())
		{
			hash = sha.ComputeHash(Encoding.UTF8.GetBytes(KeyText));
		}
		byte[] key = new byte[24];
		byte[] iv = new byte[8];
		Array.Copy(hash, 0, key, 0, 24);
		Array.Copy(hash, 24, iv, 0, 8);
		TripleDES des = TripleDES.Create();
		des.Mode = CipherMode.CBC;
		des.Padding = PaddingMode.PKCS7;
		des.Key = key;
		des.IV = iv;
		return des;
	}
}
