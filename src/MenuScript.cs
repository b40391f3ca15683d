/*
 * Runs the main menu. Start reads the saved sound, purchase and language settings from
 * PlayerPrefs, shows Appodeal banner and interstitial ads, and gives the menu zombie a random
 * Spine skin. After the game is completed, it shows a congratulation message in the saved language
 * once. Button handlers open and close the settings buttons with tweens, toggle sound and language
 * and write them back to PlayerPrefs, swap the main and info panels, and load the map scene. The
 * "soundOn" key and Constant.LANGUAGE are the same keys MapScript reads, so changes made here
 * carry over to the map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;
using AppodealAds.Unity.Api;

public class MenuScript : MonoBehaviour
{
    public GameObject dialogRemoveAd;
    public GameObject btInfo;
    public GameObject btSound;
    public GameObject btLanguage;
    public GameObject zombie;
    public GameObject toastMessage;
    public GameObject btRemoveAd;
    public GameObject congratMessage;
    public GameObject mainUI1;
    public GameObject mainUI2;
    public GameObject infoUI;
    public GameObject removeAdText;
    public GameObject congratMessageLbl;
    public AudioClip clickSound;

    string language = "eng";

    int zombieSkin;
    /// <summary>
    /// Static and public, so any script can read the purchase flag that Start loads into it. It
    /// stays 0 unless PURCHASE_REMOVE_AD was stored as something else.
    /// </summary>
    public static int alreadyPurchaseRemoveAd;

    bool isSettingOpen = false;
    int soundOn;
    bool facebookButtonClicked = false;
    bool leftApp = false;

    // Use this for initialization
    void Start()
    {
        // targetFrameRate is global, so this cap of 60 frames per second holds for the rest of the
        // session.
        Application.targetFrameRate = 60;
        checkSoundState();
        alreadyPurchaseRemoveAd = PlayerPrefs.GetInt(Constant.PURCHASE_REMOVE_AD, 0);
        language = PlayerPrefs.GetString(Constant.LANGUAGE, "eng");
        
        // Shows a top banner and an interstitial each time the menu starts. Appodeal must already
        // be initialized, which SplashScript does in Awake.
        Appodeal.show(Appodeal.BANNER_TOP);
        Appodeal.show(Appodeal.INTERSTITIAL);

        isSettingOpen = false;
        facebookButtonClicked = false;
        // The integer overload of Random.Range excludes its maximum, so the value is 0 to 3 and
        // every case below can be reached. Zombie uses the same four skin names.
        zombieSkin = Random.Range(0, 4);
        switch (zombieSkin)
        {
            case 0:
                zombie.GetComponent<SkeletonAnimation>().skeleton.SetSkin("da xam");
                break;
            case 1:
                zombie.GetComponent<SkeletonAnimation>().skeleton.SetSkin("da xanh");
                break;
            case 2:
                zombie.GetComponent<SkeletonAnimation>().skeleton.SetSkin("toc do");
                break;
            case 3:
                zombie.GetComponent<SkeletonAnimation>().skeleton.SetSkin("toc vang");
                break;
        }

        // Resets the slots to their setup pose so the attachments of the newly set skin are shown.
        zombie.GetComponent<SkeletonAnimation>().skeleton.SetSlotsToSetupPose();

        // Both conditions must hold: GAME_COMPLETED is 1 and SHOW_NOTE_COMPLETE is still at its
        // default of 1. Clearing SHOW_NOTE_COMPLETE first means the message appears on one visit
        // only.
        if (PlayerPrefs.GetInt(Constant.GAME_COMPLETED, 0) == 1 && PlayerPrefs.GetInt(Constant.SHOW_NOTE_COMPLETE, 1) == 1)
        {
            PlayerPrefs.SetInt(Constant.SHOW_NOTE_COMPLETE, 0);
            if (language.Equals("eng"))
            {
                congratMessageLbl.GetComponent<UILabel>().text = "Congratulation! You've completed the game.\nMore level will coming soon.\nThank you for playing!";
            }
            else
            {
                congratMessageLbl.GetComponent<UILabel>().text = "Chúc mừng, bạn đã hoàn thành trò chơi.\nSắp tới sẽ có nhiều level hơn nữa.\nCám ơn bạn đã chơi game!";
            }
            congratMessage.SetActive(true);
        }

            
    }

    void playClickSound()
    {
        // Needs an AudioSource on this same object. PlayOneShot lets quick taps overlap instead of
        // cutting each other off.
        GetComponent<AudioSource>().PlayOneShot(clickSound);
    }

    void Awake()
    {
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            
        }
        else
        {
            
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public void closeCongratMessage()
    {
        playClickSound();
        congratMessage.SetActive(false);
    }

    void removeAdSuccess()
    {
        
    }
    
    void restoreSuccess()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// showInfo and hideInfo mirror each other. After either call, either both main panels or
    /// infoUI is active, never both.
    /// </summary>
    public void showInfo()
    {
        mainUI1.SetActive(false);
        mainUI2.SetActive(false);
        infoUI.SetActive(true);
        playClickSound();
    }

    public void hideInfo()
    {
        mainUI1.SetActive(true);
        mainUI2.SetActive(true);
        infoUI.SetActive(false);
        playClickSound();
    }

    public void play()
    {
        playClickSound();
        SceneManager.LoadScene("MapScene");
    }

    public void showDialogRemoveAd()
    {
        playClickSound();
        dialogRemoveAd.SetActive(true);
        if (language.Equals("eng"))
        {
            removeAdText.GetComponent<UILabel>().text = "Do you want to spent 2.99$\nto remove anoying Ads?";
        }
        else
        {
            removeAdText.GetComponent<UILabel>().text = "Bạn có muốn xóa quảng cáo\nvới giá 69.000đ không?";
        }
    }

    public void closeDialogRemoveAd()
    {
        playClickSound();
        // The dialog's UIScaleAnimation handles closing, rather than this method deactivating the
        // dialog directly.
        dialogRemoveAd.GetComponent<UIScaleAnimation>().close();
    }

    public void share()
    {
        playClickSound();
    }

    /// <summary>
    /// Toggles on isSettingOpen. Opening activates the three buttons and plays their position and
    /// rotation tweens forward. Closing rewinds the tweens to the start before hiding the buttons,
    /// so the next open plays from the beginning again.
    /// </summary>
    public void openSetting()
    {
        playClickSound();
        // Refreshes the flag sprite from PlayerPrefs before the language button can appear.
        checkLanguage();
        if (!isSettingOpen)
        {
            btInfo.SetActive(true);
            btSound.SetActive(true);
            btLanguage.SetActive(true);
            btInfo.GetComponent<TweenPosition>().PlayForward();
            btInfo.GetComponent<TweenRotation>().PlayForward();
            btSound.GetComponent<TweenPosition>().PlayForward();
            btSound.GetComponent<TweenRotation>().PlayForward();
            btLanguage.GetComponent<TweenPosition>().PlayForward();
            btLanguage.GetComponent<TweenRotation>().PlayForward();
            isSettingOpen = true;
        }
        else
        {
            btInfo.GetComponent<TweenPosition>().ResetToBeginning();
            btInfo.GetComponent<TweenRotation>().ResetToBeginning();
            btSound.GetComponent<TweenPosition>().ResetToBeginning();
            btSound.GetComponent<TweenRotation>().ResetToBeginning();
            btLanguage.GetComponent<TweenPosition>().ResetToBeginning();
            btLanguage.GetComponent<TweenRotation>().ResetToBeginning();
            btInfo.SetActive(false);
            btSound.SetActive(false);
            btLanguage.SetActive(false);
            isSettingOpen = false;
        }
    }

    public void purchaseRemoveAd()
    {
        
    }

    public void restorePurchase()
    {
        
    }

    /// <summary>
    /// Reads "soundOn" with a default of 1. A value of 0 mutes the global AudioListener and greys
    /// the button. Any other value gives full volume and a white button.
    /// </summary>
    public void checkSoundState()
    {
        soundOn = PlayerPrefs.GetInt("soundOn", 1);
        if (soundOn == 0)
        {
            AudioListener.volume = 0;
            btSound.GetComponent<UIButton>().defaultColor = Color.gray;
        }
        else
        {
            AudioListener.volume = 1;
            btSound.GetComponent<UIButton>().defaultColor = Color.white;
        }
    }

    /// <summary>
    /// Flips the stored language between "eng" and "vie". Any stored value other than "eng" becomes
    /// "eng". The new value is saved at once and the flag sprite updated, and the final read makes
    /// the field match what was stored.
    /// </summary>
    public void changeLanguage()
    {
        playClickSound();
        language = PlayerPrefs.GetString(Constant.LANGUAGE, "eng");
        if (language.Equals("eng"))
        {
            PlayerPrefs.SetString(Constant.LANGUAGE, "vie");
            PlayerPrefs.Save();
            btLanguage.GetComponent<UIButton>().normalSprite = "bt-flag-2";
        }
        else
        {
            PlayerPrefs.SetString(Constant.LANGUAGE, "eng");
            PlayerPrefs.Save();
            btLanguage.GetComponent<UIButton>().normalSprite = "bt-flag-1";
        }
        language = PlayerPrefs.GetString(Constant.LANGUAGE, "eng");
    }

    public void checkLanguage()
    {
        language = PlayerPrefs.GetString(Constant.LANGUAGE, "eng");
        if (language.Equals("eng"))
        {
            btLanguage.GetComponent<UIButton>().normalSprite = "bt-flag-1";
        }
        else
        {
            btLanguage.GetComponent<UIButton>().normalSprite = "bt-flag-2";
        }
    }

    /// <summary>
    /// This tests for 1, while checkSoundState tests for 0. A stored value such as 2 counts as
    /// sound-on there, but here it is treated as muted, so the toggle writes 1 and turns sound on.
    /// Hover and pressed colours are set too, so the button keeps its grey or white tint while
    /// touched.
    /// </summary>
    public void changeSoundState()
    {
        playClickSound();
        soundOn = PlayerPrefs.GetInt("soundOn", 1);
        if (soundOn == 1)
        {
            AudioListener.volume = 0;
            PlayerPrefs.SetInt("soundOn", 0);
            btSound.GetComponent<UIButton>().defaultColor = Color.gray;
            btSound.GetComponent<UIButton>().hover = Color.gray;
            btSound.GetComponent<UIButton>().pressed = Color.gray;
        }
        else
        {
            AudioListener.volume = 1;
            PlayerPrefs.SetInt("soundOn", 1);
            btSound.GetComponent<UIButton>().defaultColor = Color.white;
            btSound.GetComponent<UIButton>().hover = Color.white;
            btSound.GetComponent<UIButton>().pressed = Color.white;
        }
    }

    public void openFacebookPage()
    {
        // The same guard as in MapScript: repeat taps are ignored until the coroutine re-enables
        // the button.
        if (!facebookButtonClicked)
        {
            facebookButtonClicked = true;
            StartCoroutine("OpenFacebookPage");
        }
        
    }

    public void changeSound()
    {
        changeSoundState();
    }

    public void openInfo()
    {
    }
    
    /// <summary>
    /// Opens the page URL, waits one second of scaled game time, then re-enables the button.
    /// OnApplicationPause sets leftApp, and this coroutine only clears it.
    /// </summary>
    System.Collections.IEnumerator OpenFacebookPage()
    {
        playClickSound();
        Application.OpenURL("fb://page/000000000000000");
        yield return new WaitForSeconds(1);

        facebookButtonClicked = false;
        if (leftApp)
        {
            leftApp = false;
        }
    }

    /// <summary>
    /// Records that the app was paused, for the check in OpenFacebookPage.
    /// </summary>
    void OnApplicationPause()
    {
        leftApp = true;
    }

    /// <summary>
    /// Must be started with StartCoroutine. It saves a screenshot named share.png, then builds an
    /// Android ACTION_SEND intent of type image/png with the image as EXTRA_STREAM and with subject
    /// and text extras. It starts the intent from the current Unity activity.
    /// </summary>
    public System.Collections.IEnumerator shareScreenShot()
    {
        playClickSound();
        string path;

        Application.CaptureScreenshot("share.png");
        // The file is written at the end of the frame, so the intent waits for the next one.
        yield return null;
        // On mobile, a relative screenshot name is written under persistentDataPath, so the
        // absolute path is rebuilt from that folder.
        path = Application.persistentDataPath + "/share.png";
        print("image path " + path);
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + path);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        intentObject.Call<AndroidJavaObject>("setType", "image/png");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Zombie Drop");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Just played this great game! https://play.google.com/store/apps/details?id=com.example.zombiedrop  #zombiedrop");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }
}
