/*
 * Converts between plain XML and a DES-encrypted form, either file to file or from an in-memory
 * byte array to a string. Every method builds a provider whose key and IV are both the ASCII bytes
 * of secretKey. Because of that, ZmlToXml and LoadZml can read back what XmlToZml wrote as long as
 * secretKey stays the same.
 */
using System.IO;
using System.Text;
using System.Security.Cryptography;

public static class Zml
{
	public static readonly string secretKey = "KEY_HERE";
	
	public static void XmlToZml(string xmlFilePath, string zmlFilePath)
	{
		DESCryptoServiceProvider	provider = new DESCryptoServiceProvider();
		provider.Key = Encoding.ASCII.GetBytes(secretKey);
	    provider.IV = Encoding.ASCII.GetBytes(secretKey);
			
		FileStream	input = File.Open(xmlFilePath, FileMode.Open);
		FileStream	output = File.Open(zmlFilePath, FileMode.Create);
			
		CryptoStream encStream = new CryptoStream(output, provider.CreateEncryptor(), CryptoStreamMode.Write);
			
		byte[]	inputBytes = new byte[input.Length];
		input.Read(inputBytes, 0, inputBytes.Length);
		encStream.Write(inputBytes, 0, inputBytes.Length);
			
		// Closing the crypto stream flushes the final padded block into output, so it has to
		// happen before output is closed.
		encStream.Close();
		input.Close();
		output.Close();
	}
	
	/// <summary>
	/// Takes the XML path first, as XmlToZml does, but here the second argument is the file that
	/// gets read.
	/// </summary>
	public static void ZmlToXml(string xmlFilePath, string zmlFilePath)
	{
		DESCryptoServiceProvider	provider = new DESCryptoServiceProvider();
		provider.Key = Encoding.ASCII.GetBytes(secretKey);
	    provider.IV = Encoding.ASCII.GetBytes(secretKey);
			
		FileStream	input = File.Open(zmlFilePath, FileMode.Open);
		FileStream	output = File.Open(xmlFilePath, FileMode.Create);

		CryptoStream decStream = new CryptoStream(input, provider.CreateDecryptor(), CryptoStreamMode.Read);
		StreamReader reader = new StreamReader(decStream);

		StreamWriter writer = new StreamWriter(output);
			
		// The whole decrypted text is held as one string before it is written, so memory use grows
		// with the file size.
		writer.Write(reader.ReadToEnd());
			
		writer.Close();
		reader.Close();
		decStream.Close();
		output.Close();
		input.Close();
	}
	
	public static string LoadXml(string xmlFilePath)
	{
		FileStream	file = File.Open(xmlFilePath, FileMode.Open);
			
		StreamReader reader = new StreamReader(file);
		string	data = reader.ReadToEnd();
		reader.Close();
			
		file.Close();
		
		return data;
	}
	
	public static string LoadZml(byte[] zmlDatas)
	{
		DESCryptoServiceProvider	provider = new DESCryptoServiceProvider();
		provider.Key = Encoding.ASCII.GetBytes(secretKey);
	    provider.IV = Encoding.ASCII.GetBytes(secretKey);
		
		// Setting calls this on a resource's bytes. Decryption and padding removal happen as the
		// reader pulls data through.
		MemoryStream	stream = new MemoryStream(zmlDatas);

		CryptoStream decStream = new CryptoStream(stream, provider.CreateDecryptor(), CryptoStreamMode.Read);
		StreamReader reader = new StreamReader(decStream);

		string result = reader.ReadToEnd();
		reader.Close();
		
		decStream.Close();	
		stream.Close();


		return result;
	}
	
}
