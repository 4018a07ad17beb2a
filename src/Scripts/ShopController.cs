/*
 * Runs a ball shop whose state lives in PlayerPrefs: TOTAL_POINTS holds the coin balance, B_1 to
 * B_9 mark bought balls with "1", and PLAY_BALL holds the selected ball as a number from 1 to 10.
 * Each priced button checks the balance against its price or an earlier purchase, deducts the
 * price only on the first buy, stores ownership and selection, then refreshes the check marks.
 * When the balance is too low the purchase dialog opens instead. The coin label is refreshed by
 * UpdateCoin, called directly and through the CoinShopController.updateCoin event while the shop
 * is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour
{

    public Button GolfBallBtn, BaseBallBtn, PoolBallBtn, BallingBallBtn,
                  SoccarBallBtn, TennisBallBtn, FootBallBtn, VollyBallBtn,
                  BalluBallBtn, BeachBallBtn;



    /// <summary>
    /// Indexed by ball number minus one, so CheckImages[0] belongs to PLAY_BALL 1, the base ball;
    /// SetCheckImages shows only the entry matching the stored selection.
    /// </summary>
    public Image[] CheckImages;
    /// <summary>
    /// LockImages[i] pairs with the key B_(i+1), so index 0 goes with the golf ball's B_1; the base
    /// ball has no ownership key.
    /// </summary>
    public Image[] LockImages;

    public Text Total_Points;

    public GameObject PurchaseDialog;
    public GameObject ShopDialog;
    
    public void OnclickCloseShopDialog()
    {
        ShopDialog.SetActive(false);
    }
    private void OnEnable()
    {
        
        // The label is filled before subscribing so the balance is right as soon as the shop
        // opens; OnDisable removes the handler, so each enable adds one subscription.
        UpdateCoin();
        CoinShopController.updateCoin += UpdateCoin;


    }

    // Start is called before the first frame update
    void Start()
    {

        // Both run once here; after a purchase the handlers below update a button by toggling its
        // children 3 and 4, not through LockImages.
        SetCheckImages();
        SetLockImages();

        //base ball btn
        BaseBallBtn.onClick.AddListener(() =>
        {

            // The base ball has no price check and no ownership key; a click shows the button's
            // child 3 and selects ball 1.
            BaseBallBtn.gameObject.transform.GetChild(3).gameObject.SetActive(true);
            PlayerPrefs.SetString("PLAY_BALL", "1");

            SetCheckImages();
        });



        //golf ball btn 
        GolfBallBtn.onClick.AddListener(() =>
        {
            // Passes when the balance covers the 1000 price or B_1 is already "1", so an owned
            // ball is reselected for free. Example: with 1200 coins and B_1 "0", 1000 is deducted
            // leaving 200, B_1 becomes "1" and PLAY_BALL "2"; a later click skips the deduction.
            if (PlayerPrefs.GetInt("TOTAL_POINTS", 0) >= 1000 || PlayerPrefs.GetString("B_1", "0") == "1")
            {
                // The ownership check must come before B_1 is written below; otherwise the price
                // would never be deducted.
                if (PlayerPrefs.GetString("B_1", "0") == "0")
                {
                    
                    int point = PlayerPrefs.GetInt("TOTAL_POINTS") - 1000;
                    PlayerPrefs.SetInt("TOTAL_POINTS", point);
                    UpdateCoin();
                }
                
                // Child 3 is hidden and child 4 shown on every successful click, whether the ball
                // was bought now or earlier.
                GolfBallBtn.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                GolfBallBtn.gameObject.transform.GetChild(4).gameObject.SetActive(true);
                PlayerPrefs.SetString("PLAY_BALL", "2");
                PlayerPrefs.SetString("B_1", "1");
                SetCheckImages();
            }
            else
            {
                // Coins and preferences stay unchanged here; the player is sent to the purchase
                // dialog.
                PurchaseDialog.SetActive(true);
            }

        });

        //pool ball bt
        PoolBallBtn.onClick.AddListener(() =>
        {
            // Same pattern as the golf ball, with price 2000, key B_2 and selection 3.
            if (PlayerPrefs.GetInt("TOTAL_POINTS", 0) >= 2000 || PlayerPrefs.GetString("B_2", "0") == "1")
            {

                if (PlayerPrefs.GetString("B_2", "0") == "0")
                {
                    
                    int point = PlayerPrefs.GetInt("TOTAL_POINTS") - 2000;
                    PlayerPrefs.SetInt("TOTAL_POINTS", point);
                    UpdateCoin();
                }

                PoolBallBtn.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                PoolBallBtn.gameObject.transform.GetChild(4).gameObject.SetActive(true);
                PlayerPrefs.SetString("PLAY_BALL", "3");
                PlayerPrefs.SetString("B_2", "1");

                SetCheckImages();
            }
            else
            {
                PurchaseDialog.SetActive(true);
            }
        });

        //bakking ball btn
        BallingBallBtn.onClick.AddListener(() =>
        {

            // Price 2000, key B_3, selection 4.
            if (PlayerPrefs.GetInt("TOTAL_POINTS", 0) >= 2000 || PlayerPrefs.GetString("B_3", "0") == "1")
            {

                if (PlayerPrefs.GetString("B_3", "0") == "0")
                {
                    int point = PlayerPrefs.GetInt("TOTAL_POINTS") - 2000;
                    PlayerPrefs.SetInt("TOTAL_POINTS", point);
                    UpdateCoin();
                }
                
                BallingBallBtn.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                BallingBallBtn.gameObject.transform.GetChild(4).gameObject.SetActive(true);
                PlayerPrefs.SetString("PLAY_BALL", "4");

                PlayerPrefs.SetString("B_3", "1");
                SetCheckImages();
            }

            else
            {
                PurchaseDialog.SetActive(true);
            }

        });

        SoccarBallBtn.onClick.AddListener(() =>
        {
            
            // Price 5000, key B_4, selection 5; here UpdateCoin runs after the ownership write on
            // every successful click, not only when coins are deducted.
            if (PlayerPrefs.GetInt("TOTAL_POINTS", 0) >= 5000 || PlayerPrefs.GetString("B_4", "0") == "1")
            {
                if (PlayerPrefs.GetString("B_4", "0") == "0")
                {
                    int point = PlayerPrefs.GetInt("TOTAL_POINTS") - 5000;
                    PlayerPrefs.SetInt("TOTAL_POINTS", point);
                }
                SoccarBallBtn.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                SoccarBallBtn.gameObject.transform.GetChild(4).gameObject.SetActive(true);
                PlayerPrefs.SetString("PLAY_BALL", "5");

                PlayerPrefs.SetString("B_4", "1");
                UpdateCoin();
                SetCheckImages();
            }

            else
            {
                PurchaseDialog.SetActive(true);
            }
        });

        TennisBallBtn.onClick.AddListener(() =>
        {

            // Price 5000, key B_5, selection 6.
            if (PlayerPrefs.GetInt("TOTAL_POINTS", 0) >= 5000 || PlayerPrefs.GetString("B_5", "0") == "1")
            {

                if (PlayerPrefs.GetString("B_5", "0") == "0")
                {
                    int point = PlayerPrefs.GetInt("TOTAL_POINTS") - 5000;
                    PlayerPrefs.SetInt("TOTAL_POINTS", point);
                    UpdateCoin();
                }
               
                TennisBallBtn.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                TennisBallBtn.gameObject.transform.GetChild(4).gameObject.SetActive(true);
                PlayerPrefs.SetString("PLAY_BALL", "6");

                PlayerPrefs.SetString("B_5", "1");
                SetCheckImages();
            }

            else
            {
                PurchaseDialog.SetActive(true);
            }
        });

        FootBallBtn.onClick.AddListener(() =>
        {
            // Price 7500, key B_6, selection 7.
            if (PlayerPrefs.GetInt("TOTAL_POINTS", 0) >= 7500 || PlayerPrefs.GetString("B_6", "0") == "1")
            {
                if (PlayerPrefs.GetString("B_6", "0") == "0")
                {
                    int point = PlayerPrefs.GetInt("TOTAL_POINTS") - 7500;
                    PlayerPrefs.SetInt("TOTAL_POINTS", point);
                    UpdateCoin();
                }
                
                FootBallBtn.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                FootBallBtn.gameObject.transform.GetChild(4).gameObject.SetActive(true);
                PlayerPrefs.SetString("PLAY_BALL", "7");

                PlayerPrefs.SetString("B_6", "1");
                SetCheckImages();
            }

            else
            {
                PurchaseDialog.SetActive(true);
            }
        });
        VollyBallBtn.onClick.AddListener(() =>
        {

            // Price 7500, key B_7, selection 8.
            if (PlayerPrefs.GetInt("TOTAL_POINTS", 0) >= 7500 || PlayerPrefs.GetString("B_7", "0") == "1")
            {
                if (PlayerPrefs.GetString("B_7", "0") == "0")
                {
                    int point = PlayerPrefs.GetInt("TOTAL_POINTS") - 7500;
                    PlayerPrefs.SetInt("TOTAL_POINTS", point);
                    UpdateCoin();
                }
                VollyBallBtn.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                VollyBallBtn.gameObject.transform.GetChild(4).gameObject.SetActive(true);
                PlayerPrefs.SetString("PLAY_BALL", "8");

                PlayerPrefs.SetString("B_7", "1");
                SetCheckImages();
            }

            else
            {
                PurchaseDialog.SetActive(true);
            }
        });

        BalluBallBtn.onClick.AddListener(() =>
        {
            // Price 10000, key B_8, selection 9.
            if (PlayerPrefs.GetInt("TOTAL_POINTS", 0) >= 10000 || PlayerPrefs.GetString("B_8", "0") == "1")
            {
                if (PlayerPrefs.GetString("B_8", "0") == "0")
                {
                    int point = PlayerPrefs.GetInt("TOTAL_POINTS") - 10000;
                    PlayerPrefs.SetInt("TOTAL_POINTS", point);
                    UpdateCoin();
                }
                BalluBallBtn.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                BalluBallBtn.gameObject.transform.GetChild(4).gameObject.SetActive(true);
                PlayerPrefs.SetString("PLAY_BALL", "9");

                PlayerPrefs.SetString("B_8", "1");
                SetCheckImages();
            }

            else
            {
                PurchaseDialog.SetActive(true);
            }
        });

        BeachBallBtn.onClick.AddListener(() =>
        {
            // Price 10000, key B_9, selection 10, which maps to the tenth check image.
            if (PlayerPrefs.GetInt("TOTAL_POINTS", 0) >= 10000 || PlayerPrefs.GetString("B_9", "0") == "1")
            {
                if (PlayerPrefs.GetString("B_9", "0") == "0")
                {
                    int point = PlayerPrefs.GetInt("TOTAL_POINTS") - 10000;
                    PlayerPrefs.SetInt("TOTAL_POINTS", point);
                    UpdateCoin();
                }

                BeachBallBtn.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                BeachBallBtn.gameObject.transform.GetChild(4).gameObject.SetActive(true);
                PlayerPrefs.SetString("PLAY_BALL", "10");

                PlayerPrefs.SetString("B_9", "1");
                SetCheckImages();
            }
            else
            {
                PurchaseDialog.SetActive(true);
            }
        });
    }

    void SetCheckImages()
    {

        // An unset PLAY_BALL reads as "1", the base ball; int.Parse throws if the stored string is
        // not a number.
        int ball = int.Parse(PlayerPrefs.GetString("PLAY_BALL", "1"));

       
        // The loop counts from 1 to match PLAY_BALL and uses i - 1 as the index. Example:
        // PLAY_BALL "4" shows CheckImages[3] and hides the rest; a selection outside 1 to Length
        // hides them all.
        for (int i = 1; i <= CheckImages.Length; i++)
        {
            if (i == ball)
            {
                CheckImages[i - 1].gameObject.SetActive(true);
            }
            else
            {
                CheckImages[i - 1].gameObject.SetActive(false);
            }
        }
    }

    void SetLockImages()
    {
        // This only ever hides locks: an image whose key is not "1" is left in whatever state it
        // already has.
        for (int i = 0; i <= LockImages.Length - 1; i++)
        {
            if(PlayerPrefs.GetString("B_"+(i+1).ToString(), "0") == "1")
            {
                LockImages[i].gameObject.SetActive(false);
            }
        }
    }

    void UpdateCoin()
    {
        // The balance reads as 0 when TOTAL_POINTS was never written.
        Total_Points.text = PlayerPrefs.GetInt("TOTAL_POINTS", 0).ToString();
    }

    private void OnDisable()
    {
       
        // Removing the handler stops the static event from calling into a disabled shop.
        CoinShopController.updateCoin -= UpdateCoin;
    }
}
