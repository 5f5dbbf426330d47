/*
 * Each frame, including in the editor, copies the specular light's forward direction into the
 * water's shared material as _WorldLightDir, fetching the sibling FluvioWaterBase again if the
 * cached reference is missing.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu ("Fluvio Example Project/Water4/Specular Lighting")]
[RequireComponent (typeof(FluvioWaterBase))]
public class FluvioSpecularLighting : MonoBehaviour {
	public Transform specularLight;
	
	FluvioWaterBase waterBase;
	
	public void Start() {
		waterBase = (FluvioWaterBase) gameObject.GetComponent(typeof(FluvioWaterBase));
	}
	
	public void Update() {
		if (!waterBase)
			waterBase = (FluvioWaterBase) gameObject.GetComponent(typeof(FluvioWaterBase));
		
		if (specularLight && waterBase.sharedMaterial)
			waterBase.sharedMaterial.SetVector("_WorldLightDir", specularLight.transform.forward);
	}
}
