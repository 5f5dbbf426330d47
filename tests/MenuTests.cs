/*
 * Drives the title, level-select and options menus through the step strings passed to Game.Do.
 * Each test checks the outcome in GameMaster's state, in what Game.Shown finds, in
 * Application.loadedLevelName, in PlayerPrefs, and in the volume and progress values. Every test
 * begins from Game.Title or Game.Level, sometimes with saved values such as "LastLevel=2", and
 * asserts after each group of steps. The tests read and set static state (GameMaster.SetState,
 * Pausable.isPaused, AudioListener.volume, GameSave.lastLevel, Engine.quit), and the assembly
 * turns off parallel test runs so that this state is not shared between tests running together.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary> From the title: leave the splash, then move down to a row of the title menu. </summary>
    static void TitleRow(int down)
    {
        Game.Do("130", "1 Return", "1");
        // Each Vertical=-1 step moves one row down. The tests use row 0 to start the game, row 1
        // for level select, 2 for options, 3 for credits and 4 for exit.
        for (int i = 0; i < down; i++) Game.Do("1 Vertical=-1", "1");
    }

    [Fact]
    public void TitleFadesInIgnoresEarlyInputAndStartLoadsLevelOne()
    {
        Game.Title();
        Game.Do("60");
        // After the "60" step the fade is under way, and the single shown item's alpha lies
        // between 0.4 and 0.6.
        Assert.InRange(Game.Shown("").Single().alpha, 0.4f, 0.6f);
        Game.Do("1 Return", "1");
        // A Return this early selects nothing; no row shows as "start active" until after the
        // longer "80" wait.
        Assert.Empty(Game.Shown("start active"));
        Game.Do("80", "1 Return", "1");
        Assert.Single(Game.Shown("start active"));
        // From the first row, Vertical=1 wraps to the last row, exit, and Vertical=-1 wraps back
        // to start.
        Game.Do("1 Vertical=1", "1");
        Assert.Single(Game.Shown("exit active"));
        Game.Do("1 Vertical=-1", "1");
        // Game.Do returns the output text of its steps, and for the accepting Return that text
        // includes the accept sound at volume 1.
        string start = Game.Do("1 Return");
        Assert.Contains("sound accept volume 1", start);
        Assert.Equal(GameMaster.GameState.LOADING_LEVEL, Game.Master.state);
        Game.Do("260");
        Assert.Equal("01_GreenMeadow", Application.loadedLevelName);
        Assert.Equal(GameMaster.GameState.RUNNING, Game.Master.state);
        Assert.Single(Game.Shown("0/3"));
    }

    [Fact]
    public void TitleCreditsLoadsTheCreditsAndExitQuits()
    {
        Game.Title();
        TitleRow(3);
        Game.Do("1 Return", "130");
        Assert.Equal("00_CreditsScene", Application.loadedLevelName);
        Assert.Equal(GameMaster.GameState.CREDITS, Game.Master.state);

        Game.Title();
        TitleRow(4);
        // Row 4 is exit, so Return there sets Engine.quit instead of loading a scene.
        Game.Do("1 Return");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void OptionsChangeVolumeAndQualityAndReturnToTheGame()
    {
        Game.Level();
        Game.Do("1 Return", "1");
        Assert.Equal(GameMaster.GameState.MENU_OPTIONS, Game.Master.state);
        Assert.True(Pausable.isPaused);
        Assert.Single(Game.Shown("Return to Main Menu"));
        // Four Vertical=1 steps reach master volume, and two Horizontal=-1 steps lower it to 8,
        // shown as eight bars; AudioListener.volume becomes 8 / 10 = 0.8, and PlayerPrefs stores
        // 8.
        for (int i = 0; i < 4; i++) Game.Do("1 Vertical=1", "1");
        Game.Do("1 Horizontal=-1", "1", "1 Horizontal=-1", "1");
        Assert.Single(Game.Shown("IIIIIIII"));
        Assert.Equal(0.8f, AudioListener.volume, 3);
        Assert.Equal(8, PlayerPrefs.GetInt("VolumeMaster"));
        // Three rows down from master volume is the quality row, where one Horizontal=1 step gives
        // High, which is quality level 3.
        Game.Do("1 Vertical=-1", "1", "1 Vertical=-1", "1", "1 Vertical=-1", "1");
        Game.Do("1 Horizontal=1", "1");
        Assert.Single(Game.Shown("High"));
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        // One more row down is the opening row, and Return on it resumes the game and hides the
        // menu.
        Game.Do("1 Vertical=-1", "1", "1 Return", "1");
        Assert.Equal(GameMaster.GameState.RUNNING, Game.Master.state);
        Assert.Empty(Game.Shown("Return to Game"));
    }

    [Fact]
    public void OptionsReturnToMainMenuRestartsTheGameAndEscapeCloses()
    {
        Game.Level();
        Game.Get<PlayerLives>("GameMaster").lives = 1;
        // The first Escape opens the options and the second closes them again.
        Game.Do("1 Escape", "1");
        Game.Do("1 Escape", "1");
        Assert.Equal(GameMaster.GameState.RUNNING, Game.Master.state);
        Assert.Empty(Game.Shown("Return to Game"));
        // One row below the opening row is Return to Main Menu. Choosing it reloads the title,
        // resets lives from 1 to 3 and score to 0, and leaves exactly one GameMaster.
        Game.Do("1 Return", "1", "1 Vertical=-1", "1", "1 Return", "200");
        Assert.Equal("00_TitleScreen", Application.loadedLevelName);
        Assert.Equal(GameMaster.GameState.MENU_MAIN, Game.Master.state);
        Assert.Equal(3, Game.Get<PlayerLives>("GameMaster").lives);
        Assert.Equal(0, Game.Get<ScoreTracker>("GameMaster").score);
        Assert.Single(Engine.Objects, o => o.name == "GameMaster");
    }

    [Fact]
    public void OptionsWrapOverTheVisibleRowsWithAndWithoutTheMainMenuRow()
    {
        Game.Title();
        TitleRow(2);
        Game.Do("1 Return", "1");
        Assert.Equal(GameMaster.GameState.MENU_OPTIONS, Game.Master.state);
        Assert.Empty(Game.Shown("Return to Main Menu"));
        Game.Do("1 Vertical=-1", "1");
        // Without the main menu row, the pointer starts at y 405 on the last row, so Vertical=-1
        // wraps to the top row at y 185 and Vertical=1 wraps back.
        Assert.Equal(340, Game.Shown("pointer").Single().rect.x);
        Assert.Equal(185, Game.Shown("pointer").Single().rect.y);
        Game.Do("1 Vertical=1", "1");
        Assert.Equal(405, Game.Shown("pointer").Single().rect.y);
        Game.Do("1 Escape", "1");
        Assert.Equal(GameMaster.GameState.MENU_MAIN, Game.Master.state);
        Assert.Empty(Game.Shown("pointer"));

        Game.Level();
        Game.Do("1 Return", "1", "1 Vertical=-1", "1");
        // In a level, the Return to Main Menu row sits below at y 455, so the wrap comes one row
        // later.
        Assert.Equal(455, Game.Shown("pointer").Single().rect.y);
        Game.Do("1 Vertical=-1", "1");
        Assert.Equal(185, Game.Shown("pointer").Single().rect.y);
        Game.Do("1 Vertical=1", "1");
        Assert.Equal(455, Game.Shown("pointer").Single().rect.y);
    }

    [Fact]
    public void VolumeStaysWithinZeroToTen()
    {
        Game.Title();
        GameVolume volume = Game.Get<GameVolume>("GameMaster");
        // Each setter clamps into 0 to 10: 11 becomes 10, and -1 and -3 become 0. A master volume
        // of 0 also sets AudioListener.volume to 0.
        volume.SetSFXVolume(11);
        Assert.Equal(10, volume.gameSFXVolume);
        volume.SetMusicVolume(-1);
        Assert.Equal(0, volume.gameMusicVolume);
        volume.SetMasterVolume(-3);
        Assert.Equal(0, volume.gameMasterVolume);
        Assert.Equal(0f, AudioListener.volume);
    }

    [Fact]
    public void LevelSelectLoadsAnUnlockedLevel()
    {
        Game.Title("LastLevel=2");
        TitleRow(1);
        Game.Do("1 Return", "1");
        Assert.Equal(GameMaster.GameState.MENU_LEVEL, Game.Master.state);
        Assert.Single(Game.Shown("back active"));
        // Vertical=-1 leaves back for the level row, and Horizontal=1 moves on to level 2, which
        // LastLevel=2 allows; two shown items then match "level 2".
        Game.Do("1 Vertical=-1", "1", "1 Horizontal=1", "1");
        Assert.Equal(2, Game.Shown("level 2").Length);
        string chosen = Game.Do("1 Return", "260");
        Assert.Contains("sound accept volume 1", chosen);
        Assert.Equal("02_GreenSpace", Application.loadedLevelName);
        Assert.Equal(GameMaster.GameState.RUNNING, Game.Master.state);
    }

    [Fact]
    public void LevelSelectSnapsToTheSavedProgressAndReturnsToTheTitle()
    {
        Game.Title("LastLevel=1");
        TitleRow(1);
        // With LastLevel=1 the same Horizontal=1 step stays on level 1, so two items match "level
        // 1" and only one matches "level 2".
        Game.Do("1 Return", "1", "1 Vertical=-1", "1", "1 Horizontal=1", "1");
        Assert.Equal(2, Game.Shown("level 1").Length);
        Assert.Single(Game.Shown("level 2"));

        Game.Title();
        TitleRow(1);
        // With no saved progress given, the Vertical=-1 step leaves back selected. Return on back
        // goes to MENU_MAIN, and Escape closes a reopened level select the same way.
        Game.Do("1 Return", "1", "1 Vertical=-1", "1");
        Assert.Single(Game.Shown("back active"));
        Game.Do("1 Return", "1");
        Assert.Equal(GameMaster.GameState.MENU_MAIN, Game.Master.state);
        Game.Do("1 Return", "1", "1 Escape", "1");
        Assert.Equal(GameMaster.GameState.MENU_MAIN, Game.Master.state);
        Assert.Empty(Game.Shown("back"));
    }

    [Fact]
    public void ProgressAndVolumesAreReadBackAtTheNextStart()
    {
        Game.Level("LastLevel=0");
        // Two rows up from the opening row is music volume, which one Horizontal=-1 step lowers to
        // 9. After Restart, both that volume and a progress of 1 (rather than the 0 given) are
        // read back.
        Game.Do("1 Return", "1", "1 Vertical=1", "1", "1 Vertical=1", "1", "1 Horizontal=-1", "1");
        Game.Restart();
        Assert.Equal(1, GameSave.lastLevel);
        Assert.Equal(9, Game.Get<GameVolume>("GameMaster").gameMusicVolume);
    }

    [Fact]
    public void SavepointNeverLowersTheProgress()
    {
        Game.Level("LastLevel=3");
        // Loading the level leaves LastLevel at 3, and no live GameSavepoint component is found on
        // the savepoint.
        Assert.Equal(3, PlayerPrefs.GetInt("LastLevel"));
        Assert.Null(Game.Find("Savepoint").GetComponent<GameSavepoint>());
    }

    [Fact]
    public void SetStateSwapsOnPreviousState()
    {
        Game.Level();
        // PREVIOUS_STATE swaps the two states: after moving from RUNNING to MENU_OPTIONS, it
        // restores RUNNING and keeps MENU_OPTIONS as the previous state.
        GameMaster.SetState(GameMaster.GameState.MENU_OPTIONS);
        GameMaster.SetState(GameMaster.GameState.PREVIOUS_STATE);
        Assert.Equal(GameMaster.GameState.RUNNING, Game.Master.state);
        Assert.Equal(GameMaster.GameState.MENU_OPTIONS, Game.Master.previousState);
    }
}
