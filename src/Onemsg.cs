using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message that stays fully visible for 1.5 seconds, fades out over about half a second, then
/// destroys itself.
/// </summary>
public class onemsg : MonoBehaviour {

	float timetohide;
	CanvasGroup cg;

	// Use this for initialization
	void Start() {
		timetohide = Time.time + 1.5f;
		cg = GetComponent<CanvasGroup>();
	}
	
	// Update is called once per frame
	void Update() {

		if(timetohide <= Time.time) {
			cg.alpha = Mathf.MoveTowards(cg.alpha, 0, Time.deltaTime * 2);
			if(cg.alpha <= 0) {
				Destroy(gameObject);
			}
		}
	}

	void FixedUpdate() {
		// Caps the stack of messages: any at sibling index 5 or later is removed.
		if(transform.GetSiblingIndex() >= 5) {
			Destroy(gameObject);
		}
	}
}
