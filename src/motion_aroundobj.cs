/*
 * Orbits the object around aroundobject at radius, starting at beginangle and turning clockwise,
 * counter-clockwise or in a direction picked at random in Start. Each fixed step the centre
 * follows aroundobject, unless aroundobject carries a pointore whose attached flag is set; then
 * the centre stays where it was last copied. speed is a linear speed along the circle, converted
 * to degrees every step. In the editor, gizmos draw the circle and, for a fixed direction, four
 * arrows showing the turn.
 */
using UnityEngine;

public class motion_aroundobj : MonoBehaviour {
	private global global;
	private Vector2 apos = Vector2.zero;
	/// <summary>
	/// Optional; when present, its attached flag freezes the orbit centre.
	/// </summary>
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
	/// <summary>
	/// If aroundobject is missing, setup stops: pore stays null and cw false, so FixedUpdate turns
	/// the object counter-clockwise around the inspector value of aroundpoint.
	/// </summary>
	private void Start(){
		global = GameObject.Find ("global").GetComponent<global>();
		if (aroundobject == null) {
			Debug.LogError ("Around Object not set!");
			return;
		}
		pore = aroundobject.GetComponent<pointore>();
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
		// Places the object at the offset global.get_vd returns for beginangle and radius, keeping
		// its own z.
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
		// Degrees per step for a linear speed along the circle: speed 0.2 at radius 1 gives about
		// 11.5 degrees per second. Inside FixedUpdate, Time.deltaTime is the fixed step.
		float angle = speed*Time.deltaTime*360/(2*Mathf.PI*radius);
		if (cw) {
			transform.RotateAround (aroundpoint, Vector3.forward, -1*angle);
		} else {
			transform.RotateAround (aroundpoint, Vector3.forward, 1*angle);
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
		Vector3 pstart, pcircle, sdir, arrowtop, pend;
		int segments = 50;
		float angle = 0f;
		float pt0_x = 0f;
		float pt0_y = 0f;
		float pt_z = 0f;
		float pt1_x = 0f;
		float pt1_y = 0f;
		// Fifty segments through 51 points, with x from sine and y from cosine, drawn at z 0
		// around aroundobject's current position.
		for (int i = 0; i < segments+1; i++) {
			pt1_x = Mathf.Sin (Mathf.Deg2Rad *angle) * radius;
			pt1_y = Mathf.Cos (Mathf.Deg2Rad *angle) * radius;
			if (i > 0) {
				Gizmos.DrawLine (new Vector3 (aroundobject.position.x + pt0_x, aroundobject.position.y + pt0_y, pt_z),new Vector3 (aroundobject.position.x + pt1_x, aroundobject.position.y + pt1_y, pt_z));
			}
			pt0_x = pt1_x;
			pt0_y = pt1_y;
			angle += 360f / segments;
		}
		// No arrows for Random, because the direction is only chosen at runtime.
		if (!direction.Equals(SideRotation.Random)) {
			for (float arrowangle=0;arrowangle<360;arrowangle+=90) {
				pcircle = (Vector3)global.get_vd (arrowangle, radius)+aroundobject.position;
				if (direction.Equals (SideRotation.CW)) {
					pstart = pcircle+(Vector3)global.get_vd (arrowangle+90, 1);
					pend = pcircle+(Vector3)global.get_vd (arrowangle-90, 1);
				} else {
					pstart = pcircle+(Vector3)global.get_vd (arrowangle-90, 1);
					pend = pcircle+(Vector3)global.get_vd (arrowangle+90, 1);
				}
				sdir = (pend-pstart);
				sdir.Normalize();
				arrowtop = pcircle + sdir*0.2f;
				// Arrowhead at the circle point: tip 0.2 along the tangent, base corners 0.2 back
				// and 0.15 to each side.
				float alfa = (Mathf.Atan(sdir.y/sdir.x) * Mathf.Rad2Deg)+90;
				Vector3 arrowright = pcircle - sdir*0.2f + (Vector3)global.get_vd(alfa,0.15f);
				alfa = (Mathf.Atan(sdir.y/sdir.x) * Mathf.Rad2Deg)-90;
				Vector3 arrowleft = pcircle - sdir*0.2f + (Vector3)global.get_vd(alfa,0.15f);
				Gizmos.DrawLine(arrowtop,arrowright);
				Gizmos.DrawLine(arrowtop,arrowleft);
				Gizmos.DrawLine(arrowright,arrowleft);			
			}
		}
	}
}
