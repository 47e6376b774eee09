/*
 * Moves the object from point to point along points at motionspeed units per fixed step second,
 * pausing at each point for its pointsdelay entry. With joinends set, the path loops from the last
 * point back to the first; otherwise it runs back and forth. Both arrays must be the same length
 * and hold at least two points, or the script stays idle. In the editor, gizmos draw each leg with
 * an arrow at its midpoint.
 */
using UnityEngine;

public class motion : MonoBehaviour {
	private global global;
	public Transform[] points;
	public float[] pointsdelay;
	public bool joinends;
	public float motionspeed;

	private Transform nexttarget;
	private int nexttargetid;
	/// <summary>
	/// +1 moves to higher indices and -1 to lower ones; only the back-and-forth mode flips it.
	/// </summary>
	private int motiondirection = 1;
	/// <summary>
	/// -1 means the pause at the current target has not been scheduled yet; otherwise it holds the
	/// fixedTime when the pause ends.
	/// </summary>
	private float delay = -1f;
	void Start () {
		global = GameObject.Find ("global").GetComponent<global>();
		// Each point needs a matching delay entry and at least two points; otherwise setup stops
		// and FixedUpdate does nothing.
		if (points.Length < 2 || points.Length!=pointsdelay.Length){
			Debug.LogError ("Array count error in motion.cs!");
			return;
		}
		transform.position = points [0].position;
		nexttarget = points [1];
		nexttargetid = 1;
	}
	void FixedUpdate () {
		if (points.Length < 2 || points.Length!=pointsdelay.Length){
			return;
		}
		if (transform.position != nexttarget.position) {
			transform.position = Vector3.MoveTowards (transform.position, nexttarget.position, motionspeed * Time.fixedDeltaTime);
		} else if (delay < 0){
			if (pointsdelay[nexttargetid] <= 0){
				delay = Time.fixedTime;
			}else{
				delay = Time.fixedTime + pointsdelay[nexttargetid];
			}
		}else{
			if (Time.fixedTime>=delay){
				// Looping mode wraps from the last index to 0 and otherwise adds motiondirection,
				// which stays +1 in this mode.
				if (joinends) {
					if (nexttargetid>=points.Length-1){
						nexttargetid = 0;
					}else{
						nexttargetid+=motiondirection;
					}
				} else {
					// Reverses at either end: with 3 points the targets run 1, 2, 1, 0, 1, 2.
					if (nexttargetid>=points.Length-1) {
						motiondirection = motiondirection * -1;
					}
					if (nexttargetid<=0) {
						motiondirection = motiondirection * -1;
					}
					nexttargetid+=motiondirection;
				}
				nexttarget = points[nexttargetid];
				delay=-1f;
			}
		}
	}
	void OnDrawGizmos() {
		global = GameObject.Find ("global").GetComponent<global>();
		Gizmos.color = Color.white;
		Vector3 pstart, pend, smid, sdir, arrowtop;
		// Same array check as at runtime, logged on every gizmo draw while it fails.
		if (points.Length < 2 || points.Length!=pointsdelay.Length){
			Debug.LogError ("Array count error in motion.cs!");
			return;
		}
		// ptr1 keeps the first point for the closing leg; ptr2 follows the previous point while
		// walking the array.
		Transform ptr1 = null;
		Transform ptr2 = null;
		for (int index = 0; index < points.Length; index++) {
			if (index <= 0){
				ptr1 = points[index];
				ptr2 = points[index];
			}else{
				pstart = new Vector3(ptr2.position.x, (ptr2.position.y), 1);
				pend = new Vector3(points[index].position.x, points[index].position.y, 1);
				Gizmos.DrawLine(pstart, pend);
				ptr2 = points[index];
				smid = (pend + pstart)/2;
				sdir = (pend-pstart);
				sdir.Normalize();
				arrowtop = smid + sdir*0.2f;
				// Arrowhead triangle: tip 0.2 ahead of the leg midpoint, base corners 0.2 behind
				// it and offset 0.15 to each side at right angles to the leg.
				float alfa = (Mathf.Atan(sdir.y/sdir.x) * Mathf.Rad2Deg)+90;
				Vector3 arrowright = smid - sdir*0.2f + (Vector3)global.get_vd(alfa,0.15f);
				alfa = (Mathf.Atan(sdir.y/sdir.x) * Mathf.Rad2Deg)-90;
				Vector3 arrowleft = smid - sdir*0.2f + (Vector3)global.get_vd(alfa,0.15f);
				Gizmos.DrawLine(arrowtop,arrowright);
				Gizmos.DrawLine(arrowtop,arrowleft);
				Gizmos.DrawLine(arrowright,arrowleft);					
			}
		}
		// Draws the closing leg from the last point back to the first, with the same arrowhead.
		if (joinends) {
			pstart = new Vector3(ptr2.position.x, (ptr2.position.y), 1);
			pend = new Vector3(ptr1.position.x, ptr1.position.y, 1);
			Gizmos.DrawLine(pstart, pend);
			smid = (pend + pstart)/2;
			sdir = (pend-pstart);
			sdir.Normalize();
			arrowtop = smid + sdir*0.2f;
			float alfa = (Mathf.Atan(sdir.y/sdir.x) * Mathf.Rad2Deg)+90;
			Vector3 arrowright = smid - sdir*0.2f + (Vector3)global.get_vd(alfa,0.15f);
			alfa = (Mathf.Atan(sdir.y/sdir.x) * Mathf.Rad2Deg)-90;
			Vector3 arrowleft = smid - sdir*0.2f + (Vector3)global.get_vd(alfa,0.15f);
			Gizmos.DrawLine(arrowtop,arrowright);
			Gizmos.DrawLine(arrowtop,arrowleft);
			Gizmos.DrawLine(arrowright,arrowleft);					
		}
	}
}
