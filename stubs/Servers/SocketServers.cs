// Stand-ins for the publisher's two TCP packet servers the game's sockets (CalviLor.GameSocket) talk to, which can't be had
// here: the gift server (Linkage, LinkageSocket) and the sale registration server (Kocca, KoccaSocket). Each listens on the
// address and port the game's settings name, read through the game's own Setting. A packet is what SendPacket.Write makes
// and GameSocket reads: a little-endian ushort length (the 4 header bytes included), a ushort command, the body.
//   dotnet run --project stubs/Servers -- gift FILE     FILE: one gift a line, DEVICE INDEX AMOUNT (1 coins, 2 cash)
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

	protected PacketServer(string ipKey, string portKey)
	{
		listener = new TcpListener(IPAddress.Parse(Setting.instance.GetStringValue(ipKey)), Setting.instance.GetIntValue(portKey));
	}

	int clients;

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
					MemoryStream reply = new MemoryStream();
					ushort replyCmd = Handle(cmd, body, new BinaryWriter(reply));
					if (0 == replyCmd)
					{
						continue;
					}
					BinaryWriter writer = new BinaryWriter(stream);
					writer.Write((ushort)(reply.Length + 4));
					writer.Write(replyCmd);
					writer.Write(reply.ToArray());
					writer.Flush();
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
