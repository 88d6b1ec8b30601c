using System;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

/// <summary>
/// Blowfish over the UTF-8 text, keyed by the key's UTF-8 bytes. The result is hex, so it is safe
/// inside a URL query and a JSON string. Decoding text that is not such output throws.
/// </summary>
public class L4_Blowfish
{
	public static string GetWebclapBlowfishEncodedText(string text, string key)
	{
		return Convert.ToHexString(Process(true, Encoding.UTF8.GetBytes(text), key));
	}

	public static string GetWebclapBlowfishDecodedText(string text, string key)
	{
		return Encoding.UTF8.GetString(Process(false, Convert.FromHexString(text), key));
	}

	private static byte[] Process(bool encode, byte[] input, string key)
	{
		PaddedBufferedBlockCipher cipher = new PaddedBufferedBlockCipher(new BlowfishEngine(), new Pkcs7Padding());
		cipher.Init(encode, new KeyParameter(Encoding.UTF8.GetBytes(key)));
		return cipher.DoFinal(input);
	}
}
