using UnityEngine;

/// <summary>
/// Reached achievements, kept in PlayerPrefs so they survive a restart.
/// </summary>
public class PlayerProfiler
{
    public static bool GetAchieve(int achieveIndex)
    {
        // Saved as the text true or false; a missing key reads as not reached.
        string key = "achieve" + achieveIndex;
        return PlayerPrefs.GetString(key, "false") == "true";
    }

    public static void SetAchieve(int achieveIndex)
    {
        string key = "achieve" + achieveIndex;
        PlayerPrefs.SetString(key, "true");
        // Saves at once so a reached achievement survives the app being killed.
        PlayerPrefs.Save();
    }
}
