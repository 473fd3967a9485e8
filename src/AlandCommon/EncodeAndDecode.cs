/*
 * Converts binary data to uuencoded text and back. It also protects configuration passwords with
 * the Windows data protection API for the current user. When a value cannot be unprotected,
 * decryption falls back to AES with a stored key.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace AlandCommon
{
    /// <summary>
    /// 数据编码：uuencode 传输二进制数据，配置中的密码加密保存（当前用户的数据保护）
    /// </summary>
    public static class EncodeAndDecode
    {
        /// <summary>
        /// 旧版本保存密码所用的密钥，只用于读取旧的配置
        /// </summary>
        private static readonly byte[] configKey = Encoding.ASCII.GetBytes("ElviNex#Config#K");

        /// <summary>
        /// Zero becomes a backtick rather than a space; on decoding, the 0x3F mask maps both
        /// characters back to 0.
        /// </summary>
        private static char uuChar(int v)
        {
            return v == 0 ? '`' : (char)(v + 32);
        }

        /// <summary>
        /// uuencode：每行 45 字节，行首为长度字符
        /// </summary>
        public static string uuencode(byte[] data)
        {
            StringBuilder sb = new StringBuilder();
            // Each line holds at most 45 bytes, written as a length character plus 60 data
            // characters. Example: bytes 1, 2, 3 give the line "#`0(#", which is length 3 followed
            // by 0, 16, 8 and 3 mapped to characters.
            for (int start = 0; start < data.Length; start += 45)
            {
                int len = Math.Min(45, data.Length - start);
                sb.Append(uuChar(len));
                for (int i = start; i < start + len; i += 3)
                {
                    int b0 = data[i];
                    // A final group shorter than three bytes is padded with zeros, while the
                    // length character keeps the true count.
                    int b1 = i + 1 < start + len ? data[i + 1] : 0;
                    int b2 = i + 2 < start + len ? data[i + 2] : 0;
                    sb.Append(uuChar(b0 >> 2));
                    sb.Append(uuChar(((b0 << 4) | (b1 >> 4)) & 0x3F));
                    sb.Append(uuChar(((b1 << 2) | (b2 >> 6)) & 0x3F));
                    sb.Append(uuChar(b2 & 0x3F));
                }
                sb.Append('\n');
            }
            return sb.ToString();
        }

        public static byte[] uudecode(string text)
        {
            MemoryStream ms = new MemoryStream();
            foreach (string line in text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Empty input yields an empty array. A line shorter than its length character
                // implies throws IndexOutOfRangeException.
                int len = (line[0] - 32) & 0x3F;
                for (int i = 1, written = 0; written < len; i += 4)
                {
                    int c0 = (line[i] - 32) & 0x3F, c1 = (line[i + 1] - 32) & 0x3F;
                    int c2 = (line[i + 2] - 32) & 0x3F, c3 = (line[i + 3] - 32) & 0x3F;
                    byte[] three = { (byte)((c0 << 2) | (c1 >> 4)), (byte)((c1 << 4) | (c2 >> 2)), (byte)((c2 << 6) | c3) };
                    // Only the bytes the length still calls for are written, so the padding is
                    // dropped.
                    int n = Math.Min(3, len - written);
                    ms.Write(three, 0, n);
                    written += n;
                }
            }
            return ms.ToArray();
        }

        public static string ConfigEncrypt(string plain)
        {
            // Null and empty strings pass through unchanged in both directions.
            if (string.IsNullOrEmpty(plain))
            {
                return plain;
            }
            // Only the same Windows user can unprotect the result.
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(plain), null, DataProtectionScope.CurrentUser));
        }

        public static string ConfigDecrypt(string cipher)
        {
            if (string.IsNullOrEmpty(cipher))
            {
                return cipher;
            }
            // Text that is not Base64 throws FormatException before either decryption is tried.
            byte[] data = Convert.FromBase64String(cipher);
            try
            {
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser));
            }
            catch (CryptographicException)
            {
            }
            // Reached only when the data protection API rejects the data; a failure of the AES
            // decryption propagates to the caller.
            using (Aes aes = Aes.Create())
            using (ICryptoTransform t = aes.CreateDecryptor(configKey, new byte[16]))
            {
                return Encoding.UTF8.GetString(t.TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}
