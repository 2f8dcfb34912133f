/*
 * Scrambles and unscrambles byte arrays with a repeating character key. Each byte is XORed with
 * the key character at its position modulo the key length, then that character is subtracted;
 * decryption adds it back before the XOR. GetKeyList produces a random key of letters and digits.
 * Any encrypt overload pairs with any decrypt overload when the key characters are the same,
 * whether passed as a char array or a string. Every output is a new array the same length as the
 * input.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class EncryptAndDecode
{
    private static readonly RandomNumberGenerator keyRandom = RandomNumberGenerator.Create();

    /// <summary>
    /// Reads four random bytes as an unsigned integer and reduces it modulo max, giving 0 to max-1;
    /// max must be positive or the modulo throws.
    /// </summary>
    private static int NextKeyIndex(int max)
    {
        byte[] buffer = new byte[4];
        keyRandom.GetBytes(buffer);
        return (int)(BitConverter.ToUInt32(buffer, 0) % (uint)max);
    }

    /// <summary>
    /// Fills a 62-entry table with a–z at 0–25, A–Z at 26–51 and 0–9 at 52–61. Each key character
    /// is drawn from it independently, so characters may repeat.
    /// </summary>
    public static char[] GetKeyList(int length = 0)
    {
        // 全部数字 大小字母
        char[] zmAndnumber = new char[62];

        //字母 大小写  0 ~ 52
        for (int i = 0; i < 26; i++)
        {
            if (i == 0)
            {
                zmAndnumber[i] = 'a';
                zmAndnumber[i+26] = 'A';
            }
            else
            {
                zmAndnumber[i] = (char)(zmAndnumber[0] + i);
                zmAndnumber[i + 26] = (char)(zmAndnumber[26] + i);
            }
        }

        //数字  52 ~ 62
        for (int i = 52; i < 62; i++)
        {
            if (i == 52) zmAndnumber[i] = '0';
            else zmAndnumber[i] = (char)(zmAndnumber[52] + i - 52);
        }

        StringBuilder s = new StringBuilder();
        foreach (var item in zmAndnumber)
        {
            s.Append(item + " ");
        }

        // 加密key 的序列
        if (length == 0)
        {
            // The integer overload of Range excludes its upper bound, so a default key has 10 to
            // 19 characters.
            length = UnityEngine.Random.Range(10, 20);
        }

        char[] KeyList = new char[length];
        for (int i = 0; i < length; i++)
        {
            KeyList[i] = zmAndnumber[NextKeyIndex(zmAndnumber.Length)];
        }

        return KeyList;
    }

    /// <summary>
    /// With an empty key, the modulo throws DivideByZeroException as soon as bs has any bytes; an
    /// empty bs returns an empty array.
    /// </summary>
    public static byte[] SetEncryptorBytes(byte[] bs, char[] KeyList)
    {
        byte[] encryptionBytes = new byte[bs.Length];
        for (int i = 0; i < bs.Length; i++)
        {
            encryptionBytes[i] = SetEncryptorByte(i, bs[i], KeyList);
        }

        return encryptionBytes;
    }

    public static byte[] SetEncryptorBytes2(byte[] bs, string KeyStr)
    {
        var KeyList = KeyStr.ToCharArray();

        byte[] encryptionBytes = new byte[bs.Length];
        for (int i = 0; i < bs.Length; i++)
        {
            encryptionBytes[i] = SetEncryptorByte(i, bs[i], KeyList);
        }

        return encryptionBytes;
    }


    // 解密

    public static byte[] GetDecryptionBytes(byte[] bs, char[] KeyList)
    {
        byte[] encryptionBytes = new byte[bs.Length];
        for (int i = 0; i < bs.Length; i++)
        {
            encryptionBytes[i] = GetDecryptionByte(i, bs[i], KeyList);
        }

        return encryptionBytes;
    }

    public static byte[] GetDecryptionBytes2(byte[] bs, string KeyStr)
    {
        var KeyList = KeyStr.ToCharArray();

        byte[] encryptionBytes = new byte[bs.Length];
        for (int i = 0; i < bs.Length; i++)
        {
            encryptionBytes[i] = GetDecryptionByte(i, bs[i], KeyList);
        }

        return encryptionBytes;
    }

    /// <summary>
    /// Indexes the string directly and gives the same result as GetDecryptionBytes2.
    /// </summary>
    public static byte[] GetDecryptionBytes(byte[] bs, string keyString)
    {
        byte[] encryptionBytes = new byte[bs.Length];

        for (var i = 0; i < bs.Length; i++)
        {
            encryptionBytes[i] = GetDecryptionByte(i, bs[i], keyString);
        }

        return encryptionBytes;
    }

    public static byte SetEncryptorByte(int offest, byte data, char[] KeyList)
    {
        // Example with key 'a' (97): data 96 gives 96^97=1, and 1-97=-96, which the byte cast
        // keeps as 160. Only the low eight bits matter, so the wrap undoes cleanly.
        return (byte)((data ^ KeyList[offest % KeyList.Length]) - KeyList[offest % KeyList.Length]);
    }

    public static byte GetDecryptionByte(int offest, byte data, char[] KeyList)
    {
        // Reverses SetEncryptorByte. Continuing the example, 160+97=257 and 257^97=352, whose low
        // byte is 96, the original value.
        return (byte)((data + KeyList[offest % KeyList.Length]) ^ KeyList[offest % KeyList.Length]);
    }

    public static byte GetDecryptionByte(int offest, byte data, string KeyList)
    {
        return (byte)((data + KeyList[offest % KeyList.Length]) ^ KeyList[offest % KeyList.Length]);
    }
}
