// Stand-in for the DPAPI wrapper Interop.Dpapi (CryptProtectData/CryptUnprotectData). Off Windows the secret is a random
// 256-bit key kept in a key file of the user (ApplicationData) or of the machine (CommonApplicationData), created on first
// use; data is AES-CBC encrypted with a fresh IV and an HMAC-SHA256 tag, so another user's key or altered data fails to decrypt.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Interop.Dpapi
{
    public class DataProtector
    {
        private readonly Store m_Store;

        public DataProtector(Store store) { m_Store = store; }

        public string KeyFile
        {
            get
            {
                Environment.SpecialFolder f = m_Store == Store.USE_MACHINE_STORE ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.ApplicationData;
                return Path.Combine(Path.Combine(Environment.GetFolderPath(f), "PELMEDEX"), "dpapi.key");
            }
        }

        private byte[] Key()
        {
            if (!File.Exists(KeyFile))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(KeyFile));
                byte[] k = new byte[32];
                using (RandomNumberGenerator r = RandomNumberGenerator.Create()) r.GetBytes(k);
                File.WriteAllBytes(KeyFile, k);
            }
            return File.ReadAllBytes(KeyFile);
        }

        /// <summary>Base64 of IV, cipher text and tag.</summary>
        public string Encrypt(string plainText)
        {
            byte[] key = Key();
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.GenerateIV();
                byte[] data = Encoding.UTF8.GetBytes(plainText);
                byte[] c = aes.IV.Concat(aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length)).ToArray();
                using (HMACSHA256 h = new HMACSHA256(key)) return Convert.ToBase64String(c.Concat(h.ComputeHash(c)).ToArray());
            }
        }

        /// <exception cref="CryptographicException">The data was not protected with this key or was altered.</exception>
        public string Decrypt(string cipherText)
        {
            byte[] key = Key(), all = Convert.FromBase64String(cipherText);
            if (all.Length < 48) throw new CryptographicException("The data is not protected data.");
            byte[] c = all.Take(all.Length - 32).ToArray();
            using (HMACSHA256 h = new HMACSHA256(key))
                if (!h.ComputeHash(c).SequenceEqual(all.Skip(c.Length))) throw new CryptographicException("The data was not protected with this user's key or was altered.");
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = c.Take(16).ToArray();
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(c, 16, c.Length - 16));
            }
        }
    }
}
