/*
 * Drives the game through typed commands, from the main menu into levels, and checks menus, level
 * ends, the continue offer, achievements, ads and sounds by the objects found, their sprites and
 * texts, and the printed lines. Each test calls Play.Start first, which opens a fresh PlayerPrefs
 * file. Calling Play.Start(Play.Prefs) restarts on that same file, so it checks what was saved.
 * Play.Printed empties the output each time it is called, so an assert sees only the lines printed
 * since the last call.
 */
using System.Linq;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Menus, level ends, the continue offer, achievements, ads and sounds, each played through the
/// scenes from the start, then the branches they rest on.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Turns star images into their sprite names so a whole row can be compared with one array.
    /// </summary>
    private static string[] StarSprites(Image[] stars)
    {
        // An image with no sprite yields null, so the name lookup cannot throw.
        return stars.Select(s => s.sprite == null ? null : s.sprite.name).ToArray();
    }

    [Fact]
    public void MainMenuOpensItsPanelsGoesBackAndExitQuits()
    {
        Play.Start();
        Play.Do("click LevelsButton", "wait 0.02");
        Assert.NotNull(Play.Find("LevelsPanel"));
        Assert.Null(Play.Find("MainPanel"));

        Play.Do("click BackButton", "click SettingsButton", "wait 0.02");
        Assert.NotNull(Play.Find("SettingsPanel"));
        Play.Do("press Escape", "wait 0.02", "click ShopButton");
        Assert.NotNull(Play.Find("ShopPanel"));
        Play.Do("click BackButton", "press Escape", "wait 0.02");
        Assert.NotNull(Play.Find("ExitPanel"));
        Assert.Null(Play.Find("MainPanel"));
        // Counts every interstitial printed since Start, so the walk above must show exactly
        // three.
        Assert.Equal(3, Play.Count(Play.Printed(), "ad shown: interstitial"));

        Play.Do("click BackButton", "click ExitButton");
        Assert.True(Host.Quitting);
        Assert.Contains("quit", Play.Printed());
    }

    [Fact]
    public void LevelSelectShowsLocksAndSavedStarsAndLoadsOnlyUnlockedLevels()
    {
        Play.Start();
        // Saves two stars for level 1, then restarts on the same file so the menu has to read them
        // back.
        LevelsInfo.SetProgress(1, 2);
        Play.Start(Play.Prefs);
        Play.Do("click PlayButton", "wait 0.1");

        var first = Play.Find("level1").GetComponent<Level>();
        Assert.Equal("level-open", first.LevelButton.GetComponent<Image>().sprite.name);
        // With progress 2, the first two stars are full and the third is empty.
        Assert.Equal(new[] { "star-full", "star-full", "star-empty" }, StarSprites(first.stars));
        var second = Play.Find("level2").GetComponent<Level>();
        Assert.Equal("level-locked", second.LevelButton.GetComponent<Image>().sprite.name);
        Assert.False(second.LevelButton.GetComponentInChildren<Text>().enabled);
        Assert.All(second.stars, s => Assert.False(s.enabled));

        // Clicking a locked level does nothing: no loading panel appears and the scene stays
        // MainMenu.
        Play.Do("click level2", "wait 0.1");
        Assert.Null(Play.Find("LoadingPanel"));
        Assert.Equal("MainMenu", Application.loadedLevelName);

        // An unlocked level shows the loading panel first, and the scene switches only after a
        // short wait.
        Play.Do("click level1");
        Assert.NotNull(Play.Find("LoadingPanel"));
        Play.Do("wait 0.02");
        Assert.Equal("Level1", Application.loadedLevelName);
    }

    [Fact]
    public void WinningLevelOneKeepsLevelTwoUnlockedAfterARestart()
    {
        Play.ToLevel1();
        // F1 wins the level, and the 3.1 second wait lets the end run before the restart, so the
        // unlock is saved.
        Play.Do("press F1", "wait 3.1");

        Play.Start(Play.Prefs);
        Play.Do("click PlayButton", "wait 0.1");
        Assert.True(Play.Find("level2").GetComponent<Level>().unlocked);
        Assert.False(Play.Find("level3").GetComponent<Level>().unlocked);
    }

    [Fact]
    public void PauseFreezesTheLevelUntilResumeAndRestartAndMenuLoadScenes()
    {
        Play.ToLevel1();
        var car = Play.Find("Car");
        // The level is paused one second after F2, before the end delay has run out.
        Play.Do("press F2", "wait 1", "press Escape", "wait 0.02");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Play.Find("PausePanel"));
        Assert.Contains("ad shown: interstitial", Play.Printed());

        // The car keeps its place for 5 seconds and no continue panel appears, so the end timer
        // does not advance while the time scale is 0.
        var place = car.transform.position;
        Play.Do("wait 5");
        Assert.Equal(place, car.transform.position);
        Assert.Null(Play.Find("ContinuePanel"));

        // Unpaused time before the panel: 1 second before the pause, 1 after Resume, then 1.1
        // more, so 3.1 in all.
        Play.Do("click Resume", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Play.Find("ContinuePanel"));
        Play.Do("wait 1.1");
        Assert.NotNull(Play.Find("ContinuePanel"));

        // Starts again from a fresh file so Restart and Menu are tried in a new level.
        Play.ToLevel1();
        Play.Do("click Pause", "click Restart", "wait 0.02");
        Assert.Contains("scene loaded: Level1", Play.Printed());
        Play.Do("wait 0.02", "click Pause", "click Menu");
        Assert.NotNull(Play.Find("LoadingPanel"));
        Play.Do("wait 0.02");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void LevelEndsAfterItsDelayAndAWinUnlocksAndShowsTheNextLevel()
    {
        Play.ToLevel1();
        // With 2.9 seconds gone the end panel is still hidden, and it appears once 0.2 more have
        // passed.
        Play.Do("press F1", "wait 2.9");
        Assert.Null(Play.Find("EndPanel"));
        Play.Do("wait 0.2");

        Assert.Equal("Level complete", Play.Get<Text>("FinalLabel").text);
        Assert.True(LevelsInfo.GetStatus(2));
        Assert.Null(Play.Find("Score"));
        Play.Do("click NextLevel", "wait 0.02");
        Assert.Equal("Level2", Application.loadedLevelName);
        // Next Level also moves the saved current level from 1 to 2.
        Assert.Equal(2, LevelsInfo.GetCurrentLevel());
    }

    [Fact]
    public void AfterDeathTheVideoThenContinueGivesThePlayerBackAndCancelShowsTheLoss()
    {
        Play.ToLevel1();
        // Drives forward, then takes the gun. A flame and then ten police bullets at the same
        // point are meant to kill the player.
        Play.Do("axis Vertical 1", "wait 0.5", "axis Vertical 0", "click Gun", "wait 0.02");
        Play.Spawn(LevelRuleTests.Flame, 0f, 2.5f);
        Play.Do("wait 0.02");
        for (var i = 0; i < 10; i++) Play.Spawn(LinkerScript.Instance.PolicemanBulletPrefab, 0f, 2.5f);
        // After the end delay the continue offer is shown, and its rewarded video has to play
        // before Continue is clicked.
        Play.Do("wait 3.1", "click VideoAd", "wait 0.02");
        Assert.Contains("ad shown: rewarded video", Play.Printed());
        Play.Do("click Continue", "wait 0.02");

        // Continuing gives back full health, takes the gun away, clears the blood and fire
        // effects, restores the crosshair and joystick, and runs time at the normal rate.
        var player = Play.Find("Player");
        Assert.Equal(1f, Play.Get<Slider>("HpBar").value);
        Assert.Null(player.GetComponentInChildren<GunBaseScript>());
        Assert.Contains("GunType=0", Host.Screen());
        Assert.Null(Play.Find("Blood"));
        Assert.Null(Play.Find("FireEffect"));
        Assert.NotNull(Play.Find("Crosshair"));
        Assert.NotNull(Play.Find("Joystick"));
        Assert.Equal(1f, Time.timeScale);

        // A second death, ended with Cancel, leads to the loss panel, which has no Next Level
        // button and no stars.
        for (var i = 0; i < 10; i++) Play.Spawn(LinkerScript.Instance.PolicemanBulletPrefab, 0f, 2.5f);
        Play.Do("wait 3.1", "click Cancel");
        Assert.Equal("Level failed", Play.Get<Text>("FinalLabel").text);
        Assert.Null(Play.Find("NextLevel"));
        Assert.Null(Play.Find("Stars"));
    }

    [Fact]
    public void AchievementsListOnceDimmedAndTheBannerSavesAndLightsOne()
    {
        Play.Start();
        // The panel is opened twice to show that the list is built once and still holds three
        // entries.
        Play.Do("click AchievementsButton", "wait 0.02", "click AchievementsButton", "wait 0.02");
        var list = Play.Find("List").transform;
        Assert.Equal(3, list.childCount);
        // An achievement not yet reached has its icon dimmed to alpha 0.5.
        Assert.All(Play.All("Icon"), icon => Assert.Equal(0.5f, icon.GetComponent<Image>().color.a));

        // The banner for achievement 1 also lights entry 1 of the open list.
        AchievementsManager.Instance.ShowAchievementBanner(1);
        Assert.Equal("driver", Play.Get<Image>("BannerImage").sprite.name);
        Assert.Equal("Driver", Play.Get<Text>("BannerTitle").text);
        Assert.Equal(1f, list.GetChild(1).GetComponentInChildren<Image>().color.a);
        // The banner hides itself after about 2 seconds.
        Play.Do("wait 2.1");
        Assert.Null(Play.Find("AchieveBanner"));
        Play.Do("click AchieveBack", "wait 0.02");
        Assert.Null(Play.Find("AchievePanel"));

        // On the restart achievement 1 is still lit, so it was saved. With 2 also reached, the
        // alphas read 0.5, 1, 1.
        Play.Start(Play.Prefs);
        AchievementsManager.Instance.ShowAchievementBanner(2);
        Play.Do("click AchievementsButton", "wait 0.02");
        Assert.Equal(new[] { 0.5f, 1f, 1f }, Play.All("Icon").Select(i => i.GetComponent<Image>().color.a));
    }

    [Fact]
    public void AdsStartOnceWithTheThreeTypesAndManagersStayOneAcrossScenes()
    {
        Play.Start();
        var ads = AdsManager.Instance;
        var sounds = SoundManager.Instance;
        var achievements = AchievementsManager.Instance;
        // Walks from the menu into level 1 and back, so each manager passes through two scene
        // loads.
        Play.Do("click PlayButton", "wait 0.1", "click level1", "wait 0.1", "click Pause", "click Menu", "wait 0.1");

        Assert.Equal("MainMenu", Application.loadedLevelName);
        // The same instances remain and only one object of each exists, so a reload makes no
        // second copy.
        Assert.Same(ads, AdsManager.Instance);
        Assert.Same(sounds, SoundManager.Instance);
        Assert.Same(achievements, AchievementsManager.Instance);
        Assert.Single(Play.All("AdsManager"));
        Assert.Single(Play.All("SoundManager"));
        Assert.Single(Play.All("Achievements"));
        Assert.True(Appodeal.isLoaded(1) && Appodeal.isLoaded(2) && Appodeal.isLoaded(128));
        // Drops the output printed so far, so the assert below sees only the three calls.
        Play.Printed();
        ads.ShowInterstitial();
        ads.ShowVideo();
        ads.ShowRewardedVideo();
        // Carriage returns are stripped so the check works with either line-ending style.
        Assert.Equal("ad shown: interstitial\nad shown: video\nad shown: rewarded video\n", Play.Printed().Replace("\r", ""));
    }

    [Fact]
    public void SoundManagerPlaysTheClipOfEachName()
    {
        Play.Start();
        Play.Printed();
        // Plays each enum value in declaration order, which sets the order of the five printed
        // lines.
        foreach (SoundManager.SoundName sound in System.Enum.GetValues(typeof(SoundManager.SoundName)))
        {
            SoundManager.Instance.PlaySound(sound);
        }

        Assert.Equal("sound: shot\nsound: explosion\nsound: car door\nsound: hurt\nsound: police\n",
            Play.Printed().Replace("\r", ""));
    }

    //BRANCHES------------------------
    [Fact]
    public void PlayWithoutLevelsShowsTheTutorialFirstThenLoadsLevelOne()
    {
        Play.Start();
        // With no levels and the tutorial flag set, the first Play shows the tutorial instead of
        // loading a scene.
        LevelsInfo.HasLevels = false;
        MainMenu.Instance.tutorial = true;
        Play.Do("click PlayButton", "wait 0.02");
        Assert.NotNull(Play.Find("TutorialPanel"));
        Assert.Equal("MainMenu", Application.loadedLevelName);

        Play.Do("click PlayButton", "wait 0.02");
        Assert.Equal("Level1", Application.loadedLevelName);
    }

    [Fact]
    public void WinOnTheLastLevelShowsNoNextLevel()
    {
        Play.Start();
        // Unlocks level 3 and restarts so that level 3 can be clicked in the menu.
        LevelsInfo.SetStatus(3, true);
        Play.Start(Play.Prefs);
        Play.Do("click PlayButton", "wait 0.1", "click level3", "wait 0.1", "press F1", "wait 3.1");

        Assert.Equal("Level complete", Play.Get<Text>("FinalLabel").text);
        Assert.Null(Play.Find("NextLevel"));
        // Called directly because the button is absent. On the last level it reloads Level3.
        GameMenu.Instance.OnNextLevel();
        Play.Do("wait 0.02");
        Assert.Equal("Level3", Application.loadedLevelName);
    }

    [Fact]
    public void WinWithAScoreFillsStarsUpToItsProgressAndSavesIt()
    {
        Play.ToLevel1();
        // Ends with score 120 and progress 2, which gives two full stars and one empty star, and
        // the progress is saved.
        GameMenu.Instance.OnEnd(120, 2);
        Play.Do("wait 3.1");

        Assert.Equal(new[] { "star-full", "star-full", "star-empty" }, StarSprites(GameMenu.Instance.stars));
        Assert.Equal("120", Play.Get<Text>("ScoreLabel").text);
        Assert.Equal(2, LevelsInfo.GetProgress(1));
    }

    [Fact]
    public void LossWithoutTheContinueOfferShowsTheLostPanel()
    {
        Play.ToLevel1();
        // Without the offer, a loss goes straight to the loss panel and does not unlock level 2.
        GameMenu.Instance.CanContinue = false;
        Play.Do("press F2", "wait 3.1");

        Assert.Null(Play.Find("ContinuePanel"));
        Assert.Equal("Level failed", Play.Get<Text>("FinalLabel").text);
        Assert.Null(Play.Find("NextLevel"));
        Assert.False(LevelsInfo.GetStatus(2));
    }

    [Fact]
    public void RewardedVideoFallsBackToAPlainVideoOnlyWhenOneIsLoaded()
    {
        Play.Start();
        Play.Printed();
        // Across the three calls below only one line is printed, a plain video.
        Appodeal.initialize("test", 2);
        AdsManager.Instance.ShowRewardedVideo();
        Appodeal.initialize("test", 1);
        AdsManager.Instance.ShowRewardedVideo();
        AdsManager.Instance.ShowVideo();

        Assert.Equal("ad shown: video\n", Play.Printed().Replace("\r", ""));
    }

    [Fact]
    public void AnEndThatComesTwiceCountsOnce()
    {
        Play.ToLevel1();
        // A loss 0.1 seconds after a win does not replace it: the win panel stays, and a later F2
        // brings no continue offer.
        Play.Do("press F1", "wait 0.1", "press F2", "wait 3.2");

        Assert.Equal("Level complete", Play.Get<Text>("FinalLabel").text);
        Assert.Null(Play.Find("ContinuePanel"));
        Play.Do("press F2", "wait 3.2");
        Assert.Null(Play.Find("ContinuePanel"));
    }
}
