/*
 * Draws the object's circle collider outline as a closed ring of line points and tiles its
 * material along the circumference. A yellow gizmo ring is shown in the editor. Awake copies the
 * collider radius, which Start then uses to place the ring points in local space.
 */
using UnityEngine;

public class orbit : MonoBehaviour {

	public int segments;
	float radius;
	LineRenderer line;
	public Material sourcemat;

	void Awake() {
		CircleCollider2D cc = gameObject.GetComponent<CircleCollider2D>();
		radius = cc.radius;
	}

	void Start () {

		line = gameObject.GetComponent<LineRenderer>();
		line.SetVertexCount(segments + 1);
		line.useWorldSpace = false;
		CreatePoints();

		// Repeats the texture once per 0.5 units of circumference; a radius of 2 gives about 12.57
		// / 0.5 ≈ 25.1 repeats.
		line.material.mainTextureScale = new Vector2(2 * Mathf.PI * radius / 0.5f, 1);
	}

	void OnDrawGizmos() {

		const int gizmosegments = 40;

		CircleCollider2D cc = gameObject.GetComponent<CircleCollider2D>();
		radius = cc.radius;

		Gizmos.color = Color.yellow;

		float theta = 20;
		float x0 = Mathf.Sin(theta * Mathf.Deg2Rad) * radius + transform.position.x;
		float y0 = Mathf.Cos(theta * Mathf.Deg2Rad) * radius + transform.position.y;

		theta = theta + (360 / gizmosegments);

		for(int i=1; i < gizmosegments + 1; i++) {

			float x1 = Mathf.Sin(theta * Mathf.Deg2Rad) * radius + transform.position.x;
			float y1 = Mathf.Cos(theta * Mathf.Deg2Rad) * radius + transform.position.y;

			Gizmos.DrawLine(new Vector3(x0, y0, 0), new Vector3(x1, y1, 0));

			x0 = x1;
			y0 = y1;

			theta = theta + (360 / gizmosegments);
		}
	}

	void CreatePoints() {

		float x;
		float y;
		float z = 0f;

		float theta = 20;

		// Writes segments + 1 points so the last one, at 20 + 360 degrees, lands on the first and
		// closes the ring.
		for(int i=0; i < segments + 1; i++) {
			x = Mathf.Sin(theta * Mathf.Deg2Rad) * radius;
			y = Mathf.Cos(theta * Mathf.Deg2Rad) * radius;

			line.SetPosition(i, new Vector3(x, y, z));
			theta = theta + (360f / segments);
		}
	}
}
