/*
 * Spins an object in place about the world X, Y and Z axes each physics step, so that a point on
 * its surface moves at the configured speed. Awake reads the radius from a procedural polyhedron
 * component, tints the material and fixes each axis's direction sign; FixedUpdate then applies the
 * rotations unless the shared global pause flag is set.
 */
using UnityEngine;
using System;

public class asteroid : MonoBehaviour
{
	[NonSerialized]
	private global global;
    private float radius;
	/// <summary>
	/// Per-axis spin mode: None disables that axis, CW and CCW fix the sign, and Random picks one
	/// sign once in Awake.
	/// </summary>
	public enum SideRotation
	{
		None, 
		Random,
		CW,
		CCW
	}
	public SideRotation rotationX = SideRotation.None;
	public SideRotation rotationY = SideRotation.None;
	public SideRotation rotationZ = SideRotation.None;
	[Range(0,2)]
	public float speedX = 0.2f;
	[Range(0,2)]
	public float speedY = 0.2f;
	[Range(0,2)]
	public float speedZ = 0.2f;
	public Color color = Color.white;
	
	/// <summary>
	/// Sign multipliers (+1 or -1) for each axis's angle; they stay 0 for None, and FixedUpdate
	/// skips None axes.
	/// </summary>
	private int srX;
	private int srY;
	private int srZ;
	
	private Vector3 rotaxisX;
	private Vector3 rotaxisY;
	private Vector3 rotaxisZ;
	
	void Awake ()
	{
		global = GameObject.Find("global").GetComponent<global>();
		
		// Radius stuff
        var m = GetComponent<ProceduralToolkit.Examples.Primitives.Icosahedron>();
        if (m != null)
        {
            radius = m.radius / 2;
        }
		var d = GetComponent<ProceduralToolkit.Examples.Primitives.Dodecahedron>();
        if (d != null)
        {
            radius = d.radius / 2;
        }
		var t = GetComponent<ProceduralToolkit.Examples.Primitives.Tetrahedron>();
        if (t != null)
        {
            radius = t.radius / 2;
        }
		var o = GetComponent<ProceduralToolkit.Examples.Primitives.Octahedron>();
        if (o != null)
        {
            radius = o.radius / 2;
        }
		
		Renderer renderer = GetComponent<Renderer> ();
		// Renderer.material gives this renderer its own material instance, so the tint does not
		// change other objects sharing that material.
		renderer.material.color = color;
		
		rotaxisX = new Vector3(1,0,0);
		rotaxisY = new Vector3(0,1,0);
		rotaxisZ = new Vector3(0,0,1);
		
		if(rotationX == SideRotation.CW)
			srX = -1;
		if(rotationX == SideRotation.CCW)
			srX = 1;
		if(rotationX == SideRotation.Random)
		{
			// Range(0,100) returns an integer from 0 to 99, so 51 to 99 gives +1 and 0 to 50 gives
			// -1.
			if(UnityEngine.Random.Range(0,100) > 50)
				srX = 1;
			else
				srX = -1;
		}
		
		if(rotationY == SideRotation.CW)
			srY = -1;
		if(rotationY == SideRotation.CCW)
			srY = 1;
		if(rotationY == SideRotation.Random)
		{
			if(UnityEngine.Random.Range(0,100) > 50)
				srY = 1;
			else
				srY = -1;
		}
		
		if(rotationZ == SideRotation.CW)
			srZ = -1;
		if(rotationZ == SideRotation.CCW)
			srZ = 1;
		if(rotationZ == SideRotation.Random)
		{
			if(UnityEngine.Random.Range(0,100) > 50)
				srZ = 1;
			else
				srZ = -1;
		}
	}
	
	void FixedUpdate () {
		if(global.gamepause)
			return;
		
		float angle;
		if(rotationX != SideRotation.None)
		if(speedX != 0)
		{	
			// Converts surface speed to degrees: the distance covered this step over the
			// circumference, times 360. Speed 0.2, a 0.02 s step and radius 0.5 give 0.004 * 360 /
			// 3.14, about 0.46 degrees.
			angle = speedX * Time.fixedDeltaTime * 360/(2*(float)Math.PI*radius);
			// The pivot is the object's own position and the axes are world axes, so it turns
			// without moving.
			transform.RotateAround(transform.position, rotaxisX, angle * srX);
		}
		
		if(rotationY != SideRotation.None)
		if(speedY != 0)
		{	
			angle = speedY * Time.fixedDeltaTime * 360/(2*(float)Math.PI*radius);
			transform.RotateAround(transform.position, rotaxisY, angle * srY);
		}
		
		if(rotationZ != SideRotation.None)
		if(speedZ != 0)
		{	
			angle = speedZ * Time.fixedDeltaTime * 360/(2*(float)Math.PI*radius);
			transform.RotateAround(transform.position, rotaxisZ, angle * srZ);
		}
	}
}
