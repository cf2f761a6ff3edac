// Stands in for the graveyard ranking web server, which can't be had here: a small HTTP server on 127.0.0.1 at the
// address the game's settings name (/setting/game/ranking_server_url). It takes the request that
// NetEventHandler.RequestRankingScores makes (that address followed by "deviceID/playerName/score", AES-encrypted with
// KeyTable's key and IV through the game's AESCipher), keeps each device's best score under the name last sent, and
// answers the rank list ParseRankList reads (NetEventHandler.RankListRoot as XML): the sender's best and rank, and the
// first ListLength of all the scores it holds, best first (an equal score ranks below the one that came first).
// A request it can't read is answered 400.   dotnet run --project stubs/Servers -- ranking
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

public class RankingServer : IDisposable
{
	public const int ListLength = 10;

	/// <summary>The game's cipher, keyed as NetEventHandler keys it; the game only encrypts, the server decrypts.</summary>
	class Cipher : AESCipher
	{
		public Cipher() : base(KeyTable.Strings[115], KeyTable.Strings[698]) { }

		public string Decrypt(string text)
		{
			string base64 = text.Replace('-', '+').Replace('_', '/');
			byte[] data = Convert.FromBase64String(base64 + new string('=', (4 - base64.Length % 4) % 4));
			using (Aes aes = Aes.Create())
			{
				aes.Key = _key;
				aes.IV = _iv;
				aes.Mode = CipherMode.CBC;
				aes.Padding = PaddingMode.PKCS7;
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
				}
			}
		}
	}

	class Entry
	{
		public string name;
		public int score;
		public long since;
	}

	readonly HttpListener listener = new HttpListener();
	readonly Cipher cipher = new Cipher();
	readonly string path;
	readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();
	long arrivals;

	/// <summary>The address the settings name.</summary>
	public readonly string url;

	public RankingServer() : this(Setting.instance.GetStringValue("/setting/game/ranking_server_url")) { }

	public RankingServer(string url)
	{
		Uri uri = new Uri(url);
		if (uri.Host != "127.0.0.1" || uri.IsDefaultPort)
		{
			throw new ArgumentException("The ranking server address is not 127.0.0.1 with a port: " + url);
		}
		this.url = url;
		path = uri.AbsolutePath;
		listener.Prefixes.Add(uri.GetLeftPart(UriPartial.Authority) + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true, Name = "RankingServer" }.Start();
	}

	public void Dispose()
	{
		listener.Close();
	}

	void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }

			try
			{
				byte[] body = new byte[0];
				try { body = Answer(context.Request.Url.AbsolutePath); }
				catch (Exception) { context.Response.StatusCode = 400; }
				context.Response.ContentType = "text/xml; charset=utf-8";
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
			catch (Exception) { return; }
		}
	}

	/// <summary>Keeps the score the request carries and answers the rank list as its sender sees it.</summary>
	byte[] Answer(string requestPath)
	{
		if (!requestPath.StartsWith(path)) throw new FormatException(requestPath);
		string text = cipher.Decrypt(requestPath.Substring(path.Length));
		int first = text.IndexOf('/');
		int last = text.LastIndexOf('/');
		if (first < 0 || last == first) throw new FormatException(text);
		string device = text.Substring(0, first);
		string name = text.Substring(first + 1, last - first - 1);
		int score = int.Parse(text.Substring(last + 1));

		NetEventHandler.RankListRoot root = new NetEventHandler.RankListRoot();
		lock (entries)
		{
			Entry mine;
			if (!entries.TryGetValue(device, out mine)) entries[device] = mine = new Entry { score = score, since = arrivals++ };
			else if (mine.score < score) { mine.score = score; mine.since = arrivals++; }
			mine.name = name;

			List<Entry> ranked = new List<Entry>(entries.Values);
			ranked.Sort((x, y) => x.score != y.score ? y.score.CompareTo(x.score) : x.since.CompareTo(y.since));
			root._score = mine.score;
			root._rank = ranked.IndexOf(mine) + 1;
			for (int i = 0; i < ranked.Count && i < ListLength; ++i)
			{
				root._rankList.Add(new NetEventHandler.Rank { _rank = i + 1, _name = ranked[i].name, _score = ranked[i].score });
			}
		}

		MemoryStream stream = new MemoryStream();
		using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
		{
			new XmlSerializer(typeof(NetEventHandler.RankListRoot)).Serialize(writer, root);
		}
		return stream.ToArray();
	}

	/// <summary>Runs the server until the process is stopped.</summary>
	public static int Run(string[] args)
	{
		RankingServer server = new RankingServer();
		Console.WriteLine("ranking server: " + server.url);
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}
}
