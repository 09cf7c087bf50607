/*
 * Static helpers shared across scenes. One adds a step to a counter saved in PlayerPrefs, and the
 * other maps a game mode name to its leaderboard ID.
 */
using UnityEngine;

public class DataHelper : MonoBehaviour
{
    public static void Counter(string saveKey, int step)
    {
        // A missing key reads as 0, so the first call stores the step itself.
        PlayerPrefs.SetInt(saveKey, PlayerPrefs.GetInt(saveKey) + step);
    }

    public static string NameConvert(string localName)
    {
        switch (localName)
        {
            case "Classic":
                return "LEADERBOARD_CLASSIC_ID";
            case "Speed":
                return "LEADERBOARD_SPEED_ID";
            case "Cooperation":
                return "LEADERBOARD_COOPERATION_ID";
            default:
                // Any other mode, including Versus, has no leaderboard and maps to an empty
                // string, which callers test for.
                return string.Empty;
        }
    }
}
