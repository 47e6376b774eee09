// Plain stand-in for ProceduralToolkit's primitive mesh makers: components holding a radius, no mesh is made.
using UnityEngine;

namespace ProceduralToolkit.Examples.Primitives
{
	public class Icosahedron : MonoBehaviour
	{
		public float radius = 1f;
	}

	public class Dodecahedron : MonoBehaviour
	{
		public float radius = 1f;
	}

	public class Tetrahedron : MonoBehaviour
	{
		public float radius = 1f;
	}

	public class Octahedron : MonoBehaviour
	{
		public float radius = 1f;
	}
}
