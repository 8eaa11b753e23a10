using UnityEngine;
using Xunit;

public class ProgressTests : World
{
    [Fact]
    public void LevelManagerMovesTargetAndUnlocksTheLevelAfterIt()
    {
        var levels = Make<LevelManager>();
        levels.SetTargetLevel(3);
        levels.UnlockNextLevel();
        levels.GoNextLevel();
        levels.UnlockLevel(9);

        Assert.Equal(1, PlayerPrefs.GetInt("level4"));
        Assert.Equal(0, PlayerPrefs.GetInt("level5"));
        Assert.Equal(1, PlayerPrefs.GetInt("level9"));
        Assert.Equal(4, levels.GetCurrentLevel());
    }
}
