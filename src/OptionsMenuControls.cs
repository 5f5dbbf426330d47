/*
 * Runs an in-game options menu drawn with immediate-mode GUI. OpenOptionsMenu shows it and decides
 * whether the "Return to Main Menu" item is offered. While it is open, LateUpdate reads input
 * every frame and moves the selected item on vertical input. On horizontal input it changes a
 * volume through GameMaster.gameVolume or changes the quality level, and on confirm it returns to
 * the game or restarts. OnGUI draws the dimmed background, labels, value text and a pointer beside
 * the selected item. Layout is computed once in Start from the screen size, and each volume bar is
 * a string rebuilt whenever that volume changes.
 */
using UnityEngine;

public class OptionsMenuControls : MonoBehaviour 
{
	#region Variables
	// Enumeration representing the different menu item.
	public enum OptionsMenuState
	{
		/// <summary>
		/// Declaration order matters, because LateUpdate moves the selection with state + 1 and
		/// state - 1 and wraps between VOLUME_MASTER and the last item, so MAIN_MENU must stay
		/// last.
		/// </summary>
		VOLUME_MASTER,
		VOLUME_SFX,
		VOLUME_MUSIC,
		QUALITY,
		RETURN,
		MAIN_MENU
	}
	
	/// <summary>
	/// The currently highlighted item, and the one that horizontal and confirm input act on.
	/// </summary>
	OptionsMenuState state;
	
	// Flags if the menu is open.
	bool open;
	
	// Flags if the option to return to the main menu would be showed.
	bool returnMainMenuEnabled;
	
	// Texture for the background color.
	Texture2D bkgTexture;
	
	// The menu background that overrides the game.
	Rect screenRect;
	
	// Pointer texture.
	public Texture2D pointerTexture;
	
	// The box that encloses the menu.
	Rect boxPosition;
	
	// The different menu options.
	Rect positionMasterVolume;
	/// <summary>
	/// The bar text holds one "I" per volume step, so a master volume of 7 shows as "IIIIIII"; the
	/// rect places it in the value column.
	/// </summary>
	Rect positionMasterVolumeBar;
	string masterVolumeBar;
	
	Rect positionSFXVolume;
	Rect positionSFXVolumeBar;
	string SFXVolumeBar;
	
	Rect positionMusicVolume;
	Rect positionMusicVolumeBar;
	string musicVolumeBar;

	/// <summary>
	/// qualityValue is the display name of the current quality level, kept in step with
	/// QualitySettings whenever the level changes here.
	/// </summary>
	Rect positionQuality;
	Rect positionQualityValue;
	string qualityValue;

	Rect positionReturn;
	Rect positionMainMenu;
	
	// Menu box texture.
	public Texture2D menuBoxTexture;
	
	// GUI styles.
	public GUIStyle optionsStyle;
	public GUIStyle commandsStyle;
	#endregion

	#region Initialization
	void Start ()
	{
		// Set the initial state.
		open = false;
		
		// The selection starts on "Return to Game"; OpenOptionsMenu resets it there again each
		// time the menu opens.
		state = OptionsMenuState.RETURN;
	
		// Set up the menu background.
		screenRect = new Rect(0, 0, Screen.width, Screen.height);

		// A 1x1 black texture that OnGUI stretches across the whole screen and draws at 70% alpha
		// to dim the game behind the menu.
		bkgTexture = new Texture2D(1,1);
		bkgTexture.SetPixel (0, 0, Color.black);
		bkgTexture.Apply ();

		// Set up the options.
		boxPosition = new Rect(Screen.width/2 - menuBoxTexture.width/2, Screen.height/2 - menuBoxTexture.height/2, 
								menuBoxTexture.width, menuBoxTexture.height); 

		
		// Labels sit 300 px left of the screen centre, with rows 50 px apart from -175 to -25.
		// Each rect is sized to the pointer texture because OnGUI draws the pointer into the same
		// rect as the selected label.
		positionMasterVolume = new Rect(Screen.width/2 - 300, Screen.height/2 - 175, 
										pointerTexture.width, pointerTexture.height); 
		// Value text sits 50 px right of centre on the same row as its label; the quality value
		// below uses 25 px instead.
		positionMasterVolumeBar = new Rect(Screen.width/2 + 50, Screen.height/2 - 175, 
										pointerTexture.width, pointerTexture.height); 
		masterVolumeBar = string.Empty;
		// The bar is built from the volume value at startup, and the same loop is repeated after
		// each change in LateUpdate.
		for(int i = 0; i < GameMaster.gameVolume.gameMasterVolume; i++)
		{
			masterVolumeBar += "I";
		}
		
		positionSFXVolume = new Rect(Screen.width/2 - 300, Screen.height/2 - 125, 
										pointerTexture.width, pointerTexture.height); 

		positionSFXVolumeBar = new Rect(Screen.width/2 + 50, Screen.height/2 - 125, 
		                            pointerTexture.width, pointerTexture.height); 
		SFXVolumeBar = string.Empty;
		for(int i = 0; i < GameMaster.gameVolume.gameSFXVolume; i++)
		{
			SFXVolumeBar += "I";
		}

		positionMusicVolume = new Rect(Screen.width/2 - 300, Screen.height/2 - 75, 
										pointerTexture.width, pointerTexture.height); 
		positionMusicVolumeBar = new Rect(Screen.width/2 + 50, Screen.height/2 - 75, 
										pointerTexture.width, pointerTexture.height); 
		musicVolumeBar = string.Empty;
		for(int i = 0; i < GameMaster.gameVolume.gameMusicVolume; i++)
		{
			musicVolumeBar += "I";
		}
		
		positionQuality = new Rect(Screen.width/2 - 300, Screen.height/2 - 25, 
										pointerTexture.width, pointerTexture.height); 
		positionQualityValue = new Rect(Screen.width/2 + 25, Screen.height/2 - 25, 
		                            pointerTexture.width, pointerTexture.height); 
		// Only levels 0 to 4 get a name; any other level leaves qualityValue unset.
		if(QualitySettings.GetQualityLevel() == 0)
		{
			qualityValue = "Very Low";
		}
		else if(QualitySettings.GetQualityLevel() == 1)
		{
			qualityValue = "Low";
		}
		else if(QualitySettings.GetQualityLevel() == 2)
		{
			qualityValue = "Medium";
		}
		else if(QualitySettings.GetQualityLevel() == 3)
		{
			qualityValue = "High";
		}
		else if(QualitySettings.GetQualityLevel() == 4)
		{
			qualityValue = "Very High";
		} 
		
		// Return and Main Menu sit 70 px and 120 px below the centre, leaving a gap between the
		// settings rows and the command rows.
		positionReturn = new Rect(Screen.width/2 - 300, Screen.height/2 + 45, 
										pointerTexture.width, pointerTexture.height); 
		positionMainMenu = new Rect(Screen.width/2 - 300, Screen.height/2 + 95, 
		                               pointerTexture.width, pointerTexture.height); 
	}
	#endregion
	
	#region Logic
	/// <summary>
	/// The last* copies hold the previous frame's input, so each action fires only on the frame an
	/// axis leaves zero or the confirm input turns on. Holding a direction therefore moves or
	/// changes one step until it is released back to zero.
	/// </summary>
	float inputX, inputY;
	bool inputReturn;
	float lastInputY, lastInputX;
	bool lastInputReturn;

	void LateUpdate()
	{
		if(open)
		{
			// Check for input.
			inputX = Input.GetAxis("Horizontal");
			inputY = Input.GetAxis("Vertical");
			// Return counts while held, but the edge check against lastInputReturn still limits it
			// to one action per press.
			inputReturn = (Input.GetButton("Return") || Input.GetButtonDown("Jump"));
			
			// Navigate through the different menu items appropriately.
			if(inputY < 0 && lastInputY == 0)
			{
				if(state == OptionsMenuState.MAIN_MENU)
				{
					state = OptionsMenuState.VOLUME_MASTER;
				}
				else
				{
					state = state + 1;
					// For example, pressing down on RETURN gives MAIN_MENU; if that item is
					// hidden, it wraps straight to VOLUME_MASTER instead.
					if(state == OptionsMenuState.MAIN_MENU && !returnMainMenuEnabled)
					{
						state = OptionsMenuState.VOLUME_MASTER;
					}
				}
			}
			else if(inputY > 0 && lastInputY == 0)
			{
				// Up from the top wraps to the last visible item, which is RETURN or MAIN_MENU
				// depending on returnMainMenuEnabled.
				if(state == OptionsMenuState.VOLUME_MASTER)
				{
					if(!returnMainMenuEnabled)
					{
						state = OptionsMenuState.RETURN;
					}
					else
					{
						state = OptionsMenuState.MAIN_MENU;
					}
				}
				else
				{
					state = state - 1;
				}
			}
			
			// Update options appropriately.
			if(inputX < 0 && lastInputX == 0)
			{
				switch(state)
				{
					case OptionsMenuState.VOLUME_MASTER:
						// Decrease master volume.
						GameMaster.gameVolume.SetMasterVolume(GameMaster.gameVolume.gameMasterVolume - 1);

						// The bar is rebuilt from the value read back after the setter, so it
						// shows whatever SetMasterVolume actually stored.
						masterVolumeBar = string.Empty;
						for(int i = 0; i < GameMaster.gameVolume.gameMasterVolume; i++)
						{
							masterVolumeBar += "I";
						}
						break;
					case OptionsMenuState.VOLUME_SFX:
						// Decrease sfx volume.
						GameMaster.gameVolume.SetSFXVolume(GameMaster.gameVolume.gameSFXVolume - 1);
                        
						SFXVolumeBar = string.Empty;
						for (int i = 0; i < GameMaster.gameVolume.gameSFXVolume; i++)
						{
							SFXVolumeBar += "I";
						}
						break;
					case OptionsMenuState.VOLUME_MUSIC:
						// Decrease music volume.
						GameMaster.gameVolume.SetMusicVolume(GameMaster.gameVolume.gameMusicVolume - 1);
						musicVolumeBar = string.Empty;
						for(int i = 0; i < GameMaster.gameVolume.gameMusicVolume; i++)
						{
							musicVolumeBar += "I";
						}
						break;
					case OptionsMenuState.QUALITY:
						// Decrease the quality level.
						if(QualitySettings.GetQualityLevel() > 0)
						{
							// Quality is lowered only while above 0, so the level stays within the
							// named range 0 to 4.
							QualitySettings.SetQualityLevel(QualitySettings.GetQualityLevel() - 1);
							if(QualitySettings.GetQualityLevel() == 0)
							{
								qualityValue = "Very Low";
							}
							else if(QualitySettings.GetQualityLevel() == 1)
							{
								qualityValue = "Low";
							}
							else if(QualitySettings.GetQualityLevel() == 2)
							{
								qualityValue = "Medium";
							}
							else if(QualitySettings.GetQualityLevel() == 3)
							{
								qualityValue = "High";
							}
							else if(QualitySettings.GetQualityLevel() == 4)
							{
								qualityValue = "Very High";
							}
						} 
						break;
					default:
						break;
				}
			}
			else if(inputX > 0 && lastInputX == 0)
			{
				switch(state)
				{
					case OptionsMenuState.VOLUME_MASTER:
						// Increase master volume.
						GameMaster.gameVolume.SetMasterVolume(GameMaster.gameVolume.gameMasterVolume + 1);
                        
						masterVolumeBar = string.Empty;
						for(int i = 0; i < GameMaster.gameVolume.gameMasterVolume; i++)
						{
							masterVolumeBar += "I";
						}
						break;
					case OptionsMenuState.VOLUME_SFX:
						// Increase sfx volume.
						GameMaster.gameVolume.SetSFXVolume(GameMaster.gameVolume.gameSFXVolume + 1);
						
						SFXVolumeBar = string.Empty;
						for(int i = 0; i < GameMaster.gameVolume.gameSFXVolume; i++)
						{
							SFXVolumeBar += "I";
						}
						break;
					case OptionsMenuState.VOLUME_MUSIC:
						// Increase music volume.
						GameMaster.gameVolume.SetMusicVolume(GameMaster.gameVolume.gameMusicVolume + 1);
						musicVolumeBar = string.Empty;
						for(int i = 0; i < GameMaster.gameVolume.gameMusicVolume; i++)
						{
							musicVolumeBar += "I";
						}
						break;
					case OptionsMenuState.QUALITY:
						// Increase the quality level.
						if(QualitySettings.GetQualityLevel() < 4)
						{
							// Quality is raised only while below 4, the highest level this menu
							// names.
							QualitySettings.SetQualityLevel(QualitySettings.GetQualityLevel() + 1);
							if(QualitySettings.GetQualityLevel() == 0)
							{
								qualityValue = "Very Low";
							}
							else if(QualitySettings.GetQualityLevel() == 1)
							{
								qualityValue = "Low";
							}
							else if(QualitySettings.GetQualityLevel() == 2)
							{
								qualityValue = "Medium";
							}
							else if(QualitySettings.GetQualityLevel() == 3)
							{
								qualityValue = "High";
							}
							else if(QualitySettings.GetQualityLevel() == 4)
							{
								qualityValue = "Very High";
							}
						}
						break;
					default:
						break;
				}
			}
			
			// Handle the selection of "Return to Game" or "Return to Main Menu".
			if(inputReturn && !lastInputReturn)
			{
				// Only the two command items respond to confirm; the setting rows change only with
				// horizontal input.
				switch(state)
				{
					case OptionsMenuState.RETURN:
						// Close the menu and return to PREVIOUS_STATE.
						open = false;
						// The menu hides itself before handing the game state back, so it stops
						// reading input on the next frame.
						GameMaster.SetState(GameMaster.GameState.PREVIOUS_STATE);
						break;
					case OptionsMenuState.MAIN_MENU:
						// Close the menu and restart the game.
						open = false;
						// Restart is available only when returnMainMenuEnabled made MAIN_MENU
						// reachable.
						GameMaster.GameRestart();
						break;
					default:
						break;
				}
			}
			
			// These are stored after all the checks so that the next frame compares against this
			// frame's input.
			lastInputX = inputX;
			lastInputY = inputY;
			lastInputReturn = inputReturn;
		}
	}
	#endregion 
	
	#region Options Control
	// Close the options menu.
	public void CloseOptionsMenu()
	{
		open = false;
	}

	// Open the options menu.
	public void OpenOptionsMenu(bool enableMainMenu)
	{
		// enableMainMenu controls both whether "Return to Main Menu" is drawn and whether
		// navigation can reach it.
		open = true;
		returnMainMenuEnabled = enableMainMenu;
		state = OptionsMenuState.RETURN;

		// Make sure the user does not submit a selection accidently.
		lastInputReturn = true;
		// Marking confirm as already held means the button press that opened the menu cannot
		// trigger "Return to Game" at once; it must be released and pressed again.
		inputReturn = false;
	}
	#endregion
	
	#region GUI
	/// <summary>
	/// Nothing is drawn while closed, and the whole menu is rebuilt every GUI pass from the cached
	/// rects and strings.
	/// </summary>
	void OnGUI()
	{
		// Check if the menu is open.
		if(open)
		{	
			// Make sure the menu overrides the HUD (and other stuff).
			GUI.depth = 2;

			// Draw the background.
			GUI.color = new Color(1, 1, 1, 0.7f);
			// The background uses the 0.7 alpha tint, and the colour is reset to white right after
			// so the box and labels draw at full opacity.
			GUI.DrawTexture(screenRect, bkgTexture, ScaleMode.StretchToFill);
			GUI.color = Color.white;

			// Draw the box.
			GUI.DrawTexture(boxPosition, menuBoxTexture, ScaleMode.ScaleToFit);
			
			// Draw the options.
			GUI.Label(positionMasterVolume, "Volume Master", optionsStyle); 
			GUI.Label(positionMasterVolumeBar, masterVolumeBar, optionsStyle);  
			
			GUI.Label(positionSFXVolume, "Volume Sound Effects", optionsStyle); 
			GUI.Label(positionSFXVolumeBar, SFXVolumeBar, optionsStyle); 
            
			GUI.Label(positionMusicVolume, "Volume Music", optionsStyle);  
			GUI.Label(positionMusicVolumeBar, musicVolumeBar, optionsStyle);

			GUI.Label(positionQuality, "Quality", optionsStyle);  
			GUI.Label(positionQualityValue, qualityValue, optionsStyle);

			GUI.Label(positionReturn, "Return to Game", commandsStyle);
			if(returnMainMenuEnabled)
			{
				// Drawn only when enabled, which matches the navigation rules in LateUpdate.
				GUI.Label(positionMainMenu, "Return to Main Menu", commandsStyle);
			}

			// Draw the pointer.
			if(state == OptionsMenuState.VOLUME_MASTER)
			{
				// The pointer is drawn into the selected label's own rect, which Start sized to
				// the pointer texture.
				GUI.DrawTexture(positionMasterVolume, pointerTexture, ScaleMode.ScaleAndCrop);
			}
			else if(state == OptionsMenuState.VOLUME_SFX)
			{
				GUI.DrawTexture(positionSFXVolume, pointerTexture, ScaleMode.ScaleAndCrop);
			}
			else if(state == OptionsMenuState.VOLUME_MUSIC)
			{
				GUI.DrawTexture(positionMusicVolume, pointerTexture, ScaleMode.ScaleAndCrop);
			}
			else if(state == OptionsMenuState.QUALITY)
			{
				GUI.DrawTexture(positionQuality, pointerTexture, ScaleMode.ScaleAndCrop);
			}
			else if(state == OptionsMenuState.RETURN)
			{
				GUI.DrawTexture(positionReturn, pointerTexture, ScaleMode.ScaleAndCrop);
			}
			else if(state == OptionsMenuState.MAIN_MENU)
			{
				GUI.DrawTexture(positionMainMenu, pointerTexture, ScaleMode.ScaleAndCrop);
			}
		}
	}
	#endregion
}
