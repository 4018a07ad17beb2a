/*
 * Plays or stops the game's audio sources from two PlayerPrefs flags, BG_SOUND for background
 * music and GAME_SOUND for the effects; each counts as on only when it reads "1", its default.
 * While enabled it listens to SettingDialogController's static events so a toggle change takes
 * effect at once. Other code reaches the effect methods through the static Instance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// This is set in Start, not Awake, so callers that run before this object's first Start see
    /// null.
    /// </summary>
    public static SoundManager Instance;
    public AudioSource BackgroundSound, ClickSound,TinSound, BallSound,StarSound,WallSound;




    private void OnEnable()
    {
        // One OnClickGameSound raise calls three handlers, so turning game sound on plays the
        // ball, click and tin sounds together, and turning it off stops all three.
        SettingDialogController.OnclickBackGroundSound += OnClickBackgroundSound;
        SettingDialogController.OnClickGameSound += OnClickBallSound;
        SettingDialogController.OnClickGameSound += OnClickSound;
        SettingDialogController.OnClickGameSound += OnClickTinSound;
    }
    void Start()
    {
        Instance = this;
        // Applies the saved background setting at startup, since no toggle event fires until the
        // player changes one.
        OnClickBackgroundSound();
    }

   

    /// <summary>
    /// Each of these methods re-reads its flag on every call, so it follows the latest value
    /// written by SettingDialogController.
    /// </summary>
    public void OnClickBackgroundSound()
    {

        if (PlayerPrefs.GetString("BG_SOUND", "1") == "1")
        {
            BackgroundSound.Play();
        }
        else
        {
            BackgroundSound.Stop();
        }
    }

    public void OnClickSound()
    {

        if (PlayerPrefs.GetString("GAME_SOUND", "1") == "1")
        {
            ClickSound.Play();

        }
        else
        {
            ClickSound.Stop();
        }
    }
    public void OnClickTinSound()
    {

        if (PlayerPrefs.GetString("GAME_SOUND", "1") == "1")
        {
            TinSound.Play();

        }
        else
        {
            TinSound.Stop();
        }
    }

    public void OnClickBallSound()
    {
        if (PlayerPrefs.GetString("GAME_SOUND", "1") == "1")
        {
            BallSound.Play();

        }
        else
        {
            BallSound.Stop();
        }
    }

    public void StarClickSound()
    {
        if (PlayerPrefs.GetString("GAME_SOUND", "1") == "1")
        {
            StarSound.Play();

        }
        else
        {
            StarSound.Stop();
        }
    }


    private void OnDisable()
    {
        // These mirror the OnEnable subscriptions one for one, so a disabled manager receives no
        // events.
        SettingDialogController.OnclickBackGroundSound -= OnClickBackgroundSound;
        SettingDialogController.OnClickGameSound -= OnClickBallSound;
        SettingDialogController.OnClickGameSound -= OnClickSound;
        SettingDialogController.OnClickGameSound -= OnClickTinSound;
    }

    public void BallWallSound()
    {
        if (PlayerPrefs.GetString("GAME_SOUND", "1") == "1")
        {
            WallSound.Play();

        }
        else
        {
            WallSound.Stop();
        }
    }
}
