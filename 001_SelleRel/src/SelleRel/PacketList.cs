using System.Collections.Generic;
using SelleRel;
using System;
using System.IO;

namespace SelleRel
{
    public class Kocca_CS_BUY_ITEM_REG_V2 : CalviLor.SendPacket
    {
        public const ushort ID = 528;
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
            w.Write(Length);
            w.Write((ushort)528);

            foreach (byte _phonenumber in _phoneNumber)
            {
                w.Write(_phonenumber);
            }

            foreach (byte _udid2 in _udid)
            {
                w.Write(_udid2);
            }

            foreach (byte _phonemodel in _phoneModel)
            {
                w.Write(_phonemodel);
            }
            w.Write(_gid);

            foreach (byte _itemName2 in _itemName)
            {
                w.Write(_itemName2);
            }
            w.Write(_itemPrice);

            foreach (byte _itemPayCode2 in _itemPayCode)
            {
                w.Write(_itemPayCode2);
            }
            w.Write(_saleCode);

            foreach (byte _appID in _appId)
            {
                w.Write(_appID);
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
            _ack = r.ReadSByte();
        }
    }

    public class Kocca_CS_BUY_ITEM_REG_V3 : CalviLor.SendPacket
    {
        public const ushort ID = 530;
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
            w.Write((ushort)530);

            foreach (byte _uuid2 in _uuid)
            {
                w.Write(_uuid2);
            }

            foreach (byte _phonenumber in _phoneNumber)
            {
                w.Write(_phonenumber);
            }

            foreach (byte _udid2 in _udid)
            {
                w.Write(_udid2);
            }

            foreach (byte _phonemodel in _phoneModel)
            {
                w.Write(_phonemodel);
            }
            w.Write(_gid);

            foreach (byte _itemName2 in _itemName)
            {
                w.Write(_itemName2);
            }
            w.Write(_itemPrice);

            foreach (byte _itemPayCode2 in _itemPayCode)
            {
                w.Write(_itemPayCode2);
            }
            w.Write(_saleCode);

            foreach (byte _appID in _appId)
            {
                w.Write(_appID);
            }
            
			foreach(byte _appVer2 in _appVer)
                w.Write(_appVer2);
            
			foreach(byte _lvStage2 in _lvStage)
                w.Write(_lvStage2);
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
		
		static public CalviLor.ReceivedPacket CreatePacket(UInt16 cmd, BinaryReader b)
		{
			switch(cmd)
			{
                case 772:// ReplyGift
                    return new ReplyGift(b);
                case 529:// Kocca_SC_BUY_ITEM_REG_V2
                    return new Kocca_SC_BUY_ITEM_REG_V2(b);
                case 531:// Kocca_SC_BUY_ITEM_REG_V3
                    return new Kocca_SC_BUY_ITEM_REG_V3(b);
			}
			throw new System.ArgumentOutOfRangeException(string.Format("invalid packet cmd:{0}", cmd));
		}
	}
}
