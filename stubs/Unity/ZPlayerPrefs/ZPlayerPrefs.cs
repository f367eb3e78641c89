// Stand-in for the bought encrypted prefs package: values are kept in PlayerPrefs, encrypted with
// AES under a key derived from the pass and salt given to Initialize; key names are stored as
// keyed hashes.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ZPlayerPrefs
{
    private static byte[] key = Derive("", "");

    private static byte[] Derive(string pass, string salt) =>
        Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(pass), Encoding.UTF8.GetBytes(salt + "|zpp"), 10000, HashAlgorithmName.SHA256, 32);

    public static void Initialize(string newPassword, string newSalt)
    {
        key = Derive(newPassword, newSalt);
    }

    private static string StoredKey(string name)
    {
        using (var hmac = new HMACSHA256(key))
        {
            return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(name)));
        }
    }

    public static bool HasKey(string name) => PlayerPrefs.HasKey(StoredKey(name));

    public static void SetString(string name, string value)
    {
        using (var aes = Aes.Create())
        {
            aes.Key = key;
            aes.GenerateIV();
            var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
            var stored = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(stored, 0);
            cipher.CopyTo(stored, aes.IV.Length);
            PlayerPrefs.SetString(StoredKey(name), Convert.ToBase64String(stored));
        }
    }

    public static string GetString(string name, string defaultValue = "")
    {
        if (!HasKey(name))
        {
            return defaultValue;
        }
        var stored = Convert.FromBase64String(PlayerPrefs.GetString(StoredKey(name)));
        using (var aes = Aes.Create())
        {
            aes.Key = key;
            var iv = new byte[16];
            Array.Copy(stored, iv, 16);
            return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(stored, 16, stored.Length - 16), iv));
        }
    }
}
