/*
 * Thin wrappers over System.Convert's Base64 conversion; Decode throws FormatException on
 * malformed input, just as Convert does.
 */
using System;

namespace Lorroren.Http.Util.EncodingUtility
{
    public static class Base64
    {
        public static string Encode(byte[] data, Base64FormattingOptions opts)
        {
            return System.Convert.ToBase64String(data, opts);
        }

        public static byte[] Decode(string data)
        {
            return System.Convert.FromBase64String(data);
        }
    }
}
