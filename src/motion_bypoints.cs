/*
 * Moves the object from points[0] through the other points at motionspeed, pausing on each arrival
 * for that point's pointsdelay entry. It then either wraps back to the start (joinends) or
 * reverses along the path. Both arrays must have the same length of at least two; otherwise Start
 * logs an error and FixedUpdate does nothing. A delay of -1 marks the mover as not waiting, and
 * the editor gizmo draws the path with direction arrows.
 */
using System;
using UnityEngine;

public class motion_bypoints : MonoBehaviour {

	//global access
	private global global;

	//origin = points[0]
	public Transform[] points;
	public float[] pointsdelay;
	public bool joinends;
	public float motionspeed;

	Transform nexttarget;
	int nexttargetid;
	int motiondirection = 1;
	float delay = -1;

	// Use this for initialization
	void Start() {

		global = GameObject.Find("global").GetComponent<global>();

		if (points.Length < 2 || points.Length != pointsdelay.Length) {
			Debug.LogError("Array count error in motion.cs!");
			return;
		}

		transform.position = points[0].position;
		nexttarget = points[1];
		nexttargetid = 1;
	}

	void FixedUpdate() {

		if (points.Length < 2 || points.Length != pointsdelay.Length) {
			return;
		}

		if(transform.position != nexttarget.position) {
			transform.position = Vector3.MoveTowards(transform.position, nexttarget.position, motionspeed * Time.fixedDeltaTime);
		}

		else {

			// The first step at the target sets the wait deadline. A zero or negative delay still
			// holds the object for one physics step, because the advance only happens on the next
			// call.
			if(delay < 0) {

				if(pointsdelay[nexttargetid] <= 0) {
					delay = Time.fixedTime;
				}

				else {
					delay = Time.fixedTime + pointsdelay[nexttargetid];
				}
			}

			else if(Time.fixedTime >= delay) {

				if(joinends) {

					// With three points the targets run 1, 2, 0, 1 and so on.
					if(nexttargetid >= points.Length - 1) {
						nexttargetid = 0;
					}

					else {
						nexttargetid = nexttargetid + motiondirection;
					}
				}

				else {

					// Reverses at either end: with three points the targets run 1, 2, 1, 0, 1 and
					// so on.
					if(nexttargetid >= points.Length - 1) {
						motiondirection = motiondirection * -1;
					}
					
					if(nexttargetid <= 0) {
						motiondirection = motiondirection * -1;
					}
					
					nexttargetid = nexttargetid + motiondirection;
				}

				nexttarget = points[nexttargetid];
				delay = -1;
			}
		}
	}

	//draws motion ways
	void OnDrawGizmos() {

		// Looked up here as well because gizmos are drawn in the editor before Start has run.
		global = GameObject.Find("global").GetComponent<global>();

		Gizmos.color = Color.white;

		Vector3 pstart;
		Vector3 pend;
		Vector3 smid;
		Vector3 sdir;

		Transform ptr1 = null;
		Transform ptr2 = null;

		if (points.Length < 2 || points.Length != pointsdelay.Length) {
			Debug.LogError("Array count error in motion.cs!");
			return;
		}

		// Keeps the object snapped to points[0] outside play mode, keeping its own z.
		if (!Application.isPlaying && (transform.position.x != points[0].position.x || transform.position.y != points[0].position.y)) {
			transform.position = new Vector3(points[0].position.x, points[0].position.y, transform.position.z);
		}

		// ptr1 stays on points[0] for the closing segment, while ptr2 trails one point behind to
		// start each segment drawn at z 1.
		for(int index=0; index < points.Length; index++) {

			if(index <= 0) {
				ptr1 = points[index];
				ptr2 = points[index];
			}

			else {

				pstart = new Vector3(ptr2.position.x, ptr2.position.y, 1);
				pend = new Vector3(points[index].position.x, points[index].position.y, 1);
				Gizmos.DrawLine(pstart, pend);
				ptr2 = points[index];

				smid = (pend + pstart) / 2;
				sdir = pend - pstart;
				sdir.Normalize();

				// Draws an arrowhead at the segment midpoint: the tip sits 0.2 ahead along the
				// direction, and the two base corners sit 0.2 behind, each offset by global.get_vd
				// at the two perpendicular angles.
				Vector3 arrowtop = smid + sdir * 0.2f;
				float alfa = Mathf.Rad2Deg * Mathf.Atan(sdir.y / sdir.x) + 90;
				Vector3 arrowright = smid - sdir * 0.2f + (Vector3)global.get_vd(alfa, 0.15f);
				alfa = Mathf.Rad2Deg * Mathf.Atan(sdir.y / sdir.x) - 90;
				Vector3 arrowleft = smid - sdir * 0.2f + (Vector3)global.get_vd(alfa, 0.15f);

				Gizmos.DrawLine(arrowtop, arrowright);
				Gizmos.DrawLine(arrowtop, arrowleft);
				Gizmos.DrawLine(arrowright, arrowleft);
			}
		}

		if(joinends) {

			pstart = new Vector3(ptr2.position.x, ptr2.position.y, 1);
			pend = new Vector3(ptr1.position.x, ptr1.position.y, 1);
			Gizmos.DrawLine(pstart, pend);

			smid = (pend + pstart) / 2;
			sdir = pend - pstart;
			sdir.Normalize();

			Vector3 arrowtop = smid + sdir * 0.2f;
			float alfa = Mathf.Rad2Deg * Mathf.Atan(sdir.y / sdir.x) + 90;
			Vector3 arrowright = smid - sdir * 0.2f + (Vector3)global.get_vd(alfa, 0.15f);
			alfa = Mathf.Rad2Deg * Mathf.Atan(sdir.y / sdir.x) - 90;
			Vector3 arrowleft = smid - sdir * 0.2f + (Vector3)global.get_vd(alfa, 0.15f);

			Gizmos.DrawLine(arrowtop, arrowright);
			Gizmos.DrawLine(arrowtop, arrowleft);
			Gizmos.DrawLine(arrowright, arrowleft);
		}
	}
}
