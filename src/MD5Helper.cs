using System.Data;
using System.Security.Cryptography;
using System.Text;


    public class MD5Helper
    {
        public static string GetMD5( string myString)
        {
            MD5 provider = new MD5CryptoServiceProvider();
            byte[] bytes = Encoding.UTF8.GetBytes(myString);
            byte[] buffer2 = provider.ComputeHash(bytes);
            string str=   null;
            for (int i = 0; i < buffer2.Length; i++)
            {
                str = str + buffer2[i].ToString("x2");
            }
            return str;
        }
    }
