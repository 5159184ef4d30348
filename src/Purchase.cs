/*
 * Drives the bike shop screen. Next and Prev step through the bikes, showing each image and price
 * and switching between the buy and play buttons. ItemShow and Buy_item spend saved currency to
 * unlock a bike. Rewarded video ads either add currency, count toward unlocking every bike, or
 * revive the player. Ownership of each bike is a PlayerPrefs integer keyed by its sprite name,
 * where 1 means owned, and bike 0 is always free.
 */
using UnityEngine;
using SIS;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System.Runtime;

public class Purchase : MonoBehaviour {

    public Sprite[] PlayerShow;
    public Image iapBikeImage;
    public int[] PlayerPrice;
    public int PlayerIndex;
    public int AdsToWatch;
    public GameObject BuyButton;
    public GameObject BikesWatchVideo;
    public GameObject PlayButton;
    public GameObject purchasedImg;
    public GameObject BuyCanvas;
    public GameObject NotEnough;
    public GameObject UnlockConfirmation;
    /// <summary>
    /// Cached currency, refreshed in Start, Next, Prev and Buy_item; ItemShow reads it to choose
    /// between the buy dialog and the not-enough panel.
    /// </summary>
    int ScoreLevels;
    public int PlayerPurchased;
    public AudioClip Sound_Touch;
    public TextMeshProUGUI Score_Txt;
    public TextMeshProUGUI ScoreMenu;
    public TextMeshProUGUI adsWatched_txt;
    public int indexLevel;
    public Image power_br;
    public Image weight_bar;
    public Image grip_bar;
    public Image nitro_bar;
    /// <summary>
    /// Progress of the stat bar animation, shared by all four bars; Description grows it and
    /// reset_Disctriptions sets it back to 0.
    /// </summary>
    float fillratio;
    public static Purchase ins;
    public int ad;
    /// <summary>
    /// Set by WatchVideo and read by AfterVideo: 1 adds currency, 2 counts toward the ad unlock,
    /// and any other value revives the player.
    /// </summary>
    public int type;
    // Use this for initialization
    void Start () {
        Time.timeScale = 1;
        ins = this;
        PlayerIndex = 0;
        ScoreLevels = PlayerData.GetCurrency();
        indexLevel = PlayerPrefs.GetInt("LevelNumber");
        Score_Txt.text = "Free";
        iapBikeImage.sprite = PlayerShow[PlayerIndex];
        adsWatched_txt.text = PlayerPrefs.GetInt("AdsWatched").ToString();
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled shop gets no ad rewards and
        // re-enabling does not add the handler twice.
        AdsSequence.onRewardedVideoAdCompletedEvent += AfterVideo;
    }

    void OnDisable()
    {
        AdsSequence.onRewardedVideoAdCompletedEvent -= AfterVideo;
    }
    // Update is called once per frame
    void Update () {
        // While any unlock condition holds, every bike's ownership key is set to 1 on each frame
        // and the watch-video offer stays hidden.
        if(SIS.DBManager.isPurchased("no_ads") || PlayerPrefs.GetInt("AdsWatched") == AdsToWatch || SIS.DBManager.isPurchased("unlockallbikes"))
        {
            for(int i =0;i< PlayerShow.Length;i++)
            {
                PlayerPrefs.SetInt(PlayerShow[i].name,1);
            }
            BikesWatchVideo.SetActive(false);
        }
        ScoreMenu.text = ScoreLevels.ToString();

        // Description keeps being called until the power bar holds the bike's exact value. That
        // happens once fillratio reaches 1 and Lerp returns its end value, which takes about one
        // second because fillratio grows by frame time.
        if (PlayerIndex == 0 && power_br.fillAmount != 0.2f)
        {
            Description(0.2f, 168, 0.5f, 1280, 0.3f, 2540);
        }
        if (PlayerIndex == 1 && power_br.fillAmount != 0.3f)
        {
            Description(0.3f, 179, 0.6f, 1300, 0.4f, 2690);
        }
        if (PlayerIndex == 2 && power_br.fillAmount != 0.4f)
        {
            Description(0.4f, 190, 0.7f, 1364, 0.6f, 2980);
        }
        if (PlayerIndex == 3 && power_br.fillAmount != 0.6f)
        {
            Description(0.6f, 200, 0.8f, 1420, 0.7f, 3000);
        }
        if (PlayerIndex == 4 && power_br.fillAmount != 0.8f)
        {
            Description(0.8f, 250, 0.9f, 1500, 0.75f, 3510);
        }
    }
    
    public void PlaySound()
    {
        AudioSource.PlayClipAtPoint(Sound_Touch, transform.position);
    }  
    
    /// <summary>
    /// Shows the next bike, wrapping past the last one to bike 0; for example, with five sprites,
    /// index 4 goes to 0. The buttons depend only on ownership: unowned bikes show Buy and the
    /// price, while owned ones show Play and "Free". Affordability is checked later by ItemShow.
    /// The bars are cleared first so Update animates the new bike's stats from zero.
    /// </summary>
    public void Next()
    {
        reset_Disctriptions();
        PlaySound();
        iapBikeImage.sprite = PlayerShow[PlayerIndex];
        PlayerIndex++;
       
        if (PlayerIndex > (PlayerShow.Length - 1))
        {
            PlayerIndex = 0;
        }

        // Bike 0 gets no ownership check below, so its buttons are set here.
        if (PlayerIndex == 0)
        {
            BuyButton.SetActive(false);
            PlayButton.SetActive(true);
            purchasedImg.SetActive(true);
            Score_Txt.text = " Free";
        }
        
        iapBikeImage.sprite = PlayerShow[PlayerIndex];
        ScoreLevels = PlayerData.GetCurrency();
        PlayerPurchased = PlayerPrefs.GetInt(PlayerShow[PlayerIndex].name);

        if (ScoreLevels >= PlayerPrice[PlayerIndex] && PlayerIndex > 0)
        {
            if (PlayerPurchased == 0)
            {
                BuyButton.SetActive(true);
                PlayButton.SetActive(false);
                purchasedImg.SetActive(false);
                Score_Txt.text = "$ " + PlayerPrice[PlayerIndex].ToString();
            }
            if (PlayerPurchased == 1)
            {
                BuyButton.SetActive(false);
                purchasedImg.SetActive(true);
                PlayButton.SetActive(true);
                Score_Txt.text = " Free";
            }

        }
        if (ScoreLevels < PlayerPrice[PlayerIndex] && PlayerIndex > 0)
        {
            if (PlayerPurchased == 0)
            {
                BuyButton.SetActive(true);
                purchasedImg.SetActive(false);
                PlayButton.SetActive(false);
                Score_Txt.text = "$ " + PlayerPrice[PlayerIndex].ToString();
            }
            if (PlayerPurchased == 1)
            {
                BuyButton.SetActive(false);
                purchasedImg.SetActive(true);
                PlayButton.SetActive(true);
                Score_Txt.text = " Free";
            }
        }
    }

    /// <summary>
    /// Mirrors Next but steps backwards, wrapping from below 0 to the last bike.
    /// </summary>
    public void Prev()
    {
        PlaySound();
        iapBikeImage.sprite = PlayerShow[PlayerIndex];
        PlayerIndex--;
       
        if (PlayerIndex < 0)
        {
            PlayerIndex = PlayerShow.Length - 1;
        }

        if (PlayerIndex == 0)
        {
            BuyButton.SetActive(false);
            purchasedImg.SetActive(true);
            PlayButton.SetActive(true);
            Score_Txt.text = " Free";
        }

        iapBikeImage.sprite = PlayerShow[PlayerIndex];
        ScoreLevels = PlayerData.GetCurrency();
        PlayerPurchased = PlayerPrefs.GetInt(PlayerShow[PlayerIndex].name);

        if (ScoreLevels >= PlayerPrice[PlayerIndex] && PlayerIndex > 0)
        {
            if (PlayerPurchased == 0)
            {
                BuyButton.SetActive(true);
                purchasedImg.SetActive(false);
                PlayButton.SetActive(false);
                Score_Txt.text = "$ " + PlayerPrice[PlayerIndex].ToString();
            }
            if (PlayerPurchased == 1)
            {
                BuyButton.SetActive(false);
                purchasedImg.SetActive(true);
                PlayButton.SetActive(true);
                Score_Txt.text = " Free";
            }

        }
        if (ScoreLevels < PlayerPrice[PlayerIndex] && PlayerIndex > 0)
        {
            if (PlayerPurchased == 0)
            {
                BuyButton.SetActive(true);
                purchasedImg.SetActive(false);
                PlayButton.SetActive(false);
                Score_Txt.text = "$ " + PlayerPrice[PlayerIndex].ToString();
            }
            if (PlayerPurchased == 1)
            {
                BuyButton.SetActive(false);
                purchasedImg.SetActive(true);
                PlayButton.SetActive(true);
                Score_Txt.text = " Free";
            }
        }
    }
    
    /// <summary>
    /// Opens the purchase confirmation when the cached currency covers the price; otherwise it
    /// shows the not-enough panel and hides Buy. For example, a price of 500 with 300 currency
    /// shows the panel. Bike 0 does neither.
    /// </summary>
    public void ItemShow()
    {
        PlaySound();
        if (ScoreLevels >= PlayerPrice[PlayerIndex] && PlayerIndex > 0)
        {
            BuyCanvas.SetActive(true);
        }
        if (ScoreLevels < PlayerPrice[PlayerIndex] && PlayerIndex > 0)
        {
            NotEnough.SetActive(true);
            BuyButton.SetActive(false);
        }
    }

    /// <summary>
    /// Confirm button of the dialog that ItemShow opened. It deducts the price without checking
    /// again and saves ownership under the sprite name.
    /// </summary>
    public void Buy_item()
    {
        PlaySound();
        ScoreLevels = PlayerData.GetCurrency();
        PlayerData.DeductCurrency(PlayerPrice[PlayerIndex]);
        ScoreLevels = PlayerData.GetCurrency();
        PlayerPrefs.SetInt(PlayerShow[PlayerIndex].name, 1);
        PlayerPurchased = PlayerPrefs.GetInt(PlayerShow[PlayerIndex].name);
        BuyCanvas.SetActive(false);
        PlayButton.SetActive(true);
        purchasedImg.SetActive(true);
        Score_Txt.text = " Free";
    }

    /// <summary>
    /// Cancel button of that dialog, which restores the Buy button and the price text.
    /// </summary>
    public void No_Buy()
    {
        PlaySound();
        BuyButton.SetActive(true);
        BuyCanvas.SetActive(false);
        Score_Txt.text = "$ " + PlayerPrice[PlayerIndex].ToString();
    }

    public void PlayLevel()
    {
        SceneManager.LoadScene("MadLevel");
        PlayerPrefs.SetInt("CurrentVehicle", PlayerIndex);

    }

  

    public void HomeButton()
    {
        PlaySound();
        SceneManager.LoadScene("MainMenu");
    }

    public void Description(float pow,int powText,float weight,int weightText, float grip,int gripText)
    {
        // Adds the smoothed frame time, and Lerp clamps the ratio to 1 so each bar stops at its
        // target. For example, at 60 frames per second the 0.4 power bar reads about 0.2 after
        // half a second.
        fillratio += Time.smoothDeltaTime;
        power_br.fillAmount = Mathf.Lerp(0, pow, fillratio);
        weight_bar.fillAmount = Mathf.Lerp(0, weight, fillratio);
        grip_bar.fillAmount = Mathf.Lerp(0, grip, fillratio);
        nitro_bar.fillAmount = Mathf.Lerp(0, grip, fillratio);
    }

    public void reset_Disctriptions()
    {
        power_br.fillAmount = 0;
        weight_bar.fillAmount = 0;
        grip_bar.fillAmount = 0;
        nitro_bar.fillAmount = 0;
        fillratio = 0;
    }
    
    IEnumerator Specification_Cor(float _time)
    {
        yield return new WaitForSeconds(_time);
    }

    public void RemoveAds()
    {
        IAPManager.PurchaseProduct("no_ads");
    }
    public void UnlockAllBikes()
    {
        IAPManager.PurchaseProduct("unlockallbikes");
    }
      public void  AfterVideo()
    {
        // Grants the reward for the ad type that WatchVideo stored.
        if(type == 1)
        {
            PlayerData.AddCurrency(100);
            NotEnough.SetActive(false);
        }
        else if(type == 2)
        {
            // For example, with AdsToWatch set to 3, the third completed ad saves 3 and shows the
            // unlock confirmation, and Update then marks every bike as owned.
            int adsWatched = PlayerPrefs.GetInt("AdsWatched");
            adsWatched++;
            adsWatched_txt.text = adsWatched.ToString();
            PlayerPrefs.SetInt("AdsWatched", adsWatched);
            if(PlayerPrefs.GetInt("AdsWatched") == AdsToWatch)
            {
                UnlockConfirmation.SetActive(true);
            }
        }
        else
        {
            UIHandler.ins.AfterVideo_Revive();
        }
    }

    public void WatchVideo(int adType)
    {
        PlaySound();
        // AfterVideo reads type when the ad completes: adType 1 grants 100 currency, 2 adds to the
        // ad counter, and other values revive the player.
        AdsSequence.instance.ShowRewardedAds(3);
        type = adType;
    }
}
