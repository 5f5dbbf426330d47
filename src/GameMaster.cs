/*
 * A persistent singleton that runs the game's state machine and publishes, through static fields,
 * the HUD, menu, audio and player components other scripts use. Awake keeps the first instance
 * alive across scene loads and destroys later copies, then caches sibling components. Player and
 * camera are looked up again after each level load. SetState records the previous state and
 * applies that state's pause and HUD flags. LoadLevel and GameRestart run fade-out, load and
 * fade-in sequences as coroutines on the surviving instance, so every static method needs an Awake
 * to have run first.
 */
using UnityEngine;
using System.Collections;

public class GameMaster : MonoBehaviour
{
    public enum GameState { MENU_MAIN, MENU_OPTIONS, MENU_LEVEL, CREDITS, TRANSITIONING, RUNNING, LOADING_LEVEL, PREVIOUS_STATE };

    public GameState state = GameState.MENU_MAIN;
    public GameState previousState = GameState.MENU_MAIN;
    /// <summary>
    /// The surviving instance; the static methods reach its state fields and start coroutines
    /// through it.
    /// </summary>
    private static GameMaster gameMaster;
    public static ScreenFade screenFade;
    public static DisplayText displayText;
    public static CheatCodes cheatCodes;
    public static PlayerLives playerLives;
    public static ScoreTracker scoreTracker;
    public static OptionsMenuControls optionsMenuControls;
    public static TitleMenuControls titleMenuControls;
    public static LevelMenuControls levelMenuControls;
    public static GameVolume gameVolume;
    
    public static GameObject player;
    public static PlayerMovement playerMovement;
    public static PlayerAnimation playerAnimation;
    public static PlayerTakeDamage playerTakeDamage;
    public static GameObject mainCamera;

    void Awake()
    {
        // The search includes this object, so more than one result means a GameMaster survived
        // from an earlier scene. This copy then removes itself before touching any statics.
        GameObject[] objects = GameObject.FindGameObjectsWithTag(gameObject.tag);

        if(objects.Length > 1)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        gameMaster = this;
        Application.targetFrameRate = 60; 
        QualitySettings.vSyncCount = 1;
        
        screenFade        = GetComponent<ScreenFade>();
        displayText       = GetComponent<DisplayText>();
        cheatCodes        = GetComponent<CheatCodes>();
        playerLives       = GetComponent<PlayerLives>();
        scoreTracker      = GetComponent<ScoreTracker>();
        optionsMenuControls = GetComponent<OptionsMenuControls>();
        gameVolume        = GetComponent<GameVolume>();
        
        // The title screen has no player, so the lookup is skipped and player keeps whatever it
        // held before.
        if (Application.loadedLevelName != "00_TitleScreen")
        {
            player            = GameObject.FindGameObjectWithTag("Player");
        }
        mainCamera        = GameObject.FindGameObjectWithTag("MainCamera");
        screenFade.FadeIn (2.0f, Color.white);
    }

    /// <summary>
    /// Refreshes player and camera after each scene load; on the title screen both keep their
    /// previous values.
    /// </summary>
    void OnLevelWasLoaded()
    {
        if (Application.loadedLevelName != "00_TitleScreen")
        {
            player = GameObject.FindGameObjectWithTag("Player");
            mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        }
    }

    void Update()
    {
        // Either button opens the options menu from RUNNING. Only Escape closes the options or
        // level menu, which returns to the state that came before.
        if(Input.GetButtonDown("Return") || Input.GetButtonDown("Escape"))
        {
            if(state == GameState.RUNNING)
            {
                SetState(GameState.MENU_OPTIONS);
            }
            else if(state == GameState.MENU_OPTIONS)
            {
                if(Input.GetButtonDown("Escape"))
                {
                    SetState(GameState.PREVIOUS_STATE);
                    optionsMenuControls.CloseOptionsMenu();
                }
                    
            }
            else if(state == GameState.MENU_LEVEL)
            {
                if(Input.GetButtonDown("Escape"))
                {
                    SetState(GameState.PREVIOUS_STATE);
                    levelMenuControls.CloseLevelMenu();
                }
            }
        }
    }

    /// <summary>
    /// PREVIOUS_STATE swaps current and previous. For example, going from RUNNING to MENU_OPTIONS
    /// and then back leaves state RUNNING and previous MENU_OPTIONS, so two back steps in a row
    /// toggle between the same pair.
    /// </summary>
    public static void SetState(GameState newState)
    {
        if(newState == GameState.PREVIOUS_STATE)
        {
            GameState tmp = gameMaster.state;
            gameMaster.state = gameMaster.previousState;
            gameMaster.previousState = tmp;
        }
        else
        {
            gameMaster.previousState = gameMaster.state;
            gameMaster.state = newState;
        }
        
        // Each case sets the pause flag read by Pausable components and the HUD draw flags. Only
        // RUNNING shows the HUD; the two menus and TRANSITIONING pause the game, while MENU_MAIN,
        // CREDITS and LOADING_LEVEL do not.
        switch (gameMaster.state)
        {
            case GameState.MENU_MAIN:
                Pausable.isPaused = false;
                scoreTracker.draw = false;
                playerLives.draw = false;
                PlayerMovement.draw = false;
                PlayerTakeDamage.draw = false;
                DrawHudShadow.draw = false;
                break;
            case GameState.MENU_OPTIONS:
                Pausable.isPaused = true;
                scoreTracker.draw = false;
                playerLives.draw = false;
                PlayerMovement.draw = false;
                PlayerTakeDamage.draw = false;
                DrawHudShadow.draw = false;
                if (gameMaster.previousState == GameState.MENU_MAIN)
                {
                    optionsMenuControls.OpenOptionsMenu(false);
                }
                else
                {
                    optionsMenuControls.OpenOptionsMenu(true);
                }
                    break;
            case GameState.MENU_LEVEL:
                Pausable.isPaused = true;
                scoreTracker.draw = false;
                playerLives.draw = false;
                PlayerMovement.draw = false;
                PlayerTakeDamage.draw = false;
                DrawHudShadow.draw = false;
                levelMenuControls.OpenLevelMenu();
                break;
            case GameState.CREDITS:
                Pausable.isPaused = false;
                scoreTracker.draw = false;
                playerLives.draw = false;
                PlayerMovement.draw = false;
                PlayerTakeDamage.draw = false;
                DrawHudShadow.draw = false;
                break;
            case GameState.TRANSITIONING:
                Pausable.isPaused = true;
                scoreTracker.draw = false;
                playerLives.draw = false;
                PlayerMovement.draw = false;
                PlayerTakeDamage.draw = false;
                DrawHudShadow.draw = false;
                break;
            case GameState.RUNNING:
                Pausable.isPaused = false;
                scoreTracker.draw = true;
                playerLives.draw = true;
                PlayerMovement.draw = true;
                PlayerTakeDamage.draw = true;
                DrawHudShadow.draw = true;
                break;
            case GameState.LOADING_LEVEL:
                Pausable.isPaused = false;
                if(playerMovement != null)
                {
                    // Locks input so the player can't move during the fade-out.
                    playerMovement.lockControls = true;
                }
                scoreTracker.draw = false;
                playerLives.draw = false;
                PlayerMovement.draw = false;
                PlayerTakeDamage.draw = false;
                DrawHudShadow.draw = false;
                break;
        }
    }

    /// <summary>
    /// Static entry point; the coroutine is started on the instance, because StartCoroutine is an
    /// instance method.
    /// </summary>
    public static void LoadLevel(string levelName)
    {
        gameMaster.StartCoroutine(gameMaster.LevelLoad(levelName));
    }

    /// <summary>
    /// The order matters. LOADING_LEVEL is set before the two-second fade, which locks controls and
    /// hides the HUD. Scores and the collectible list are cleared before the new scene loads. The
    /// last state is TRANSITIONING for the credits, game-over and intro scenes, and RUNNING
    /// otherwise.
    /// </summary>
    IEnumerator LevelLoad(string levelName)
    {
        SetState(GameState.LOADING_LEVEL);
        screenFade.FadeOut(2.0f, Color.black);
        gameVolume.FadeOutSounds(2.0f);
        yield return new WaitForSeconds(2.0f);
        scoreTracker.score = 0;
        scoreTracker.maxScore = 0;
        CollectibleRespawn.ClearList();

        // Start loading
        AsyncOperation loading = Application.LoadLevelAsync(levelName);
        // Resumes once the scene has finished loading; the coroutine keeps running because this
        // object persists across the load.
        yield return loading;
        gameVolume.RestoreSounds();
        
        if(levelName == "00_CreditsScene" || levelName == "00_GameOver" || levelName == "00_Intro")
        {
            SetState(GameState.TRANSITIONING);
        }
        else
        {
            SetState(GameState.RUNNING);
        }

        screenFade.FadeIn(2.0f, Color.black);
    }

    public static void GameRestart()
    {
        gameMaster.StartCoroutine(gameMaster.RestartGame());
    }

    /// <summary>
    /// Resets the score, sets lives to 3 and fades to the title screen. MENU_MAIN is set only after
    /// the two-second fade-in, and until then TRANSITIONING makes Update ignore Return and Escape.
    /// </summary>
    IEnumerator RestartGame()
    {
        scoreTracker.score = 0;
        playerLives.lives = 3;
        SetState(GameState.TRANSITIONING);
        screenFade.FadeOut(1.0f, Color.black);
        yield return new WaitForSeconds(1.0f);
        Application.LoadLevel("00_TitleScreen");
        screenFade.FadeIn(2.0f, Color.black);
        yield return new WaitForSeconds(2.0f);
        SetState(GameState.MENU_MAIN);
        yield break;

    }
}
