/*
 * Waits a tenth of a second, plays the attached animation once, then destroys its own object when
 * that animation finishes.
 */
using UnityEngine;

public class amounadded : MonoBehaviour {
	private float timetohide;
	private bool hiding = false;
	
	void Start () {
		timetohide = Time.time + 0.1f;
	}
	
	void Update () {
		if(!hiding)
		if(timetohide <= Time.time)
		{
			GetComponent<Animation>().Play();
			hiding = true;					
		}
	}
	
	void FixedUpdate() {
		if(!GetComponent<Animation>().isPlaying)
			if(hiding)
				Destroy(gameObject);
	}
}
