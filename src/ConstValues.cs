/*
 * Shared constants: integer booleans for PlayerPrefs flags, combo and score tuning, skill gauge
 * sizes, PlayerPrefs key names, store links and purchase identifiers.
 */
using UnityEngine;

public class ConstValues
{
    /// <summary>
    /// PlayerPrefs has no bool type, so flags such as TUTORIAL_SHOW_ are stored and compared as
    /// these ints.
    /// </summary>
    public const int TRUE = 1;
    public const int FALSE = 0;
    /// <summary>
    /// Musa shows the combo popup only once Combo_ reaches this count.
    /// </summary>
    public const int ComboStartCount_ = 10;
    public const int COMBO_DEFAULT_NUM = 0;
    public const int KillScore_ = 100;

    /// <summary>
    /// Skill gauge capacity per use. PlayerManager starts with 30, switches to 60 after the first
    /// skill use and to 100 after any later use.
    /// </summary>
    public static int[] SkillPointFull_ = new int[] { 30, 60, 100 };

    public static string ABILITY_INIT_ = "ABILITY_INIT";

    public static string REVIEW_COMPLETE_ = "REVIEW_COMPLETE";
    public static string REVIEW_COMPLETE_OTHER_ = "REVIEW_COMPLETE_OTHER";
    public static string TUTORIAL_SHOW_ = "TUTORIAL_SHOW";

    public static string ABILITY_POINT_ = "ABILITY_POINT";
    public static string HIGH_SCORE_ = "HIGH_SCORE";
	public static string COMEBACK_NOTI_ = "COMEBACK_NOTI";

    /// <summary>
    /// Indexed by (int)StatIndex in PlayerManager, whose loops read every index below
    /// StatIndex.MAX, including the empty-string key at 0.
    /// </summary>
    public static string[] STAT_STRING_ = {string.Empty,
        "ABILITY_POWER", "ABILITY_HEALTH", "ABILITY_DEFENSE", "ABILITY_CRITICAL", "ABILITY_SKILL"};

    /// <summary>
    /// Holds the level key for each stat, in the same order as STAT_STRING_.
    /// </summary>
    public static string[] LEVEL_STRING_ = {string.Empty,
        "ABILITY_POWER_LEVEL", "ABILITY_HEALTH_LEVEL", "ABILITY_DEFENSE_LEVEL", "ABILITY_CRITICAL_LEVEL", "ABILITY_SKILLLEVEL"};
    
    //GoogleAnalytics string
    public static string GAExampleScore_ = "GAExampleScore";

    public const string Review_URL_ = "https://play.google.com/store/apps/details?id=" + "com.example.shadowhunter2" + "&reviewId=0";
    public const string Review_Baccarat_ = "https://play.google.com/store/apps/details?id=" + "com.example.thebaccarat";

    //GooglePlay
    public static string ANDROID_BOUGHT_ = "A_BUY_ADDREMOVE5";

    //Itunes
    public static string IOS_BOUGHT_ = "Remove Ads Version";

}
