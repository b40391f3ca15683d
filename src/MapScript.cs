/*
 * Drives the level-select map. Start applies the saved sound setting, unlocks the first
 * LAST_UNLOCKED_LEVEL buttons, sets the promo label in the saved language and scrolls toward far
 * levels. A tapped button stores its level number in PlayerPrefs and loads the GamePlay scene. The
 * promo button opens a page URL from a coroutine that blocks repeat taps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MapScript : MonoBehaviour {

    int lastUnlockedLevel;
    public GameObject[] levelButtonArray;
    public GameObject scrollView;
    public GameObject textFacebook;
    string language = "eng";

    int soundOn;
    bool facebookButtonClicked = false;
    bool leftApp = false;

    // Use this for initialization
    void Start () {
        checkSoundState();
        // The default of 1 means a fresh install opens only the first button. The loop indexes
        // levelButtonArray up to this value, so the value must not exceed the array length.
        lastUnlockedLevel = PlayerPrefs.GetInt(Constant.LAST_UNLOCKED_LEVEL, 1);
        for(int i =0; i < lastUnlockedLevel; i++)
        {
            levelButtonArray[i].GetComponent<UIButton>().normalSprite = "level_open";
            levelButtonArray[i].GetComponent<BoxCollider>().enabled = true;
        }
        language = PlayerPrefs.GetString(Constant.LANGUAGE, "eng");
        if (language.Equals("eng"))
        {
            textFacebook.GetComponent<UILabel>().text = "Support us to\nbring more level\nin the future!";
        }
        else
        {
            textFacebook.GetComponent<UILabel>().text = "Like page\nđể ủng hộ\nchúng tôi!";
        }
        // The map only scrolls past level 30. The offset is the target button's world x, scaled by
        // 360 and negated.
        if (lastUnlockedLevel > 30)
        {
            scrollView.GetComponent<UIScrollView>().MoveRelative(new Vector3(-levelButtonArray[lastUnlockedLevel - 1].transform.position.x * 360, 0, 0));
        }
    }

    public void checkSoundState()
    {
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

    void centerOnLastLevel()
    {
        scrollView.GetComponent<UICenterOnChild>().CenterOn(levelButtonArray[lastUnlockedLevel - 1].transform);
    }

    // Update is called once per frame
    void Update () {
		
	}

    public void backToMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// A level button's tap: its level is its index in levelButtonArray plus one.
    /// </summary>
    public void selectLevel(GameObject levelButton)
    {
        // IndexOf returns -1 for a button not in the array, which would store level 0.
        PlayerPrefs.SetInt(Constant.SELECTED_LEVEL, System.Array.IndexOf(levelButtonArray, levelButton) + 1);
        PlayerPrefs.Save();
        SceneManager.LoadScene("GamePlay");
    }

    public void openFacebook()
    {
        // The flag blocks a second coroutine until the one-second wait in OpenFacebookPage has
        // passed.
        if (!facebookButtonClicked)
        {
            facebookButtonClicked = true;
            StartCoroutine("OpenFacebookPage");
        }
        
    }

    System.Collections.IEnumerator OpenFacebookPage()
    {
        Application.OpenURL("fb://page/000000000000000");
        yield return new WaitForSeconds(1);

        facebookButtonClicked = false;
        if (leftApp)
        {
            leftApp = false;
        }

    }

    /// <summary>
    /// Unity calls this when the app pauses, for example when the opened URL takes focus. The
    /// coroutine only clears the flag.
    /// </summary>
    void OnApplicationPause()
    {
        leftApp = true;
    }
}
