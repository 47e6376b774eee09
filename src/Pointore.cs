/*
 * Ore pickup that slowly spins its core. When the player rocket first touches it, it records
 * uIndex in maincam.ores and follows the rocket while shrinking, then destroys itself once its
 * particles finish. The trigger handler sets attached and plt, and FixedUpdate drives the
 * shrinking and following from that state.
 */
using UnityEngine;

public class pointore : MonoBehaviour {

	class infoRay {
		public int angle;
		public float minLength;
		public float maxLength;
		public float curLength;
		public LineRenderer ray;
		public int direction = 1;
	}

	//global access
	private global global;
	//other objects access
	private maincam maincam;

	public int uIndex;
	GameObject orecore;
	[HideInInspector]
	public bool attached;
	Transform plt;
	Vector3 apos;

	// Use this for initialization
	void Start () {

		global = GameObject.Find("global").GetComponent<global>();
		maincam = GameObject.Find("maincam").GetComponent<maincam>();

		orecore = transform.FindChild("orecore").gameObject;

		apos = new Vector3();
	}
	
	// Update is called once per frame
	void FixedUpdate () {

		if(global.gamepause) {
			return;
		}

		// Converts 0.01 radians per second into degrees per step; at a 0.02 s step that is about
		// 0.0115 degrees, applied clockwise.
		float alfa = (0.01f * Time.fixedDeltaTime) * 360 / (2 * Mathf.PI);
		orecore.transform.Rotate(Vector3.forward, -1 * alfa);

		if(attached) {

			if(GetComponent<ParticleSystem>().isStopped) {
				Destroy(gameObject);
			}

			if(transform.localScale.x > 0) {
				transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.zero, 1.5f * Time.fixedDeltaTime);
			}

			else {
				transform.localScale = Vector3.zero;
				// Turning looping off lets the particles run out, so isStopped becomes true and
				// the check above destroys the object.
				GetComponent<ParticleSystem>().loop = false;
			}

			if(plt != null) {
				apos.Set(plt.position.x, plt.position.y, 0);
			}

			// apos keeps the last known rocket position if plt is gone.
			transform.position = apos;
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		
		if(other.tag == "rocketplayer" && !attached) {
			
			plt = other.transform;
			
			transform.FindChild("oreeffect").GetComponent<ParticleSystem>().Stop();
			
			if(!maincam.ores.Contains(uIndex)) {
				maincam.ores.Add(uIndex);
			}
			
			if(global.sfx) {
				global.AS_sfxs.clip = global.getastronaut;
				global.AS_sfxs.Play();
			}
			
			attached = true;
		}
	}
}
