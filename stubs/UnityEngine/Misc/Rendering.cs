// Stand-in for Unity's UnityEngine mesh, renderer, material and particle classes: they keep their values; nothing is drawn (the engine is not on this machine).
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector2[] uv;
	}

	public class MeshFilter : Component
	{
		private Mesh _mesh;

		public Mesh mesh { get { return _mesh ?? (_mesh = new Mesh()); } }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		private Material _material;

		public Material sharedMaterial { get { return _material ?? (_material = new Material()); } }
		public Material material { get { return sharedMaterial; } }
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public float emissionRate;
		public float startSize = 1f;

		public void Play() { }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}
}
