/*
 * Goes from the main menu into level 1 and checks the scene, the load message, the player and its
 * full health bar.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void PlayThenLevelOneLoadsTheLevelWithThePlayerAtFullHealth()
    {
        Play.Start();
        Play.Do("click PlayButton", "wait 0.1", "click level1", "wait 1");

        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.Contains("scene loaded: Level1", Play.Printed());
        Assert.NotNull(Play.Find("Player"));
        Assert.Equal(1f, Play.Get<Slider>("HpBar").value);
    }
}
