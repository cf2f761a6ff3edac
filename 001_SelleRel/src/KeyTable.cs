using System.Xml;
using UnityEngine;

/// <summary>
/// Numbered secret strings (the ranking query's AES key and IV among them). They are kept in the
/// DES-encrypted resource Platform/keytable, read through Zml like the settings; the table is read
/// once, on first use.
/// </summary>
public class KeyTable
{
	const string filePath = "Platform/keytable";

	public static readonly string[] Strings = Load();

	/// <summary>
	/// The decrypted text is &lt;keytable&gt; with one &lt;s i="index"&gt;text&lt;/s&gt; per
	/// string; the array is as long as the highest index plus one, and indices with no entry are
	/// empty.
	/// </summary>
	static string[] Load()
	{
		TextAsset asset = Resources.Load(filePath, typeof(TextAsset)) as TextAsset;
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(Zml.LoadZml(asset.bytes));

		XmlNodeList nodes = doc.DocumentElement.SelectNodes("s");
		int count = 0;
		foreach (XmlElement node in nodes)
		{
			count = Mathf.Max(count, int.Parse(node.GetAttribute("i")) + 1);
		}

		string[] strings = new string[count];
		for (int i = 0; i < count; ++i)
		{
			strings[i] = string.Empty;
		}
		foreach (XmlElement node in nodes)
		{
			strings[int.Parse(node.GetAttribute("i"))] = node.InnerText;
		}
		return strings;
	}
}
