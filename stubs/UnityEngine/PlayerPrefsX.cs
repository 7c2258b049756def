// Stands in for PlayerPrefsX, the Unity community script that stores bools (and arrays) in PlayerPrefs.
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name) == 1;
    }
}
