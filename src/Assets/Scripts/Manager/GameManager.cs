/*
 * Drives the level flow through static fields: Level_Manager sets the result flags, the rate and
 * the remaining target count, and Update polls them each frame. On a result it shows the result
 * dialog and saves stars through Prefences; on failure it either offers a continue or runs an ad
 * rotation kept in PlayerPrefs. The UI handlers spawn level prefabs under the ActiveLevels object
 * and fill the target and ball labels, which Level_Manager's events then keep current. Restart,
 * next, skip and menu selection differ mainly in which prefab index they spawn and which progress
 * keys they write.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using System.Collections;
using UnityEngine.Purchasing;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    private UnityAdsExample UAE = new UnityAdsExample();
    /// <summary>
    /// Written by Level_Manager and read once per frame in Update, which resets both result flags
    /// so each result is handled once.
    /// </summary>
    public static bool CurrentLevelComplete = false;
    public static bool CurrentLevelFail = false;
    /// <summary>
    /// Stars saved for the finished level: 1 on failure, 2 or 3 on completion, 0 when skipped.
    /// </summary>
    public static int CurrentLevelRate;
    public static int CurrentLevel;
    public static GameObject CurrentLevelObject;
    /// <summary>
    /// Targets left when the balls ran out, set by Level_Manager; a value of 1 makes a first
    /// failure offer ContinueDialog.
    /// </summary>
    public static int CurrentTargetCount;
    /// <summary>
    /// True while the extra ball from ContinueCurrentLevel is in play, during which Level_Manager
    /// ends the level on the next trigger entry. It is cleared when that result is handled, on
    /// restart and on next level.
    /// </summary>
    public static bool LevelContiue;

    // feedback

    public static int TargetCount;
    public static int BallCount;

    public GameObject[] AllLevelsPrefab;

    public GameObject BallPrefab;

    public GameObject[] UILevels;

    /// <summary>
    /// currentLevel and nextLevel change only in Update's result handling and in SkipLevelInstiate,
    /// so RestartLevel and NextLevel work from the last handled result.
    /// </summary>
    private int currentLevel;
    private int nextLevel;

    public GameObject BgDialog;
    public GameObject MenuBgDialog;
    public GameObject SettingDialog;
    public GameObject ShopDialog;
    public GameObject ContinueDialog;
    public GameObject UpgradeDialog;
    public GameObject QuitPanel;
    public GameObject ComingSoonPanel;
    public GameObject ConnectionDialog;
    public Image DownloadImage;
    public GameObject Cm;

    public Button NextLevelBtn;

    public Text Total_Target;
    public Text Total_Ball;
    public Text MissionLabel;


    private GameObject ParentObj;

    private string subject = "Knock Down Hit";
    private string body = "https://play.google.com/store/apps/details?id=com.example.knockdown";

    /// <summary>
    /// Set by SkipLevel and acted on when the ad reports finished; RestartLevel and NextLevel clear
    /// it so an unfinished skip is dropped.
    /// </summary>
    private bool Skip;

    private void OnEnable()
    {
        // The downloaded sprite is shown at most once while ServerController's OneTime stays true.
        if (!ServerController.Instance.OneTime)
        {
            Debug.Log("enterererr");
            if (ServerController.Instance.IsDownloaded)
            {
                DownloadImage.sprite = ServerController.Instance.spriteImage;
                DownloadImage.gameObject.SetActive(true);
            }
            ServerController.Instance.OneTime = true;
        }

        // region Feedback
        Level_Manager.updateTarget += UpdateTarget;
        Level_Manager.updateBall += UpdateBall;
        //endregion
    }

    private void OnDestroy()
    {
        // region Feedback
        Level_Manager.updateTarget -= UpdateTarget;
        Level_Manager.updateBall -= UpdateBall;
        //endregion
    }

    private void Awake()
    {
        
        // Every spawned level is placed at this object's position and parented under it.
        ParentObj = GameObject.Find("ActiveLevels");
      
       
    }

    // Use this for initialization
    void Start()
    {
        Debug.Log("enter herer::::::::::::::::::");
        // UpgradeDialog appears when level 35 is unlocked but B_9 is still 0; NextLevel and
        // SkipLevelInstiate set B_9 to 1 when they move into level 35.
        if (Prefences.Is_LEVEL_ACTIVE(35) == Prefences.TRUE && PlayerPrefs.GetString("B_9", "0") == "0")
        {
            Debug.Log("enter here:::::::::: after game mangaer");
            UpgradeDialog.SetActive(true);
        }

        Cm = GameObject.Find("Main Camera");
        UpdateLevels();
    }

    // Update is called once per frame
    void Update()
    {
        // Completion shows the result dialog with the next-level button and saves the rate; the
        // nextLevel computed here is what NextLevel spawns.
        if (CurrentLevelComplete)
        {
            CurrentLevelComplete = false;
            CurrentLevelFail = false;

            BgDialog.SetActive(true);
            MissionLabel.text = "Mission Complete";
            NextLevelBtn.gameObject.SetActive(true);
            ContinueDialog.SetActive(false);
            
            currentLevel = CurrentLevel;
            nextLevel = currentLevel + 1;

            Prefences.SET_LEVEL_STAR(currentLevel, CurrentLevelRate);

            // save all data
            PlayerPrefs.Save();
            if (LevelContiue)
            {
                LevelContiue = false;
            }
        }

        if (CurrentLevelFail)
        {
           
            MissionLabel.text = "Game Over";
            CurrentLevelComplete = false;
            CurrentLevelFail = false;

            // A first failure with exactly one target left offers ContinueDialog without an ad.
            // With more targets left, or when a continue has already failed, the ad rotation runs
            // and the result dialog opens.
            if (!LevelContiue)
            {
                if(CurrentTargetCount == 1)
                {
                    ContinueDialog.SetActive(true);
                }
                else
                {
                    try
                    {
                        // AD_FREQUENCY values 1 and 2 load an interstitial unless ADS_FREE is set,
                        // then increment; 3 shows the skippable video and resets to 1, so the
                        // cycle repeats every three failures. The empty catch lets the dialog
                        // lines below run even if an ad call throws.
                        if (PlayerPrefs.GetInt("AD_FREQUENCY", 1) <= 2)
                        {
                            if (PlayerPrefs.GetString("ADS_FREE", "0") == "0")
                            {
                                GetComponent<InterstitialAdScene>().LoadInterstitial();
                            }
                            PlayerPrefs.SetInt("AD_FREQUENCY", (PlayerPrefs.GetInt("AD_FREQUENCY", 1) + 1));
                        }
                        else
                        {
                            UAE.ShowSkipVedioAd();
                            PlayerPrefs.SetInt("AD_FREQUENCY", 1);
                        }
                    }
                    catch { }


                    ContinueDialog.SetActive(false);
                    BgDialog.SetActive(true);
                }
             
            }
            else
            {
                try
                {
                    if (PlayerPrefs.GetInt("AD_FREQUENCY", 1) <= 2)
                    {
                        if (PlayerPrefs.GetString("ADS_FREE", "0") == "0")
                        {
                            GetComponent<InterstitialAdScene>().LoadInterstitial();
                        }
                        PlayerPrefs.SetInt("AD_FREQUENCY", (PlayerPrefs.GetInt("AD_FREQUENCY", 1) + 1));
                    }
                    else
                    {
                        UAE.ShowSkipVedioAd();
                        PlayerPrefs.SetInt("AD_FREQUENCY", 1);
                    }
                }
                catch { }

                LevelContiue = false;
                ContinueDialog.SetActive(false);
                BgDialog.SetActive(true);
            }

            NextLevelBtn.gameObject.SetActive(false);
            
            currentLevel = CurrentLevel;
            // Failure saves its rate too (1 from Level_Manager), replacing any higher stars stored
            // earlier for this level.
            Prefences.SET_LEVEL_STAR(currentLevel, CurrentLevelRate);

            // save all data
            PlayerPrefs.Save();
        }

      


        // A skip advances only when the ad reports finished, Skip is still set and no continue is
        // active; AddFinished is cleared in every case.
        if (UAE.AddFinished)
        {
            if (!LevelContiue && Skip)
            {
                SkipLevelInstiate();
                Skip = false;
            }
            UAE.AddFinished = false;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            QuitPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Respawns the prefab at currentLevel; the new Level_Manager registers itself as
    /// CurrentLevelObject on enable, replacing the destroyed reference.
    /// </summary>
    public void RestartLevel()
    {
        Skip = false;
        SoundManager.Instance.OnClickSound();
        Destroy(CurrentLevelObject);
        BgDialog.SetActive(false);

        LevelContiue = false;

        GameObject CurrentLevel = Instantiate(AllLevelsPrefab[currentLevel], ParentObj.transform.position, Quaternion.identity);
        CurrentLevel.transform.SetParent(ParentObj.transform);

        Total_Target.text = CurrentLevel.GetComponent<Level>().TargetCount.ToString();
        Total_Ball.text = CurrentLevel.GetComponent<Level>().BallCount.ToString();

        CurrentLevelComplete = false;
        CurrentLevelFail = false;
    }

    public void NextLevel()
    {
        Skip = false;
        SoundManager.Instance.OnClickSound();
        // A nextLevel of 100 or more opens the coming-soon panel instead of spawning.
        if (nextLevel >= 100)
        {
            ComingSoonPanel.SetActive(true);
        }
        else
        {
            // Moving into level 35 writes the same PLAY_BALL and B_9 values as SkipLevelInstiate.
            if(nextLevel == 35)
            {
                PlayerPrefs.SetString("PLAY_BALL", "10");
                PlayerPrefs.SetString("B_9", "1");
            }
            Destroy(CurrentLevelObject);
            BgDialog.SetActive(false);

            LevelContiue = false;

            // Marked active and saved before spawning, so the menu shows it unlocked even if play
            // stops mid-level.
            Prefences.SET_LEVEL_ACTIVE(nextLevel);

            // save all data
            PlayerPrefs.Save();

            GameObject CurrentLevel = Instantiate(AllLevelsPrefab[nextLevel], ParentObj.transform.position, Quaternion.identity);
            CurrentLevel.transform.SetParent(ParentObj.transform);

            Total_Target.text = CurrentLevel.GetComponent<Level>().TargetCount.ToString();
            Total_Ball.text = CurrentLevel.GetComponent<Level>().BallCount.ToString();

            CurrentLevelComplete = false;
            CurrentLevelFail = false;

        }
        
    }

    /// <summary>
    /// Shows the rewarded ad and sets Skip; the level advances later in Update once UAE.AddFinished
    /// is set. The connection check runs alongside and opens ConnectionDialog only when the request
    /// fails.
    /// </summary>
    public void SkipLevel()
    {
        UAE.ShowRewardedAd();
        Skip = true;
        StartCoroutine(checkInternetConnection((isConnected) =>
        {
            if (isConnected)
            {
                // handle connected state
            }
            else
            {
                // handle disconnected state
                ConnectionDialog.SetActive(true);
            }
        }));
    }

    public void MenuScene()
    {
        SoundManager.Instance.OnClickSound();
        Destroy(CurrentLevelObject);
        MenuBgDialog.SetActive(true);
        BgDialog.SetActive(false);

        // Refreshes the menu buttons so stars saved during play appear.
        UpdateLevels();
    }

    /// <summary>
    /// Advances like NextLevel but saves 0 stars for the skipped level. nextLevel is recomputed
    /// because a skip can follow a failure, where Update does not set it.
    /// </summary>
    private void SkipLevelInstiate()
    {
        
        nextLevel = currentLevel + 1;
        Debug.Log("Level Number:::::::" + nextLevel);
        if (nextLevel == 35)
        {
            PlayerPrefs.SetString("PLAY_BALL", "10");
            PlayerPrefs.SetString("B_9", "1");
        }
        SoundManager.Instance.OnClickSound();
        CurrentLevelRate = 0;

        Destroy(CurrentLevelObject);
        BgDialog.SetActive(false);

        Prefences.SET_LEVEL_STAR(currentLevel, CurrentLevelRate);
        Prefences.SET_LEVEL_ACTIVE(nextLevel);

        // save all data
        PlayerPrefs.Save();

        GameObject CurrentLevel = Instantiate(AllLevelsPrefab[nextLevel], ParentObj.transform.position, Quaternion.identity);
        CurrentLevel.transform.SetParent(ParentObj.transform);

        Total_Target.text = CurrentLevel.GetComponent<Level>().TargetCount.ToString();
        Total_Ball.text = CurrentLevel.GetComponent<Level>().BallCount.ToString();

        CurrentLevelComplete = false;
        CurrentLevelFail = false;


    }

    /// <summary>
    /// Adds a ball under the current level, keeping the prefab's local transform, and sets
    /// LevelContiue so Level_Manager judges the next trigger entry with CheckLevelContinue.
    /// </summary>
    public void ContinueCurrentLevel()
    {
        UAE.ShowRewardedAd();
        SoundManager.Instance.OnClickSound();

        GameObject Ball = Instantiate(BallPrefab);
        Ball.transform.SetParent(CurrentLevelObject.transform, false);
        LevelContiue = true;
    }

    /// <summary>
    /// For each unlocked level, child 0 of its button and children 1 up to the star count are
    /// activated, so 2 stars turns on children 0, 1 and 2; nothing is deactivated here.
    /// </summary>
    private void UpdateLevels()
    {
        for (int i = 0; i < UILevels.Length; i++)
        {
            if (Prefences.Is_LEVEL_ACTIVE(i) == Prefences.TRUE)
            {
                int starNumber = Prefences.GET_LEVEL_STAR(i);

                UILevels[i].transform.GetChild(0).gameObject.SetActive(true);
                for (int j = 1; j <= starNumber; j++)
                {
                    UILevels[i].transform.GetChild(j).gameObject.SetActive(true);
                }
            }
        }
    }

    public void SelectLevel(int levelnumber)
    {
        if (levelnumber < 100)
        {
            SoundManager.Instance.OnClickSound();
            CurrentLevelComplete = false;
            CurrentLevelFail = false;
            // Level 0 is playable before its key exists; opening any level marks it active.
            if (Prefences.Is_LEVEL_ACTIVE(levelnumber) == Prefences.TRUE || levelnumber == 0)
            {
                if (CurrentLevelObject!=null)
                {


                    Destroy(CurrentLevelObject);
                }

                GameObject Level = Instantiate(AllLevelsPrefab[levelnumber], ParentObj.transform.position, Quaternion.identity);
                Level.transform.SetParent(ParentObj.transform);
                Prefences.SET_LEVEL_ACTIVE(levelnumber);
                PlayerPrefs.Save();

                Total_Target.text = Level.GetComponent<Level>().TargetCount.ToString();
                Total_Ball.text = Level.GetComponent<Level>().BallCount.ToString();
                MenuBgDialog.SetActive(false);
            }
            // IsLoaded is cleared before showing, so the banner shows again only after something
            // sets IsLoaded back to true.
            if (PlayerPrefs.GetString("ADS_FREE", "0") == "0")
            {
                if (Cm.gameObject.GetComponent<AdViewScene>().IsLoaded)
                {
                    Cm.gameObject.GetComponent<AdViewScene>().IsLoaded = false;
                    Cm.gameObject.GetComponent<AdViewScene>().ShowBanner();
                }
            }
        }
        else if(levelnumber == 100)
        {
            ComingSoonPanel.SetActive(true);
        }
    }
    public void OnClickSettongDialog()
    {
        SettingDialog.SetActive(true);
    }

    public void OnClickShopDialog()
    {
        ShopDialog.SetActive(true);
    }

    public void OnClickShare()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.knockdown");
    }

   
    /// <summary>
    /// Builds an Android ACTION_SEND intent carrying subject and body as plain text and starts it
    /// from Unity's current activity through the Java bridge, which exists only in an Android
    /// player.
    /// </summary>
    public void OnclickShareBtn()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    // feed back
    private void UpdateTarget(int updatetarget)
    {
        // Negative counts, reached when hits continue past zero, leave the label as it is.
        if (updatetarget >= 0)
        {
            Total_Target.text = updatetarget.ToString();
        }
    }

    private void UpdateBall(int updateball)
    {
        if (updateball >= 0)
        {
            Total_Ball.text = updateball.ToString();
        }
    }

    public void OnclickYes()
    {
        QuitPanel.SetActive(false);
        Application.Quit();
    }

    public void OnClickNo()
    {
        QuitPanel.SetActive(false);
    }

    public void OnclickAds()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.riseupgame");
    }


    /// <summary>
    /// Any request error counts as offline; the callback runs once, after the request completes.
    /// </summary>
    IEnumerator checkInternetConnection(Action<bool> action)
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }

    /// <summary>
    /// Builds the details-page URL from the package name held by ServerController.PlayerObj.
    /// </summary>
    public void OpenAppLink()
    {
        string message = ServerController.Instance.PlayerObj.package_name;
        string uri = "https://play.google.com/store/apps/details?id=" + message;
        Application.OpenURL(uri);
    }
}
