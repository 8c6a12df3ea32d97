/*
 * Stores ints, longs and bools in PlayerPrefs as text. Each value's text is turned into UTF-8
 * bytes, passed through Encrypt.EncryptByteArray and saved as Base64; reading reverses these steps
 * and parses the text. A key never set returns the caller's default.
 */
using System.Text;
using UnityEngine;

public static class SecurityPlayerPrefs
{
    private static void SetValue(string key, string value)
    {
        byte[] data = Encrypt.EncryptByteArray(Encoding.UTF8.GetBytes(value));
        PlayerPrefs.SetString(key, System.Convert.ToBase64String(data));
    }

    private static string GetValue(string key)
    {
        if (!PlayerPrefs.HasKey(key))
            return null;

        byte[] data = Encrypt.DecryptByteArray(System.Convert.FromBase64String(PlayerPrefs.GetString(key)));
        return Encoding.UTF8.GetString(data);
    }

    public static void SetInt(string key, int value)
    {
        SetValue(key, value.ToString());
    }

    public static int GetInt(string key, int defaultValue)
    {
        string value = GetValue(key);
        // Stored text that doesn't parse as an int throws FormatException instead of giving the
        // default; this includes a value written by SetBool.
        return value == null ? defaultValue : int.Parse(value);
    }

    public static void SetLong(string key, long value)
    {
        SetValue(key, value.ToString());
    }

    public static long GetLong(string key, long defaultValue)
    {
        string value = GetValue(key);
        return value == null ? defaultValue : long.Parse(value);
    }

    public static void SetBool(string key, bool value)
    {
        SetValue(key, value.ToString());
    }

    public static bool GetBool(string key, bool defaultValue)
    {
        string value = GetValue(key);
        return value == null ? defaultValue : bool.Parse(value);
    }
}
