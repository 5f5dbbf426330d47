/*
 * Checks level rules that sit outside plain movement: health and lives, checkpoints and game over,
 * pellets, enemies, trigger areas, cutscenes, level changes and credits, cheats, pause, quality,
 * decorations, water and screen fades. Each test builds a fresh scene through Game.Level or
 * Game.Title and advances it with Game.Do, whose returned log is searched for sounds and messages.
 * Results are read from component fields, from the active flags of named objects, from the loaded
 * level name and from the HUD text in Game.Shown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
    [Fact]
    public void HazardsCostHealthWithTheHitSoundAndMercyBlinks()
    {
        Game.Level("VolumeSFX=5");
        Game.WalkTo(24);
        string hit = Game.Do(Game.JumpOnSpikesFrom24);
        Assert.Contains("sound hit volume 0.5", hit);
        Assert.Equal(2f, Game.Health.health);
        // With 2 of 3 health, the bar is 190 × 2/3 ≈ 126.67 wide. The model's alpha leaves 1 while
        // it blinks, and a further second of frames costs no more health, because the player is
        // still in mercy time.
        Assert.Equal(190 * 2 / 3f, Game.Shown("health bar").Single().rect.width, 3);
        Assert.NotEqual(1f, Game.Get<SkinnedMeshRenderer>("Model").material.color.a);
        Game.Do("60");
        Assert.Equal(2f, Game.Health.health);
    }

    [Fact]
    public void DyingPlaysDyingAndLosesALifeTwoSecondsLater()
    {
        Game.Level();
        Game.WalkTo(24);
        PlayerLives lives = Game.Get<PlayerLives>("GameMaster");
        int before = lives.lives;
        // At 1 health, the spikes kill the player. The death animation plays and controls lock at
        // once, but the life counter drops only after the next 150 frames.
        Game.Health.health = 1;
        Game.Do(Game.JumpOnSpikesFrom24);
        Assert.Equal("Dying", Game.Get<Animator>("Player").playing);
        Assert.True(Game.Player.lockControls);
        Assert.Equal(before, lives.lives);
        Game.Do("150");
        Assert.Equal(before - 1, lives.lives);
    }

    [Fact]
    public void ADeathRespawnsAtTheLastCheckpointWithALifeLess()
    {
        Game.Level();
        // Walking past x = 11 sets the checkpoint that the respawn later returns to at x = 10. The
        // companion is made to follow so that it can be checked after the respawn.
        Game.WalkTo(11);
        Assert.Single(Game.Shown("3/3"));
        Game.Get<CompanionLightbulbBehaviour>("Lightbulb").StartFollowing();
        // Walking left into the pit costs a life and brings lives from 3 to 2. The respawn
        // restores full health, resets the pellet count to 0/3 and shows the pellet again.
        Game.Do("180 Horizontal=-1", "30");
        Assert.Equal(2, Game.Get<PlayerLives>("GameMaster").lives);
        Game.Do("120");
        Assert.Equal(10f, Game.At.x, 3);
        Assert.Single(Game.Shown("2"));
        Assert.Single(Game.Shown("0/3"));
        Assert.Equal(3f, Game.Health.health);
        Assert.True(Game.Find("Pellet").activeSelf);
        Assert.InRange(Game.Find("Lightbulb").transform.position.x, 7f, 13f);

        // A death in the pit: no sliding after the respawn, and hurt again once the 2 s of mercy are over.
        Game.Do("200 Horizontal=-1", "90");
        Assert.Equal(10f, Game.At.x, 3);
        Game.Do("100");
        Assert.Equal(10f, Game.At.x, 3);
        Game.WalkTo(24);
        Assert.Contains("sound hit", Game.Do(Game.JumpOnSpikesFrom24));
    }

    /// <summary>
    /// Picking up the powerup at x = 19 takes lives from 3 to 4 and deactivates it.
    /// </summary>
    [Fact]
    public void LifePowerupAddsALifeAndHides()
    {
        Game.Level();
        Game.WalkTo(19);
        Assert.Equal(4, Game.Get<PlayerLives>("GameMaster").lives);
        Assert.False(Game.Find("Life Powerup").activeSelf);
    }

    [Fact]
    public void ALossAtNoLivesEndsInGameOverWhichReturnsToTheTitleOnce()
    {
        Game.Level();
        // With no lives left, falling loads the game-over level. Escape returns to the title,
        // where 100 more frames must leave the main menu in place and lives back at 3.
        Game.Get<PlayerLives>("GameMaster").lives = 0;
        string over = Game.Do("90 Horizontal=-1", "200");
        Assert.Equal("00_GameOver", Application.loadedLevelName);
        Assert.Equal("GameOver", Game.Get<Animator>("GameOver Text").playing);
        Assert.Contains("sound game over volume 1", over + Game.Do("60"));
        Game.Do("1 Escape", "80");
        Assert.Equal("00_TitleScreen", Application.loadedLevelName);
        Game.Do("100");
        Assert.Equal(GameMaster.GameState.MENU_MAIN, Game.Master.state);
        Assert.Equal(3, Game.Get<PlayerLives>("GameMaster").lives);
    }

    [Fact]
    public void PelletsScoreHealAndPopAtRisingPitch()
    {
        Game.Level();
        Assert.Single(Game.Shown("0/3"));
        Game.WalkTo(2.5f);
        // One pellet raises health from 2 to 2.1.
        Game.Health.health = 2;
        Game.Do("20 Horizontal=1");
        Assert.Single(Game.Shown("1/3"));
        Assert.Equal(2.1f, Game.Health.health, 3);
        Game.Do("25 Horizontal=1");
        // Each collected pellet spawns a Pop clone whose pitch is 0.25 above the one before, for
        // example 1, 1.25 and 1.5. All the clones are gone after 200 frames.
        float[] pitches = Engine.Objects.Where(o => o.name == "Pop(Clone)").Select(o => o.GetComponent<AudioSource>().pitch).ToArray();
        Assert.Equal(3, pitches.Length);
        Assert.Equal(new[] { 0.25f, 0.25f }, new[] { pitches[1] - pitches[0], pitches[2] - pitches[1] });
        Game.Do("200");
        Assert.DoesNotContain(Engine.Objects, o => o.name == "Pop(Clone)");
    }

    [Fact]
    public void DroneTurnsAtTheLedgeAndTheWallAndStopsAtNoHealth()
    {
        Game.Level();
        EnemyDrone drone = Game.Get<EnemyDrone>("Drone");
        float atLedge = 0, atWall = 0;
        // The loop notes the x of the first turn away from RIGHT, which is the ledge near 111. It
        // then notes the x of the next turn away from LEFT, which is the wall near 105, and stops
        // there.
        for (int i = 0; i < 600 && atWall == 0; i++)
        {
            EnemyDrone.EnemyDirection before = drone.direction;
            Game.Do("1");
            if (drone.direction != before && before == EnemyDrone.EnemyDirection.RIGHT) atLedge = drone.transform.position.x;
            if (drone.direction != before && before == EnemyDrone.EnemyDirection.LEFT && atLedge != 0) atWall = drone.transform.position.x;
        }
        Assert.InRange(atLedge, 110.5f, 111.5f);
        Assert.InRange(atWall, 105f, 105.5f);
        Assert.Equal(3.5f, drone.transform.position.y, 3);
        Game.Do("35");
        // Thirty-five frames after the turn, the drone's yaw has swung round to 90.
        Assert.Equal(90f, drone.transform.rotation.eulerAngles.y, 1);

        // One hit leaves the drone's collider on. A second hit stops it in place and turns off its
        // damage sphere.
        Game.Do("send Drone TakeDamage 1", "10");
        Assert.True(drone.collider.enabled);
        Game.Do("send Drone TakeDamage 1", "10");
        float stopped = drone.transform.position.x;
        Game.Do("30");
        Assert.Equal(stopped, drone.transform.position.x);
        Assert.False(Game.Get<SphereCollider>("Enemy Damage").enabled);
    }

    [Fact]
    public void EnemyDamageAreaCostsHealthAndBouncesThePlayer()
    {
        Game.Level();
        EnemyDrone drone = Game.Get<EnemyDrone>("Drone");
        Game.WalkTo(113.5f);
        Game.Do("12 Horizontal=-1 Jump", "8 Jump");
        float top = 0;
        // The first loop waits up to 300 frames for the hit from the drone. The second then
        // measures the bounce over 30 frames, which must peak above 5.5.
        for (int i = 0; i < 300 && Game.Health.health == 3; i++) Game.Do("1");
        for (int i = 0; i < 30; i++) { Game.Do("1"); top = Mathf.Max(top, Game.At.y); }
        Assert.Equal(2f, Game.Health.health);
        Assert.True(top > 5.5f, top.ToString());
    }

    [Fact]
    public void DarknessFadesTheLightsAndTheCompanionFollowsUntilTheExit()
    {
        Game.Level();
        Color sun = Game.Get<Light>("Directional Light").color;
        // At x = 117 the sun and the ambient light fade to black, and the companion catches up to
        // within 118 to 120. At x = 126 the sun's colour comes back and the companion stops
        // following and stays still.
        Game.WalkTo(117);
        Game.Do("60");
        Assert.Equal(Color.black, Game.Get<Light>("Directional Light").color);
        Assert.Equal(Color.black, RenderSettings.ambientLight);
        Game.Do("120");
        Assert.InRange(Game.Find("Lightbulb").transform.position.x, 118f, 120f);
        Game.WalkTo(126);
        Game.Do("60");
        Assert.Equal(sun, Game.Get<Light>("Directional Light").color);
        Assert.False(Game.Get<CompanionLightbulbBehaviour>("Lightbulb").following);
        Game.Do("60");
        Vector3 still = Game.Find("Lightbulb").transform.position;
        Game.Do("30");
        Assert.Equal(still, Game.Find("Lightbulb").transform.position);
    }

    [Fact]
    public void TriggersShowTextSwitchObjectsTheSkyAndTheQuest()
    {
        Game.Level();
        // The hint shown at x = 14 is hidden again by x = 79. The later areas switch the bridge on
        // and the barrier off, set the sky colour, and hide the quest object and then show it
        // again.
        Game.WalkTo(14);
        Game.Do("60");
        Assert.Single(Game.Shown("Hold Float to glide"));
        Game.WalkTo(79);
        Assert.Empty(Game.Shown("Hold Float to glide"));
        Assert.True(Game.Find("Bridge").activeSelf);
        Assert.False(Game.Find("Barrier").activeSelf);
        Game.WalkTo(86);
        Game.Do("30");
        Assert.Equal(new Color(0.9f, 0.5f, 0.3f, 1f), Game.Get<Camera>("Main Camera").backgroundColor);
        Game.WalkTo(88.5f);
        Assert.False(Game.Find("Quest Object").activeSelf);
        Game.WalkTo(91);
        Assert.True(Game.Find("Quest Object").activeSelf);
    }

    [Fact]
    public void CutsceneSwapsThePlatformUnderAWhiteFadeAndFreesTheControls()
    {
        Game.Level();
        Game.WalkTo(94);
        // Entering the cutscene at x = 94 locks controls. After 150 frames the fade is fully
        // opaque and the fixed platform is not yet shown. It appears 90 frames later, in place of
        // the broken platform and its piece. After 150 more frames, controls are released and the
        // trigger has deactivated itself.
        Game.Do("30 Horizontal=1");
        Assert.True(Game.Player.lockControls);
        Game.Do("150");
        Assert.Equal(1f, Game.Shown("").Single().alpha);
        Assert.False(Game.Find("Fixed Platform").activeSelf);
        Game.Do("90");
        Assert.True(Game.Find("Fixed Platform").activeSelf);
        Assert.False(Game.Find("Broken Platform").activeSelf);
        Assert.False(Game.Find("Piece 1").activeSelf);
        Game.Do("150");
        Assert.False(Game.Player.lockControls);
        Assert.False(Game.Find("Cutscene Trigger").activeSelf);
    }

    [Fact]
    public void TransitionLoadsTheNextLevelAndGameCompleteTheCredits()
    {
        Game.Level();
        // Reaching x = 144 loads the next level, keeps the game RUNNING and saves 2 as LastLevel.
        Game.WalkTo(144);
        Game.Do("200");
        Assert.Equal("02_GreenSpace", Application.loadedLevelName);
        Assert.Equal(GameMaster.GameState.RUNNING, Game.Master.state);
        Assert.Equal(2, PlayerPrefs.GetInt("LastLevel"));

        Game.Title("LastLevel=3");
        // Starting from a saved LastLevel of 3, this is a menu key sequence with a one-frame gap
        // after each press, and it loads level 03. Its end at x = 144 leads to the credits.
        Game.Do("130", "1 Return", "1", "1 Vertical=-1", "1", "1 Return", "1", "1 Vertical=-1", "1", "1 Horizontal=1", "1", "1 Horizontal=1", "1", "1 Return", "260");
        Assert.Equal("03_GreenMarsh", Application.loadedLevelName);
        Game.WalkTo(144);
        Game.Do("150");
        Assert.Equal("00_CreditsScene", Application.loadedLevelName);
        Assert.Equal(GameMaster.GameState.CREDITS, Game.Master.state);
    }

    [Fact]
    public void TheCreditsRunnerJumpsStopsAndTurnsRoundAtTheInverter()
    {
        Game.Title();
        Game.Do("130", "1 Return", "1", "1 Vertical=-1", "1", "1 Vertical=-1", "1", "1 Vertical=-1", "1", "1 Return", "130");
        PlayerMovement runner = Game.Get<PlayerMovement>("Runner");
        Assert.Equal(GameMaster.GameState.CREDITS, Game.Master.state);
        float top = 0, stoppedAt = 0, turnedAt = 0, still = 0;
        // Each frame the loop records the runner's peak height. It also notes the x where the
        // runner has been still for 30 frames, and the x where its velocity first turns negative,
        // which ends the loop.
        for (int i = 0; i < 900 && turnedAt == 0; i++)
        {
            float x = runner.transform.position.x;
            Game.Do("1");
            top = Mathf.Max(top, runner.transform.position.y);
            still = x == runner.transform.position.x ? still + 1 : 0;
            if (stoppedAt == 0 && still == 30) stoppedAt = x;
            if (runner.velocity.x < 0) turnedAt = x;
        }
        Assert.True(top > 2);
        Assert.InRange(stoppedAt, 24f, 30f);
        Assert.InRange(turnedAt, 31f, 33f);
        Game.Do("20");
        Assert.Equal(PlayerMovement.Facing.LEFT, runner.facing);
        Game.Do("1 Escape", "200");
        Assert.Equal("00_TitleScreen", Application.loadedLevelName);
    }

    [Fact]
    public void CheatCodesAfterFOLHA()
    {
        Game.Level();
        // Before the code is typed, Alpha7 leaves health at 3. Typing the letters one frame apart
        // logs the enabling message.
        Game.Do("1 Alpha7", "1");
        Assert.Equal(3f, Game.Health.health);
        string enabled = Game.Do("1 F", "1", "1 Q", "1", "1 O", "1", "1 L", "1", "1 H", "1", "1 A", "1");
        Assert.Contains("Cheats enabled!", enabled);
        Game.Do("1 Alpha7", "1");
        Assert.Equal(999999f, Game.Health.health);
        Game.Do("1 Alpha8", "1");
        Assert.Equal(7f, Game.Player.jumpPower);
        // Two presses of Alpha9 take jumpPower from 7 to 17. Equals sets timeScale to 2, and two
        // presses of Minus bring it to 0.5.
        Game.Do("1 Alpha9", "1", "1 Alpha9", "1");
        Assert.Equal(17f, Game.Player.jumpPower);
        Game.Player.floatTime = 0;
        Game.Do("1 Alpha0", "1");
        Assert.Equal(2f, Game.Player.floatTime);
        Game.Do("1 Equals", "1");
        Assert.Equal(2f, Time.timeScale);
        Game.Do("1 Minus", "1", "1 Minus", "1");
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void PauseFreezesTheWorldAndHidesTheHudAndItsShadow()
    {
        Game.Level();
        Assert.Single(Game.Shown("hud shadow"));
        // While paused, held input, the platform and the drone all stay frozen, and the HUD and
        // its shadow are hidden. Escape brings the shadow back, and the title screen never shows
        // it.
        Game.Do("1 Return");
        Vector3 player = Game.At, platform = Game.Find("MovingPlatform").transform.position, drone = Game.Find("Drone").transform.position;
        Game.Do("60 Horizontal=1");
        Assert.Equal(player, Game.At);
        Assert.Equal(platform, Game.Find("MovingPlatform").transform.position);
        Assert.Equal(drone, Game.Find("Drone").transform.position);
        Assert.Equal(0f, Game.Get<Animator>("Drone").speed);
        Assert.Empty(Game.Shown("hud shadow"));
        Assert.Empty(Game.Shown("0/3"));
        Game.Do("1 Escape", "1");
        Assert.Single(Game.Shown("hud shadow"));

        Game.Title();
        Game.Do("200");
        Assert.Empty(Game.Shown("hud shadow"));
    }

    [Fact]
    public void QualitySetsTheTerrainDetailDistanceAndQCyclesIt()
    {
        Game.Level();
        Terrain terrain = Game.Get<Terrain>("Terrain");
        // The start quality gives a detail distance of 50. One press of Q sets level 3 with 125,
        // and two more presses wrap round to level 0 with 0.
        Assert.Equal(50f, terrain.detailObjectDistance);
        Game.Do("1 Q", "1");
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.Equal(125f, terrain.detailObjectDistance);
        Game.Do("1 Q", "1", "1 Q", "1");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal(0f, terrain.detailObjectDistance);
    }

    [Fact]
    public void DecorationsRotateByTheirSpeedsPerSecond()
    {
        Game.Level();
        Transform windmill = Game.Find("Windmill").transform, spinner = Game.Find("Auto Rotate").transform;
        Vector3 up = windmill.up, forward = spinner.forward;
        // Thirty frames is half a second, so the windmill turns 22.5° and the spinner turns 45°.
        // The tests compare the cosine of each angle with the dot product of the old and new axes.
        Game.Do("30");
        Assert.Equal(Mathf.Cos(22.5f * Mathf.PI / 180), Vector3.Dot(up, windmill.up), 3);
        Assert.Equal(Mathf.Cos(45f * Mathf.PI / 180), Vector3.Dot(forward, spinner.forward), 3);
    }

    [Fact]
    public void WaterTileHandsItselfAndTheCameraToTheWaterAndTheLightDirection()
    {
        Game.Level();
        FluvioWaterBase water = Game.Get<FluvioWaterBase>("Water");
        // The water records the tile and the camera it was handed. Its material carries the
        // light's forward direction as _WorldLightDir.
        Assert.Equal(Game.Find("Water Tile").transform, water.lastTile);
        Assert.Equal(Game.Get<Camera>("Main Camera"), water.lastCamera);
        Assert.Equal(Game.Find("Water Tile").transform, Game.Get<FluvioPlanarReflection>("Water").lastTile);
        Assert.Contains("_WorldLightDir=" + Game.Find("Directional Light").transform.forward, water.sharedMaterial.ToString());
    }

    [Fact]
    public void TheLatestScreenFadeWins()
    {
        Game.Level();
        // A 0.5 s fade-in started while a 2 s fade-out is running takes over, and 60 frames later
        // nothing of the fade is left.
        GameMaster.screenFade.FadeOut(2, Color.black);
        Game.Do("30");
        GameMaster.screenFade.FadeIn(0.5f, Color.black);
        Game.Do("60");
        Assert.Empty(Game.Shown(""));

        // A fade-out that starts the frame after a fade-in ended is drawn.
        GameMaster.screenFade.FadeOut(0.5f, Color.black);
        Game.Do("30");
        GameMaster.screenFade.FadeIn(0.5f, Color.black);
        Game.Do("29");
        // After a 29-frame fade-in, a 1 s fade-out run for 30 frames is about halfway, so its
        // alpha must lie between 0.4 and 0.6.
        GameMaster.screenFade.FadeOut(1, Color.black);
        Game.Do("30");
        Assert.InRange(Game.Shown("").Single().alpha, 0.4f, 0.6f);
    }
}
