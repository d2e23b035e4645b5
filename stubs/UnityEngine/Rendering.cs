// Stand-in for UnityEngine's rendering types (Unity engine is not available here): Renderer, MeshRenderer,
// MeshFilter, Mesh, Material, Shader, Texture, RenderSettings, Gizmos and ParticleSystem keep their values and
// draw nothing. renderer.material and meshFilter.mesh give the component its own copy on first use, as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField]
		private bool m_Enabled = true;
		[SerializeField]
		private Material[] m_Materials = new Material[0];

		private Material _instance;

		public bool enabled { get => m_Enabled; set => m_Enabled = value; }

		public Material sharedMaterial
		{
			get => m_Materials.Length > 0 ? m_Materials[0] : null;
			set
			{
				if (m_Materials.Length == 0)
				{
					m_Materials = new Material[1];
				}
				m_Materials[0] = value;
			}
		}

		public Material material
		{
			get
			{
				var shared = sharedMaterial;
				if (shared != null && !ReferenceEquals(shared, _instance))
				{
					sharedMaterial = _instance = new Material(shared) { name = shared.name + " (Instance)" };
				}
				return sharedMaterial;
			}
			set => sharedMaterial = _instance = value;
		}

	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		[SerializeField]
		private Mesh m_Mesh;

		private Mesh _instance;


		// With no mesh assigned a new empty one is made.
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null || !ReferenceEquals(m_Mesh, _instance))
				{
					m_Mesh = _instance = m_Mesh == null ? new Mesh() : new Mesh(m_Mesh);
				}
				return m_Mesh;
			}
			set => m_Mesh = _instance = value;
		}
	}

	public class Mesh : Object
	{
		public Mesh()
		{
		}

		internal Mesh(Mesh source)
		{
			name = source.name + " Instance";
			vertices = source.vertices;
			triangles = source.triangles;
			uv = source.uv;
			bounds = source.bounds;
		}

		/// <summary>
		/// These arrays are stored and handed back as they are, and a mesh copy shares them with
		/// its source, whereas Unity's vertices, triangles and uv return and take copies.
		/// </summary>
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Bounds bounds { get; set; }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			_properties = new Dictionary<string, object>(source._properties);
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }

		private T Get<T>(string name, T fallback) => _properties.TryGetValue(name, out object v) ? (T)v : fallback;

		public void SetColor(string name, Color value) => _properties[name] = value;
		public Color GetColor(string name) => Get(name, Color.white);
		public void SetFloat(string name, float value) => _properties[name] = value;
		public float GetFloat(string name) => Get(name, 0f);
		public void SetTexture(string name, Texture value) => _properties[name] = value;
		public Texture GetTexture(string name) => Get<Texture>(name, null);
		public void SetTextureOffset(string name, Vector2 value) => _properties[name + "_Offset"] = value;
		public Vector2 GetTextureOffset(string name) => Get(name + "_Offset", Vector2.zero);
		public void SetTextureScale(string name, Vector2 value) => _properties[name + "_Scale"] = value;
		public Vector2 GetTextureScale(string name) => Get(name + "_Scale", Vector2.one);
	}

	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> Shaders = new Dictionary<string, Shader>();
		private static readonly Dictionary<string, Vector4> GlobalVectors = new Dictionary<string, Vector4>();

		// Any name is found (one Shader object per name).
		public static Shader Find(string name)
		{
			// Unity's Shader.Find gives null for a shader it cannot find; this stub never does.
			if (!Shaders.TryGetValue(name, out Shader shader) || shader == null)
			{
				Shaders[name] = shader = new Shader { name = name };
			}
			return shader;
		}

		public static void SetGlobalVector(string name, Vector4 value) => GlobalVectors[name] = value;

		internal static void ResetAll()
		{
			Shaders.Clear();
			GlobalVectors.Clear();
		}
	}

	public class Texture : Object
	{
	}

	public static class RenderSettings
	{
		public static Color fogColor { get; set; } = Color.gray;
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}

	public class ParticleSystem : Component
	{
		[SerializeField]
		private float m_Duration = 5f;
		[SerializeField]
		private float m_StartDelay;
		[SerializeField]
		private int m_MaxParticles = 1000;

		private bool _isPlaying;

		public float duration => m_Duration;
		public float startDelay { get => m_StartDelay; set => m_StartDelay = value; }
		public int maxParticles { get => m_MaxParticles; set => m_MaxParticles = value; }
		public bool isPlaying => _isPlaying;

		/// <summary>
		/// isPlaying stays true until Stop, while in Unity a non-looping system stops by itself
		/// once its duration is over and its particles have died.
		/// </summary>
		public void Play() => _isPlaying = true;
		public void Stop() => _isPlaying = false;
	}
}
