/*
 * Binds two settings toggles to the PlayerPrefs flags BG_SOUND and GAME_SOUND and raises a static
 * event after each change so listeners can apply it. The flags hold "1" for on and "0" for off,
 * and read as "1" when unset; the back button closes the dialog by hiding its parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingDialogController : MonoBehaviour
{


    public Toggle BackgroundToggle;
    public Toggle GameMusicToggle;
    public Button BackButton;


    public delegate void BgSound();
    public static event BgSound OnclickBackGroundSound;

    public delegate void GameSound();
    public static event GameSound OnClickGameSound;

    void Awake()
    {
        // The toggles are set from the saved flags in Awake, before Start adds the listeners, so
        // this first change raises no event and rewrites no preference.
        if (PlayerPrefs.GetString("GAME_SOUND", "1") == "0")
        {
            GameMusicToggle.isOn = false;

        }

        if (PlayerPrefs.GetString("BG_SOUND", "1") == "0")
        {
            BackgroundToggle.isOn = false;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        BackgroundToggle.onValueChanged.AddListener(delegate (bool e) {

            // The flag is written before the event is raised because listeners read it from
            // PlayerPrefs; the event itself carries no value.
            if (BackgroundToggle.isOn)
            {
                PlayerPrefs.SetString("BG_SOUND", "1");

                if (OnclickBackGroundSound != null)
                {
                    OnclickBackGroundSound();
                }
            }
            else
            {
                PlayerPrefs.SetString("BG_SOUND", "0");
                if (OnclickBackGroundSound != null)
                {
                    OnclickBackGroundSound();
                }
            }
        });

        GameMusicToggle.onValueChanged.AddListener(delegate (bool e) {

            if (GameMusicToggle.isOn)
            {
                PlayerPrefs.SetString("GAME_SOUND", "1");

                if (OnClickGameSound != null)
                {
                    OnClickGameSound();
                }
            }
            else
            {
                PlayerPrefs.SetString("GAME_SOUND", "0");
                if (OnClickGameSound != null)
                {
                    OnClickGameSound();
                }
            }
        });

        BackButton.onClick.AddListener(() => {

            // This deactivates the parent object, not this one, so the whole dialog container is
            // hidden.
            this.gameObject.transform.parent.gameObject.SetActive(false);
           

        });
    }
}
