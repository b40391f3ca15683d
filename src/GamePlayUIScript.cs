/*
 * Runs one level of play. Start reads the selected level from PlayerPrefs, loads its
 * AssetLevelData from Resources, instantiates every listed prefab under parentGameObject, and
 * keeps the ones that carry a Zombie component. A repeating one-second countDown updates the timer
 * label and opens the lose dialog at zero. Meanwhile Update counts dead zombies each frame until
 * all are dead, then opens the win dialog, stops the timer and saves progress. The public handlers
 * play the click sound, then toggle the menu, share a screenshot or load another scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;


public class GamePlayUIScript : MonoBehaviour {

  private int gameLevel;

  //object
  public Transform parentGameObject;
  public GameObject bgImage;

  //label
  public GameObject lblLevel;

  //dialog
  public GameObject dialogWin;
  public GameObject dialogLose;

  //label time
  public GameObject lblTime;

  //menu
  public GameObject menuObject;

  //tutorial
  public GameObject tutorial1;
  public GameObject tutorial2;
  public GameObject tutorial3;
  public GameObject tutorial4;

  //sprite
  public Sprite[] bgList;

  //sound
  public AudioClip removeWoodSound;
  public AudioClip windSound;
  public AudioClip bombSound;
  public AudioClip clickSound;
  private AssetLevelData data;

  private string language;
  private int totalZombie;
  private int lastUnlockedLevel;
  private int zombieDead;
  private int zombieSkin;
  private int countDownTime;
  /// <summary>
  /// Static so it survives the scene reloads done by nextLevel and resetGame; every fifth win shows
  /// an ad and resets it to 0.
  /// </summary>
  public static int winTime;
  public static int restartTime;
  private bool winGame;
  private GameObject gaObject;

  private List<GameObject> zombieList;

  //for sound
  private int soundOn;
  void Start () {

    // Defaults to 1 when no level was stored; this value picks the Resources asset, the background
    // band and the tutorial below.
    gameLevel = PlayerPrefs.GetInt(Constant.SELECTED_LEVEL, 1);
    //do appodeal ad
    Appodeal.hide(Appodeal.BANNER);
    checkSoundState();
    lastUnlockedLevel = PlayerPrefs.GetInt(Constant.LAST_UNLOCKED_LEVEL, 1);
    totalZombie = 0;
    winGame = false;
    countDownTime = Constant.TIME_OUT;
    //load list of objects from the selected level
    data = Resources.Load<AssetLevelData>("Level/level" + gameLevel);

    language = PlayerPrefs.GetString(Constant.LANGUAGE, "eng");
    // First tick comes after one second, then one every second, so countDownTime falls by one per
    // second from Constant.TIME_OUT.
    InvokeRepeating("countDown", 1f, 1f);

    // Levels 1 to 30 use the first background and audio source, 31 to 60 the second, and above 60
    // the third, so the AudioSource components on bgImage must be in that order.
    if (gameLevel <= 30)
    {
        bgImage.GetComponents<AudioSource>()[0].Play();
        bgImage.GetComponent<SpriteRenderer>().sprite = bgList[0];
    }
    else if (gameLevel > 30 && gameLevel <= 60)
    {
        bgImage.GetComponents<AudioSource>()[1].Play();
        bgImage.GetComponent<SpriteRenderer>().sprite = bgList[1];
    }
    else if (gameLevel > 60)
    {
        bgImage.GetComponents<AudioSource>()[2].Play();
        bgImage.GetComponent<SpriteRenderer>().sprite = bgList[2];
    }

    zombieList = new List<GameObject>();

    lblLevel.GetComponent<UILabel>().text = "Level " + gameLevel;

    //load every objects from level setting

    foreach (LevelObject obj in data.GetAllObjects()) {
      // Each LevelObject supplies a prefab plus the position and Euler rotation it is placed at.
      GameObject templateObject = Instantiate(obj.prefab);
      templateObject.transform.position = obj.position;
      templateObject.transform.eulerAngles = obj.rotation;

      //add to parent game object
      templateObject.transform.parent = parentGameObject;

      //if the object is zombie
      if (templateObject.GetComponent<Zombie>() != null)
      {
        // Only objects with a Zombie component are tracked; Update compares their dead count with
        // totalZombie to decide a win.
        zombieList.Add(templateObject);
				totalZombie++;
      }
    }


    // Only levels 1, 2, 31 and 61 show a tutorial; any language value other than "eng" gets the
    // second text.
    if (gameLevel == 1)
    {
      tutorial1.SetActive(true);
      if (language.Equals("eng"))
      {
        tutorial1.transform.Find("text").GetComponent<UILabel>().text = "Touch to trigger the bomb.";
      }
      else
      {
        tutorial1.transform.Find("text").GetComponent<UILabel>().text = "Chạm để phá bom.";
      }
    }
    else if (gameLevel == 2)
    {
      tutorial2.SetActive(true);
      if (language.Equals("eng"))
      {
        tutorial2.transform.Find("text").GetComponent<UILabel>().text = "Touch to remove Wood object";
      }
      else
      {
        tutorial2.transform.Find("text").GetComponent<UILabel>().text = "Chạm để xóa thùng gỗ";
      }
    }
    else if (gameLevel == 31)
    {
      tutorial3.SetActive(true);
      if (language.Equals("eng"))
      {
        tutorial3.transform.Find("text").GetComponent<UILabel>().text = "Swipe to cut the rope";
        tutorial3.transform.Find("tur2").Find("text").GetComponent<UILabel>().text
        = "Switch Button is activated \nwhen hit by Tennis Ball and Blade Saw";
      }
      else
      {
        tutorial3.transform.Find("text").GetComponent<UILabel>().text = "Vuốt để cắt sợi dây";
        tutorial3.transform.Find("tur2").Find("text").GetComponent<UILabel>().text
        = "Công tắc được bật \nkhi va vào bóng Tennis hoặc Lưỡi Cưa";
      }
    }
    else if (gameLevel == 61)
    {
      tutorial4.SetActive(true);
      if (language.Equals("eng"))
      {
        tutorial4.transform.Find("text").GetComponent<UILabel>().text = "Drop the ball here";
      }
      else
      {
        tutorial4.transform.Find("text").GetComponent<UILabel>().text = "Ném bóng vào đây";
      }
    }
  }

  void playClickSound()
  {
    GetComponent<AudioSource>().PlayOneShot(clickSound);
  }
  void countDown()
  {

    // The decrement comes before the display, so the first label shows one second less than
    // TIME_OUT.
    countDownTime--;
    // Pads single digits: 12 shows "0:12" and 7 shows "0:07".
    if (countDownTime > 9)
    {
      lblTime.GetComponent<UILabel>().text = "0:" + countDownTime;
    }
    else
    {
      lblTime.GetComponent<UILabel>().text = "0:0" + countDownTime;
    }

    // At zero the lose dialog opens and the countdown stops.
    if (countDownTime <= 0)
    {
      dialogLose.SetActive(true);
      CancelInvoke("countDown");
    }
  }

  public void LogAchievedLevelEvent(string level)
  {
  }

  void Update () {
    //check win time
    if (!winGame)
    {
      // Recounted from zero each frame because any zombie's isDead flag can change; winGame stops
      // this check once the level is won.
      zombieDead = 0;
      for (int i=  0; i < zombieList.Count; i++)
      {
        if (zombieList[i].GetComponent<Zombie>().isDead)
        {
          zombieDead++;
        }
      }

      // With no zombies in the level both counts are 0, so the win fires on the first Update.
      if (zombieDead == totalZombie)
      {
        Debug.Log("Win the game");
        winTime++;
        if(winTime == 5)
        {
            winTime = 0;
            Appodeal.show(131);
        }
        // Set right away so this block runs only once per level.
        winGame = true;
        CancelInvoke("countDown");

        //change button
        dialogWin.SetActive(true);

        // Level 90 is the last level, so the next button is hidden and the completed flag is
        // saved.
        if (gameLevel == 90)
        {

          dialogWin.transform.Find("next").gameObject.SetActive(false);

          //set game completed
          PlayerPrefs.SetInt(Constant.GAME_COMPLETED, 1);
          PlayerPrefs.Save();
        }
        unlockNextLevel();
      }
    }
  }

  void unlockNextLevel()
  {
    // Moves the unlock mark only forward and never past 90. For example, winning level 5 with 5
    // unlocked stores 6, while winning level 3 with 5 unlocked changes nothing.
    if (gameLevel + 1 > lastUnlockedLevel && gameLevel+1 <= 90)
    {
      PlayerPrefs.SetInt(Constant.LAST_UNLOCKED_LEVEL, gameLevel + 1);
      PlayerPrefs.Save();
    }
  }

  public void checkSoundState()
  {
    // soundOn defaults to 1; 0 mutes all audio through the global listener volume, and any other
    // value plays at full volume.
    soundOn = PlayerPrefs.GetInt("soundOn", 1);
    if (soundOn == 0)
    {
      AudioListener.volume = 0;
    }
    else
    {
      AudioListener.volume = 1;
    }
  }

  private bool isMenuOpen;
  /// <summary>
  /// The first TweenPosition on menuObject opens the menu and the second closes it; isMenuOpen
  /// starts false, so the first call opens.
  /// </summary>
  public void menuHandle()
  {
    playClickSound();
    if (!isMenuOpen)
    {
      isMenuOpen = true;
      menuObject.GetComponents<TweenPosition>()[0].ResetToBeginning();
      menuObject.GetComponents<TweenPosition>()[0].PlayForward();
    }
    else
    {
      isMenuOpen = false;
      menuObject.GetComponents<TweenPosition>()[1].ResetToBeginning();
      menuObject.GetComponents<TweenPosition>()[1].PlayForward();
    }
  }

  public void share()
  {
    playClickSound();
    StartCoroutine("shareScreenShot");
  }

  public void nextLevel()
  {

    playClickSound();
    // The next level number is saved after the load is requested; LoadScene switches scenes only
    // after the current frame, so the new scene's Start reads the updated value.
    if (gameLevel < 90)
    {
      SceneManager.LoadScene("GamePlay");

      PlayerPrefs.SetInt(Constant.SELECTED_LEVEL, gameLevel + 1);
      PlayerPrefs.Save();
    }
    else
    {
      SceneManager.LoadScene("MapScene");
    }
  }

  public void resetGame()
  {
    playClickSound();
    // Static like winTime; every fifth restart shows an ad before the same level reloads.
    restartTime++;
    if(restartTime == 5)
    {
        restartTime = 0;
        Appodeal.show(3);
    }
    SceneManager.LoadScene("GamePlay");
  }


  public void toHome()
  {
    playClickSound();
    SceneManager.LoadScene("MainMenu");
  }

  public void toMap()
  {
    playClickSound();
    SceneManager.LoadScene("MapScene");
  }

  public System.Collections.IEnumerator shareScreenShot()
  {
    Application.CaptureScreenshot("share.png");
    // The file is written at the end of the frame, so the intent waits for the next one.
    yield return null;
    // On mobile, CaptureScreenshot with a bare file name writes into persistentDataPath, which is
    // where this path points.
    string imagePath = Application.persistentDataPath + "/share.png";
    print("image path " + imagePath);
    // Builds an Android ACTION_SEND intent that carries the image as a file URI with subject and
    // text extras, then starts it from Unity's current activity; these AndroidJavaClass calls need
    // an Android player.
    AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
    AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
    intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

    AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
    AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
    intentObject.Call<AndroidJavaObject>("setType", "image/png");
    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Zombie Drop");
    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Just played this great game! https://play.google.com/store/apps/details?id=com.zalvarix.zombiedrop  #zombiedrop");

    AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
    currentActivity.Call("startActivity", intentObject);
  }
}
