/*
 * Shows a background texture and text label that fade in after Draw and fade out after
 * StopDrawing, resetting to hidden on each level load; OnGUI draws both at the current fade alpha.
 */
using UnityEngine;

public class DisplayText : MonoBehaviour {

	public Texture2D background;
	public string text;
	public float displayTime;
	public GUIStyle style;

	bool draw;
	float fade;
	Rect boxRectangle;

	void Awake()
	{
		text = string.Empty;
		draw = false;
		fade = 0;
		
		boxRectangle = new Rect(Screen.width - (background.width-50), Screen.height - (background.height-100), background.width, background.height);
	}
	
	void Update()
	{
		// Steps clamp fade to 0..1, so a full fade takes one second.
		if(draw)
			fade += Mathf.Min(Time.deltaTime, 1-fade);
		else
			fade -= Mathf.Min(Time.deltaTime, fade);
	}
	
	void OnLevelWasLoaded()
	{
		draw = false;
		fade = 0;
	}
	
	public void Draw(string newText) 
	{
		text = newText;
		
		draw = true;
	}
	
	public void StopDrawing()
	{
		draw = false;	
	}
	
	void OnGUI () 
	{
		GUI.depth = 3;
		GUI.color = new Color(1f, 1f, 1f, fade);
		GUI.DrawTexture(boxRectangle, background, ScaleMode.ScaleToFit);
		GUI.Label(boxRectangle, text, style);
	}
}
