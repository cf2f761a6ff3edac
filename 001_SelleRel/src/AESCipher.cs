using System;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// AES in CBC mode with PKCS7 padding. The key and IV strings are taken as their UTF-8 bytes, so the
/// key must be 16, 24 or 32 bytes long and the IV 16.
/// </summary>
public class AESCipher
{
	protected byte[] _key;
	protected byte[] _iv;

	public AESCipher(string key, string iv)
	{
		_key = Encoding.UTF8.GetBytes(key);
		_iv = Encoding.UTF8.GetBytes(iv);
	}

	/// <summary>
	/// Encrypts the UTF-8 bytes of plainText and returns them in URL-safe base64 (RFC 4648 section
	/// 5: '-' and '_' for '+' and '/', no '=' padding), so the result can go straight into a URL.
	/// </summary>
	public string Encrypt(string plainText)
	{
		byte[] plain = Encoding.UTF8.GetBytes(plainText);
		byte[] cipher;

		using (Aes aes = Aes.Create())
		{
			aes.Key = _key;
			aes.IV = _iv;
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;

			using (ICryptoTransform encryptor = aes.CreateEncryptor())
			{
				cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
			}
		}

		return Convert.ToBase64String(cipher).TrimEnd('=').Replace('+', '-').Replace('/', '_');
	}
}
