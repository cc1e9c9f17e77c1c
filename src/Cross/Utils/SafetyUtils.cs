/*
 * Encrypts and decrypts strings with Rijndael and loads compressed text resources. Encrypt turns
 * UTF-8 text into Base64 and swaps two ciphertext bytes; Decrypt undoes these steps in reverse
 * order. Both calls must use the same password.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Security.Cryptography;
using UnityEngine;
using System.Text;
using My.Utilities;

namespace Cross.Utils
{
    /// <summary>
    /// SafetyUtils
    /// </summary>
    public class SafetyUtils
    {
        public static string Encrypt(string input, string password)
        {
            try
            {
                UnicodeEncoding unicode = new UnicodeEncoding();
                // The UTF-16 password bytes serve as both key and IV. With the default 128-bit
                // block size the IV must be 16 bytes, which means an eight-character password; any
                // other length makes CreateEncryptor throw.
                byte[] key = unicode.GetBytes(password);

                MemoryStream mstream = new MemoryStream();
                RijndaelManaged myRijndael = new RijndaelManaged();
                CryptoStream cryptoStream = new CryptoStream(mstream, myRijndael.CreateEncryptor(key, key), CryptoStreamMode.Write);

                byte[] bytes = Encoding.UTF8.GetBytes(input);
                MemoryStream ins = new MemoryStream(bytes);
                int data;
                while ((data = ins.ReadByte()) != -1)
                {
                    cryptoStream.WriteByte((byte)data);
                }
                cryptoStream.FlushFinalBlock();

                byte[] encryptedData = mstream.ToArray();
                ins.Close();

                Swap(encryptedData);
                string output = Convert.ToBase64String(encryptedData, 0, encryptedData.Length);
                mstream.Close();
                cryptoStream.Close();
                return output;
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
            // Any failure is logged and returns an empty string.
            return string.Empty;
        }

        public static string Decrypt(string content, string password)
        {
            MemoryStream mstream = new MemoryStream();

            UnicodeEncoding unicode = new UnicodeEncoding();
            byte[] key = unicode.GetBytes(password);

            RijndaelManaged myRijndael = new RijndaelManaged();
            CryptoStream cryptoStream = new CryptoStream(mstream, myRijndael.CreateDecryptor(key, key), CryptoStreamMode.Write);

            // Unlike Encrypt there is no catch here, so bad Base64, a wrong password or padding
            // errors propagate to the caller.
            byte[] encryptedData = Convert.FromBase64String(content);

            // Swap is its own inverse, so applying it before decrypting restores the ciphertext
            // that Encrypt produced.
            Swap(encryptedData);

            cryptoStream.Write(encryptedData, 0, encryptedData.Length);
            cryptoStream.FlushFinalBlock();

            byte[] bytes = mstream.ToArray();
            string output = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            mstream.Close();
            cryptoStream.Close();

            return output;
        }

        /// <summary>
        /// Exchanges the first byte with the second-to-last one, in place.
        /// </summary>
        static void Swap(byte[] encryptedData)
        {
            byte temp = encryptedData[0];
            encryptedData[0] = encryptedData[encryptedData.Length - 2];
            encryptedData[encryptedData.Length - 2] = temp;
        }

        public static string Decompress(string path)
        {
            TextAsset gzipedAsset = Resources.Load(path) as TextAsset;
            // A missing resource leaves gzipedAsset null, and this line then throws.
            Stream gzipedStream = new MemoryStream(gzipedAsset.bytes);
            BinaryReader reader = new BinaryReader(gzipedStream);
            byte[] bytes = reader.ReadAllBytes();
            // The first 8 bytes are dropped before the rest is decompressed.
            byte[] result = new byte[bytes.Length - 8];
            System.Array.Copy(bytes, 8, result, 0, bytes.Length - 8);
            return result.DecompressToString();
        }
    }
}
