/// <summary>
/// Global Configuration
/// 攄蹈祩跡韱腦統杅踱汜傖
/// </summary>
public static class GC
{
    #region  Space
    /// <summary>
    /// These must match the keys of ScreenBorder.status.
    /// </summary>
    public const string UP = "Up";
    public const string DOWN = "Down";
    public const string LEFT = "Left";
    public const string RIGHT = "Right";
    public const string ROUTE_CW = "CW";
    public const string ROUTE_CCW = "CCW";
    public const string BORDER = "Border";
    public const string BLOCK = "Block";
    public const string INNER = "Inner";
    #endregion

    #region Scene
    public const string SCENE_HINTS = "Hints";
    public const string SCENE_TITLE = "Title";
    public const string SCENE_GAMEOVER = "GameOver";
    #endregion

    #region SaveData
    public const string PATH_SAVE_DATA = "SaveData";
    public const string FILE_GAME_INFO = "GameInfo";
    /// <summary>
    /// Mode names are both object tags and PlayerPrefs key prefixes; renaming one breaks saved
    /// data.
    /// </summary>
    public const string MODE_CLASSIC = "Classic";
    public const string MODE_VERSUS = "Versus";
    public const string MODE_COOPERATION = "Cooperation";
    public const string MODE_SPEED = "Speed";
    //Saving Title
    public const string SAVE_IS_UNLOCK = "isUnlock";
    public const string SAVE_IS_GUIDE = "isGuide";
    public const string SAVE_ODOMETER = "Odometer";
    public const string SAVE_UESD_TIME = "UsedTime";
    public const string SAVE_WINS_RATE = "WinsRate";
    public const string SAVE_WORLD_RANK = "WorldRank";
    public const string SAVE_WINS = "Wins";
    public const string SAVE_SCORE = "Score";
    public const string SAVE_FIRST_CRASH = "FirstCrash";
    public const string SAVE_PLAYTIMES_CLAASSIC = "PlaytimesClassic";
    public const string SAVE_PLAYTIMES_SPEED = "PlaytimesSpeed";
    public const string SAVE_PLAYTIMES_COOPERATION = "PlaytimesCooperation";
    public const string SAVE_PLAYTIMES_VERSUS = "PlaytimesVersus";
    public const string SAVE_VIBRATE = "Vibrate";
    #endregion

    #region  Tags
    public const string OBJECT_UI = "UI";
    /// <summary>
    /// These name child objects found through Transform.Find.
    /// </summary>
    public const string OBJECT_UNLOCK = "Unlock";
    public const string OBJECT_LOCKED = "Locked";
    public const string OBJECT_HEADER = "Header";
    public const string OBJECT_PLAYER1 = "Player1";
    public const string OBJECT_PLAYER2 = "Player2";
    #endregion

    #region Languages
    public const string LANGUAGE = "Language";
    public const string LANG_ENGLISH = "English";
    public const string LANG_CHINESE = "Chinese";
    public const string LANG_JAPANESE = "Japanese";
    #endregion

    #region SOCIAL
    public const string SOCIAL_LEADERBOARD = "Leaderboard";
    public const string SOCIAL_SHARE = "Share";
    public const string SOCIAL_ACHIEVEMENTS = "Achievements";
    #endregion

    #region Store
    //Consumable
    public const string STORE_REMOVE_ADS = "remove_ads";
    public const string STORE_UNLOCK_COOPERATION = "unlock_cooperation";
    public const string STORE_UNLOCK_VERSUS = "unlock_versus";
    #endregion
}
