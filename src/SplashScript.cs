/*
 * Initializes Appodeal in Awake for interstitial, banner and rewarded-video ads, before any Start
 * method runs, and shows the logo in Start. startFadeOut plays the logo's second TweenAlpha two
 * seconds later, and toMainMenu loads the MainMenu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using AppodealAds.Unity.Api;

public class SplashScript : MonoBehaviour {

    public GameObject logo;

    // Use this for initialization
    void Start () {
        fadeIn();
    }

    void Awake()
    {
        Appodeal.initialize("YOUR_APPODEAL_APP_KEY", Appodeal.INTERSTITIAL | Appodeal.BANNER | Appodeal.REWARDED_VIDEO);
    }

    void fadeIn()
    {
        logo.SetActive(true);
    }

    public void toMainMenu()
    {
        if (PlayerPrefs.GetInt("agree", 0) == 1)
        {
            SceneManager.LoadScene("MainMenu");
        }
        else
        {
            SceneManager.LoadScene("MainMenu");
        }
    }

    public void startFadeOut()
    {
        // Invoke finds the method by name, so renaming fadeOut would silently stop the fade.
        Invoke("fadeOut", 2f);
    }

    void fadeOut()
    {
        // Index 1 requires at least two TweenAlpha components on the logo. The first one is not
        // touched here.
        logo.GetComponents<TweenAlpha>()[1].Play();
    }
}
