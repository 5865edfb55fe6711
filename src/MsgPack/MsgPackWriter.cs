/*
 * Encodes values as MessagePack, and each call writes straight to the stream. The integer
 * overloads funnel into the ulong or long writer, which picks the shortest form. Strings, maps and
 * arrays share WriteHeader for their length. A map or array header only announces a count: the
 * caller must then write that many elements, or twice that for a map's key-value pairs.
 */
using System;
using System.IO;
using System.Text;

namespace MsgPack {

	/// <summary>Writes MessagePack values to a stream, using the smallest encoding for integers.</summary>
	public class MsgPackWriter {
		Stream _strm;
		/// <summary>
		/// Nine bytes: the type byte plus the longest payload of 8.
		/// </summary>
		byte[] _tmp = new byte[9];

		public MsgPackWriter(Stream strm) {
			_strm = strm;
		}

		public void Write(byte x) { Write((ulong)x); }
		public void Write(ushort x) { Write((ulong)x); }
		public void Write(uint x) { Write((ulong)x); }
		public void Write(sbyte x) { Write((long)x); }
		public void Write(short x) { Write((long)x); }
		public void Write(int x) { Write((long)x); }

		public void Write(ulong x) {
			// For example, 300 is past byte.MaxValue, so it goes out as UInt16: cd 01 2c.
			if(x <= 0x7f) {
				_strm.WriteByte((byte)x);
			} else if(x <= byte.MaxValue) {
				Put(TypePrefixes.UInt8, x, 1);
			} else if(x <= ushort.MaxValue) {
				Put(TypePrefixes.UInt16, x, 2);
			} else if(x <= uint.MaxValue) {
				Put(TypePrefixes.UInt32, x, 4);
			} else {
				Put(TypePrefixes.UInt64, x, 8);
			}
		}

		public void Write(long x) {
			if(x >= 0) {
				Write((ulong)x);
			} else if(x >= -32) {
				_strm.WriteByte((byte)x);
			} else if(x >= sbyte.MinValue) {
				// The cast keeps the two's-complement bits and Put writes only the low bytes: -200
				// as Int16 is d1 ff 38.
				Put(TypePrefixes.Int8, (ulong)x, 1);
			} else if(x >= short.MinValue) {
				Put(TypePrefixes.Int16, (ulong)x, 2);
			} else if(x >= int.MinValue) {
				Put(TypePrefixes.Int32, (ulong)x, 4);
			} else {
				Put(TypePrefixes.Int64, (ulong)x, 8);
			}
		}

		public void Write(bool x) {
			_strm.WriteByte((byte)(x ? TypePrefixes.True : TypePrefixes.False));
		}

		public void Write(float x) {
			Put(TypePrefixes.Float, BitConverter.ToUInt32(BitConverter.GetBytes(x), 0), 4);
		}

		public void Write(double x) {
			Put(TypePrefixes.Double, (ulong)BitConverter.DoubleToInt64Bits(x), 8);
		}

		public void Write(string x) {
			// The header counts UTF-8 bytes, not characters; a null string throws here instead of
			// writing Nil.
			byte[] bytes = Encoding.UTF8.GetBytes(x);
			WriteHeader(TypePrefixes.FixRaw, TypePrefixes.Raw16, TypePrefixes.Raw32, bytes.Length);
			_strm.Write(bytes, 0, bytes.Length);
		}

		public void WriteNil() {
			_strm.WriteByte((byte)TypePrefixes.Nil);
		}

		public void WriteMapHeader(int count) {
			WriteHeader(TypePrefixes.FixMap, TypePrefixes.Map16, TypePrefixes.Map32, count);
		}

		public void WriteArrayHeader(int count) {
			WriteHeader(TypePrefixes.FixArray, TypePrefixes.Array16, TypePrefixes.Array32, count);
		}

		void WriteHeader(TypePrefixes fix, TypePrefixes t16, TypePrefixes t32, int count) {
			if(count < 0) { throw new ArgumentOutOfRangeException("count"); }
			// The count is ORed into the fix type's low bits, so an array of 3 is 0x93. The fix
			// form is used only up to 15 for all three kinds, so a 20-byte string gets a Raw16
			// header.
			if(count <= 15) {
				_strm.WriteByte((byte)((int)fix | count));
			} else if(count <= ushort.MaxValue) {
				Put(t16, (ulong)count, 2);
			} else {
				Put(t32, (ulong)count, 4);
			}
		}

		// Writes the type byte followed by the low n bytes of v, big-endian.
		void Put(TypePrefixes t, ulong v, int n) {
			_tmp[0] = (byte)t;
			// Fills from the last byte back, shifting v each time: v 0x012c with n 2 leaves 01 2c
			// after the type byte.
			for(int i = n; i > 0; i--) {
				_tmp[i] = (byte)v;
				v >>= 8;
			}
			_strm.Write(_tmp, 0, n + 1);
		}
	}
}
