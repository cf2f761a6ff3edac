/*
 * Defines the purchase-registration packets in two layouts, each a fixed-size send packet paired
 * with a one-byte reply, and maps received command ids to reply objects. Send packets write a
 * ushort length and a ushort id, then their fields in declaration order, copying each byte list as
 * it is and writing integers little-endian. PacketList keeps type lists for both directions and
 * builds a reply by reading the body with that type's constructor.
 */
using System.Collections.Generic;
using System;
using System.IO;

namespace SelleRel
{
    public class Kocca_CS_BUY_ITEM_REG_V2 : CalviLor.SendPacket
    {
        public const ushort ID = 528;
        /// <summary>
        /// Lists are created empty with these capacities; Length assumes each is filled to exactly
        /// its capacity.
        /// </summary>
        public List< byte > _phoneNumber = new List< byte >(64);
        public List< byte > _udid = new List< byte >(64);
        public List< byte > _phoneModel = new List< byte >(20);
        public int _gid;
        public List< byte > _itemName = new List< byte >(40);
        public int _itemPrice;
        public List< byte > _itemPayCode = new List< byte >(12);
        public byte _saleCode;
        public List< byte > _appId = new List< byte >(20);
        public byte _companyCode;

        public override ushort Length
        {
            get
            {
                // Header 4 plus the field widths: 4+64+64+20+4+40+4+12+1+20+1 = 234 bytes.
                int l = 4;
                l += 64;
                l += 64;
                l += 20;
                l += 4;
                l += 40;
                l += 4;
                l += 12;
                l += 1;
                l += 20;
                l += 1;
                return Convert.ToUInt16(l);
            }
        }

        public override void Write(BinaryWriter w, byte flag)
        {
            // Length is written before ID, matching the 4 header bytes counted in Length.
            w.Write(Length);
            w.Write(ID);

            // Byte lists are copied as they are, with no padding or truncation, so a short list
            // shifts every later field.
            foreach (byte b in _phoneNumber)
            {
                w.Write(b);
            }

            foreach (byte b in _udid)
            {
                w.Write(b);
            }

            foreach (byte b in _phoneModel)
            {
                w.Write(b);
            }
            w.Write(_gid);

            foreach (byte b in _itemName)
            {
                w.Write(b);
            }
            w.Write(_itemPrice);

            foreach (byte b in _itemPayCode)
            {
                w.Write(b);
            }
            w.Write(_saleCode);

            foreach (byte b in _appId)
            {
                w.Write(b);
            }
            w.Write(_companyCode);
        }
    }

    public class Kocca_SC_BUY_ITEM_REG_V2 : CalviLor.ReceivedPacket
    {
        public const ushort ID = 529;
        public sbyte _ack;

        public Kocca_SC_BUY_ITEM_REG_V2() : base() {}

        public Kocca_SC_BUY_ITEM_REG_V2(BinaryReader r) : base()
        {
            Read( r );
        }

        public void Read(BinaryReader r)
        {
            // The reply body is one signed ack byte.
            _ack = r.ReadSByte();
        }
    }

    public class Kocca_CS_BUY_ITEM_REG_V3 : CalviLor.SendPacket
    {
        public const ushort ID = 530;
        /// <summary>
        /// Compared with the V2 layout, this adds _uuid at the front and _appVer, _lvStage and
        /// _curSlot before the company code.
        /// </summary>
        public List<byte> _uuid = new List<byte>(64);
        public List<byte> _phoneNumber = new List<byte>(64);
        public List<byte> _udid = new List<byte>(64);
        public List<byte> _phoneModel = new List<byte>(20);
        public int _gid;
        public List<byte> _itemName = new List<byte>(40);
        public int _itemPrice;
        public List<byte> _itemPayCode = new List<byte>(12);
        public byte _saleCode;
        public List<byte> _appId = new List<byte>(20);
        public List<byte> _appVer = new List<byte>(10);
        public List<byte> _lvStage = new List<byte>(20);
        public int _curSlot;
        public byte _companyCode;

        public override ushort Length
        {
            get
            {
                // Header 4 plus 64+64+64+20+4+40+4+12+1+20+10+20+4+1 gives 332 bytes.
                int l = 4;
                l += 64;
                l += 64;
                l += 64;
                l += 20;
                l += 4;
                l += 40;
                l += 4;
                l += 12;
                l += 1;
                l += 20;
                l += 10;
                l += 20;
                l += 4;
                l += 1;
                return Convert.ToUInt16(l);
            }
        }

        public override void Write(BinaryWriter w, byte flag)
        {
            w.Write(Length);
            w.Write(ID);

            foreach (byte b in _uuid)
            {
                w.Write(b);
            }

            foreach (byte b in _phoneNumber)
            {
                w.Write(b);
            }

            foreach (byte b in _udid)
            {
                w.Write(b);
            }

            foreach (byte b in _phoneModel)
            {
                w.Write(b);
            }
            w.Write(_gid);

            foreach (byte b in _itemName)
            {
                w.Write(b);
            }
            w.Write(_itemPrice);

            foreach (byte b in _itemPayCode)
            {
                w.Write(b);
            }
            w.Write(_saleCode);

            foreach (byte b in _appId)
            {
                w.Write(b);
            }
            
			// _appVer and _lvStage must hold 10 and 20 bytes to keep _curSlot and _companyCode at
			// the offsets Length implies.
			foreach(byte b in _appVer)
                w.Write(b);
            
			foreach(byte b in _lvStage)
                w.Write(b);
            w.Write(_curSlot );
            w.Write(_companyCode);
        }
    }
    public class Kocca_SC_BUY_ITEM_REG_V3 : CalviLor.ReceivedPacket
    {
        public const ushort ID = 531;
        public sbyte _ack;
        
        public Kocca_SC_BUY_ITEM_REG_V3() : base() {}

        public Kocca_SC_BUY_ITEM_REG_V3( BinaryReader r ) : base() 
        {
            Read( r );
        }

        public void Read( BinaryReader r )
        {
            _ack = r.ReadSByte();
        }
    }



	
	class PacketList
	{
		/// <summary>
		/// Send and receive type lists; the receive list names the same types as the CreatePacket
		/// switch, so a new reply packet needs both updated.
		/// </summary>
		public static new Type[] SendPackets = 
        {
            typeof( RequestGift ), 
            typeof( Kocca_CS_BUY_ITEM_REG_V2 ), 
            typeof( Kocca_CS_BUY_ITEM_REG_V3 ), 
        };
		public static new Type[] ReceivePackets = 
        {
            typeof( ReplyGift ), 
            typeof( Kocca_SC_BUY_ITEM_REG_V2 ), 
            typeof( Kocca_SC_BUY_ITEM_REG_V3 ), 
        };
		
		static public CalviLor.ReceivedPacket CreatePacket(ushort cmd, BinaryReader b)
		{
			// The reader must be positioned at the packet body; each constructor consumes only its
			// own type's fields.
			switch(cmd)
			{
                case ReplyGift.ID:// ReplyGift
                    return new ReplyGift(b);
                case Kocca_SC_BUY_ITEM_REG_V2.ID:// Kocca_SC_BUY_ITEM_REG_V2
                    return new Kocca_SC_BUY_ITEM_REG_V2(b);
                case Kocca_SC_BUY_ITEM_REG_V3.ID:// Kocca_SC_BUY_ITEM_REG_V3
                    return new Kocca_SC_BUY_ITEM_REG_V3(b);
			}
			// Unknown command ids throw instead of returning null, so callers must handle
			// ArgumentOutOfRangeException.
			throw new System.ArgumentOutOfRangeException(string.Format("invalid packet cmd:{0}", cmd));
		}
	}
}
