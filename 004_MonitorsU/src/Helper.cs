using System;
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
                string authpart1 = auth.Substring(0, 32);
                string authpart2 = auth.Substring(32);

                return GetSHA256Hash(authpart1 + Environment.MachineName) == authpart2;
            }
            catch
            {
                return false;
            }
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
