/*
 * Runs a full-screen level select menu: a back button across the top row and three level
 * thumbnails below. While open, LateUpdate turns edge-triggered axis input into a grid cell,
 * limits it to levels up to GameSave.lastLevel, maps it to a LevelMenuState and on Return or Jump
 * closes the menu or loads a level; OnGUI draws that state. Nothing shows or reacts until
 * OpenLevelMenu is called.
 */
using UnityEngine;

public class LevelMenuControls : MonoBehaviour {

	public LevelMenuItem level1;
	public LevelMenuItem level2;
	public LevelMenuItem level3;
	
	public Texture2D backTextureInactive;
	public Texture2D backTextureActive;
	public Rect backPosition;
	
	LevelMenuState state;
	
	bool open;
	Texture2D bkgTexture;
	Rect screenRect;
	
	float inputY;
	float lastInputY;
	int yPos;
	float inputX;
	float lastInputX;
	int xPos;
	bool inputReturn;
	bool lastInputReturn;
	
	bool inputEnabled;
	
	public AudioClip accept;
	
	void Start()
	{
		open = false;
		
		state = LevelMenuState.RETURN_1;
		
		inputEnabled = true;
		
		lastInputX = 0;
		lastInputY = 0;
		
		GameMaster.levelMenuControls = this;
		
		screenRect = new Rect(0,0,Screen.width,Screen.height);
		
		// A one-pixel black texture stretched over screenRect serves as the dimming overlay drawn
		// in OnGUI.
		bkgTexture = new Texture2D(1,1);
		bkgTexture.SetPixel(0,0, Color.black);
		bkgTexture.Apply();
		
		backPosition = new Rect(Screen.width/2 - backTextureActive.width/2, 30-backTextureActive.height/2, backTextureActive.width, backTextureActive.height);
		
		// Thumbnails are half-size, centred 300 pixels left of, at and right of screen centre;
		// largeRects keep those centres at full size.
		level1.smallRect = new Rect(Screen.width/2 - 300 - level1.levelTexture.width/4, Screen.height/2 - level1.levelTexture.height/4, level1.levelTexture.width/2, level1.levelTexture.height/2);
		level2.smallRect = new Rect(Screen.width/2 - level2.levelTexture.width/4, Screen.height/2 - level2.levelTexture.height/4, level2.levelTexture.width/2, level2.levelTexture.height/2);
		level3.smallRect = new Rect(Screen.width/2 + 300 - level3.levelTexture.width/4, Screen.height/2 - level3.levelTexture.height/4, level3.levelTexture.width/2, level3.levelTexture.height/2);
		
		level1.largeRect = new Rect(Screen.width/2 - 300 - level1.levelTexture.width/2, Screen.height/2 - level1.levelTexture.height/2, level1.levelTexture.width, level1.levelTexture.height);
		level2.largeRect = new Rect(Screen.width/2 - level2.levelTexture.width/2, Screen.height/2 - level2.levelTexture.height/2, level2.levelTexture.width, level2.levelTexture.height);
		level3.largeRect = new Rect(Screen.width/2 + 300 - level3.levelTexture.width/2, Screen.height/2 - level3.levelTexture.height/2, level3.levelTexture.width, level3.levelTexture.height);
	}
	
	void LateUpdate()
	{
		if(open && inputEnabled)
		{
			inputY = Input.GetAxis("Vertical");
			
			// Moves only when the axis was zero last frame, so holding a direction moves one cell;
			// yPos stays 0..1, xPos 0..2.
			if(inputY < 0 && lastInputY == 0)
			{
				if(yPos < 1){
					yPos = yPos+1;
				}
			}
			else if(inputY > 0 && lastInputY == 0 && yPos > 0)
			{
				yPos--;
			}
			
			inputX = Input.GetAxis("Horizontal");
			
			if(inputX < 0 && lastInputX == 0)
			{
				if(xPos > 0)
				{
					xPos--;
				}
			}
			else if(inputX > 0 && lastInputX == 0 && xPos < 2)
			{
				xPos++;
			}
			
			// Cell index minus two is the level number. Past the last unlocked level, selection
			// jumps to that level's cell: lastLevel 1 gives yPos 1, xPos 0, index 3, LEVEL_1.
			if(3*yPos + xPos - 2 > GameSave.lastLevel)
			{
				yPos = Mathf.FloorToInt((GameSave.lastLevel + 2)/3);
				xPos = (GameSave.lastLevel + 2) % 3;
			}
			
			// Every cell of row 0 maps to a RETURN value, so the whole top row acts as one back
			// button.
			state = (LevelMenuState)(3*yPos + xPos);
			
			inputReturn = Input.GetButtonDown("Return") || Input.GetButtonDown("Jump");
			
			// OpenLevelMenu sets lastInputReturn to true, so a press on the first open frame is
			// not taken as a selection.
			if(inputReturn && !lastInputReturn)
			{
				switch(state)
				{
					case LevelMenuState.RETURN_1:
					case LevelMenuState.RETURN_2:
					case LevelMenuState.RETURN_3:
						open = false;
						GameMaster.SetState(GameMaster.GameState.PREVIOUS_STATE);
						break;
					case LevelMenuState.LEVEL_1:
						AudioSource.PlayClipAtPoint(accept, Vector3.zero, GameMaster.gameVolume.gameSFXVolume/10.0f);
						// Blocks further input while the level loads; only Start sets it back to
						// true.
						inputEnabled = false;
						GameMaster.LoadLevel("01_GreenMeadow");
						break;
					case LevelMenuState.LEVEL_2:
						AudioSource.PlayClipAtPoint(accept, Vector3.zero, GameMaster.gameVolume.gameSFXVolume/10.0f);
						inputEnabled = false;
						GameMaster.LoadLevel("02_GreenSpace");
						break;
					case LevelMenuState.LEVEL_3:
						AudioSource.PlayClipAtPoint(accept, Vector3.zero, GameMaster.gameVolume.gameSFXVolume/10.0f);
						inputEnabled = false;
						GameMaster.LoadLevel("03_GreenMarsh");
						break;
					default:
						break;
				}
			}
			
			lastInputY = inputY;
			lastInputX = inputX;
			lastInputReturn = inputReturn;
		}
	}
	
	public void OpenLevelMenu()
	{
		open = true;
		state = LevelMenuState.RETURN_1;
		lastInputReturn = true;
		inputReturn = false;
	}
	
	public void CloseLevelMenu()
	{
		open = false;
	}
	
	void OnGUI () {
		if(open)
		{
			// A depth of 2 draws this above GUI at depth 3, such as DisplayText.
			GUI.depth = 2;
			
			GUI.color = new Color(1f,1f,1f,0.7f);
			GUI.DrawTexture(screenRect, bkgTexture);
			
			GUI.color = Color.white;
			
			if(state == LevelMenuState.RETURN_1 || state == LevelMenuState.RETURN_2 || state == LevelMenuState.RETURN_3)
			{
				GUI.DrawTexture(backPosition, backTextureActive, ScaleMode.ScaleToFit);
			}
			else
			{
				GUI.DrawTexture(backPosition, backTextureInactive, ScaleMode.ScaleToFit);
			}
			
			// All thumbnails are drawn grayed, then the selected level is drawn again in white at
			// its large size on top.
			GUI.color = Color.gray;
			
			GUI.DrawTexture(level1.smallRect, level1.levelTexture, ScaleMode.ScaleToFit);
			GUI.DrawTexture(level2.smallRect, level2.levelTexture, ScaleMode.ScaleToFit);
			GUI.DrawTexture(level3.smallRect, level3.levelTexture, ScaleMode.ScaleToFit);
			
			GUI.color = Color.white;
			
			if(state == LevelMenuState.LEVEL_1)
			{
				GUI.DrawTexture(level1.largeRect, level1.levelTexture, ScaleMode.ScaleToFit);
			}
			else if(state == LevelMenuState.LEVEL_2)
			{
				GUI.DrawTexture(level2.largeRect, level2.levelTexture, ScaleMode.ScaleToFit);
			}
			else if(state == LevelMenuState.LEVEL_3)
			{
				GUI.DrawTexture(level3.largeRect, level3.levelTexture, ScaleMode.ScaleToFit);
			}
		}
	}
	
	/// <summary>
	/// Order matters: the value is read as 3*yPos + xPos, so the first three fill the top row and
	/// the last three the level row.
	/// </summary>
	enum LevelMenuState
	{
		RETURN_1,
		RETURN_2,
		RETURN_3,
		LEVEL_1,
		LEVEL_2,
		LEVEL_3
	}
	
	[System.Serializable]
	public class LevelMenuItem
	{
		public Texture2D levelTexture;
		public Rect largeRect;
		public Rect smallRect;
	}
}
