/*
 * Builds a closed border polygon from the children tagged bpoint, taken in child order, with the
 * last point joined back to the first. Awake instantiates one prefab per edge, turns and centres
 * it on the edge, sizes its BoxCollider2D to the edge length and sets its LineRenderer ends,
 * recording the edge's endpoints and the instance's ID at the same index of two public lists.
 * OnDrawGizmos walks the same points to draw the outline in red in the editor. The border class
 * declared alongside does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class border : MonoBehaviour
{	
	void Start ()
	{
	}
}

public class drawborder : MonoBehaviour {
	public GameObject borderpref;
	/// <summary>
	/// Each entry holds one edge's two endpoints at z = 1; borderlineIDs holds that edge object's
	/// instance ID at the same index, including the closing edge added last.
	/// </summary>
	public List<List<Vector3>> borderlines = new List<List<Vector3> >();
	public List<int> borderlineIDs = new List<int>();
	
	void Awake() {
		Vector3 pointA;
		Vector3 pointB;
		Vector3 pointC;
		Vector3 pointD;
		float angle;
		
		Transform pointAtransform = null, pointAtransformF = null;
		GameObject ChildGO = null;
		pointD = new Vector3();
		// Fewer than two children gives no polygon and no edge objects.
		if(transform.childCount < 2)
			return;
		for(int i = 0; i < transform.childCount; i++) {
			ChildGO = transform.GetChild(i).gameObject;
			if(ChildGO.tag == "bpoint") {				
				// Only child index 0 sets both the start point and the first point, so the chain
				// relies on that child being tagged bpoint.
				if(i <= 0) {
					pointAtransformF = ChildGO.transform;
					pointAtransform = ChildGO.transform;
					continue;
				}
				GameObject bordergroup = (GameObject)Instantiate(borderpref);
				pointA = new Vector3(pointAtransform.position.x, pointAtransform.position.y,1);
				pointB = new Vector3(ChildGO.transform.position.x, ChildGO.transform.position.y, 1);
				List<Vector3> tlst = new List<Vector3>();
				tlst.Add(pointA);
				tlst.Add(pointB);
				borderlines.Add(tlst);
				borderlineIDs.Add(bordergroup.GetInstanceID());

				pointC = pointA - pointB;
				pointC.Normalize();
				// Angle of the vector from B to A: for A = (0,0) and B = (2,0) it is 180 degrees,
				// which lines the box up with the edge just as 0 would; the box is then centred at
				// (1,0,1) with size 2 by 0.15.
				angle = Mathf.Atan2(pointC.y, pointC.x) * Mathf.Rad2Deg;
				pointD.Set(0.0f, 0.0f, angle);
		
				// Parenting appends the segment as a child, so childCount grows and later passes
				// of the loop visit the new segments, which the tag check skips unless the prefab
				// is tagged bpoint. Rotation and position are set in world space, so the parent's
				// transform does not shift them.
				bordergroup.transform.parent = transform;
				bordergroup.transform.rotation = Quaternion.Euler(pointD);
				bordergroup.transform.position = pointA + (pointB - pointA)/2;
				bordergroup.GetComponent<BoxCollider2D>().size = new Vector2((pointB - pointA).magnitude, 0.15f);
				bordergroup.GetComponent<LineRenderer>().SetPosition(0, pointA);
				bordergroup.GetComponent<LineRenderer>().SetPosition(1, pointB);
				pointAtransform = ChildGO.transform;
			}
		}
		
		// Closing edge from the last bpoint back to the first.
		GameObject bordergroup1 = (GameObject)Instantiate(borderpref);
		pointA = new Vector3(pointAtransform.position.x, pointAtransform.position.y, 1);
		pointB = new Vector3(pointAtransformF.position.x, pointAtransformF.position.y, 1);
		List<Vector3> tlst1 = new List<Vector3>();
		tlst1.Add(pointA);
		tlst1.Add(pointB);
		borderlines.Add(tlst1);
		borderlineIDs.Add(bordergroup1.GetInstanceID());
		pointC = pointA - pointB;
		pointC.Normalize();
		angle = Mathf.Atan2(pointC.y, pointC.x) * Mathf.Rad2Deg;
		pointD.Set(0.0f, 0.0f, angle);
		bordergroup1.transform.parent = transform;
		bordergroup1.transform.rotation = Quaternion.Euler(pointD);
		bordergroup1.transform.position = pointA + (pointB - pointA)/2;
		bordergroup1.GetComponent<BoxCollider2D>().size = new Vector2((pointB - pointA).magnitude, 0.15f);
		bordergroup1.GetComponent<LineRenderer>().SetPosition(0, pointA);
		bordergroup1.GetComponent<LineRenderer>().SetPosition(1, pointB);
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.red;
		Vector3 pointA;
		Vector3 pointB;
			
		Transform pointAtransform = null, pointAtransformF = null;
		GameObject ChildGO = null;
		if(transform.childCount < 2)
			return;
		for(int i = 0; i < transform.childCount; i++) {
			ChildGO = transform.GetChild(i).gameObject;
			if(ChildGO.transform.tag == "bpoint") {				
				if(i <= 0) {
					pointAtransformF = ChildGO.transform;
					pointAtransform = ChildGO.transform;
					continue;
				}
				pointA = new Vector3(pointAtransform.position.x, pointAtransform.position.y, 1);
				pointB = new Vector3(ChildGO.transform.position.x, ChildGO.transform.position.y, 1);
				
				Gizmos.DrawLine(pointA, pointB);
				pointAtransform = ChildGO.transform;
			}
		}
		
		pointA = new Vector3(pointAtransform.position.x, pointAtransform.position.y, 1);
		pointB = new Vector3(pointAtransformF.position.x, pointAtransformF.position.y, 1);
		
		Gizmos.DrawLine(pointA, pointB);			
	}
}
