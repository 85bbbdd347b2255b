using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BrabeDor.Utilities
{
    public class Security
    {
        /// <summary>
        /// The key text is hashed with SHA-256 to give a 32-byte key. With a 256-bit block the IV
        /// must be 32 bytes, or the result is an empty string.
        /// </summary>
        public static String Encrypt(string strTxt, string Key, Byte[] IV)
        {
            try
            {
                Byte[] KeyBytes = System.Text.Encoding.UTF8.GetBytes(Key);

                RijndaelManaged aes = new RijndaelManaged();
                // BlockSize must be set before IV, since the IV length is checked against the
                // current block size.
                aes.BlockSize = 256;
                aes.IV = IV;
                aes.KeySize = 256;
                aes.Key = new SHA256Managed().ComputeHash(KeyBytes);
                Byte[] Text = System.Text.Encoding.UTF8.GetBytes(strTxt);

                MemoryStream memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, aes.CreateEncryptor(), CryptoStreamMode.Write);
                cryptoStream.Write(Text, 0, Text.Length);
                cryptoStream.FlushFinalBlock();
                return Convert.ToBase64String(memoryStream.ToArray());
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Needs the same key text and IV as Encrypt. Returns null, not empty, on bad base64 or a
        /// padding failure.
        /// </summary>
        public static String Decrypt(string strTxt, string Key, Byte[] IV)
        {
            try
            {
                Byte[] KeyBytes = System.Text.Encoding.UTF8.GetBytes(Key);

                RijndaelManaged aes = new RijndaelManaged();
                aes.BlockSize = 256;
                aes.IV = IV;
                aes.KeySize = 256;
                aes.Key = new SHA256Managed().ComputeHash(KeyBytes);
                Byte[] Text = Convert.FromBase64String(strTxt);

                MemoryStream memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, aes.CreateDecryptor(), CryptoStreamMode.Write);
                cryptoStream.Write(Text, 0, Text.Length);
                cryptoStream.FlushFinalBlock();
                UTF8Encoding encoding = new UTF8Encoding();
                return encoding.GetString(memoryStream.ToArray());
            }
            catch
            {
                return null;
            }
        }

        public static bool ValidKey(BrabeDor.BulkImageResizer.License License)
        {
            // IndexOf above zero requires at least one character before the '@'.
            if (License != null && !string.IsNullOrEmpty(License.EmailAddress) && License.EmailAddress.IndexOf("@") > 0) return true;

            return false;
        }
    }
}
