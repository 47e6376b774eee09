// Plain stand-in for Unity's physics: circle, box and sphere triggers tested each step, a point raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
	}

	public class CircleCollider2D : Collider2D
	{
		[field: SerializeField] public float radius { get; set; } = 0.5f;
	}

	public class BoxCollider2D : Collider2D
	{
		[field: SerializeField] public Vector2 size { get; set; } = new Vector2(1f, 1f);
	}

	public class Collider : Component
	{
		[field: SerializeField] public bool enabled { get; set; } = true;
	}

	public class SphereCollider : Collider
	{
		[field: SerializeField] public float radius { get; set; } = 0.5f;
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
	}

	public struct RaycastHit2D
	{
		readonly Collider2D hit;

		internal RaycastHit2D(Collider2D collider) { hit = collider; }

		public Collider2D collider { get { return hit; } }
	}

	public static class Physics2D
	{
		// With a zero direction: the first 2-D collider holding the point; otherwise nothing is hit.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
			if (direction.x != 0f || direction.y != 0f) return new RaycastHit2D(null);
			foreach (Collider2D c in Engine.components.OfType<Collider2D>())
				if (Contacts.Usable(c) && Contacts.Holds(c, origin)) return new RaycastHit2D(c);
			return new RaycastHit2D(null);
		}
	}

	// The trigger pairs: each step every pair of usable colliders on different roots is tested.
	internal static class Contacts
	{
		static Dictionary<long, Component[]> touching = new Dictionary<long, Component[]>();

		internal static void Clear() { touching.Clear(); }

		static bool Enabled(Component c) { return c is Collider2D c2 ? c2.enabled : ((Collider)c).enabled; }

		internal static bool Usable(Component c) { return There(c) && Enabled(c); }

		static bool There(Component c) { return !c.destroyed && c.go.inScene && c.go.activeInHierarchy; }

		/// <summary>
		/// Every overlapping pair gets trigger messages here. Unity sends them only when one
		/// collider of the pair is a trigger and a Rigidbody is involved.
		/// </summary>
		internal static void Step() {
			List<Component> colliders = Engine.components.Where(c => (c is Collider2D || c is Collider) && Usable(c)).ToList();
			Dictionary<long, Component[]> now = new Dictionary<long, Component[]>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Component a = colliders[i], b = colliders[j];
					if (ReferenceEquals(a.transform.root, b.transform.root) || !Overlap(a, b)) continue;
					now[((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID()] = new[] { a, b };
				}
			foreach (KeyValuePair<long, Component[]> pair in touching)
				if (!now.ContainsKey(pair.Key)) Send(pair.Value[0], pair.Value[1], "Exit");
			Dictionary<long, Component[]> before = touching;
			touching = now;
			foreach (KeyValuePair<long, Component[]> pair in now) Send(pair.Value[0], pair.Value[1], before.ContainsKey(pair.Key) ? "Stay" : "Enter");
		}

		static void Send(Component a, Component b, string kind) {
			string method = "OnTrigger" + kind + (a is Collider2D ? "2D" : "");
			if (There(a)) Deliver(a, b, method);
			if (There(b)) Deliver(b, a, method);
		}

		static void Deliver(Component self, Component other, string method) {
			foreach (MonoBehaviour m in Engine.ComponentsOf<MonoBehaviour>(self.gameObject).ToList()) Engine.Call(m, method, other);
		}

		static float Radius(CircleCollider2D c) {
			Vector3 s = c.transform.lossyScale;
			return c.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
		}

		static bool Overlap(Component a, Component b) {
			if (a is SphereCollider sa && b is SphereCollider sb) {
				Vector3 s1 = sa.transform.lossyScale, s2 = sb.transform.lossyScale;
				float r1 = sa.radius * Mathf.Max(Mathf.Abs(s1.x), Mathf.Max(Mathf.Abs(s1.y), Mathf.Abs(s1.z)));
				float r2 = sb.radius * Mathf.Max(Mathf.Abs(s2.x), Mathf.Max(Mathf.Abs(s2.y), Mathf.Abs(s2.z)));
				return Vector3.Distance(sa.transform.position, sb.transform.position) < r1 + r2;
			}
			if (a is CircleCollider2D ca && b is CircleCollider2D cb)
				return Vector2.Distance(ca.transform.position, cb.transform.position) < Radius(ca) + Radius(cb);
			if (a is CircleCollider2D c1 && b is BoxCollider2D b1) return BoxDistance(b1, c1.transform.position) < Radius(c1);
			if (a is BoxCollider2D b2 && b is CircleCollider2D c2) return BoxDistance(b2, c2.transform.position) < Radius(c2);
			// Box–box pairs never touch here, while Unity's 2-D physics does report them.
			return false;
		}

		// Distance from a point to a box turned by its object's z rotation (0 inside).
		static float BoxDistance(BoxCollider2D box, Vector2 point) {
			Vector3 s = box.transform.lossyScale;
			float hx = box.size.x * Mathf.Abs(s.x) / 2f, hy = box.size.y * Mathf.Abs(s.y) / 2f;
			float angle = box.transform.eulerAngles.z * Mathf.Deg2Rad;
			Vector2 d = point - (Vector2)box.transform.position;
			float cos = Mathf.Cos(angle), sin = Mathf.Sin(angle);
			float lx = d.x * cos + d.y * sin, ly = -d.x * sin + d.y * cos;
			float ox = lx - Mathf.Clamp(lx, -hx, hx), oy = ly - Mathf.Clamp(ly, -hy, hy);
			return Mathf.Sqrt(ox * ox + oy * oy);
		}

		internal static bool Holds(Collider2D c, Vector2 point) {
			if (c is CircleCollider2D circle) return Vector2.Distance(circle.transform.position, point) <= Radius(circle);
			if (c is BoxCollider2D box) return BoxDistance(box, point) <= 0f;
			return false;
		}
	}
}
