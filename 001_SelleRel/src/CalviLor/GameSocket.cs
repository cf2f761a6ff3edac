using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace CalviLor
{
	/// <summary>
	/// TCP client for the game's packet servers. Connect blocks, so callers run it on a worker
	/// thread; the connected, authenticated, packet and disconnected hooks are then called from
	/// Update on the polling thread, except onAsyncHandlePacket, which runs on the receive thread as
	/// soon as a packet arrives. A packet is a little-endian ushort length (the 4 header bytes
	/// included), a ushort command and length - 4 bytes of body: the layout SendPacket.Write makes.
	/// </summary>
	public abstract class GameSocket
	{
		/// <summary>
		/// Name of the service the socket belongs to; it only tags the log lines.
		/// </summary>
		protected string _host;

		/// <summary>
		/// Encrypted packets need a key exchange this client does not have, so only plain sockets
		/// (false) can connect; with true, Connect reports a failure.
		/// </summary>
		protected bool _useCryptor = false;

		protected TcpClient _client = null;
		protected NetworkStream _stream = null;
		protected Queue<System.Action> _events = new Queue<System.Action>();

		public GameSocket(string host)
		{
			_host = host;
		}

		protected abstract void onConnected(Exception e);
		protected abstract void onDisconnected(Exception e);
		protected abstract void onEndAuthenticated();
		protected abstract void onHandlePacket(ushort cmd, ReceivedPacket packet);
		protected abstract void onAsyncHandlePacket(ushort cmd, ReceivedPacket packet);
		protected abstract ReceivedPacket createPacket(ushort cmd, BinaryReader b);

		/// <summary>
		/// On success onConnected(null) and, plain sockets needing no key exchange, at once
		/// onEndAuthenticated follow on the next Update; on failure onConnected gets the error.
		/// </summary>
		public void Connect(string ip, ushort port)
		{
			Debug.Log(string.Format("[GameSocket] {0} connecting {1}:{2}", _host, ip, port));
			if (_useCryptor)
			{
				Post(delegate { onConnected(new NotSupportedException("no packet cryptor in this client")); });
				return;
			}

			TcpClient client = new TcpClient();
			try
			{
				client.Connect(ip, port);
			}
			catch (Exception e)
			{
				client.Close();
				Post(delegate { onConnected(e); });
				return;
			}

			_client = client;
			_stream = client.GetStream();
			Post(delegate { onConnected(null); });
			Post(onEndAuthenticated);

			Thread receiver = new Thread(ReceiveThreadMain);
			receiver.IsBackground = true;
			receiver.Start(_stream);
		}

		/// <summary>
		/// Reads packets until the stream ends or fails, then queues onDisconnected with the cause; a
		/// Close on this side ends it the same way.
		/// </summary>
		void ReceiveThreadMain(object stream)
		{
			Exception error = null;
			try
			{
				BinaryReader reader = new BinaryReader((NetworkStream)stream);
				while (true)
				{
					ushort length = reader.ReadUInt16();
					ushort cmd = reader.ReadUInt16();
					byte[] body = reader.ReadBytes(length - 4);
					if (body.Length < length - 4)
					{
						throw new EndOfStreamException("connection closed inside a packet");
					}

					ReceivedPacket packet = createPacket(cmd, new BinaryReader(new MemoryStream(body)));
					onAsyncHandlePacket(cmd, packet);
					Post(delegate { onHandlePacket(cmd, packet); });
				}
			}
			catch (Exception e)
			{
				error = e;
			}
			Post(delegate { onDisconnected(error); });
		}

		public void Send(SendPacket packet)
		{
			NetworkStream stream = _stream;
			if (null == stream)
			{
				Debug.Log(string.Format("[GameSocket] {0} not connected, packet dropped", _host));
				return;
			}

			MemoryStream buffer = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(buffer);
			packet.Write(writer);
			writer.Flush();

			try
			{
				lock (stream)
				{
					stream.Write(buffer.GetBuffer(), 0, (int)buffer.Length);
				}
			}
			catch (Exception e)
			{
				Debug.Log(string.Format("[GameSocket] {0} send failed: {1}", _host, e.Message));
				Close();
			}
		}

		public void Close()
		{
			TcpClient client = _client;
			_client = null;
			_stream = null;
			if (null != client)
			{
				client.Close();
			}
		}

		/// <summary>
		/// Runs the queued hooks in the order their events happened.
		/// </summary>
		public virtual void Update()
		{
			while (true)
			{
				System.Action hook;
				lock (_events)
				{
					if (0 == _events.Count)
					{
						return;
					}
					hook = _events.Dequeue();
				}
				hook();
			}
		}

		protected void Post(System.Action hook)
		{
			lock (_events)
			{
				_events.Enqueue(hook);
			}
		}
	}
}
