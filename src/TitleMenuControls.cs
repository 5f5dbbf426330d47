/*
 * Runs the title screen: a splash state followed by a five-item menu drawn with active and
 * inactive textures. Start registers the instance with GameMaster, lays out the items from the
 * bottom of the screen, and enables input only after a two-second delay. Update does nothing while
 * isPaused from the Pausable base is set or while controls are disabled. Otherwise it moves the
 * selection on vertical input and acts on a confirm press. The first confirm leaves the splash,
 * and later ones start the first level, switch GameMaster state for the level select or options
 * menus, fade into the credits scene, or quit.
 */
using UnityEngine;
using System.Collections;

public class TitleMenuControls : Pausable 
{
	#region Variables
	#region Menu Enumeration
	// Main menu initial state tracker.
	enum MainMenuState
	{
		/// <summary>
		/// Navigation steps with state + 1 and state - 1 and wraps between START and EXIT, so those
		/// five must stay contiguous and in this order. OPTIONS_MENU_OPEN and BEFORE_START sit
		/// outside that loop and block navigation.
		/// </summary>
		OPTIONS_MENU_OPEN,
		BEFORE_START,
		START,
		LEVEL_SELECT,
		OPTIONS, 
		CREDITS,
		EXIT
	}
	#endregion
	
	#region Menu Option Storage Class
	/// <summary>
	/// Serializable so each item's textures can be set in the inspector; Start overwrites position
	/// from the active texture's size.
	/// </summary>
	[System.Serializable]
	public class MenuItem
	{
		// The position where the texture would be drawn and its draw state.
		public Rect position;
		
		public Texture2D inactiveTexture;
		public Texture2D activeTexture;
	}
	#endregion
	
	/// <summary>
	/// The selected item, or BEFORE_START while the splash shows.
	/// </summary>
	MainMenuState state;

	// Flag for if the menu is up.
	bool open;
	
	// Background texture for the title menu.
	public Texture2D bkgTexture;
	public Rect bkgPosition;

	// The menu item options.
	public MenuItem start;
	public MenuItem levelSelect;
	public MenuItem options;
	public MenuItem credits;
	public MenuItem exit;

	/// <summary>
	/// The previous frame's vertical axis; a move happens only when it was exactly zero, so holding
	/// a direction moves one item.
	/// </summary>
	float lastInputY;

	// Flag if the menu controls are enabled.
	public bool controlsEnabled;

	// Accept audio.
	public AudioClip accept;
	#endregion
	
	#region Initialization
	// Setup the variables.
	void Start()
	{
		// Starting on BEFORE_START hides the menu in OnGUI until the first confirm.
		state = MainMenuState.BEFORE_START;
		GameMaster.titleMenuControls = this;

		lastInputY = 0;

		controlsEnabled = false;

		// The background is centred horizontally and anchored to the bottom edge of the screen.
		bkgPosition = new Rect(Screen.width/2 - bkgTexture.width/2, 
		                    Screen.height - bkgTexture.height, 
		                    bkgTexture.width, bkgTexture.height); 

		// Rows are measured up from the bottom of the screen, from 430 px for Start to 100 px for
		// Exit; levelSelect and exit are shifted right by 23 and 39 px.
		start.position = new Rect(Screen.width/2 - start.activeTexture.width/2, 
		                          Screen.height - 430, 
		                          start.activeTexture.width, start.activeTexture.height); 

		levelSelect.position = new Rect(Screen.width/2 - levelSelect.activeTexture.width/2 + 23, 
		                                Screen.height - 330, 
		                                levelSelect.activeTexture.width, levelSelect.activeTexture.height); 

		options.position = new Rect(Screen.width/2 - options.activeTexture.width/2, 
		                            Screen.height - 246, 
		                            options.activeTexture.width, options.activeTexture.height); 

		credits.position = new Rect(Screen.width/2 - credits.activeTexture.width/2, 
		                            Screen.height - 170, 
		                            credits.activeTexture.width, credits.activeTexture.height); 

		exit.position = new Rect(Screen.width/2 - exit.activeTexture.width/2 + 39, 
		                         Screen.height - 100, 
		                         exit.activeTexture.width, exit.activeTexture.height); 

		// Input stays off until FadeIn sets controlsEnabled two seconds later.
		StartCoroutine(FadeIn());
	}
	#endregion
	
	#region Logic
	void Update()
	{
		if(isPaused)
			return;

		if(!controlsEnabled)
			return;

		float inputY = Input.GetAxis("Vertical");

		// Make sure we are not on the splash screen.
		if(state != MainMenuState.BEFORE_START && state != MainMenuState.OPTIONS_MENU_OPEN)
		{
			// Select between menu items.
			if(inputY < 0 && lastInputY == 0)
			{
				// Down from EXIT wraps to START, and up from START wraps to EXIT.
				if(state == MainMenuState.EXIT)
				{
					state = MainMenuState.START;
				}
				else
				{
					state = state + 1;
				}
			}
			else if(inputY > 0 && lastInputY == 0)
			{
				if(state == MainMenuState.START)
				{
					state = MainMenuState.EXIT;
				}
				else
				{
					state = state - 1;
				}
			}
		}

		// Make the selection.
		bool input = (Input.GetButtonDown("Return") || Input.GetButtonDown("Jump"));
		// Both buttons use GetButtonDown, so a held button acts only once, on the frame it goes
		// down.
		if(input)
		{
			switch(state)
			{
				// The first confirm only reveals the menu with START selected; it starts nothing.
				case MainMenuState.BEFORE_START:
					state = MainMenuState.START;
					break;
				case MainMenuState.START:
					// The accept sound's volume is the SFX setting divided by 10, so a setting of
					// 7 plays it at 0.7.
					AudioSource.PlayClipAtPoint(accept, Vector3.zero, GameMaster.gameVolume.gameSFXVolume / 10f);
					GameMaster.LoadLevel("01_GreenMeadow");
					break;
				case MainMenuState.LEVEL_SELECT:
					GameMaster.SetState(GameMaster.GameState.MENU_LEVEL);
					break;
				case MainMenuState.OPTIONS:
					GameMaster.SetState(GameMaster.GameState.MENU_OPTIONS);
					break;
				case MainMenuState.CREDITS:
					AudioSource.PlayClipAtPoint(accept, Vector3.zero, GameMaster.gameVolume.gameSFXVolume / 10f);
					// The scene change runs as a coroutine so the fade-out can finish first.
					StartCoroutine(LoadCredits());
					break;
				case MainMenuState.EXIT:
					Application.Quit();
					break;
				default:
					break;
			}
		}

		// This is recorded even on frames with no move, so the next frame's edge test sees the
		// current axis value.
		lastInputY = inputY;
	}
	#endregion

	IEnumerator FadeIn()
	{
		yield return new WaitForSeconds(2);
		controlsEnabled = true;
	}

	/// <summary>
	/// The game is marked TRANSITIONING before fading to black over two seconds. The coroutine then
	/// loads the credits scene, sets CREDITS, and fades back in over one second.
	/// </summary>
	IEnumerator LoadCredits()
	{
		GameMaster.SetState(GameMaster.GameState.TRANSITIONING);
		GameMaster.screenFade.FadeOut(2f, Color.black);
		yield return new WaitForSeconds(2);
		Application.LoadLevel("00_CreditsScene");
		GameMaster.SetState(GameMaster.GameState.CREDITS);
		GameMaster.screenFade.FadeIn(1f, Color.black);
	}
	
	#region GUI
	void OnGUI()
	{
		// The splash state draws nothing from this component.
		if(state != MainMenuState.BEFORE_START)
		{
			GUI.DrawTexture(bkgPosition, bkgTexture, ScaleMode.ScaleToFit);

			// GUI depth so that the menu option is visible.
			GUI.depth = 3;

			// Exit.
			if(state == MainMenuState.EXIT)
			{
				// Each item shows its active texture only while it is selected; the other four
				// items use their inactive textures.
				GUI.DrawTexture(exit.position, exit.activeTexture);
			}
			else
			{
				GUI.DrawTexture(exit.position, exit.inactiveTexture);
			}

			// Credits
			if(state == MainMenuState.CREDITS)
			{
				GUI.DrawTexture(credits.position, credits.activeTexture);
			}
			else
			{
				GUI.DrawTexture(credits.position, credits.inactiveTexture);
			}

			// Options.
			if(state == MainMenuState.OPTIONS)
			{
				GUI.DrawTexture(options.position, options.activeTexture);
			}
			else
			{
				GUI.DrawTexture(options.position, options.inactiveTexture);
			}

			// Level Select.
			if(state == MainMenuState.LEVEL_SELECT)
			{
				GUI.DrawTexture(levelSelect.position, levelSelect.activeTexture);
			}
			else
			{
				GUI.DrawTexture(levelSelect.position, levelSelect.inactiveTexture);
			}

			// Start.
			if(state == MainMenuState.START)
			{
				GUI.DrawTexture(start.position, start.activeTexture);
			}
			else
			{
				GUI.DrawTexture(start.position, start.inactiveTexture);
			}
		}
	}
	#endregion
}
