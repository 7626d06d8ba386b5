// Stand-in for Unity's renderers, materials, textures, camera and particles (UnityEngine): plain data, written from their callers in src/.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_material;
		public bool enabled { get; set; } = true;
		public Material material { get { return m_material ?? (m_material = new Material { m_name = name }); } set { m_material = value; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		internal override void CopyFrom(Component src) { Renderer r = (Renderer)src; enabled = r.enabled; m_material = r.m_material; }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class MeshFilter : Component { }

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, which returns null for an unknown
		/// shader.
		/// </summary>
		public static Shader Find(string name) { return new Shader { m_name = name }; }
	}

	public class Material : Object
	{
		internal Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public void SetTexture(string propertyName, Texture texture) { if (propertyName == "_MainTex") mainTexture = texture; }
	}

	public class Texture : Object
	{
		/// <summary>
		/// Textures always report 1 by 1, unlike Unity's real sizes.
		/// </summary>
		public int width { get { return 1; } }
		public int height { get { return 1; } }
	}
	public class Texture2D : Texture
	{
	}

	public class Font : Object { }

	[Serializable]
	public class GUIStyle { }

	public class GUITexture : Behaviour { }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		/// <summary>
		/// With no enabled camera tagged MainCamera, the first enabled camera is returned, unlike
		/// Unity, which then returns null.
		/// </summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Object o in Engine.Live(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (!c.enabled) continue;
					if (c.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}
		public Ray ScreenPointToRay(Vector3 position) { return default(Ray); }
		internal override void CopyFrom(Component src) { base.CopyFrom(src); fieldOfView = ((Camera)src).fieldOfView; }
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}

	public class ParticleSystem : Component
	{
		public int particleCount { get; private set; }
		public void Emit(int count) { particleCount += count; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
