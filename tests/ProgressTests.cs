/*
 * Writes level status, stars and a reached achievement, restarts the program on the same
 * PlayerPrefs file, and checks that the values come back.
 */
using Xunit;

public class ProgressTests
{
    [Fact]
    public void LevelStatusAndStarsAreReadBackFromTheFile()
    {
        Play.Start();
        LevelsInfo.SetStatus(2, true);
        LevelsInfo.SetProgress(2, 3);

        // Restarting on the same file means the values can only come from what was saved.
        Play.Start(Play.Prefs);

        Assert.True(LevelsInfo.GetStatus(2));
        Assert.Equal(3, LevelsInfo.GetProgress(2));
        Assert.False(LevelsInfo.GetStatus(3));
        Assert.Equal(0, LevelsInfo.GetProgress(3));
    }

    [Fact]
    public void ReachedAchievementIsReadBackFromTheFile()
    {
        Play.Start();
        PlayerProfiler.SetAchieve(1);

        Play.Start(Play.Prefs);

        Assert.True(PlayerProfiler.GetAchieve(1));
        Assert.False(PlayerProfiler.GetAchieve(0));
    }
}
