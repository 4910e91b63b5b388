using System;
using System.Text;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.IO;

namespace snapUpdateGUI {
    public class Helper {

        public static string ObjectToXMLString<T>(T serializableobject) {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // The empty prefix/namespace pair stops the serializer from writing the xsi and xsd
            // namespace declarations on the root element.
            ns.Add("", "");

            StringBuilder builder = new StringBuilder();
            // A StringWriter reports UTF-16, so the XML declaration says encoding utf-16 whatever
            // encoding the text is later stored in.
            using (var stringWriter = new StringWriter(builder)) {
                xmlSerializer.Serialize(stringWriter, serializableobject, ns);
            }
            return builder.ToString();
        }
        public static T XMLStringToObject<T>(string serializedXMLstring) {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            using (var stringReader = new StringReader(serializedXMLstring)) {
                return (T)xmlSerializer.Deserialize(stringReader);
            }
        }

        public static string GetAuthData() {
            try {
                // Token = 32 hex digits of a GUID ("N" format) + 64 hex digits of HMAC-SHA-256 over
                // GUID and machine name, keyed with GetAuthKey, 96 characters in all.
                string guid_string = Guid.NewGuid().ToString("N");
                return guid_string + GetAuthHash(guid_string + Environment.MachineName);
            } catch {
                return null;
            }
        }
        /// <summary>
        /// A token checks out only on a machine with the same name and the same AuthKey; short or null
        /// input ends in the catch and returns false.
        /// </summary>
        public static Boolean CheckAuthData(string auth) {
            try {
                string guid_string = auth.Substring(0, 32);
                string hash = auth.Substring(32);
                return GetAuthHash(guid_string + Environment.MachineName) == hash;
            } catch {
                return false;
            }
        }

        public static string GetAuthHash(string text) {
            using (HMACSHA256 hmac = new HMACSHA256(GetAuthKey())) {
                return ByteArrayToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        /// <summary>
        /// The installation's secret: 64 random hex digits in the file AuthKey beside the programs,
        /// made by the first part that needs it and may write there (on Windows the service at its
        /// start), so only who can read that file makes a token that checks out.
        /// </summary>
        public static byte[] GetAuthKey() {
            string keyfile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AuthKey");
            if (!File.Exists(keyfile)) {
                byte[] key = new byte[32];
                using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) {
                    rng.GetBytes(key);
                }
                File.WriteAllText(keyfile, ByteArrayToString(key));
            }
            return Encoding.UTF8.GetBytes(File.ReadAllText(keyfile));
        }

        public static string GetSHA256Hash(string text) {
            Byte[] hash = null;
            // Null or whitespace input returns null instead of a hash.
            if (!String.IsNullOrWhiteSpace(text)) {
                using (SHA256Cng sha256 = new SHA256Cng()) {
                    hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(text));
                }
                return ByteArrayToString(hash);
            } else {
                return null;
            }
        }

        public static string ByteArrayToString(byte[] bytes) {
            StringBuilder hex = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes) {
                // Lower-case two-digit hex, so the result compares exactly with tokens made by
                // GetAuthData.
                hex.AppendFormat("{0:x2}", b);
            }
            return hex.ToString();
        }
    }
}
