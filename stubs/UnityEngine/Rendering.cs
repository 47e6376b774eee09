// Plain stand-in for Unity's rendering, effects, camera and sound: state only, nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		internal Shader() { }

		/// <summary>
		/// An unknown name creates a new Shader here. Unity returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) {
			if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		readonly Shader shader;

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source) {
			shader = source.shader;
			name = source.name;
			mainTextureScale = source.mainTextureScale;
			color = source.color;
		}

		public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);
		public Color color { get; set; } = Color.white;
	}

	public class Sprite : Object
	{
	}

	public class Renderer : Component
	{
		[SerializeField] Material m_Material;
		bool ownMaterial;

		[field: SerializeField] public bool enabled { get; set; } = true;
		[field: SerializeField] public int sortingLayerID { get; set; }
		[field: SerializeField] public int sortingOrder { get; set; }

		// Like Unity, the first read gives this renderer its own copy of the material.
		public Material material {
			get {
				if (!ownMaterial) {
					m_Material = m_Material == null ? new Material((Shader)null) : new Material(m_Material);
					ownMaterial = true;
				}
				return m_Material;
			}
			set {
				m_Material = value;
				ownMaterial = true;
			}
		}

		/// <summary>
		/// The size is just the absolute world scale here. Unity measures the mesh or sprite.
		/// </summary>
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		[field: SerializeField] public Sprite sprite { get; set; }
		[field: SerializeField] public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] m_Positions = new Vector3[2];
		[SerializeField] Color m_StartColor = Color.white, m_EndColor = Color.white;

		[field: SerializeField] public bool useWorldSpace { get; set; } = true;

		public void SetVertexCount(int count) { Array.Resize(ref m_Positions, Math.Max(0, count)); }

		public void SetPosition(int index, Vector3 position) {
			if (index >= 0 && index < m_Positions.Length) m_Positions[index] = position;
		}

		public void SetColors(Color start, Color end) {
			m_StartColor = start;
			m_EndColor = end;
		}
	}

	public class TrailRenderer : Renderer
	{
		[field: SerializeField] public float time { get; set; } = 5f;
	}

	public class TextMesh : Component
	{
		[field: SerializeField] public string text { get; set; } = "";
	}

	// isPlaying: played, looping and not stopped (a one-shot system counts as finished at once).
	public class ParticleSystem : Component
	{
		bool played, stopped;

		[field: SerializeField] public bool loop { get; set; } = true;

		public bool isPlaying { get { return played && loop && !stopped; } }
		public bool isStopped { get { return !isPlaying; } }

		public void Play() {
			played = true;
			stopped = false;
		}

		public void Stop() { stopped = true; }

		public void Clear(bool withChildren) { }
	}

	// A blank clip: it ends at once, so isPlaying is always false.
	public class Animation : Behaviour
	{
		public bool Play() { return true; }
		public void Stop() { }
		public bool isPlaying { get { return false; } }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		bool played, stopped;

		[field: SerializeField] public AudioClip clip { get; set; }
		[field: SerializeField] public float volume { get; set; } = 1f;
		[field: SerializeField] public bool loop { get; set; }
		[field: SerializeField] public bool playOnAwake { get; set; } = true;

		/// <summary>
		/// A clip that does not loop counts as finished at once. Unity reports it as playing until
		/// its end.
		/// </summary>
		public bool isPlaying { get { return played && loop && !stopped; } }

		public void Play() {
			played = true;
			stopped = false;
			// Prints the clip name. Unity's Play writes nothing to the console.
			if (clip != null) Console.WriteLine("[audio] " + clip.name);
		}

		public void Stop() { stopped = true; }
	}

	// An orthographic camera: its transform position and z rotation, orthographicSize half the view height.
	public class Camera : Behaviour
	{
		[field: SerializeField] public bool orthographic { get; set; }
		[field: SerializeField] public float orthographicSize { get; set; } = 5f;

		public static Camera main {
			get {
				return Engine.components.OfType<Camera>().FirstOrDefault(c => !c.destroyed && c.enabled && c.gameObject.inScene && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera");
			}
		}

		float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float u = UnitsPerPixel;
			Vector3 local = new Vector3((position.x - Screen.width / 2f) * u, (position.y - Screen.height / 2f) * u, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			float u = UnitsPerPixel;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x / u + Screen.width / 2f, local.y / u + Screen.height / 2f, local.z);
		}
	}
}
