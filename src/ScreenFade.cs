/*
 * Covers the screen with a tinted full-screen texture whose alpha is changed by coroutines.
 * FadeOut raises alpha to 1 and FadeIn lowers it to 0 over the given seconds. Since the overlay
 * starts opaque, a scene stays hidden until FadeIn runs. The semaphore counter lets a newer fade
 * cancel an older one: each run keeps the value it got and stops once a later fade has raised it.
 */
using UnityEngine;
using System.Collections;

public class ScreenFade : MonoBehaviour {
	Texture2D texture;
	Color color;
	float alpha;
	Rect screenRect;
	bool draw;
	int semaphore;

	void Awake () {
		screenRect = new Rect(0,0,Screen.width,Screen.height);

		texture = new Texture2D(1,1);
		texture.SetPixel(0,0,Color.white);
		texture.Apply();

		draw = true;
		semaphore = 0;
		alpha = 1f;
	}

	void OnGUI () {
		if (draw) {
			GUI.depth = 1;
			GUI.color = new Color(color.r,color.g,color.b,alpha);
			GUI.DrawTexture(screenRect,texture);
		}
	}

	public void FadeOut (float duration, Color fadeColor){
		StartCoroutine(Fade(1f,duration));
		color = fadeColor;
	}
	
	public void FadeIn (float duration, Color fadeColor){
		StartCoroutine(Fade(0f,duration));
		color = fadeColor;
	}

	IEnumerator Fade (float targetAlpha, float duration) {
		semaphore++;
		int currentSemaphore = semaphore;

		if (targetAlpha == 1f) {
			draw = true;

			if (duration <= 0) {
				alpha = targetAlpha;
			}

			while (alpha != targetAlpha) {
				if (currentSemaphore != semaphore) {
					break;
				}
				
				// Each frame adds deltaTime/duration, capped so alpha lands exactly on 1. A 2 s
				// fade at 60 fps adds about 0.008 per frame.
				alpha += Mathf.Min(Time.deltaTime / duration,1f - alpha);
				
				yield return null;
			}
		} else {
			if (duration <= 0) {
				alpha = targetAlpha;
			}

			while (alpha != targetAlpha) {
				if (currentSemaphore != semaphore) {
					break;
				}
				
				alpha -= Mathf.Min(Time.deltaTime / duration,alpha);
				
				yield return null;
			}

			// The overlay is hidden only when this fade reached 0, not when a newer fade cancelled
			// it.
			if (alpha == targetAlpha) {
				draw = false;
			}
		}


	}
}
