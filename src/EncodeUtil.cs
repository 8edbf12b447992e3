/*
 * String encryption helpers: an RSA pair keyed by a named key container, and a DES pair keyed by
 * the first eight characters of a key string. Each encoder returns Base64 text and its decoder
 * expects that Base64 text. A value therefore decodes only with the same algorithm and key it was
 * encoded with. SaveGameBase uses the DES pair to wrap each save entry.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class EncodeUtil
{
    /// <summary>
    /// RSA加密算法
    /// </summary>
    /// <param name="_data">要加密的字符串</param>
    /// <param name="_key">密钥容器名称</param>
    /// <returns>加密后的字符串</returns>
    public static string RSAEncode(string _data, string _key)
    {
        // The container name selects a stored key pair, so RSAEncode and RSADecode round-trip only
        // when both use the same name and reach the same stored key.
        CspParameters param = new CspParameters();
        param.KeyContainerName = _key;
        using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(param))
        {
            // RSADecode turns bytes back into text with the same Encoding.Default, so a round trip
            // on one platform returns the original string.
            byte[] plaindata = Encoding.Default.GetBytes(_data); //将要加密的字符串转换为字节数组  
            // Passing false selects PKCS#1 v1.5 padding; input longer than one RSA block allows
            // makes Encrypt throw.
            return Convert.ToBase64String(rsa.Encrypt(plaindata, false)); //将加密后的字节数据转换为新的加密字符串  
        }
    }

    /// <summary>
    /// RSA解密算法
    /// </summary>
    /// <param name="_data">要解密的字符串</param>
    /// <param name="_key">密钥容器名称</param>
    /// <returns>解密后的字符串</returns>
    public static string RSADecode(string _data, string _key)
    {
        CspParameters param = new CspParameters();
        param.KeyContainerName = _key;
        using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(param))
        {
            byte[] encryptdata = Convert.FromBase64String(_data);
            byte[] decryptdata = rsa.Decrypt(encryptdata, false);
            return Encoding.Default.GetString(decryptdata);
        }
    }

    /// <summary>
    /// DES加密算法
    /// </summary>
    /// <param name="_data">要加密的字符串</param>
    /// <param name="_key">钥匙(长度为8)</param>
    /// <returns>加密后的字符串</returns>
    public static string DesEncode(string _data, string _key)
    {
        byte[] key = null;
        // This IV must match the one in DesDecode byte for byte, or decoding yields wrong data.
        byte[] iv = new byte[] { 0x19, 0x39, 0x59, 0x79, 0x99, 0xab, 0xcd, 0xef };
        // Substring(0, 8) throws ArgumentOutOfRangeException for keys shorter than eight
        // characters and ignores anything past the eighth. Eight ASCII characters give the
        // eight-byte DES key; non-ASCII characters give more bytes, and the key is then rejected.
        key = Encoding.UTF8.GetBytes(_key.Substring(0, 8));
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        byte[] inputByteArray = Encoding.UTF8.GetBytes(_data);
        using (MemoryStream mStream = new MemoryStream())
        {
            using (CryptoStream cStream = new CryptoStream(mStream, des.CreateEncryptor(key, iv), CryptoStreamMode.Write))
            {
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                // FlushFinalBlock writes the padded last block; reading mStream before it would
                // drop the tail of the data.
                cStream.FlushFinalBlock();
                return Convert.ToBase64String(mStream.ToArray());
            }
        }
    }

    /// <summary>
    /// DES解密算法
    /// </summary>
    /// <param name="_data">要解密的字符串</param>
    /// <param name="_key">钥匙(长度为8)</param>
    /// <returns>解密后的字符串</returns>
    public static string DesDecode(string _data, string _key)
    {
        byte[] key = null;
        byte[] iv = new byte[] { 0x19, 0x39, 0x59, 0x79, 0x99, 0xab, 0xcd, 0xef };
        byte[] inputByteArray = new byte[_data.Length];
        key = Encoding.UTF8.GetBytes(_key.Substring(0, 8));
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        // Input that is not Base64 throws FormatException here; a wrong key or corrupted data
        // usually throws CryptographicException at FlushFinalBlock when the padding check fails.
        inputByteArray = Convert.FromBase64String(_data);
        using (MemoryStream mStream = new MemoryStream())
        {
            using (CryptoStream cStream = new CryptoStream(mStream, des.CreateDecryptor(key, iv), CryptoStreamMode.Write))
            {
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                return Encoding.UTF8.GetString(mStream.ToArray());
            }
        }
    }
}
