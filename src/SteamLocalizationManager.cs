/*
 * A static wrapper that returns Localization.Get's text for a key.
 */
using UnityEngine;

public class SteamLocalizationManager
{
    public static string get(string key)
    {
        return Localization.Get(key);
    }
}
