using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
namespace MonitorsU
{
    public class Helper
    {
        public static bool CheckAuthData(string auth)
        {
            try
            {
                string guid = auth.Substring(0, 32);
                string hash = auth.Substring(32);

                return GetAuthHash(guid + Environment.MachineName) == hash;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// HMAC-SHA-256 keyed with the AuthKey file that the GUI's and the service's Helper make
        /// beside the programs; without it no token checks out.
        /// </summary>
        public static string GetAuthHash(string text)
        {
            byte[] key = Encoding.UTF8.GetBytes(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AuthKey")));
            using (HMACSHA256 hmac = new HMACSHA256(key))
                return ByteArrayToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)));
        }

        public static string GetSHA256Hash(string text)
        {
            byte[] hashArray = null;

            if (!string.IsNullOrWhiteSpace(text))
            {
                byte[] toHash = Encoding.UTF8.GetBytes(text);
                using (SHA256 sha256 = new SHA256Cng())
                {
                    hashArray = sha256.ComputeHash(toHash);
                }

                return ByteArrayToString(hashArray);
            }
            else
                return null;
        }

        public static string ByteArrayToString(byte[] bytes)
        {
            StringBuilder hex = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
                hex.AppendFormat("{0:x2}", b);

            return hex.ToString();
        }
    }
}
