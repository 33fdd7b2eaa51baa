/*
 * Runs the main menu as a state machine. Each button hides the main panel, shows its own panel and
 * records the State, and BackButton, also reached through Escape, undoes this for the current
 * state. Play either opens the level grid or, when there are no levels, goes through an optional
 * tutorial to level 1. Level loads go through LoadLevel, which shows the loading panel first.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public enum State
    {
        Menu,
        Tutorial,
        Settings,
        Levels,
        Loading,
        Shop,
        Exit
    }

    public GameObject mainPanel;
    public GameObject settingsPanel;
    public GameObject levelsPanel;
    public GameObject exitPanel;
    public GameObject loadingPanel;
    public GameObject tutorialPanel;
    public GameObject shopPanel;
    
    public bool tutorial = false;

    public State state = State.Menu;
    /// <summary>
    /// Awake sets it so that the Level buttons in the grid can call LoadLevel.
    /// </summary>
    public static MainMenu Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Loading();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackButton();
        }
    }

    void Loading()
    {
        // Keeps the screen awake, keeps running in the background and resets the time scale, which
        // survives scene loads and can be 0 after leaving a paused level.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.runInBackground = true;
        Time.timeScale = 1;

        mainPanel.SetActive(true);
        settingsPanel.SetActive(false);
        levelsPanel.SetActive(false);
        exitPanel.SetActive(false);
    }

    public void PlayButton()
    {
        if (!(LevelsInfo.HasLevels))
        {
            // With tutorial on, the first press shows the tutorial and sets the Tutorial state,
            // and pressing Play again from there loads level 1.
            if (tutorial && state != State.Tutorial)
            {
                tutorialPanel.SetActive(true);
                mainPanel.SetActive(false);
                state = State.Tutorial;
            }
            else
            {
                LoadLevel(1);
            }
        }
        else
        {
            LevelsButton();
        }
    }

    public void LoadLevel(int id)
    {
        state = State.Loading;
        // The UI switches to the loading panel before the scene load is requested.
        loadingPanel.SetActive(true);
        mainPanel.SetActive(false);
        levelsPanel.SetActive(false);
        tutorialPanel.SetActive(false);

        LevelsInfo.LoadLevel(id);
    }

    public void ShopButton()
    {
        mainPanel.SetActive(false);
        shopPanel.SetActive(true);
        state = State.Shop;
    }

    public void AchievementsButton()
    {
        AchievementsManager.Instance.ShowAchievePanel();
    }

    public void LevelsButton()
    {
        // Opening the level grid, like opening settings or the exit confirmation, tries to show an
        // interstitial ad when an ads manager exists.
        if(AdsManager.Instance)
        {
            AdsManager.Instance.ShowInterstitial();
        }

        mainPanel.SetActive(false);
        levelsPanel.SetActive(true);
        state = State.Levels;
    }

    public void SettingsButton()
    {
        if(AdsManager.Instance)
        {
            AdsManager.Instance.ShowInterstitial();
        }

        mainPanel.SetActive(false);
        settingsPanel.SetActive(true);
        state = State.Settings;
    }

    public void ExitButton()
    {
        Application.Quit();
    }

    public void BackButton()
    {
        // Loading has no case, so Back is ignored once a level is loading.
        switch (state)
        {
            // Back from the main menu opens the exit confirmation instead of quitting, and Back
            // again from there returns to the menu.
            case State.Menu:
                mainPanel.SetActive(false);
                exitPanel.SetActive(true);
                state = State.Exit;
                if (AdsManager.Instance)
                {
                    AdsManager.Instance.ShowInterstitial();
                }
                break;

            case State.Shop:
                mainPanel.SetActive(true);
                shopPanel.SetActive(false);
                state = State.Menu;
                break;

            case State.Levels:
                mainPanel.SetActive(true);
                levelsPanel.SetActive(false);
                state = State.Menu;
                break;

            case State.Settings:
                mainPanel.SetActive(true);
                settingsPanel.SetActive(false);
                state = State.Menu;
                break;

            case State.Tutorial:
                mainPanel.SetActive(true);
                tutorialPanel.SetActive(false);
                state = State.Menu;
                break;

            case State.Exit:
                mainPanel.SetActive(true);
                exitPanel.SetActive(false);
                state = State.Menu;
                break;
        }
    }
}
