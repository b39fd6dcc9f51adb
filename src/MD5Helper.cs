/*
 * Hashes a string's UTF-8 bytes with MD5 and returns the digest as lowercase hex.
 */
using System.Data;
using System.Security.Cryptography;
using System.Text;


    public class MD5Helper
    {
        public static string GetMD5( string myString)
        {
            MD5 provider = new MD5CryptoServiceProvider();
            byte[] bytes = Encoding.UTF8.GetBytes(myString);
            byte[] hash = provider.ComputeHash(bytes);
            string str=   null;
            for (int i = 0; i < hash.Length; i++)
            {
                // The x2 format pads each byte to two digits, so 0x0a becomes "0a". The null start
                // string concatenates as empty, giving 32 characters in all.
                str = str + hash[i].ToString("x2");
            }
            return str;
        }
    }
