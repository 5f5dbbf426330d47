using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void Job1_TitleFadesInIgnoresEarlyInputAndStartLoadsLevelOne()
    {
        Game.Title();
        Game.Do("60");
        Assert.InRange(Game.Shown("").Single().alpha, 0.4f, 0.6f);
        Game.Do("1 Return", "1");
        Assert.Empty(Game.Shown("start active"));
        Game.Do("80", "1 Return", "1");
        Assert.Single(Game.Shown("start active"));
        Game.Do("1 Vertical=1", "1");
        Assert.Single(Game.Shown("exit active"));
        Game.Do("1 Vertical=-1", "1");
        string start = Game.Do("1 Return");
        Assert.Contains("sound accept volume 1", start);
        Assert.Equal(GameMaster.GameState.LOADING_LEVEL, Game.Master.state);
        Game.Do("260");
        Assert.Equal("01_GreenMeadow", Application.loadedLevelName);
        Assert.Equal(GameMaster.GameState.RUNNING, Game.Master.state);
        Assert.Single(Game.Shown("0/3"));
    }
}
