using System;
using System.Text;
using System.Xml;

namespace JaldeBex.Utility
{
    public class Encoder
    {
        #region Constructors

        /// <summary>
        /// Rejects a null or empty key, because Encrypt indexes the key and would fail on it.
        /// </summary>
        public Encoder(string key)
        {
            ValidateEncryptionParameters(key);
            this.Key = key;
        }

        #endregion Constructors

        private string Key;
        private static string defaultKey = "<DEFAULT_ENCODER_KEY>";
        private static string byte64 = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz-123456789+/=";
        private const string CypherTagName = "cypher";

        public static string DefaultKey
        {
            get
            {
                return defaultKey;
            }
        }

        void ValidateEncryptionParameters(string key)
        {
            
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }


        }

        /// <summary>
        /// XORs each character with the key repeated in a cycle, adds the key length, and writes
        /// the result as 8 bits. Every 4 bits then pick a table character at index value times 4.
        /// For example, with a one-character key 'A' and text 'A', 0+1 is 00000001, which gives
        /// indices 0 and 4.
        /// </summary>
        internal string Encrypt(string plainText)
        {
            int keyCounter = 0;
            StringBuilder sbBinary = new StringBuilder();
            StringBuilder strCypher = new StringBuilder();
            string binJoin = string.Empty;
            int asciiOfChr;
            int decValue;

            try
            {
                foreach (char ch in plainText)
                {
                    // A sum above 255 makes a binary string longer than 8, and the padding step
                    // then throws. The catch below turns that into its own exception.
                    asciiOfChr = (ch ^ Key[keyCounter]) + Key.Length;
                    if (++keyCounter >= Key.Length)
                    {
                        keyCounter = 0;
                    }
                    sbBinary.Append(DecimalToBinary(asciiOfChr, 8));
                }
                binJoin = sbBinary.ToString();


                for (int i = 0; i < binJoin.Length; i += 4)
                {
                    decValue = BinaryToDecimal(binJoin.Substring(i, 4));
                    strCypher.Append(GetBase64Value(decValue * 4));
                }
                plainText = strCypher.ToString();
            }
            catch
            {
                throw new Exception("Encryption failed for Entitlement file.");
            }
            return plainText;
        }

        private string GetBase64Value(int index)
        {
            // The check is on index, not index plus one. The largest index actually reached is 60,
            // since 15 times 4 is 60.
            if (index > byte64.Length)
            {
                return "*";
            }
            return new string(byte64[index], 1);
        }
        private int BinaryToDecimal(string binarySubString)
        {
            return Convert.ToInt32(binarySubString,2);
        }

        /// <summary>
        /// Builds the bits least significant first, then reverses them and left-pads with zeros to
        /// the given length. The value 5 at length 8 gives 00000101, and 0 gives all zeros.
        /// </summary>
        private string DecimalToBinary(int value, int length)
        {

            string r = string.Empty;

            while (value > 0)
            {
                r += value % 2;
                value >>= 1;
            }

            string strtemp = string.Empty;
            foreach(char c in r)
            {
                strtemp = c.ToString() + strtemp;
            }

            r = strtemp;

            r = new string('0', length - r.Length) + r;

            return r;
        }
        #region Methods

        /// <summary>
        /// Treats the document as encrypted only when its root is named cypher and has at most one
        /// child.
        /// </summary>
        public static bool IsEncrypted(XmlDocument xmlDoc)
        {
            if (xmlDoc.DocumentElement.ChildNodes.Count > 1)
            {
                return false;
            }
            
            if (xmlDoc.DocumentElement.Name != CypherTagName)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The whole outer XML is encrypted and wrapped in one cypher element, which is the shape
        /// IsEncrypted checks for.
        /// </summary>
        public XmlDocument EncryptToXmlDocument(XmlDocument xmlDoc)
        {
            string encrypted = Encrypt(xmlDoc.OuterXml);
            XmlDocument encryptedXml = new XmlDocument();
            encryptedXml.LoadXml("<" + CypherTagName + ">" + encrypted + "</" + CypherTagName + ">");
            return encryptedXml;
        }

        #endregion Methods
    }
}
