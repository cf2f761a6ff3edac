/*
 * Binary packets for the gift exchange plus a server address record, written with BinaryWriter and
 * read with BinaryReader in little-endian order. RequestGift is sent with a fixed-size layout, and
 * ReplyGift is parsed as a result code followed by a counted list of item index and amount pairs.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;

namespace SelleRel
{
	public class ServerAddress
	{
        /// <summary>
        /// Descriptors find _ip and _port by name through reflection, so renaming those fields
        /// breaks them.
        /// </summary>
        public static readonly CalviLor.field_info[] finfo = 
        {
            new CalviLor.field_info(typeof(ServerAddress).GetField("_ip"), CalviLor.data_type.TYPE_STR8, null, 0, 0, CalviLor.data_type.TYPE_NONE, 4, 16, true, null), 
            new CalviLor.field_info(typeof(ServerAddress).GetField("_port"), CalviLor.data_type.TYPE_UINT16, null, 0, 0, CalviLor.data_type.TYPE_NONE, 0, 0, false, null), 
        };
        
		public string _ip = string.Empty;
		public ushort _port;

		public ServerAddress()
		{
		}

		public ServerAddress(BinaryReader r)
		{
			Read( r );
		}


		public void Read(BinaryReader r)
		{
			// The address is a one-byte length prefix followed by that many UTF-8 bytes, then a
			// 16-bit port.
			_ip = Encoding.UTF8.GetString(r.ReadBytes(r.ReadByte()));
			_port = r.ReadUInt16();
		}

		public ushort Length
		{
			get
			{
				// One length byte, the UTF-8 bytes and two port bytes, e.g. "abc" gives 6.
				int l = 0;
				l += 1 + Encoding.UTF8.GetByteCount(_ip);
				l += 2;
				return Convert.ToUInt16( l );
			}
		}
        
		public void Write(BinaryWriter w)
		{
			w.Write((byte)_ip.Length);
            w.Write(Encoding.UTF8.GetBytes(_ip));
			w.Write(_port);
		}

	}
    public class RequestGift : CalviLor.SendPacket
    {
        public const ushort ID = 771;
        public List< byte > _uuid = new List< byte >(64);
        public int _gameId;
        public byte _saleCode;

        
		public override ushort Length
		{
			get
			{
				// The 4 covers the Length and ID fields; then come 64 uuid bytes, a 4-byte game id
				// and a 1-byte sale code, 73 bytes in all.
				int l = 4;
				l += 64;
				l += 4;
				l++;
				return Convert.ToUInt16( l );
			}
		}
            
        
		public override void Write(BinaryWriter w, byte flag)
		{
			w.Write(Length);
			w.Write(ID);
			
            // Writes only what _uuid holds, so it must contain exactly 64 bytes for the body to
            // match Length.
            foreach(byte b in _uuid)
            {
                w.Write(b);
            }
			w.Write(_gameId);
			w.Write(_saleCode);
		}
    }
	public class ItemInfo
	{
		public int _itemIndex;
		public int _itemAmount;

		public ItemInfo()
		{
		}

		public ItemInfo(BinaryReader r)
		{
			Read( r );
		}


		public void Read(BinaryReader r)
		{
			_itemIndex = r.ReadInt32();
			_itemAmount = r.ReadInt32();
		}
        
		public void Write(BinaryWriter w)
		{
			w.Write(_itemIndex);
			w.Write(_itemAmount);
		}

	}
    public class ReplyGift : CalviLor.ReceivedPacket
    {
        public const ushort ID = 772;
        public sbyte _result;
        public byte _itemCount;
        public List< ItemInfo > _itemList = new List< ItemInfo >();

        public ReplyGift() : base() {}

        public ReplyGift( BinaryReader r ) : base() 
        {
            Read( r );
        }

		public void Read(BinaryReader r)
		{
			_result = r.ReadSByte();
			_itemCount = r.ReadByte();
            // Each item takes 8 bytes, e.g. a count of 2 consumes 18 bytes with the two leading
            // bytes; items are appended without clearing the list.
            for(byte i = 0; i < _itemCount; i++)
            {
                _itemList.Add(new ItemInfo(r));
            }
		}
            
    }
    
}
