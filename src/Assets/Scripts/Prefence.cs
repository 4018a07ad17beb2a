/*
 * Holds string constants used as PlayerPrefs key names, plus "1" and "0" as string-encoded boolean
 * values.
 */
using UnityEngine;

public class Prefence : MonoBehaviour
{
    public const string TOTAL_POINTS = "TOTAL_POINTS";
    public const string PLAY_BALL = "PLAY_BALL";
    public const string B_1 = "B_1";
    public const string B_2 = "B_2";
    public const string B_3 = "B_3";
    public const string B_4 = "B_4";
    public const string B_5 = "B_5";
    public const string B_6 = "B_6";
    public const string B_7 = "B_7";
    public const string B_8 = "B_8";
    public const string B_9 = "B_9";
    public const string B_10 = "B_10";
    public const string ADS_FREE = "ADS_FREE";
    /// <summary>
    /// Flags are stored as strings, so they are compared with these values and not with bool prefs.
    /// </summary>
    public const string TRUE = "1";
    public const string FALSE = "0";
    public const string HAND_IMAGE = "HAND_IMAGE";
    public const string AD_FREQUENCY = "AD_FREQUENCY";
}
