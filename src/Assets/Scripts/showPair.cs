using UnityEngine;

/// <summary>
/// Added by the help to each tile of a free pair: pulses the tile for a moment, then puts it back and removes itself.
/// </summary>
public class showPair : MonoBehaviour {
	float ShowTime = 2f;
	float passed;
	Vector3 startScale;

	void Start () {
		startScale = transform.localScale;
	}

	void Update () {
		passed += Time.deltaTime;
		if (passed >= ShowTime) {
			transform.localScale = startScale;
			Destroy(this);
		} else {
			transform.localScale = startScale * (1.2f + 0.1f * Mathf.Sin(passed * Mathf.PI * 4f));
		}
	}
}
