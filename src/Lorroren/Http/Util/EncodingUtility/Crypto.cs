/*
 * Rijndael encryption in CBC mode with PKCS7 padding, with block size and key size both taken from
 * the key length, so the key must be a length Rijndael accepts for both, such as 16 bytes. Encrypt
 * puts a random IV in front of the plaintext and encrypts both together. Decrypt takes the first
 * key-length bytes of the ciphertext as the IV for the rest. In CBC each block is decrypted and
 * then XORed with the previous ciphertext block, so this returns exactly the original data, and
 * the random first block is dropped.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Linq;

namespace Lorroren.Http.Util.EncodingUtility
{
    public static class Crypto
    {
        public static byte[] Encrypt(string key, byte[] data)
        {
            return Encrypt(Encoding.UTF8.GetBytes(key), data);
        }

        public static byte[] Encrypt(string key, string data)
        {
            return Encrypt(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(data));
        }

        public static byte[] Encrypt(byte[] key, byte[] data)
        {
            RijndaelManaged rijndaelManaged = new RijndaelManaged();

            rijndaelManaged.BlockSize = key.Length * 8;
            rijndaelManaged.KeySize = key.Length * 8;
            rijndaelManaged.Mode = CipherMode.CBC;
            rijndaelManaged.Padding = PaddingMode.PKCS7;
            rijndaelManaged.GenerateIV();

            rijndaelManaged.Key = key;

            byte[] iv = rijndaelManaged.IV;

            // Example with a 16-byte key and 5 bytes of data: 21 bytes are padded to 32, so the
            // output is 32 bytes.
            byte[] datas = iv.Concat(data).ToArray();

            byte[] encrypted;
            using (var encryptor = rijndaelManaged.CreateEncryptor())
            {
                encrypted = encryptor.TransformFinalBlock(datas, 0, datas.Length);
            }

            return encrypted;
        }
        
        public static byte[] Decrypt(string key, byte[] data)
        {
            return Decrypt(Encoding.UTF8.GetBytes(key), data);
        }

        public static byte[] Decrypt(byte[] key, byte[] data)
        {
            // Null or empty input is returned as is; input shorter than the key makes the copy
            // below throw.
            if (data == null || data.Length == 0)
            {
                return data;
            }

            byte[] iv = new byte[key.Length];
            // The first ciphertext block serves as the IV for the remaining blocks. In the 32-byte
            // example, a 16-byte body decrypts back to the 5 original bytes.
            Array.Copy(data, iv, iv.Length);

            byte[] body = new byte[data.Length - iv.Length];

            Array.Copy(data, iv.Length, body, 0, data.Length - iv.Length);
            
            RijndaelManaged rijndaelManaged = new RijndaelManaged();
            rijndaelManaged.BlockSize = key.Length * 8;
            rijndaelManaged.KeySize = key.Length * 8;
            rijndaelManaged.IV = iv;
            rijndaelManaged.Key = key;
            rijndaelManaged.Mode = CipherMode.CBC;
            rijndaelManaged.Padding = PaddingMode.PKCS7;

            byte[] decrypted;
            using (var decryptor = rijndaelManaged.CreateDecryptor())
            {
                decrypted = decryptor.TransformFinalBlock(body, 0, body.Length);
            }

            return decrypted;
        }
    }

}
