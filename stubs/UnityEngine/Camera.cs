// Stand-in for UnityEngine.Camera (Unity engine is not available here): keeps its settings and projects with a
// perspective (or orthographic) camera looking along transform.forward over the whole Screen. Draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		internal static readonly List<Camera> All = new List<Camera>();

		[SerializeField]
		private float m_FieldOfView = 60f;
		[SerializeField]
		private float m_NearClipPlane = 0.3f;
		[SerializeField]
		private bool m_Orthographic;
		[SerializeField]
		private float m_OrthographicSize = 5f;
		[SerializeField]
		private float m_Depth;
		[SerializeField]
		private int m_CullingMask = -1;

		private float _aspect;

		public Camera()
		{
			All.Add(this);
		}

		// The enabled camera tagged "MainCamera" on an active object (the oldest such), or null.
		public static Camera main
		{
			get
			{
				All.RemoveAll(c => c == null);
				return All.Find(c => c.isActiveAndEnabled && c.gameObject.tag == "MainCamera");
			}
		}

		// Set only while a camera renders; nothing renders here.
		public static Camera current => null;

		public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
		public float depth { get => m_Depth; set => m_Depth = value; }
		public int cullingMask { get => m_CullingMask; set => m_CullingMask = value; }
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public float aspect { get => _aspect > 0f ? _aspect : pixelWidth / (float)pixelHeight; set => _aspect = value; }

		// Half extents of the view at distance 1 (perspective) or of the whole view (orthographic).
		private Vector2 HalfView
		{
			get
			{
				float h = m_Orthographic ? m_OrthographicSize : Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
				return new Vector2(h * aspect, h);
			}
		}

		// Viewport (0..1, 0..1, distance along forward) of a world point.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			var half = HalfView;
			float k = m_Orthographic ? 1f : p.z;
			return new Vector3((p.x / (k * half.x) + 1f) * 0.5f, (p.y / (k * half.y) + 1f) * 0.5f, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			var half = HalfView;
			float k = m_Orthographic ? 1f : position.z;
			var local = new Vector3((position.x * 2f - 1f) * half.x * k, (position.y * 2f - 1f) * half.y * k, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
		public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
		public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);

		// The ray starts on the near plane.
		public Ray ScreenPointToRay(Vector3 position)
		{
			var origin = ScreenToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
			return new Ray(origin, m_Orthographic ? transform.forward : origin - transform.position);
		}
	}
}
