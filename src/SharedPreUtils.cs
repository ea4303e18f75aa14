/*
 * A lazily created singleton that hands int and string reads and writes straight to PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// Local key-value storage over PlayerPrefs.
/// </summary>
public class SharedPreUtils
{
    static SharedPreUtils instance;

    public static SharedPreUtils GetInstance()
    {
        if (instance == null)
        {
            instance = new SharedPreUtils();
        }
        return instance;
    }

    public int getInt(string key, int defValue)
    {
        // defValue comes back for a key never written.
        return PlayerPrefs.GetInt(key, defValue);
    }

    public void putInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    // null for a key never written
    public string getString(string key)
    {
        // Checking HasKey first tells an absent key, which gives null, from a stored empty string;
        // GetString alone returns an empty string for both.
        if (!PlayerPrefs.HasKey(key))
        {
            return null;
        }
        return PlayerPrefs.GetString(key);
    }

    public void putString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
