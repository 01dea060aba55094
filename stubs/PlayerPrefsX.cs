// Stand-in for the PlayerPrefsX script: a colour kept in PlayerPrefs as its four channels.
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetColor(string key, Color color)
    {
        PlayerPrefs.SetFloat(key + "_r", color.r);
        PlayerPrefs.SetFloat(key + "_g", color.g);
        PlayerPrefs.SetFloat(key + "_b", color.b);
        PlayerPrefs.SetFloat(key + "_a", color.a);
    }

    public static Color GetColor(string key, Color defaultValue)
    {
        if (!PlayerPrefs.HasKey(key + "_r"))
            return defaultValue;
        return new Color(PlayerPrefs.GetFloat(key + "_r"), PlayerPrefs.GetFloat(key + "_g"), PlayerPrefs.GetFloat(key + "_b"), PlayerPrefs.GetFloat(key + "_a"));
    }
}
