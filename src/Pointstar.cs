/*
 * Star pickup that spins in place in a random direction. On the player rocket's first touch it
 * adds one to maincam.curscore, hides its sprite and plays a particle burst, then destroys itself
 * once the burst stops.
 */
using UnityEngine;

public class pointstar : MonoBehaviour {

	//other objects access
	private maincam maincam;
	//global access
	private global global;

	bool atached;

	Vector3 rotaxis;
	float radius;
	int sr = 1;
	float speed = 0.5f;

	ParticleSystem psystem;

	// Use this for initialization
	void Start () {

		global = GameObject.Find("global").GetComponent<global>();
		maincam = GameObject.Find("maincam").GetComponent<maincam>();

		psystem = GetComponent<ParticleSystem>();

		transform.FindChild("effect").GetComponent<ParticleSystem>().Play();

		// Range(0, 100) gives 0 to 99, so sr is 1 for 49 of the 100 values and -1 for the rest.
		if(Random.Range(0, 100) > 50) {
			sr = 1;
		}
		else {
			sr = -1;
		}

		rotaxis = new Vector3(0, 0, 1);
		radius = GetComponent<Renderer>().bounds.size.x / 2;
	}

	void OnTriggerEnter2D(Collider2D other) {

		if(other.tag.Equals("rocketplayer") && !atached) {

			maincam.curscore++;
			GetComponent<SpriteRenderer>().enabled = false;
			psystem.Clear(true);
			psystem.Play();

			if(global.sfx) {
				global.AS_sfxs.clip = global.getstar;
				global.AS_sfxs.Play();
			}

			atached = true;
		}
	}

	void FixedUpdate() {

		if(global.gamepause) {
			return;
		}

		if(atached && psystem.isStopped) {
			Destroy(gameObject);
		}

		// Picks degrees per step so a rim point moves speed units per second; radius 0.5 at a 0.02
		// s step gives about 1.15 degrees.
		float alfa = (speed * Time.deltaTime * 360) / ((2 * Mathf.PI) * radius);
		transform.RotateAround(transform.position, rotaxis, alfa * sr);
	}
}
