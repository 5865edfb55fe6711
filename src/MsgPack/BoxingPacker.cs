/*
 * Converts boxed .NET values to MessagePack and back without any type information. Pack walks the
 * object recursively and picks a writer call by checking, in order, for null, primitive,
 * IDictionary, array and string. Unpack reads one value at a time and rebuilds containers
 * recursively. Maps become Dictionary<object,object>, arrays become object[] and raw data becomes
 * byte[], so a packed string comes back as bytes.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace MsgPack {

	/// <summary>
	/// Boxing packer.
	/// 
	/// Packing System.Object is by API user.
	/// </summary>
	public class BoxingPacker {
		public void Pack(Stream strm, Object o ) {
			MsgPackWriter writer = new MsgPackWriter(strm);
			Pack(writer, o);
		}

		/// <summary>
		/// Packs into a fresh MemoryStream and returns a copy of its contents.
		/// </summary>
		public byte[] Pack(Object o) {
			byte[] buffer;
			using(var strm = new MemoryStream()) {
				Pack(strm, o);
				buffer = strm.ToArray();
			}
			return buffer;
		}

		/// <summary>
		/// The open KeyValuePair&lt;,&gt; definition, used to recognise arrays of any KeyValuePair
		/// type.
		/// </summary>
		static Type KeyValuePairDefinitionType = typeof(KeyValuePair<Object, Object>).GetGenericTypeDefinition();

		private void Pack(MsgPackWriter writer, Object o) {
			if(o == null) {
				// Use Nil for null
				writer.WriteNil();
				return;
			}
			var t = o.GetType();
			// Only the listed primitives are written; any other primitive, such as char, throws
			// NotSupportedException.
			if (t.IsPrimitive) {
				if(t.Equals(typeof(int))) {
					writer.Write((int)o);
				} else if(t.Equals(typeof(uint))) {
					writer.Write((uint)o);
				} else if(t.Equals(typeof(float))) {
					writer.Write((float)o);
				} else if(t.Equals(typeof(double))) {
					writer.Write((double)o);
				} else if(t.Equals(typeof(long))) {
					writer.Write((long)o);
				} else if(t.Equals(typeof(ulong))) {
					writer.Write((ulong)o);
				} else if(t.Equals(typeof(bool))) {
					writer.Write((bool)o);
				} else if(t.Equals(typeof(byte))) {
					writer.Write((byte)o);
				} else if(t.Equals(typeof(sbyte))) {
					writer.Write((sbyte)o);
				} else if(t.Equals(typeof(short))) {
					writer.Write((short)o);
				} else if(t.Equals(typeof(ushort))) {
					writer.Write((ushort)o);
				} else {
					throw new NotSupportedException();
				}
			} else if(o is IDictionary) {
				// Cast to non-generic IDictionary for convenience
				var dic = o as IDictionary;
				writer.WriteMapHeader(dic.Count);
				foreach(DictionaryEntry kv in dic) {
					Pack(writer, kv.Key);
					Pack(writer, kv.Value);
				}
			} else if(t.IsArray) {
				var a = (Array)o;
				var et = t.GetElementType();
				// An array of key-value pairs is written as a map, with Key and Value read through
				// reflection for each element.
				if(et.IsGenericType && et.GetGenericTypeDefinition().Equals(KeyValuePairDefinitionType)) {
					// Dictionary ?
					var kp = et.GetProperty("Key");
					var vp = et.GetProperty("Value");
					writer.WriteMapHeader(a.Length);
					for(int i=0; i < a.Length; i++) {
						var v = a.GetValue(i);
						Pack(writer, kp.GetValue(v, null));
						Pack(writer, vp.GetValue(v, null));
					}
				} else {
					// Array
					writer.WriteArrayHeader(a.Length);
					for(int i=0; i < a.Length; i++) {
						Pack(writer, a.GetValue(i));
					}
				}
			} else if(o is string) {
				// Strings are written as raw UTF-8 bytes
				writer.Write((string)o);
			} else {
				// Any other type throws, and this includes non-dictionary collections that are not
				// arrays, such as List<T>.
				throw new NotSupportedException();
			}
		}
		
		public object Unpack(Stream strm) {
			MsgPackReader reader = new MsgPackReader(strm);
			return Unpack(reader);
		}
		
		public object Unpack(byte[] buf, int offset, int size) {
			object o;
			using(var strm = new MemoryStream(buf, offset, size)) {
				o = Unpack(strm);
			}
			return o;
		}
		
		public object Unpack(byte[] buf) {
			return Unpack(buf, 0, buf.Length);
		}
		
		public object Unpack(MsgPackReader reader) {
			// Throws FormatException when the reader has no further value to read.
			if(!reader.Read()) { throw new System.FormatException(); }
			
			switch(reader.Type) {
			case TypePrefixes.Nil:
				return null;
			case TypePrefixes.False:
				return false;
			case TypePrefixes.True:
				return true;
			case TypePrefixes.Float:
				return reader.ValueFloat;
			case TypePrefixes.Double:
				return reader.ValueDouble;
			case TypePrefixes.UInt8:
			case TypePrefixes.UInt16:
			case TypePrefixes.UInt32:
				// 8-, 16- and 32-bit unsigned values all come back as one boxed type, and the same
				// holds for the signed cases below.
				return reader.ValueUnsigned;
			case TypePrefixes.UInt64:
				return reader.ValueUnsigned64;
			case TypePrefixes.PositiveFixNum:
			case TypePrefixes.NegativeFixNum:
			case TypePrefixes.Int8:
			case TypePrefixes.Int16:
			case TypePrefixes.Int32:
				return reader.ValueSigned;
			case TypePrefixes.Int64:
				return reader.ValueSigned64;
			case TypePrefixes.FixRaw:
			case TypePrefixes.Raw16:
			case TypePrefixes.Raw32:
				{
					return ReadRaw(reader, ToCount(reader.Length));
				}
			case TypePrefixes.FixArray:
			case TypePrefixes.Array16:
			case TypePrefixes.Array32:
				{
					var ret = new List<object>();
					for(int i=0, cnt=ToCount(reader.Length); i < cnt; i++) {
						ret.Add(Unpack(reader));
					}
					return ret.ToArray();
				}
			case TypePrefixes.FixMap:
			case TypePrefixes.Map16:
			case TypePrefixes.Map32:
				{
					var ret = new Dictionary<object,object>();
					for(int i=0, cnt=ToCount(reader.Length); i < cnt; i++) {
						var key = Unpack(reader);
						var val = Unpack(reader);
						// A duplicate key makes Dictionary.Add throw, and so does a null key.
						ret.Add(key,val);
					}
					return ret;
				}
			default:
				throw new System.FormatException();
			}
		}

		private static int ToCount(long length) {
			// Rejects lengths that cannot serve as an int count, before any allocation.
			if(length < 0 || length > int.MaxValue) { throw new System.FormatException(); }
			return (int)length;
		}

		private static byte[] ReadRaw(MsgPackReader reader, int length) {
			using(var ms = new MemoryStream()) {
				// The buffer is at most 8192 bytes, so a bad length cannot force one huge
				// allocation. A length of 20000 is read as 8192, 8192 and 3616, and a length of 0
				// returns an empty array.
				var chunk = new byte[Math.Min(length, 8192)];
				int remaining = length;
				while(remaining > 0) {
					int n = reader.ReadValueRaw(chunk, 0, Math.Min(remaining, chunk.Length));
					// A read that returns nothing before the length is used up means the data
					// ended early.
					if(n <= 0) { throw new System.FormatException(); }
					ms.Write(chunk, 0, n);
					remaining -= n;
				}
				return ms.ToArray();
			}
		}
	}
}
