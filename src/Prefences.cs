/*
 * Static PlayerPrefs helpers for level progress; keys are a prefix plus the level number, so level
 * 7 uses LEVEL_ACTIVE7 and LEVEL_STAR7.
 */
using UnityEngine;

public class Prefences : MonoBehaviour
{
    // constant
    public const string TOTAL_STARS = "TOTAL_STARS";
    public const string LEVEL_ACTIVE = "LEVEL_ACTIVE";
    public const string LEVEL_STAR = "LEVEL_STAR";
    public const string BG_SOUND = "BG_SOUND";
    public const string GAME_SOUND = "GAME_SOUND";
    public const string TOTAL_COINS = "TOTAL_COINS";
    public const string GAME_PLAY = "GamePlay";


    public const string TRUE = "1";
    public const string FALSE = "0";
    public const string DEFAULT = "0";

    /// <summary>
    /// Returns TRUE once SET_LEVEL_ACTIVE has run for the level, else DEFAULT; callers compare the
    /// string against TRUE.
    /// </summary>
    public static string Is_LEVEL_ACTIVE(int levelNumber)
    {

        return PlayerPrefs.GetString(LEVEL_ACTIVE + levelNumber.ToString(), DEFAULT);
        
    }

    public static void SET_LEVEL_ACTIVE(int levelNumber)
    {
        PlayerPrefs.SetString(LEVEL_ACTIVE + levelNumber.ToString(), TRUE);
    }

    public static int GET_LEVEL_STAR(int levelNumber)
    {
        return PlayerPrefs.GetInt(LEVEL_STAR + levelNumber.ToString(), 0);
    }

    /// <summary>
    /// Overwrites the stored value, so a later lower rate replaces a higher one.
    /// </summary>
    public static void SET_LEVEL_STAR(int levelNumber, int starNumber)
    {

        PlayerPrefs.SetInt(LEVEL_STAR + levelNumber.ToString(), starNumber);
    }

}
