using System;
using System.IO;

namespace MsgPack {

	/// <summary>Reads MessagePack headers and scalar values from a stream; malformed or truncated input throws FormatException.</summary>
	public class MsgPackReader {
		Stream _strm;
		// Payload of the last header: the scalar's bits (signed types sign-extended) or the raw/array/map length.
		ulong _v;

		public MsgPackReader(Stream strm) {
			_strm = strm;
		}

		public TypePrefixes Type { get; private set; }
		public uint Length { get { return (uint)_v; } }
		public float ValueFloat { get { return BitConverter.ToSingle(BitConverter.GetBytes((uint)_v), 0); } }
		public double ValueDouble { get { return BitConverter.Int64BitsToDouble((long)_v); } }
		public uint ValueUnsigned { get { return (uint)_v; } }
		public ulong ValueUnsigned64 { get { return _v; } }
		public int ValueSigned { get { return (int)_v; } }
		public long ValueSigned64 { get { return (long)_v; } }

		// Returns false only when the stream ends before the first byte of a header.
		public bool Read() {
			int x = _strm.ReadByte();
			if(x < 0) { return false; }
			if(x <= 0x7f) {
				Type = TypePrefixes.PositiveFixNum;
				_v = (ulong)x;
			} else if(x <= 0x8f) {
				Type = TypePrefixes.FixMap;
				_v = (ulong)(x & 0x0f);
			} else if(x <= 0x9f) {
				Type = TypePrefixes.FixArray;
				_v = (ulong)(x & 0x0f);
			} else if(x <= 0xbf) {
				Type = TypePrefixes.FixRaw;
				_v = (ulong)(x & 0x1f);
			} else if(x >= 0xe0) {
				Type = TypePrefixes.NegativeFixNum;
				_v = (ulong)(sbyte)x;
			} else {
				Type = (TypePrefixes)x;
				switch(Type) {
				case TypePrefixes.Nil:
				case TypePrefixes.False:
				case TypePrefixes.True:
					_v = 0;
					break;
				case TypePrefixes.UInt8:
					ReadBE(1, false);
					break;
				case TypePrefixes.UInt16:
				case TypePrefixes.Raw16:
				case TypePrefixes.Array16:
				case TypePrefixes.Map16:
					ReadBE(2, false);
					break;
				case TypePrefixes.Float:
				case TypePrefixes.UInt32:
				case TypePrefixes.Raw32:
				case TypePrefixes.Array32:
				case TypePrefixes.Map32:
					ReadBE(4, false);
					break;
				case TypePrefixes.Double:
				case TypePrefixes.UInt64:
				case TypePrefixes.Int64:
					ReadBE(8, false);
					break;
				case TypePrefixes.Int8:
					ReadBE(1, true);
					break;
				case TypePrefixes.Int16:
					ReadBE(2, true);
					break;
				case TypePrefixes.Int32:
					ReadBE(4, true);
					break;
				default:
					throw new FormatException();
				}
			}
			return true;
		}

		// Fills buf with count bytes of the current raw value; the stream ending first throws.
		public int ReadValueRaw(byte[] buf, int offset, int count) {
			for(int done = 0; done < count; ) {
				int n = _strm.Read(buf, offset + done, count - done);
				if(n <= 0) { throw new FormatException(); }
				done += n;
			}
			return count;
		}

		void ReadBE(int n, bool signed) {
			ulong v = 0;
			for(int i = 0; i < n; i++) {
				int b = _strm.ReadByte();
				if(b < 0) { throw new FormatException(); }
				v = (v << 8) | (uint)b;
			}
			int shift = 64 - 8 * n;
			_v = signed ? (ulong)((long)(v << shift) >> shift) : v;
		}
	}
}
