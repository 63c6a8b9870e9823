using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Zennenex.Reporting.Utility
{
    public class DesStringCipher
    {
        /// <summary>
        /// Encrypt string using DES algorithm and default key
        /// </summary>
        /// <param name="pToEncrypt">string to encrypt</param>
        /// <returns>encrypted string</returns>
        public static string Encrypt(string pToEncrypt)
        {
            return Encrypt(pToEncrypt, "KEY_HERE");
        }

        /// <summary>
        /// Encrypt string using DES algorithm and custom key
        /// </summary>
        /// <param name="pToEncrypt">string to encrypt</param>
        /// <param name="sKey">key to use</param>
        /// <returns>encrypted string</returns>
        public static string Encrypt(string pToEncrypt, string sKey)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            //put the string into a byte array
            byte[] inputByteArray = Encoding.UTF8.GetBytes(pToEncrypt);
            
            // the key is also used as the IV and must be 8 bytes
            des.Key = Encoding.ASCII.GetBytes(sKey);
            des.IV = Encoding.ASCII.GetBytes(sKey);
            
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();

            foreach (byte b in ms.ToArray())
            {
                ret.AppendFormat("{0:X2}", b);
            }
            return ret.ToString();
        }

        /// <summary>
        /// Decrypt string using DES algorithm and default key
        /// </summary>
        /// <param name="pToDecrypt">string to decrypt</param>
        /// <returns>decrypted string</returns>
        public static string Decrypt(string pToDecrypt)
        {
            return Decrypt(pToDecrypt, "KEY_HERE");
        }

        /// <summary>
        /// Decrypt string using DES algorithm and custom key
        /// </summary>
        /// <param name="pToDecrypt">string to decrypt</param>
        /// <param name="sKey">key to use</param>
        /// <returns>decrypted string</returns>
        public static string Decrypt(string pToDecrypt, string sKey)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
           
            byte[] inputByteArray = new byte[pToDecrypt.Length / 2];

            for (int x = 0; x < pToDecrypt.Length / 2; x++)
            {
                int i = (System.Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
                inputByteArray[x] = (byte)i;
            }

            des.Key = Encoding.ASCII.GetBytes(sKey);
            des.IV = Encoding.ASCII.GetBytes(sKey);
            
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
          
            return Encoding.UTF8.GetString(ms.ToArray());
        }
    }
}
