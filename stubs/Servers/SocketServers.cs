// Stand-ins for the publisher's two TCP packet servers the game's sockets (CalviLor.GameSocket) talk to, which can't be had
// here: the gift server (Linkage, LinkageSocket) and the sale registration server (Kocca, KoccaSocket). Each listens on the
// address and port the game's settings name, read through the game's own Setting. A packet is what SendPacket.Write makes
// and GameSocket reads: a little-endian ushort length (the 4 header bytes included), a ushort command, the body.
//   dotnet run --project stubs/Servers -- gift FILE     FILE: one gift a line, DEVICE INDEX AMOUNT (1 coins, 2 cash)
//   dotnet run --project stubs/Servers -- sale [FILE]   each sale printed, and added to FILE as one line
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SelleRel;

/// <summary>
/// Accepts connections on the address and port at the settings' keys, reads packets and writes the replies Handle gives.
/// </summary>
public abstract class PacketServer
{
	readonly TcpListener listener;
	int clients;

	protected PacketServer(string ipKey, string portKey)
	{
		listener = new TcpListener(IPAddress.Parse(Setting.instance.GetStringValue(ipKey)), Setting.instance.GetIntValue(portKey));
	}

	public IPEndPoint EndPoint { get { return (IPEndPoint)listener.LocalEndpoint; } }

	/// <summary>Connections open now: a client that closed is no longer counted.</summary>
	public int Clients { get { return clients; } }

	public void Start()
	{
		listener.Start();
		Thread accept = new Thread(delegate ()
		{
			try
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					Thread session = new Thread(Serve);
					session.IsBackground = true;
					session.Start(client);
				}
			}
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
		});
		accept.IsBackground = true;
		accept.Start();
	}

	public void Stop()
	{
		listener.Stop();
	}

	/// <summary>Runs the server until the process is ended.</summary>
	public int Run(string name)
	{
		Start();
		Console.WriteLine("{0} server on {1}", name, EndPoint);
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}

	// One client: packets until it closes.
	void Serve(object state)
	{
		Interlocked.Increment(ref clients);
		using (TcpClient client = (TcpClient)state)
		{
			try
			{
				NetworkStream stream = client.GetStream();
				BinaryReader reader = new BinaryReader(stream);
				while (true)
				{
					ushort length = reader.ReadUInt16();
					ushort cmd = reader.ReadUInt16();
					BinaryReader body = new BinaryReader(new MemoryStream(reader.ReadBytes(length - 4)));
					// The reply's body goes after room for its header; the whole packet is sent at once.
					MemoryStream reply = new MemoryStream();
					reply.Position = 4;
					ushort replyCmd = Handle(cmd, body, new BinaryWriter(reply));
					if (0 == replyCmd)
					{
						continue;
					}
					BinaryWriter header = new BinaryWriter(reply);
					header.Seek(0, SeekOrigin.Begin);
					header.Write((ushort)reply.Length);
					header.Write(replyCmd);
					stream.Write(reply.GetBuffer(), 0, (int)reply.Length);
				}
			}
			catch (EndOfStreamException) { }
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
			}
		}
		Interlocked.Decrement(ref clients);
	}

	/// <summary>Reads a packet's body and writes the reply's body; returns the reply's command, 0 for none.</summary>
	protected abstract ushort Handle(ushort cmd, BinaryReader body, BinaryWriter reply);

	/// <summary>A fixed-width ASCII field, its zero padding cut off.</summary>
	protected static string Text(BinaryReader body, int width)
	{
		return Encoding.ASCII.GetString(body.ReadBytes(width)).TrimEnd('\0');
	}
}

/// <summary>
/// The gift server: RequestGift (771: uuid 64, gameId int, saleCode byte) is answered by ReplyGift (772: result sbyte,
/// count byte, {index int, amount int}...) with the gifts the file queues for that device, which are then taken out of the
/// file, so each is handed out once; with none, the result is RECVGIFTRESULT_NOT_EXIST_DATA. Lines may be added to the
/// file while the server runs.
/// </summary>
public class GiftServer : PacketServer
{
	readonly string file;

	public GiftServer(string file) : base("/setting/ralratia/linkage/ip", "/setting/ralratia/linkage/port")
	{
		this.file = file;
	}

	public static int Command(string[] args)
	{
		if (args.Length < 2)
		{
			Console.Error.WriteLine("usage: Servers gift FILE   (FILE: one gift a line, DEVICE INDEX AMOUNT)");
			return 2;
		}
		return new GiftServer(Path.GetFullPath(args[1])).Run("gift");
	}

	protected override ushort Handle(ushort cmd, BinaryReader body, BinaryWriter reply)
	{
		if (RequestGift.ID != cmd)
		{
			return 0;
		}
		string device = Text(body, 64);

		List<ItemInfo> gifts = new List<ItemInfo>();
		lock (this)
		{
			List<string> kept = new List<string>();
			foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
			{
				string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (3 == w.Length && device == w[0] && gifts.Count < byte.MaxValue)
				{
					ItemInfo gift = new ItemInfo();
					gift._itemIndex = int.Parse(w[1]);
					gift._itemAmount = int.Parse(w[2]);
					gifts.Add(gift);
				}
				else
				{
					kept.Add(line);
				}
			}
			if (0 < gifts.Count)
			{
				File.WriteAllLines(file, kept);
			}
		}
		Console.WriteLine("gifts for {0}: {1}", device, gifts.Count);

		reply.Write((sbyte)(0 < gifts.Count ? RecvGiftResult.RECVGIFTRESULT_SUCCESS : RecvGiftResult.RECVGIFTRESULT_NOT_EXIST_DATA));
		reply.Write((byte)gifts.Count);
		foreach (ItemInfo gift in gifts)
		{
			gift.Write(reply);
		}
		return ReplyGift.ID;
	}
}

/// <summary>
/// The sale registration server: each Kocca_CS_BUY_ITEM_REG_V3 (530) is recorded, its fields in the order and form the
/// game wrote them (text fields without their zero padding), and answered by Kocca_SC_BUY_ITEM_REG_V3 (531) with ack 1.
/// </summary>
public class SaleServer : PacketServer
{
	readonly string file;

	/// <summary>The sales received, each field by its name in the game's packet.</summary>
	public readonly List<Dictionary<string, string>> Sales = new List<Dictionary<string, string>>();

	public SaleServer(string file) : base("/setting/ralratia/kocca_server", "/setting/ralratia/kocca_port")
	{
		this.file = file;
	}

	public static int Command(string[] args)
	{
		return new SaleServer(args.Length < 2 ? null : Path.GetFullPath(args[1])).Run("sale");
	}

	protected override ushort Handle(ushort cmd, BinaryReader body, BinaryWriter reply)
	{
		if (Kocca_CS_BUY_ITEM_REG_V3.ID != cmd)
		{
			return 0;
		}
		Dictionary<string, string> sale = new Dictionary<string, string>();
		sale["_uuid"] = Text(body, 64);
		sale["_phoneNumber"] = Text(body, 64);
		sale["_udid"] = Text(body, 64);
		sale["_phoneModel"] = Text(body, 20);
		sale["_gid"] = body.ReadInt32().ToString();
		sale["_itemName"] = Text(body, 40);
		sale["_itemPrice"] = body.ReadInt32().ToString();
		sale["_itemPayCode"] = Text(body, 12);
		sale["_saleCode"] = body.ReadByte().ToString();
		sale["_appId"] = Text(body, 20);
		sale["_appVer"] = Text(body, 10);
		sale["_lvStage"] = Text(body, 20);
		sale["_curSlot"] = body.ReadInt32().ToString();
		sale["_companyCode"] = body.ReadByte().ToString();

		List<string> fields = new List<string>();
		foreach (KeyValuePair<string, string> field in sale)
		{
			fields.Add(field.Key + "=" + field.Value);
		}
		string line = string.Join(" ", fields.ToArray());
		lock (Sales)
		{
			Sales.Add(sale);
			if (null != file)
			{
				File.AppendAllText(file, line + Environment.NewLine);
			}
		}
		Console.WriteLine("sale: " + line);

		reply.Write((sbyte)1);
		return Kocca_SC_BUY_ITEM_REG_V3.ID;
	}
}
