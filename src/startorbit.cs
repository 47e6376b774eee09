/*
 * Marks a level's starting orbit. Awake reads the CircleCollider2D radius and the object's z
 * rotation, then writes the camera start angle and position and the player's start point, rotation
 * and direction to the shared global object. It then fills the LineRenderer with a textured
 * circle. OnDrawGizmos draws the same circle in the editor, plus a diameter along the rotation and
 * an arrow that shows where the player starts and which way it moves.
 */
using System;
using UnityEngine;

public class startorbit: MonoBehaviour
{
	private global g_global;
    /// <summary>
    /// Fraction of the radius at which the player starts; with 0.8 and radius 2, the start is 1.6
    /// units from the centre.
    /// </summary>
    [Range(0.1f, 1f)]
    public float position = 0.8f;
    public Direction direction;
    //radius for circle collider and line renderer
    private float radius;
    private LineRenderer line;
    //how many segments to draw
    public int segments;
	//line texture
	public Material sourcemat;

	//texture material
	private Material linemat = null;

	void Awake(){
		g_global = GameObject.Find("global").GetComponent<global>();
		radius = this.GetComponent<CircleCollider2D>().radius;
		// Mathf.Repeat wraps the z angle into [0, 360), so 370 becomes 10.
		g_global.cam_startangle = Mathf.Repeat(this.transform.rotation.eulerAngles.z, 360f);
		g_global.cam_startposition = this.transform.position;

		float cang = Mathf.Repeat(this.transform.eulerAngles.z, 360f);

		float playerX;
		float playerY;

		// A point at distance position*radius along the rotation angle. For example, at 90° with
		// 0.8 and radius 2 around (0,0), the point is (0, 1.6).
		playerX = Mathf.Cos(Mathf.Deg2Rad * cang) * (position * radius) + this.transform.position.x;
		playerY = Mathf.Sin(Mathf.Deg2Rad * cang) * (position * radius) + this.transform.position.y;

		g_global.player_startposition = new Vector3(playerX+g_global.get_vd((cang-90), 0).x,playerY+g_global.get_vd((cang-90), 0).y, 0);
		// The player faces along the tangent: cang-90 for clockwise and cang+90 otherwise, so 90°
		// gives 0 or 180.
		if (direction == Direction.ClockWise){
			g_global.player_startdirection_cw = true;
			g_global.player_startrotation = new Vector3(0, 0, cang-90);
		}else{
			g_global.player_startrotation = new Vector3(0, 0, cang+90);
			g_global.player_startdirection_cw = false;
		}
		line = this.gameObject.GetComponent<LineRenderer>();
		// segments+1 vertices let the last point land back on the first and close the loop.
		line.SetVertexCount(segments + 1);
		line.useWorldSpace = false;
		CreatePoints();

		if (sourcemat == null){
			// Without a source material, a default particle shader material is used so the line
			// still renders.
			line.material = new Material(Shader.Find("Particles/Alpha Blended Premultiply"));
		}else if (sourcemat != null){
			linemat = new Material(sourcemat);
			// The texture repeats once per 0.05 units of circumference; a radius of 1 gives about
			// 125.7 repeats.
			linemat.mainTextureScale = new Vector2((2 * Mathf.PI * radius) / 0.05f,1);  // Scale our texture across the line correctly.
			line.material = linemat;
		}
	}
    void OnDrawGizmos()
    {
		// Looked up here too because gizmos draw in the editor, where Awake may not have run.
		g_global = GameObject.Find("global").GetComponent<global>();
		radius = this.GetComponent<CircleCollider2D>().radius;

		float x;
		float y;
		float z = 0f;
        Gizmos.color = Color.green;
		float angle = 20f;

		x = Mathf.Sin(Mathf.Deg2Rad * angle) * radius + this.transform.position.x;
		y = Mathf.Cos(Mathf.Deg2Rad * angle) * radius + this.transform.position.y;
		angle += 9f;
		// 40 steps of 9° starting at 20° trace the full circle in world space, using the same
		// sin/cos layout as CreatePoints.
		for (int i = 1; i < 41f; i++)
		{
			float x2 = Mathf.Sin(Mathf.Deg2Rad * angle) * radius + this.transform.position.x;
			float y2 = Mathf.Cos(Mathf.Deg2Rad * angle) * radius + this.transform.position.y;
			Gizmos.DrawLine(new Vector3(x, y, z), new Vector3(x2, y2, z));

			x = x2;
			y = y2;
		    angle += 9f;
		}


		Gizmos.color = Color.green;
		angle = Mathf.Repeat(this.transform.eulerAngles.z, 360f);

		// A diameter from angle+180 to angle marks the direction the rotation points.
		x = Mathf.Cos(Mathf.Deg2Rad * (angle+180)) * radius + this.transform.position.x;
		y = Mathf.Sin(Mathf.Deg2Rad * (angle+180)) * radius + this.transform.position.y;
		float x2t = Mathf.Cos(Mathf.Deg2Rad * angle) * radius + this.transform.position.x;
		float y2t = Mathf.Sin(Mathf.Deg2Rad * angle) * radius + this.transform.position.y;
		Gizmos.DrawLine(new Vector3(x, y, z), new Vector3(x2t, y2t, z));

		Gizmos.color = Color.green;
		x = Mathf.Cos(Mathf.Deg2Rad * angle) * (position * radius) + this.transform.position.x;
		y = Mathf.Sin(Mathf.Deg2Rad * angle) * (position * radius) + this.transform.position.y;

	   // The arrow shaft runs 0.3 along the tangent from the start point; its sign is flipped for
	   // counterclockwise.
	   if (direction == Direction.ClockWise){
			x2t = x+g_global.get_vd((angle-90), 0.3f).x;
			y2t = y+g_global.get_vd((angle-90), 0.3f).y;
		}else{ 
			x2t = x-g_global.get_vd((angle-90), 0.3f).x;
			y2t = y-g_global.get_vd((angle-90), 0.3f).y;
		}

		Gizmos.DrawLine(new Vector3(x, y, z), new Vector3(x2t, y2t, z));

		float xbarb;
		float ybarb;
	   if (direction == Direction.ClockWise){
			// Each barb starts 0.1 outside or inside the start radius, 0.15 along the shaft, and
			// both barbs meet at the shaft tip.
			xbarb = Mathf.Cos(Mathf.Deg2Rad * angle) * (position * radius+0.1f) + this.transform.position.x+g_global.get_vd((angle-90), 0.15f).x;
			ybarb = Mathf.Sin(Mathf.Deg2Rad * angle) * (position * radius+0.1f) + this.transform.position.y+g_global.get_vd((angle-90), 0.15f).y;
		}else{ 
			xbarb = Mathf.Cos(Mathf.Deg2Rad * angle) * (position * radius+0.1f) + this.transform.position.x-g_global.get_vd((angle-90), 0.15f).x;
			ybarb = Mathf.Sin(Mathf.Deg2Rad * angle) * (position * radius+0.1f) + this.transform.position.y-g_global.get_vd((angle-90), 0.15f).y;
		}

		Gizmos.DrawLine(new Vector3(xbarb, ybarb, z), new Vector3(x2t, y2t, z));

	   if (direction == Direction.ClockWise){
			xbarb = Mathf.Cos(Mathf.Deg2Rad * angle) * (position * radius-0.1f) + this.transform.position.x+g_global.get_vd((angle-90), 0.15f).x;
			ybarb = Mathf.Sin(Mathf.Deg2Rad * angle) * (position * radius-0.1f) + this.transform.position.y+g_global.get_vd((angle-90), 0.15f).y;
		}else{ 
			xbarb = Mathf.Cos(Mathf.Deg2Rad * angle) * (position * radius-0.1f) + this.transform.position.x-g_global.get_vd((angle-90), 0.15f).x;
			ybarb = Mathf.Sin(Mathf.Deg2Rad * angle) * (position * radius-0.1f) + this.transform.position.y-g_global.get_vd((angle-90), 0.15f).y;
		}
		Gizmos.DrawLine(new Vector3(xbarb, ybarb, z), new Vector3(x2t, y2t, z));

    }
    /// <summary>
    /// Fills the LineRenderer in local space, since useWorldSpace is off, starting at 20° and
    /// stepping 360/segments. Because x comes from sin and y from cos, angles run clockwise from
    /// +y. For example, 36 segments gives 37 points 10° apart.
    /// </summary>
    void CreatePoints()
    {
        float x;
        float y;
        float z = 0f;


        float angle = 20f;

        for (int i = 0; i < (segments + 1); i++)
        {
            x = Mathf.Sin(Mathf.Deg2Rad * angle) * this.radius;
            y = Mathf.Cos(Mathf.Deg2Rad * angle) * this.radius;

            line.SetPosition(i, new Vector3(x, y, z));

            angle += (360f / segments);
        }
    }

    //the direction that the orbiting object will go
    public enum Direction
    {
        ClockWise,
        CounterClockWise
    };
}
