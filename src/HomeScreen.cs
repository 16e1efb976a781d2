/*
 * Drives the home menu for the level in Game.level. Awake caches child panels by their hierarchy
 * paths and fills in the play panel. LevelInformationsUpdate derives the play button's label
 * (PLAY, UNLOCK or LOCKED) and interactivity from stored star counts and unlock flags, and that
 * label then decides what the play and unlock handlers do. Level navigation disables both arrows
 * until Update sees that Game.isLevelChangeInprogress is false. Other handlers open screens
 * through MenuManager and hide the Home object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HomeScreen : MenuScreen
{
    Transform homeScreenPanel;
    Transform starPanelOnPlayPanel;
    Transform informationsPanelOnUnlockPanel;
    public Sprite emptyStar;
    public Sprite fillStar;

    public Transform playPanel;

    public Transform playButton;
    public Transform informationsButton;

    public AudioSource click;

    void Awake()
    {
        Debug.Log("Home ****** AWAKE! ******");
        // These child names must match the scene hierarchy exactly; a missing node makes the
        // following accesses throw.
        homeScreenPanel = gameObject.transform.FindChild("HomeContentCanvas").transform.FindChild("HomeContentPanel").transform.FindChild("Panel");
        starPanelOnPlayPanel = homeScreenPanel.transform.FindChild("PlayPanel").transform.FindChild("Informations").transform.FindChild("Stars");
        informationsPanelOnUnlockPanel = homeScreenPanel.transform.FindChild("PlayPanel").transform.FindChild("Informations");
        LevelInformationsUpdate();
    }

    public void OnPlayPressed()
    {
        // The button label doubles as the lock state, so it must match the text set in
        // LevelInformationsUpdate.
        if (playButton.transform.Find("Text").GetComponent<Text>().text == "UNLOCK")
        {
            MenuManager.instance.ShowScreen("UnlockLevel");
            gameObject.SetActive(false);
        }
        else
        {
            Game.instance.player.inputStarted = false;
            Game.instance.Play();
        }
    }

    public void OnNextLevelPressed()
    {
        Game.instance.ActivateNextLevel(true);
        // This runs after ActivateNextLevel, so the refresh inside DisableNavigationButtons reads
        // Game.level as it stands after that call.
        DisableNavigationButtons();
    }

    public void OnPreviousLevelPressed()
    {
        // At level 0 the left arrow opens AboutUS instead of a previous level.
        if (Game.level == 0)
        {
            MenuManager.instance.ShowScreen("AboutUS");
            if (GameObject.Find("Home") != null)
                GameObject.Find("Home").gameObject.SetActive(false);
        }
        else
        {
            Game.instance.ActivatePreviousLevel(true);
            DisableNavigationButtons();
        }
    }

    public void OnGotoPressed(string param)
    {
        MenuManager.instance.ShowScreen(param);
        // prevScreen is set to "Home" after ShowScreen returns.
        MenuManager.instance.prevScreen = "Home";
        if (GameObject.Find("Home") != null)
            GameObject.Find("Home").gameObject.SetActive(false);
    }

    public void OnSettingsPressed()
    {
        // The Settings object is activated before its Animation is played so that the animation
        // runs on an active object.
        GameObject.Find("Menus").transform.FindChild("Settings").gameObject.SetActive(true);
        GameObject.Find("Menus").transform.FindChild("Settings").GetComponent<Animation>().Play();
    }

    public void OnStorePressed()
    {
        MenuManager.instance.ShowScreen("Store");
        if (GameObject.Find("Home") != null)
            GameObject.Find("Home").gameObject.SetActive(false);
    }

    public void OnLeaderboardPressed()
    {
        SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
    }
    public void OnMoreGamesPressed()
    {
        Debug.Log("MORE GAMES");
        AdManager.instance.ShowMoreApps();
    }
    public void OnAboutUsPressed()
    {
        MenuManager.instance.ShowScreen("AboutUS");
    }

    public void OnRefreshIAPPressed()
    {
        StoreManager.instance.RestorePurchases();
        // The message is shown as soon as RestorePurchases returns.
        AndroidMessage.Create("Restore purchases", "Your purcharses have been restored.");
    }

    public void OnEveryplayPressed()
    {
        Everyplay.Show();
    }



    void DisableNavigationButtons()
    {
        // Right stays visible only while another level follows; with nbLevels 5, it is hidden at
        // level 4.
        if (Game.level < Game.instance.nbLevels - 1)
        {
            homeScreenPanel.transform.FindChild("Right").gameObject.SetActive(true);
        }
        else
        {
            homeScreenPanel.transform.FindChild("Right").gameObject.SetActive(false);
        }
        // Both arrows go non-interactable here, and Update turns them back on once no level change
        // is in progress.
        homeScreenPanel.transform.FindChild("Left").GetComponent<Button>().interactable = false;
        homeScreenPanel.transform.FindChild("Right").GetComponent<Button>().interactable = false;

        LevelInformationsUpdate();
    }

    void EnableNavigationButtons()
    {
        homeScreenPanel.transform.FindChild("Left").GetComponent<Button>().interactable = true;
        homeScreenPanel.transform.FindChild("Right").GetComponent<Button>().interactable = true;
    }

    void LevelInformationsUpdate()
    {
        // Level 0 is always playable. For a higher level, one or more stars on the previous level
        // gives PLAY.
        if (Game.level > 0)
        {
            if (EncryptedPlayerPrefs.GetInt("stars_" + (Game.level - 1).ToString(), 0) >= 1)
            {
                playButton.transform.Find("Text").GetComponent<Text>().text = "PLAY";
                playButton.gameObject.GetComponent<Button>().interactable = true;
                informationsButton.gameObject.GetComponent<Button>().interactable = true;
            }
            else
            {
                // Example: at level 3 with stars_2 = 0 and is_unlocked_track_2 = 1, the label is
                // UNLOCK when is_unlocked_track_3 = 0 and PLAY when it is 1.
                if (EncryptedPlayerPrefs.GetInt("is_unlocked_track_" + (Game.level - 1).ToString(), 0) == 1)
                {
                    if (EncryptedPlayerPrefs.GetInt("is_unlocked_track_" + Game.level.ToString(), 0) == 0)
                    {
                        playButton.transform.Find("Text").GetComponent<Text>().text = "UNLOCK";
                        playButton.gameObject.GetComponent<Button>().interactable = true;
                        informationsButton.gameObject.GetComponent<Button>().interactable = true;
                    }
                    else
                    {
                        playButton.transform.Find("Text").GetComponent<Text>().text = "PLAY";
                        playButton.gameObject.GetComponent<Button>().interactable = true;
                        informationsButton.gameObject.GetComponent<Button>().interactable = true;
                    }
                }
                else
                {
                    // This repeats the outer condition, so in this branch it always holds and the
                    // level shows LOCKED with both buttons disabled.
                    if (EncryptedPlayerPrefs.GetInt("is_unlocked_track_" + (Game.level - 1).ToString(), 0) == 0)
                    {
                        playButton.transform.Find("Text").GetComponent<Text>().text = "LOCKED";
                        playButton.gameObject.GetComponent<Button>().interactable = false;
                        informationsButton.gameObject.GetComponent<Button>().interactable = false;
                    }

                }
            }
        }
        else
        {
            playButton.transform.Find("Text").GetComponent<Text>().text = "PLAY";
            playButton.gameObject.GetComponent<Button>().interactable = true;
            informationsButton.gameObject.GetComponent<Button>().interactable = true;
        }

        UpdateLevelInformations();
    }

    void UpdateLevelInformations()
    {
        // Game.level counts from 0, so level 0 is labelled TRACK 1.
        homeScreenPanel.transform.FindChild("PlayPanel").transform.FindChild("Informations").transform.FindChild("Text").GetComponent<Text>().text = "TRACK " + (Game.level + 1).ToString();

        // All three stars are reset first so that a smaller count leaves no stars filled from an
        // earlier level.
        starPanelOnPlayPanel.transform.FindChild("Star1").GetComponent<Image>().overrideSprite = emptyStar;
        starPanelOnPlayPanel.transform.FindChild("Star2").GetComponent<Image>().overrideSprite = emptyStar;
        starPanelOnPlayPanel.transform.FindChild("Star3").GetComponent<Image>().overrideSprite = emptyStar;
        // Stars fill in order: a count of 2, for example, fills Star1 and Star2.
        if (EncryptedPlayerPrefs.GetInt("stars_" + Game.level, 0) > 2)
        {
            starPanelOnPlayPanel.transform.FindChild("Star1").GetComponent<Image>().overrideSprite = fillStar;
            starPanelOnPlayPanel.transform.FindChild("Star2").GetComponent<Image>().overrideSprite = fillStar;
            starPanelOnPlayPanel.transform.FindChild("Star3").GetComponent<Image>().overrideSprite = fillStar;
        }
        else if (EncryptedPlayerPrefs.GetInt("stars_" + Game.level, 0) > 1)
        {
            starPanelOnPlayPanel.transform.FindChild("Star1").GetComponent<Image>().overrideSprite = fillStar;
            starPanelOnPlayPanel.transform.FindChild("Star2").GetComponent<Image>().overrideSprite = fillStar;
        }
        else if (EncryptedPlayerPrefs.GetInt("stars_" + Game.level, 0) > 0)
        {
            starPanelOnPlayPanel.transform.FindChild("Star1").GetComponent<Image>().overrideSprite = fillStar;
        }
    }

    void LockLevelInformationUpdate()
    {
        // Writes the same Text node under Informations that UpdateLevelInformations also writes.
        informationsPanelOnUnlockPanel.transform.FindChild("Text").GetComponent<Text>().text = "TRACK " + (Game.level + 1).ToString();
    }

    void Update()
    {
        if (Game.instance.reloadHomeScreen)
        {
            // The flag is cleared before the coroutine starts, so each request schedules only one
            // reload.
            Game.instance.reloadHomeScreen = false;
            StartCoroutine(ReloadHomeScreen());
        }
        // This runs every frame, so the arrows become interactable again as soon as the level
        // change ends.
        if (!Game.isLevelChangeInprogress)
        {
            EnableNavigationButtons();
        }
    }

    IEnumerator ReloadHomeScreen()
    {
        // WaitForSeconds follows Time.timeScale, so the 0.2 second delay is in scaled time.
        yield return new WaitForSeconds(0.2f);
        LevelInformationsUpdate();
    }

    public void OnUnlockLevelPressed()
    {
        if (playButton.transform.Find("Text").GetComponent<Text>().text == "UNLOCK")
        {
            MenuManager.instance.ShowScreen("UnlockLevel");
            gameObject.SetActive(false);
        }
    }

    public void PlaySonud()
    {
        // The click plays only while SfxManager.muted is false.
        if (!SfxManager.muted)
        {
            click.Play();
        }
    }
}
