using UnityEngine;

/// <summary>
/// Settings asset read from Resources/SaveData/GameInfo.
/// </summary>
[CreateAssetMenu]

public class GameInfo : ScriptableObject {

    private static GameInfo instance;
    public static GameInfo Instance
    {
        get
        {
            // Loaded on first use and cached; this is null when the asset is missing.
            if (instance == null)
            {
                string path = string.Concat(GC.PATH_SAVE_DATA, "/", GC.FILE_GAME_INFO);
                instance = Resources.Load<GameInfo>(path);
            }
            return instance;
        }
    }

    //----Data----

    //Last Played Mode
    public string lastPlayedMode;

    //Already Played
    public bool isPlayed;

}
