/*
 * Disables vsync, caps the frame rate at 60, then slowly spins the object clockwise about its
 * local z axis.
 */
using UnityEngine;
using UnityEngine.UI;

//vsync issue
public class preloader : MonoBehaviour {

	// Use this for initialization
	void Start () {
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;
	}

	void FixedUpdate() {

		float alfa = (0.05f * Time.fixedDeltaTime) * 360 / (2 * Mathf.PI);
		transform.RotateAroundLocal(Vector3.forward, -1 * alfa);
	}

}
