/*
 * Defines shared packet-layer types: an abstract outgoing packet that reports its length and
 * writes itself to a BinaryWriter with a flag byte, two float vector structs, and a per-field
 * descriptor. The descriptor pairs a reflected field with its data type, nested struct
 * descriptors, array size settings and an inclusive min/max range.
 */
using System;
using System.IO;
using System.Reflection;

namespace CalviLor {
	public abstract class SendPacket {
	    public abstract ushort Length{get;}
	    public abstract void Write(BinaryWriter w, byte flag);
	    /// <summary>
	    /// Writes the packet with flag 0.
	    /// </summary>
	    public void Write(BinaryWriter w) { Write(w, 0); }
	}
	
	public struct vector2 {
		public vector2(float x, float y){
			this._x = x;
			this._y = y;
		}
		public float _x;
		public float _y;
	}
	
	public struct vector3 {
		public vector3(float x, float y, float z){
			this._x = x;
			this._y = y;
			this._z = z;
		}
		public float _x;
		public float _y;
		public float _z;
	}
	
	public struct field_info {
		public field_info(FieldInfo field, data_type data_type, field_info[] struct_field_info, int array_size, int array_size_idx, data_type array_data_type, long min, long max, bool check_overflow, Type ref_type){
			this._field = field;
			this._data_type = data_type;
			this._struct_field_info = struct_field_info;
			this._array_size = array_size;
			this._array_size_idx = array_size_idx;
			this._array_data_type = array_data_type;
			this._min = min;
			this._max = max;
			this._check_overflow = check_overflow;
			this._ref_type = ref_type;
		}
		public FieldInfo _field;
		public data_type _data_type;
		public field_info[] _struct_field_info;
		public int _array_size;
		public int _array_size_idx;
		public data_type _array_data_type;
		public long _min;
		public long _max;
		public bool _check_overflow;
		public Type _ref_type;
		
		/// <summary>
		/// Converts the value with Convert.ToInt64 and compares it against the inclusive bounds;
		/// with min 0 and max 255, 255 passes and 256 throws ArgumentOutOfRangeException naming the
		/// field.
		/// </summary>
		public void checkRange(object o){
			long check = Convert.ToInt64(o);
			if(check < this._min || this._max < check){
				throw new ArgumentOutOfRangeException(this._field.Name, this, "out of range(min/max)");
			}
		}
	}
	
}
