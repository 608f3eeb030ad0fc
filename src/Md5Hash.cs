/*
 * Computes MD5 digests in managed code. ComputeHash resets the chaining words in the static fields
 * A–D with Init, then CreateGroup pads the input into little-endian 32-bit words. Transform folds
 * each 16-word block into those fields, and the four words are written out as 16 bytes.
 * HashString, HashFile and VerifyHash build on ComputeHash and render lowercase hex through
 * ToHexString. Because the chaining words are static, one hash must finish before the next one
 * begins.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class Md5Hash
{
    /// <summary>
    /// Set to true by any failed VerifyHash and never reset in this class.
    /// </summary>
    public static bool VerificationFailed = false;
    /// <summary>
    /// 四个缓冲区
    /// </summary>
    static private uint A;
    static private uint B;
    static private uint C;
    static private uint D;

    /// <summary>
    /// Left-rotation amounts: S1x for the F round, S2x for G, S3x for H and S4x for I; the steps of
    /// a round cycle through their four amounts.
    /// </summary>
    private const int S11 = 7;
    private const int S12 = 12;
    private const int S13 = 17;
    private const int S14 = 22;
    private const int S21 = 5;
    private const int S22 = 9;
    private const int S23 = 14;
    private const int S24 = 20;
    private const int S31 = 4;
    private const int S32 = 11;
    private const int S33 = 16;
    private const int S34 = 23;
    private const int S41 = 6;
    private const int S42 = 10;
    private const int S43 = 15;
    private const int S44 = 21;

    /// <summary>
    /// 计算逻辑函数值
    /// </summary>
    /// <param name="b"></param>
    /// <param name="c"></param>
    /// <param name="d"></param>
    /// <returns>返回得到的值</returns>
    static private uint F(uint b, uint c, uint d)
    {
        // Bitwise select: where b has a 1 the bit comes from c, otherwise from d. Example in 4
        // bits: b=1100, c=1010, d=0110 gives 1000 | 0010 = 1010.
        return b & c | ~b & d;
    }
    /// <summary>
    /// 计算逻辑函数值
    /// </summary>
    /// <param name="b"></param>
    /// <param name="c"></param>
    /// <param name="d"></param>
    /// <returns>返回得到的值</returns>
    static private uint G(uint b, uint c, uint d)
    {
        // Select with d as the chooser: bits of b where d is 1, bits of c where d is 0.
        return b & d | c & ~d;
    }
    /// <summary>
    /// 计算逻辑函数值
    /// </summary>
    /// <param name="b"></param>
    /// <param name="c"></param>
    /// <param name="d"></param>
    /// <returns>返回得到的值</returns>
    static private uint H(uint b, uint c, uint d)
    {
        // Bitwise parity of the three inputs.
        return b ^ c ^ d;
    }
    /// <summary>
    /// 计算逻辑函数值
    /// </summary>
    /// <param name="b"></param>
    /// <param name="c"></param>
    /// <param name="d"></param>
    /// <returns>返回得到的值</returns>
    static private uint I(uint b, uint c, uint d)
    {
        // c XOR (b OR NOT d).
        return (b | (~d)) ^ c;
    }
    /// <summary>
    /// 轮换逻辑函数
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <param name="c"></param>
    /// <param name="d"></param>
    /// <param name="k"></param>
    /// <param name="s"></param>
    /// <param name="i"></param>
    static private void FF(ref uint a, uint b, uint c, uint d, uint k, int s, uint i)
    {
        // One step: add the round function, the message word k and the constant i to a, rotate
        // left by s, then add b. (x << s) | (x >> (32 - s)) is a 32-bit left rotation, and uint
        // sums wrap modulo 2^32. Example: s=7 on 0x80000001 gives 0x000000C0.
        a = b + (((a + F(b, c, d)) + k + i) << s | (((a + F(b, c, d)) + k + i) >> (32 - s)));
    }

    static private void GG(ref uint a, uint b, uint c, uint d, uint k, int s, uint i)
    {
        // Same step as FF, using G.
        a = b + (((a + G(b, c, d)) + k + i) << s | (((a + G(b, c, d)) + k + i) >> (32 - s)));
    }

    static private void HH(ref uint a, uint b, uint c, uint d, uint k, int s, uint i)
    {
        a = b + (((a + H(b, c, d)) + k + i) << s | (((a + H(b, c, d)) + k + i) >> (32 - s)));
    }

    static private void II(ref uint a, uint b, uint c, uint d, uint k, int s, uint i)
    {
        a = b + (((a + I(b, c, d)) + k + i) << s | (((a + I(b, c, d)) + k + i) >> (32 - s)));
    }

    /// <summary>
    /// 初始化变量
    /// </summary>
    private static void Init()
    {
        // Starting chaining words; they must be reset before every hash because Transform adds
        // into them.
        A = 0x67452301;
        B = 0xefcdab89;
        C = 0x98badcfe;
        D = 0x10325476;
    }
    /// <summary>
    /// 构造数据块
    /// </summary>
    /// <param name="str">输入文本</param>
    /// <returns>返回数据块</returns>
    static private uint[] CreateGroup(byte[] str)
    {
        int x = 0;
        int y = 1;
        int mod = 0;
        int fillByte = str.Length;
        // sz is the length mod 64. Padding adds one 0x80 byte, x zero bytes and an 8-byte bit
        // length, so mod is a multiple of 64. Example: 3 bytes gives x=52 and mod=64 (3+1+52+8);
        // 60 bytes gives x=59 and mod=128 (60+1+59+8).
        int sz = fillByte % 64;
        if (sz < 56)
        {
            x = 56 - sz - 1;
            mod = fillByte - sz + 64;
        }
        else
        {
            // Fewer than 9 bytes are left in the last block, which is too few for the marker and
            // the length, so padding runs into an extra block.
            x = 64 - sz - 1 + 56;
            mod = fillByte + 64 - sz + 64;
        }
        ArrayList newStrList = new ArrayList(str);
        // y is always 1, so the 0x80 marker is always appended.
        if (y == 1)
            newStrList.Add((byte)0x80);
        for (int i = 0; i < x; i++)
            newStrList.Add((byte)0);
        // Bit count, written low byte first by the next lines. Example: 3 bytes gives 24, stored
        // as 0x18 followed by seven zeros.
        Int64 n = fillByte * 8L;
        byte n1 = (byte)((n >> (8 * 0)) & 0xff);
        byte n2 = (byte)((n >> (8 * 1)) & 0xff);
        byte n3 = (byte)((n >> (8 * 2)) & 0xff);
        byte n4 = (byte)((n >> (8 * 3)) & 0xff);
        byte n5 = (byte)((n >> (8 * 4)) & 0xff);
        byte n6 = (byte)((n >> (8 * 5)) & 0xff);
        byte n7 = (byte)((n >> (8 * 6)) & 0xff);
        byte n8 = (byte)((n >> (8 * 7)) & 0xff);
        newStrList.Add(n1);
        newStrList.Add(n2);
        newStrList.Add(n3);
        newStrList.Add(n4);
        newStrList.Add(n5);
        newStrList.Add(n6);
        newStrList.Add(n7);
        newStrList.Add(n8);
        byte[] newStr = (byte[])newStrList.ToArray(typeof(byte));
        uint[] groups = new uint[mod / 4];
        Int64 j = 0;
        Int64 k = 0;
        // Each 4 bytes form one word, least significant first; bytes 61 62 63 80 give 0x80636261.
        for (; j < mod; j += 4, k++)
            groups[k] = ((uint)newStr[j])
                + (((uint)newStr[j + 1]) << 8)
                + (((uint)newStr[j + 2]) << 16)
                + (((uint)newStr[j + 3]) << 24);
        return groups;
    }

    /// <summary>
    /// md5核心函数
    /// </summary>
    /// <param name="groups">数据块</param>
    /// <returns>无符号整型数组</returns>
    static private uint[] Transform(uint[] groups)
    {
        // After CreateGroup the length is a multiple of 16, so each pass handles one 64-byte
        // block.
        for (int i = 0; i < groups.Length; i += 16)
        {
            // Working copies. The argument order rotates, so each call updates one of a, b, c, d
            // from the other three.
            uint a = A, b = B, c = C, d = D;
            // Round 1 uses F on message words 0 to 15 in order.
            FF(ref a, b, c, d, groups[i + 0], S11, 0xd76aa478);
            FF(ref d, a, b, c, groups[i + 1], S12, 0xe8c7b756);
            FF(ref c, d, a, b, groups[i + 2], S13, 0x242070db);
            FF(ref b, c, d, a, groups[i + 3], S14, 0xc1bdceee);
            FF(ref a, b, c, d, groups[i + 4], S11, 0xf57c0faf);
            FF(ref d, a, b, c, groups[i + 5], S12, 0x4787c62a);
            FF(ref c, d, a, b, groups[i + 6], S13, 0xa8304613);
            FF(ref b, c, d, a, groups[i + 7], S14, 0xfd469501);
            FF(ref a, b, c, d, groups[i + 8], S11, 0x698098d8);
            FF(ref d, a, b, c, groups[i + 9], S12, 0x8b44f7af);
            FF(ref c, d, a, b, groups[i + 10], S13, 0xffff5bb1);
            FF(ref b, c, d, a, groups[i + 11], S14, 0x895cd7be);
            FF(ref a, b, c, d, groups[i + 12], S11, 0x6b901122);
            FF(ref d, a, b, c, groups[i + 13], S12, 0xfd987193);
            FF(ref c, d, a, b, groups[i + 14], S13, 0xa679438e);
            FF(ref b, c, d, a, groups[i + 15], S14, 0x49b40821);

            // Round 2 uses G on words (1 + 5k) mod 16.
            GG(ref a, b, c, d, groups[i + 1], S21, 0xf61e2562);
            GG(ref d, a, b, c, groups[i + 6], S22, 0xc040b340);
            GG(ref c, d, a, b, groups[i + 11], S23, 0x265e5a51);
            GG(ref b, c, d, a, groups[i + 0], S24, 0xe9b6c7aa);
            GG(ref a, b, c, d, groups[i + 5], S21, 0xd62f105d);
            GG(ref d, a, b, c, groups[i + 10], S22, 0x02441453);
            GG(ref c, d, a, b, groups[i + 15], S23, 0xd8a1e681);
            GG(ref b, c, d, a, groups[i + 4], S24, 0xe7d3fbc8);
            GG(ref a, b, c, d, groups[i + 9], S21, 0x21e1cde6);
            GG(ref d, a, b, c, groups[i + 14], S22, 0xc33707d6);
            GG(ref c, d, a, b, groups[i + 3], S23, 0xf4d50d87);
            GG(ref b, c, d, a, groups[i + 8], S24, 0x455a14ed);
            GG(ref a, b, c, d, groups[i + 13], S21, 0xa9e3e905);
            GG(ref d, a, b, c, groups[i + 2], S22, 0xfcefa3f8);
            GG(ref c, d, a, b, groups[i + 7], S23, 0x676f02d9);
            GG(ref b, c, d, a, groups[i + 12], S24, 0x8d2a4c8a);

            // Round 3 uses H on words (5 + 3k) mod 16.
            HH(ref a, b, c, d, groups[i + 5], S31, 0xfffa3942);
            HH(ref d, a, b, c, groups[i + 8], S32, 0x8771f681);
            HH(ref c, d, a, b, groups[i + 11], S33, 0x6d9d6122);
            HH(ref b, c, d, a, groups[i + 14], S34, 0xfde5380c);
            HH(ref a, b, c, d, groups[i + 1], S31, 0xa4beea44);
            HH(ref d, a, b, c, groups[i + 4], S32, 0x4bdecfa9);
            HH(ref c, d, a, b, groups[i + 7], S33, 0xf6bb4b60);
            HH(ref b, c, d, a, groups[i + 10], S34, 0xbebfbc70);
            HH(ref a, b, c, d, groups[i + 13], S31, 0x289b7ec6);
            HH(ref d, a, b, c, groups[i + 0], S32, 0xeaa127fa);
            HH(ref c, d, a, b, groups[i + 3], S33, 0xd4ef3085);
            HH(ref b, c, d, a, groups[i + 6], S34, 0x04881d05);
            HH(ref a, b, c, d, groups[i + 9], S31, 0xd9d4d039);
            HH(ref d, a, b, c, groups[i + 12], S32, 0xe6db99e5);
            HH(ref c, d, a, b, groups[i + 15], S33, 0x1fa27cf8);
            HH(ref b, c, d, a, groups[i + 2], S34, 0xc4ac5665);

            II(ref a, b, c, d, groups[i + 0], S41, 0xf4292244);
            II(ref d, a, b, c, groups[i + 7], S42, 0x432aff97);
            II(ref c, d, a, b, groups[i + 14], S43, 0xab9423a7);
            II(ref b, c, d, a, groups[i + 5], S44, 0xfc93a039);
            II(ref a, b, c, d, groups[i + 12], S41, 0x655b59c3);
            II(ref d, a, b, c, groups[i + 3], S42, 0x8f0ccc92);
            II(ref c, d, a, b, groups[i + 10], S43, 0xffeff47d);
            II(ref b, c, d, a, groups[i + 1], S44, 0x85845dd1);
            II(ref a, b, c, d, groups[i + 8], S41, 0x6fa87e4f);
            II(ref d, a, b, c, groups[i + 15], S42, 0xfe2ce6e0);
            II(ref c, d, a, b, groups[i + 6], S43, 0xa3014314);
            II(ref b, c, d, a, groups[i + 13], S44, 0x4e0811a1);
            II(ref a, b, c, d, groups[i + 4], S41, 0xf7537e82);
            II(ref d, a, b, c, groups[i + 11], S42, 0xbd3af235);
            II(ref c, d, a, b, groups[i + 2], S43, 0x2ad7d2bb);
            II(ref b, c, d, a, groups[i + 9], S44, 0xeb86d391);
            // Adding the block's result into the shared words chains it to the next block.
            A += a;
            B += b;
            C += c;
            D += d;
        }
        return new uint[] { A, B, C, D };
    }
    /// <summary>
    /// 获得大文件md5指纹
    /// </summary>
    /// <param name="str">输入文本</param>
    /// <returns>返回md5指纹</returns>

    public static byte[] ComputeHash(byte[] str)
    {
        Init();
        uint[] groups = CreateGroup(str);
        uint[] abcd = Transform(groups);
        // 4 words × 4 bytes = 16 bytes, each word least significant byte first; ToHexString turns
        // these into 32 characters.
        byte[] resByte = new byte[abcd.Length * 4];
        int i = 0, j = 0;
        for (; i < abcd.Length; i++)
        {
            resByte[j] = (byte)(abcd[i] & 0xff);
            resByte[j + 1] = (byte)((abcd[i] >> 8) & 0xff);
            resByte[j + 2] = (byte)((abcd[i] >> 16) & 0xff);
            resByte[j + 3] = (byte)((abcd[i] >> 24) & 0xff);
            j += 4;
        }
        return resByte;
    }
    /// <summary>
    /// 字节数组转十六进制字符串
    /// </summary>
    /// <param name="resByte"></param>
    /// <param name="isUpper"></param>
    /// <returns></returns>
    public static string ToHexString(byte[] resByte, bool isUpper)
    {
        // Each byte adds two digits, lowercase for x2 and uppercase for X2: 0x0F gives 0f or 0F.
        // An empty array gives an empty string.
        string result = "";
        string format = "x2";
        if (isUpper)
            format = "X2";
        foreach (byte c in resByte)
        {
            result += c.ToString(format);
        }
        return result;
    }
    /// <summary>
    /// 获取字符串Md5码
    /// </summary>
    /// <param name="str">输入字符串</param>
    /// <returns>返回Md5码</returns>
    public static string HashString(string str)
    {
        // Text is hashed as UTF-8 bytes, so the digest does not depend on the platform's default
        // encoding.
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
        return ToHexString(ComputeHash(bytes), false);
    }

    /// <summary>
    /// 获取文件Md5码
    /// </summary>
    /// <param name="file">文件路径</param>
    /// <returns>返回Md5码</returns>
    public static string HashFile(string file)
    {
        // The whole file is loaded into one array, so memory use matches the file size.
        FileStream stream = File.Open(file, FileMode.Open, FileAccess.Read);
        byte[] bytes = new byte[stream.Length];
        stream.Read(bytes, 0, (int)stream.Length);
        byte[] resByte = ComputeHash(bytes);
        stream.Close();
        return ToHexString(resByte, false);
    }
    /// <summary>
    /// MD5加密
    /// </summary>
    /// <param name="str">输入字符串</param>
    /// <returns>返回String类型加密md5码</returns>
    public static string FormatHashResult(string str)
    {
        // Returns a line break followed by MD5 ("input") = and the lowercase digest.
        return "\r\nMD5 (\"" + str + "\") = " + HashString(str);
    }

    public static bool VerifyHash(string expected, string url, string key)
    {
        // Hashes url and key joined with no separator. The comparison is exact and case-sensitive,
        // so expected must be lowercase hex to match.
        string actual = HashString(url + key);
        if (string.Equals(actual, expected))
        {
            return true;
        }
        else
        {
            // The failure is also kept in the static flag, which stays set after later successes.
            VerificationFailed = true;
            return false;
        }
    }

    public static string RunSelfTest()
    {
        // Returns one formatted line per fixed input, each starting with a line break.
        string tstr = "";
        string s = "";
        tstr += FormatHashResult(s);
        s = "a";
        tstr += FormatHashResult(s);
        s = "abc";
        tstr += FormatHashResult(s);
        s = "message digest";
        tstr += FormatHashResult(s);
        s = "";
        tstr += FormatHashResult(s);
        s = "";
        tstr += FormatHashResult(s);
        s = "12345678901234567890123456789012345678901234567890123456789012345678901234567890";
        tstr += FormatHashResult(s);
        return tstr;
    }
}
