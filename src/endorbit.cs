/*
 * Draws a circle matching the object's CircleCollider2D radius, both in play with a LineRenderer
 * and in the editor with gizmos. Awake reads the radius, sizes the line to segments + 1 vertices
 * in local space, fills them through CreatePoints, and gives the line either a fallback particle
 * material or a copy of sourcemat tiled along the circumference. OnDrawGizmos re-reads the radius
 * and draws three concentric green circles plus diameters turned with the object's z rotation;
 * get_vd turns an angle and length into a 2D vector.
 */
using UnityEngine;

	public class endorbit : MonoBehaviour
	{
		private float radius;
		private LineRenderer line;
		public int segments;
		public Material sourcemat;
		/// <summary>
		/// Per-object copy of sourcemat, so changing its tiling leaves the shared asset untouched.
		/// </summary>
		private Material linemat;

		void Awake()
		{
			// line
			CircleCollider2D circle = GetComponent<CircleCollider2D>();
			radius = circle.radius;
			line = gameObject.GetComponent<LineRenderer>();
			line.SetVertexCount(segments + 1);
			line.useWorldSpace = false;
			
			// Needs radius and the vertex count set above, since CreatePoints writes positions 0
			// to segments.
			CreatePoints ();
			if(sourcemat == null)
				line.material = new Material(Shader.Find("Particles/Alpha Blended Premultiply"));
			else
			{
				linemat = new Material(sourcemat);
				// One texture repeat per 0.05 units of circumference: radius 1 gives 2π / 0.05,
				// about 126 repeats.
				linemat.mainTextureScale = new Vector2(2*Mathf.PI*radius/0.05f, 1.0f);
				line.material = linemat;
			}
		}

		void Start ()
		{
		}
		
		/// <summary>
		/// Angle in whole degrees from +x counterclockwise, scaled to length: angl 90 with length 2
		/// gives about (0, 2), and -90 wraps to 270, giving about (0, -2).
		/// </summary>
		public Vector2 get_vd(int angl, float length)
		{
			Vector2 vd = Vector2.zero;
			// Wraps into 0..359.
			angl = (int)Mathf.Repeat(angl, 360);
	    	vd.x = Mathf.Cos(angl * Mathf.Deg2Rad)*length;
	    	vd.y = Mathf.Sin(angl * Mathf.Deg2Rad)*length;
			return vd;
		}

		void OnDrawGizmos()
		{	
			CircleCollider2D circle = GetComponent<CircleCollider2D>();
			// Re-read here so the gizmo follows the collider without relying on Awake.
			radius = circle.radius;
			Gizmos.color = Color.green;
				
			float x;
			float y;
			float x2;
			float y2;
			float angle;	
			float sinAngle;
			float radius_temp = radius;
			
			// Main circle
			angle = 0;
			x = Mathf.Sin(Mathf.Deg2Rad * angle) * radius_temp + transform.position.x;
			y = Mathf.Cos(Mathf.Deg2Rad * angle) * radius_temp + transform.position.y;
			Vector3 vx, vy;
			angle += 9;
			// Forty steps of 9 degrees close the full 360; x uses sine and y cosine, so each
			// circle starts at the top and runs clockwise.
			for(int i = 1; i < 40+1; ++i)
			{				
				vx = new Vector3(x, y, 0);
				sinAngle = Mathf.Sin(Mathf.Deg2Rad * angle);
				x = sinAngle * radius_temp + transform.position.x;
    			y = Mathf.Cos(Mathf.Deg2Rad * angle) * radius_temp + transform.position.y;
				vy = new Vector3(x, y, 0);
				
				Gizmos.DrawLine(vx,vy);
				angle += 9;
			}
			
			// Second from external circle
			radius_temp = 2.0f/3.0f * radius;
			angle = 0;
			x = Mathf.Sin(Mathf.Deg2Rad * angle) * radius_temp + transform.position.x;
			y = Mathf.Cos(Mathf.Deg2Rad * angle) * radius_temp + transform.position.y;
			angle += 9;
			for(int i = 1; i < 40+1; ++i)
			{				
				vx = new Vector3(x, y, 0);
				sinAngle = Mathf.Sin(Mathf.Deg2Rad * angle);
				x = sinAngle * radius_temp + transform.position.x;
    			y = Mathf.Cos(Mathf.Deg2Rad * angle) * radius_temp + transform.position.y;
				vy = new Vector3(x, y, 0);
				
				Gizmos.DrawLine(vx,vy);
				angle += 9;
			}
			
			// Smallest circle
			radius_temp = 1.0f/3.0f * radius;
			angle = 0;
			x = Mathf.Sin(Mathf.Deg2Rad * angle) * radius_temp + transform.position.x;
			y = Mathf.Cos(Mathf.Deg2Rad * angle) * radius_temp + transform.position.y;
			angle += 9;
			for(int i = 1; i < 40+1; ++i)
			{				
				vx = new Vector3(x, y, 0);
				sinAngle = Mathf.Sin(Mathf.Deg2Rad * angle);
				x = sinAngle * radius_temp + transform.position.x;
    			y = Mathf.Cos(Mathf.Deg2Rad * angle) * radius_temp + transform.position.y;
				vy = new Vector3(x, y, 0);
				
				Gizmos.DrawLine(vx,vy);
				angle += 9;
			}
			
			angle = Mathf.Repeat(transform.eulerAngles.z, 360);
			// Twenty-four lines from angle+180-i to angle-i, each a diameter; i and i+180 give the
			// same one, so 12 diameters 15 degrees apart are drawn twice, turned with the object's
			// z rotation.
			for(int i = 0; i < 360; i += 15)
			{
				x = Mathf.Cos(Mathf.Deg2Rad * ((angle + 180) - i)) * radius + transform.position.x;
    			y = Mathf.Sin(Mathf.Deg2Rad * ((angle + 180) - i)) * radius + transform.position.y;
				
				x2 = Mathf.Cos(Mathf.Deg2Rad * ((angle) - i)) * radius + transform.position.x;
    			y2 = Mathf.Sin(Mathf.Deg2Rad * ((angle) - i)) * radius + transform.position.y;
				
				Gizmos.DrawLine(new Vector3(x, y, 0), new Vector3(x2, y2, 0));
			}
		}
		
		void CreatePoints () {
			float x;
			float y;
			float z = 0f;

			// Starts 20 degrees clockwise from +y and steps 360/segments, so the extra point at
			// index segments lands back on the first and closes the loop; segments 36 gives 20,
			// 30, ..., 380.
			float angle = 20f;
			for (int i = 0; i < (segments + 1); i++)
			{
				x = Mathf.Sin (Mathf.Deg2Rad * angle) * radius;
				y = Mathf.Cos (Mathf.Deg2Rad * angle) * radius;

				line.SetPosition (i, new Vector3(x, y, z) );

				angle += (360f / segments);
			}
		}
	}
