using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Ints kept in PlayerPrefs under a keyed hash of their key, as AES-encrypted values with an HMAC over
/// key and value. A value that is missing, changed by hand or unreadable reads back as the default.
/// </summary>
public static class EncryptedPlayerPrefs
{
    // Fixed app keys: they keep the prefs file from being read or edited by hand, not from the app itself.
    private static readonly byte[] CipherKey = SHA256.HashData(Encoding.UTF8.GetBytes("EncryptedPlayerPrefs.CipherKey"));
    private static readonly byte[] MacKey = SHA256.HashData(Encoding.UTF8.GetBytes("EncryptedPlayerPrefs.MacKey"));

    public static int GetInt(string key, int defaultValue)
    {
        try
        {
            // Stored as IV (16 bytes), encrypted value (16 bytes), then the MAC (32 bytes).
            byte[] data = Convert.FromBase64String(PlayerPrefs.GetString(StoredKey(key), string.Empty));
            byte[] body = data[..^32];
            if (CryptographicOperations.FixedTimeEquals(Mac(key, body), data[^32..]))
            {
                return BitConverter.ToInt32(NewAes().DecryptCbc(body[16..], body[..16]));
            }
        }
        catch (Exception)
        {
            // Missing, truncated or not base 64: falls through to the default.
        }
        return defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        byte[] iv = RandomNumberGenerator.GetBytes(16);
        byte[] body = iv.Concat(NewAes().EncryptCbc(BitConverter.GetBytes(value), iv)).ToArray();
        PlayerPrefs.SetString(StoredKey(key), Convert.ToBase64String(body.Concat(Mac(key, body)).ToArray()));
    }

    private static string StoredKey(string key)
    {
        return Convert.ToHexString(HMACSHA256.HashData(MacKey, Encoding.UTF8.GetBytes("key:" + key)));
    }

    private static byte[] Mac(string key, byte[] body)
    {
        return HMACSHA256.HashData(MacKey, body.Concat(Encoding.UTF8.GetBytes(key)).ToArray());
    }

    private static Aes NewAes()
    {
        Aes aes = Aes.Create();
        aes.Key = CipherKey;
        return aes;
    }
}
