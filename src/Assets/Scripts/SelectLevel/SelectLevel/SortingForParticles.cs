/*
 * Puts this particle system's renderer on the "UI" sorting layer, in edit mode as well as at
 * runtime.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SortingForParticles : MonoBehaviour {

	// Use this for initialization
	void Start () {

		GetComponent<ParticleSystem> ().particleSystem.renderer.sortingLayerName = "UI";
			}

}
