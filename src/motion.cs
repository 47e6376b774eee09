using UnityEngine;

/// <summary>
/// Moves the object along the points array, waiting at each point for its delay, either looping
/// back to the first point or going back and forth.
/// </summary>
public class motion : MonoBehaviour {
	private global global;
	public Transform[] points;
	public float[] pointsdelay;
	public bool joinends;
	public float motionspeed;

	private Transform nexttarget;
	private int nextragetid;
	private int motiondirection = 1;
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
		nextragetid = 1;
	}
	void FixedUpdate () {
		if (points.Length < 2 || points.Length!=pointsdelay.Length){
			return;
		}
		// Exact equality works because MoveTowards lands on the target once it is within one step.
		if (transform.position != nexttarget.position) {
			transform.position = Vector3.MoveTowards (transform.position, nexttarget.position, motionspeed * Time.fixedDeltaTime);
		} else if (delay < 0){
			// Zero or negative delays leave on the next physics step.
			if (pointsdelay[nextragetid] <= 0){
				delay = Time.fixedTime;
			}else{
				delay = Time.fixedTime + pointsdelay[nextragetid];
			}
		}else{
			if (Time.fixedTime>=delay){
				// With joinends the path runs 0, 1, ... last, 0; motiondirection stays 1 here.
				if (joinends) {
					if (nextragetid>=points.Length-1){
						nextragetid = 0;
					}else{
						nextragetid+=motiondirection;
					}
				} else {
					// Without joinends the direction flips at either end, giving 0, 1, 2, 1, 0, 1
					// for three points.
					if (nextragetid>=points.Length-1) {
						motiondirection = motiondirection * -1;
					}
					if (nextragetid<=0) {
						motiondirection = motiondirection * -1;
					}
					nextragetid+=motiondirection;
				}
				nexttarget = points[nextragetid];
				delay=-1f;
			}
		}
	}
	void OnDrawGizmos() {
		global = GameObject.Find ("global").GetComponent<global>();
		Gizmos.color = Color.white;
		Vector3 _p0t, _p1t, _mp, _m, _n;
		if (points.Length < 2 || points.Length!=pointsdelay.Length){
			Debug.LogError ("Array count error in motion.cs!");
			return;
		}
		Transform _f = null;
		Transform _pt = null;
		for (int _i = 0; _i < points.Length; _i++) {
			if (_i <= 0){
				_f = points[_i];
				_pt = points[_i];
			}else{
				// Points are drawn at z = 1 so only their x and y positions matter.
				_p0t = new Vector3(_pt.position.x, (_pt.position.y), 1);
				_p1t = new Vector3(points[_i].position.x, points[_i].position.y, 1);
				Gizmos.DrawLine(_p0t, _p1t);
				_pt = points[_i];
				_mp = (_p1t + _p0t)/2;
				_m = (_p1t-_p0t);
				_m.Normalize();
				_n = _mp + _m*0.2f;
				// Atan of y/x only covers -90 to 90 degrees; adding and subtracting 90 puts the
				// two back corners on either side of the segment, so the arrowhead shape is the
				// same for either direction.
				float _hx3 = (Mathf.Atan(_m.y/_m.x) * Mathf.Rad2Deg)+90;
				Vector3 _n2 = _mp - _m*0.2f + (Vector3)global.get_vd(_hx3,0.15f);
				_hx3 = (Mathf.Atan(_m.y/_m.x) * Mathf.Rad2Deg)-90;
				Vector3 _n3 = _mp - _m*0.2f + (Vector3)global.get_vd(_hx3,0.15f);
				Gizmos.DrawLine(_n,_n2);
				Gizmos.DrawLine(_n,_n3);
				Gizmos.DrawLine(_n2,_n3);					
			}
		}
		// The closing segment from the last point back to the first is drawn only when the path
		// loops.
		if (joinends) {
			_p0t = new Vector3(_pt.position.x, (_pt.position.y), 1);
			_p1t = new Vector3(_f.position.x, _f.position.y, 1);
			Gizmos.DrawLine(_p0t, _p1t);
			_mp = (_p1t + _p0t)/2;
			_m = (_p1t-_p0t);
			_m.Normalize();
			_n = _mp + _m*0.2f;
			float _hx3 = (Mathf.Atan(_m.y/_m.x) * Mathf.Rad2Deg)+90;
			Vector3 _n2 = _mp - _m*0.2f + (Vector3)global.get_vd(_hx3,0.15f);
			_hx3 = (Mathf.Atan(_m.y/_m.x) * Mathf.Rad2Deg)-90;
			Vector3 _n3 = _mp - _m*0.2f + (Vector3)global.get_vd(_hx3,0.15f);
			Gizmos.DrawLine(_n,_n2);
			Gizmos.DrawLine(_n,_n3);
			Gizmos.DrawLine(_n2,_n3);					
		}
	}
}
