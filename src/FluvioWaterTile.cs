/*
 * Forwards each render of this tile to the planar reflection and water base components, which are
 * looked up on the parent object, or on this object when it has no parent, unless already
 * assigned.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Fluvio Example Project/Water4/Water Tile")]
public class FluvioWaterTile : MonoBehaviour {
	public FluvioPlanarReflection reflection;
	public FluvioWaterBase waterBase;
	
	public void Start() {
		AcquireComponents ();
	}
	
	void AcquireComponents() {
		if (!reflection) {		
			if (transform.parent) {
				reflection = transform.parent.GetComponent<FluvioPlanarReflection>();
			} else {
				reflection = transform.GetComponent<FluvioPlanarReflection>();
			}
		}
		
		if (!waterBase) {		
			if (transform.parent) {
				waterBase = transform.parent.GetComponent<FluvioWaterBase>();
			} else {
				waterBase = transform.GetComponent<FluvioWaterBase>();
			}
		}
	}
	
	/// <summary>
	/// Camera.current is the camera rendering this tile, so each camera that draws it triggers its
	/// own pair of calls.
	/// </summary>
	public void OnWillRenderObject() {
		if (reflection)
			reflection.WaterTileBeingRendered (transform, Camera.current);		
		if (waterBase)
			waterBase.WaterTileBeingRendered (transform, Camera.current);		
	}
}
