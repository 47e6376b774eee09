using UnityEngine;

/// <summary>
/// Circles the object around aroundobject at a fixed linear speed, starting at beginangle on a
/// circle of radius.
/// </summary>
public class motion_aroundobj : MonoBehaviour {
	private global global;
	private Vector2 apos = Vector2.zero;
	private pointore pore;
	public enum SideRotation {Random,CW,CCW}
	public Transform aroundobject;
	public SideRotation direction;
	private bool cw;
	public Vector3 aroundpoint;
	public float radius = 1;
	[Range(0,359)]
	public float beginangle;
	[Range(0,5)]
	public float speed=0.2f;
	private void Start(){
		global = GameObject.Find ("global").GetComponent<global>();
		if (aroundobject == null) {
			Debug.LogError ("Around Object not set!");
			return;
		}
		// When the centre object has a pointore, the circle centre stops following it while
		// pore.attached is true.
		pore = ((Component)aroundobject).GetComponent<pointore>();
		aroundpoint = aroundobject.position;
		if (direction.Equals (SideRotation.CW)) {
			cw=true;
		} else if (direction.Equals(SideRotation.CCW)){
			cw=false;
		} else if (Random.Range(0,100)>50) {
			cw = true;
		} else {
			cw=false;
		}	
		apos = global.get_vd (beginangle, radius);
		transform.position = new Vector3(apos.x+aroundobject.position.x,apos.y+aroundobject.position.y,transform.position.z);
	}
	void FixedUpdate () {
		//unit per second
		if (aroundobject != null) {
			if (pore!=null) {
				if (!pore.attached) {
					aroundpoint = aroundobject.position;
				}
			} else {
				aroundpoint = aroundobject.position;
			}
		}
		// speed is in units per second along the circle; speed 0.2 and radius 1 give about 11.5
		// degrees per second. Radius 0 divides by zero.
		float _mt = speed*Time.deltaTime*360/(2*Mathf.PI*radius);
		if (cw) {
			transform.RotateAround (aroundpoint, Vector3.forward, -1*_mt);
		} else {
			transform.RotateAround (aroundpoint, Vector3.forward, 1*_mt);
		}
	}
	void OnDrawGizmos() {
		global = GameObject.Find ("global").GetComponent<global>();
		if (aroundobject == null) {
			return;
		}
		Gizmos.color = Color.white;
		apos = global.get_vd (beginangle, radius);
		// Outside play mode the object is snapped onto the circle at beginangle, so edits to angle
		// or radius show at once; in play mode it keeps circling.
		if (!Application.isPlaying && ((apos.x+aroundobject.position.x!=transform.position.x)||(apos.y+aroundobject.position.y!=transform.position.y))) {
			transform.position = new Vector3(apos.x+aroundobject.position.x,apos.y+aroundobject.position.y,transform.position.z);		
		}
		Vector3 _p0t, _p1t, _m, _n, _p;
		int _p0x = 50;
		float _a = 0f;
		float pt0_x = 0f;
		float pt0_y = 0f;
		float pt_x = 0f;
		float pt1_x = 0f;
		float pt1_y = 0f;
		for (int _i = 0; _i < _p0x+1; _i++) {
			// Sin for x and Cos for y start the drawn circle at the top; 50 chords of 7.2 degrees
			// each are drawn.
			pt1_x = Mathf.Sin (Mathf.Deg2Rad *_a) * radius;
			pt1_y = Mathf.Cos (Mathf.Deg2Rad *_a) * radius;
			if (_i > 0) {
				Gizmos.DrawLine (new Vector3 (aroundobject.position.x + pt0_x, aroundobject.position.y + pt0_y, pt_x),new Vector3 (aroundobject.position.x + pt1_x, aroundobject.position.y + pt1_y, pt_x));
			}
			pt0_x = pt1_x;
			pt0_y = pt1_y;
			_a += 360f / _p0x;
		}
		// Direction arrows are drawn at four points of the circle only when the direction is
		// fixed.
		if (!direction.Equals(SideRotation.Random)) {
			for (float _r=0;_r<360;_r+=90) {
				_p1t = (Vector3)global.get_vd (_r, radius)+((Component)aroundobject).transform.position;
				if (direction.Equals (SideRotation.CW)) {
					_p0t = _p1t+(Vector3)global.get_vd (_r+90, 1);
					_p = _p1t+(Vector3)global.get_vd (_r-90, 1);
				} else {
					_p0t = _p1t+(Vector3)global.get_vd (_r-90, 1);
					_p = _p1t+(Vector3)global.get_vd (_r+90, 1);
				}
				_m = (_p-_p0t);
				_m.Normalize();
				_n = _p1t + _m*0.2f;
				float _hx4 = (Mathf.Atan(_m.y/_m.x) * Mathf.Rad2Deg)+90;
				Vector3 _n2 = _p1t - _m*0.2f + (Vector3)global.get_vd(_hx4,0.15f);
				_hx4 = (Mathf.Atan(_m.y/_m.x) * Mathf.Rad2Deg)-90;
				Vector3 _n3 = _p1t - _m*0.2f + (Vector3)global.get_vd(_hx4,0.15f);
				Gizmos.DrawLine(_n,_n2);
				Gizmos.DrawLine(_n,_n3);
				Gizmos.DrawLine(_n2,_n3);			
			}
		}
	}
}
