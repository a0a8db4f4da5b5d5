/*
 * Computes a file's MD5 digest as a lowercase hex string by streaming the file through the hash.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class MD5Utils
{
    public static string GetMD5HashFromFile(string fileName)
    {
        StringBuilder sb = new StringBuilder();
        using (FileStream file = new FileStream(fileName, FileMode.Open))
        {
            try
            {
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                for (int i = 0; i < retVal.Length; i++)
                {
                    // x2 gives two hex digits per byte, so 16 bytes become 32 characters.
                    sb.Append(retVal[i].ToString("x2"));
                }
            }
            catch (Exception ex)
            {
                // Only hashing errors are wrapped here; open failures propagate unchanged.
                throw new Exception("GetMD5HashFromFile() fail,error:" + ex.Message);
            }
        }
        return sb.ToString();
    }
}
