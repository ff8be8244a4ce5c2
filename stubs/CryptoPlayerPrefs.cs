// Small working replacement of the outside encrypted-preferences library (CryptoPlayerPrefs):
// stores an int in PlayerPrefs under a scrambled key, scrambled, and reads it back; a missing key
// reads 0.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class CryptoPlayerPrefs
{
    static byte[] Hash(string key) => SHA256.HashData(Encoding.UTF8.GetBytes("crypto:" + key));
    static string ScrambledKey(string key) => Convert.ToHexString(Hash(key), 0, 12);
    static int Mask(string key) => BitConverter.ToInt32(Hash(key), 12);

    public static int GetInt(string key)
    {
        string stored = PlayerPrefs.GetString(ScrambledKey(key));
        return stored.Length == 0 ? 0 : int.Parse(stored) ^ Mask(key);
    }

    public static void SetInt(string key, int value) => PlayerPrefs.SetString(ScrambledKey(key), (value ^ Mask(key)).ToString());
}
