/*
 * Declares how a received packet reads itself from a binary reader, and the tags that name field
 * data types.
 */
using System.IO;

namespace CalviLor
{
	public interface ReceivedPacket
	{
		/// <summary>
		/// 패킷 읽기
		/// </summary>
		void Read(BinaryReader b);
	}

	/// <summary>
	/// 데이터 타입
	/// </summary>
	public enum data_type
	{
		/// <summary>
		/// TYPE_NONE is pinned to 0 and the rest count up from it, so TYPE_SINT8 is 1 and
		/// TYPE_DARRAY is 20.
		/// </summary>
		TYPE_NONE		=0,
		TYPE_SINT8,
		TYPE_SINT16,
		TYPE_SINT32,
		TYPE_SINT64,
		TYPE_UINT8,
		TYPE_UINT16,
		TYPE_UINT32,
		TYPE_UINT64,
		TYPE_SINGLE,
		TYPE_DOUBLE,
		TYPE_STR8,
		TYPE_STR16,
		TYPE_WSTR8,
		TYPE_WSTR16,
		TYPE_STRUCT,
		TYPE_VECTOR2,
		TYPE_VECTOR3,
		TYPE_QUATERNION,
		TYPE_SARRAY,
		TYPE_DARRAY,
	} ;
}
