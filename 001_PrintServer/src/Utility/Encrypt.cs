/*
 * 对称加密（AES，固定密钥），用于胶片计数文件 DcmPrintServer.db 和 OEM 机构名。
 * 同一明文总是得到同一密文（调用者比较密文判断注册码是否用过）；解密不是本类生成的文本时抛出异常。
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace PrintServer.Utility
{
    public class Encrypt
    {
        private const string KeySeed = "PrintServer.Utility.Encrypt/FilmCount";

        private readonly byte[] key;

        private readonly byte[] iv;

        public Encrypt()
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(KeySeed));
                key = hash;
                iv = new byte[16];
                Array.Copy(sha.ComputeHash(hash), iv, 16);
            }
        }

        /// <summary>
        /// 加密，返回 Base64 文本
        /// </summary>
        public string EncryptString(string source)
        {
            byte[] data = Encoding.UTF8.GetBytes(source);
            using (Aes aes = Aes.Create())
            using (ICryptoTransform t = aes.CreateEncryptor(key, iv))
            {
                return Convert.ToBase64String(t.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// 解密；空文本返回空，不是 EncryptString 生成的文本时抛出异常（Base64 格式错误或 CryptographicException）
        /// </summary>
        public string DecryptString(string source)
        {
            if (source.Trim() == string.Empty)
            {
                return string.Empty;
            }
            byte[] data = Convert.FromBase64String(source.Trim());
            byte[] plain;
            using (Aes aes = Aes.Create())
            using (ICryptoTransform t = aes.CreateDecryptor(key, iv))
            {
                plain = t.TransformFinalBlock(data, 0, data.Length);
            }
            string text;
            try
            {
                text = new UTF8Encoding(false, true).GetString(plain);
            }
            catch (ArgumentException ex)
            {
                throw new CryptographicException("DecryptString: not an encrypted text", ex);
            }
            if (EncryptString(text) != source.Trim())
            {
                throw new CryptographicException("DecryptString: not an encrypted text");
            }
            return text;
        }
    }
}
