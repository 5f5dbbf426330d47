/*
 * Sets the terrain's detail draw distance from the current quality level on load. Pressing Q
 * cycles quality through levels 0 to 4, wrapping back to 0 and updating the terrain the same way.
 */
using UnityEngine;

public class QualitySettingsObject : MonoBehaviour {
	public Terrain terrain;
	int quality;

	void Awake () {
		quality = QualitySettings.GetQualityLevel();

		if (terrain != null) {
			// Levels 0 and 1 hide detail objects, while 2, 3 and 4 draw them out to 50, 125 and
			// 250 units. Any other level leaves the distance as it was.
			if (quality == 0) {
				terrain.detailObjectDistance = 0f;
			} else if (quality == 1) {
				terrain.detailObjectDistance = 0f;
			} else if (quality == 2) {
				terrain.detailObjectDistance = 50f;
			} else if (quality == 3) {
				terrain.detailObjectDistance = 125f;
			} else if (quality == 4) {
				terrain.detailObjectDistance = 250f;
			}
		}
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Q)) {
			quality++;

			if (quality > 4) {
				quality = 0;
			}

			// The second argument tells Unity to also apply expensive changes such as
			// anti-aliasing.
			QualitySettings.SetQualityLevel(quality,true);

			if (terrain != null) {
				if (quality == 0) {
					terrain.detailObjectDistance = 0f;
				} else if (quality == 1) {
					terrain.detailObjectDistance = 0f;
				} else if (quality == 2) {
					terrain.detailObjectDistance = 50f;
				} else if (quality == 3) {
					terrain.detailObjectDistance = 125f;
				} else if (quality == 4) {
					terrain.detailObjectDistance = 250f;
				}
			}
		}
	}
}
