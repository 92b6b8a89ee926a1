using System.Globalization;
using UnityEngine;

// Every value is stored as text, so a number set with SetInt reads back with GetString.
public class PlayerPrefsPlus
{
    private static PlayerPrefsPlus _instance;

    public static PlayerPrefsPlus Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerPrefsPlus();
            }
            return _instance;
        }
    }

    public bool GetBool(string key)
    {
        return GetString(key) == bool.TrueString;
    }

    public void SetBool(string key, bool value)
    {
        SetString(key, value.ToString());
    }

    public int GetInt(string key)
    {
        int value;
        int.TryParse(GetString(key), out value);
        return value;
    }

    public void SetInt(string key, int value)
    {
        SetString(key, value.ToString());
    }

    public float GetFloat(string key)
    {
        float value;
        float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        return value;
    }

    public void SetFloat(string key, float value)
    {
        SetString(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public string GetString(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }

    public void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
