/*
 * Encrypts and decrypts with DES through a CryptoStream. The string pair takes the first 8
 * characters of the key as UTF-8 key bytes and uses the fixed IV field. It returns Base64
 * ciphertext and turns any exception into a null result. The file pair streams a whole file in
 * 100-byte chunks with a caller-supplied key and IV, truncates the output file first, and lets
 * exceptions propagate to the caller.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

public class DesCrypto
{
    /// <summary>
    /// Shared by EncryptDes and DecryptDes, so strings encrypted by one can only be read back by
    /// the other; 8 bytes is the DES block size.
    /// </summary>
    private static byte[] IV = new byte[] { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };

    /// <summary>加密字符串</summary>
    /// <param name="str">要加密的字符串</param>
    /// <param name="key">密钥，且必须为8位</param>
    /// <returns>加密失败时返回null</returns>
    public static string EncryptDes(string str, string key)
    {
        try
        {
            // A key shorter than 8 characters makes Substring throw, and characters after the 8th
            // are ignored. Non-ASCII characters give more than 8 bytes, which DES rejects. In
            // every such case the catch returns null.
            Byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes(key.Substring(0, 8));

            Byte[] data = System.Text.Encoding.UTF8.GetBytes(str);

            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();

            MemoryStream encryptStream = new MemoryStream();

            CryptoStream encStream = new CryptoStream(encryptStream, provider.CreateEncryptor(keyBytes, IV), CryptoStreamMode.Write);
            encStream.Write(data, 0, data.Length);
            // Writes the padded last block. The provider defaults to CBC with PKCS7 padding, which
            // always adds 1 to 8 bytes: 5 input bytes become 8 (12 Base64 characters), and 8 bytes
            // become 16 (24 characters).
            encStream.FlushFinalBlock();

            return System.Convert.ToBase64String(encryptStream.ToArray());
        }
        catch
        {
            return null;
        }
    }

    /// <summary>解密字符串</summary>
    /// <param name="str">要解密的字符串</param>
    /// <param name="key">密钥，且必须为8位</param>
    /// <returns>解密失败时返回null</returns>
    public static string DecryptDes(string str, string key)
    {
        try
        {
            Byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes(key.Substring(0, 8));

            // Invalid Base64 throws here, and data whose padding does not check out throws at
            // FlushFinalBlock; both give null.
            Byte[] data = System.Convert.FromBase64String(str);

            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            MemoryStream decryptStream = new MemoryStream();
            CryptoStream decStream = new CryptoStream(decryptStream, provider.CreateDecryptor(keyBytes, IV), CryptoStreamMode.Write);
            decStream.Write(data, 0, data.Length);
            decStream.FlushFinalBlock();

            return System.Text.Encoding.UTF8.GetString(decryptStream.ToArray());
        }
        catch
        {
            return null;
        }
    }

    /// <summary>文件加密</summary>
    /// <param name="originFile">原始文件</param>
    /// <param name="encryptFile">加密后文件（新建或重写文件）</param>
    /// <param name="keyBytes">密钥，必须为8位</param>
    /// <param name="ivBytes">向量，必须为8位</param>
    public static void EncryptFile(string originFile, string encryptFile, byte[] keyBytes, byte[] ivBytes)
    {
        //转换为字节流
        using FileStream originStream = new FileStream(originFile, FileMode.Open, FileAccess.Read);
        using FileStream encryptStream = new FileStream(encryptFile, FileMode.OpenOrCreate, FileAccess.Write);
        // OpenOrCreate does not shorten an existing file, so it is cut to zero to leave no old
        // bytes after the new output.
        encryptStream.SetLength(0);
        //创建文本长度缓存
        Byte[] buffer = new byte[100];
        long done = 0;
        // The length is read once, and the loop stops after that many bytes have been read.
        long total = originStream.Length;
        int n;

        //加密方法
        DES des = new DESCryptoServiceProvider();
        CryptoStream encStream = new CryptoStream(encryptStream,
            des.CreateEncryptor(keyBytes, ivBytes), CryptoStreamMode.Write);
        while (done < total)
        {
            n = originStream.Read(buffer, 0, 100);
            // Only the n bytes actually read are passed on; the last chunk is usually shorter than
            // 100.
            encStream.Write(buffer, 0, n);
            done += n;
        }
        // Closing the CryptoStream writes the padded final block into the file stream, so it has
        // to come before the file stream is closed.
        encStream.Close();
        encryptStream.Close();
        originStream.Close();
    }

    /// <summary>文件解密</summary>
    /// <param name="encryptFile">需要解密的文件</param>
    /// <param name="decryptFile">解密后文件（新建或重写文件）</param>
    /// <param name="keyBytes">密钥，必须为8位</param>
    /// <param name="ivBytes">向量，必须为8位</param>
    public static void DecryptFile(string encryptFile, string decryptFile, byte[] keyBytes, byte[] ivBytes)
    {
        //转换为字节流
        using FileStream encryptStream = new FileStream(encryptFile, FileMode.Open, FileAccess.Read);
        using FileStream decryptStream = new FileStream(decryptFile, FileMode.OpenOrCreate, FileAccess.Write);
        // Truncated for the same reason as in EncryptFile.
        decryptStream.SetLength(0);
        //创建文本长度缓存
        Byte[] buffer = new byte[100];
        long done = 0;
        long total = encryptStream.Length;
        int n;

        //解密方法
        DES des = new DESCryptoServiceProvider();
        CryptoStream encStream = new CryptoStream(decryptStream,
            des.CreateDecryptor(keyBytes, ivBytes), CryptoStreamMode.Write);

        while (done < total)
        {
            n = encryptStream.Read(buffer, 0, 100);
            encStream.Write(buffer, 0, n);
            done += n;
        }
        // Closing flushes the last decrypted block and checks its padding; data that fails the
        // check throws here, out of this method.
        encStream.Close();
        decryptStream.Close();
        encryptStream.Close();
    }
}
