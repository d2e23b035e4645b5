// Stand-in for UnityEngine's 3D physics (Unity engine is not available here): Collider, BoxCollider,
// SphereCollider, CharacterController, RaycastHit, ControllerColliderHit and Physics queries. Shapes
// are tested as world AABBs (boxes, controllers) and spheres; nothing moves by itself. Trigger messages are sent
// from Host.FixedStepSimulation (HostSimulation.cs).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal static readonly List<Collider> All = new List<Collider>();

		[SerializeField]
		private bool m_Enabled = true;
		[SerializeField]
		private bool m_IsTrigger;

		public Collider()
		{
			All.Add(this);
		}

		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }

		// World axis-aligned bounds (the corners of the local box moved by the transform).
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

		internal bool IsLive => this != null && m_Enabled && gameObject.activeInHierarchy;

		internal virtual Shape WorldShape => Shape.Aabb(bounds);

		internal Bounds BoxBounds(Vector3 center, Vector3 size)
		{
			var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
			}
			return b;
		}

		// A ray starting inside a collider does not hit it, as in Unity.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			var shape = WorldShape;
			float distance;
			if (shape.Radius >= 0f)
			{
				var oc = ray.origin - shape.Box.center;
				float bq = Vector3.Dot(oc, ray.direction), cq = oc.sqrMagnitude - shape.Radius * shape.Radius, disc = bq * bq - cq;
				if (cq <= 0f || disc < 0f || (distance = -bq - Mathf.Sqrt(disc)) < 0f)
				{
					return false;
				}
			}
			else if (shape.Box.Contains(ray.origin) || !shape.Box.IntersectRay(ray, out distance))
			{
				return false;
			}
			if (distance > maxDistance)
			{
				return false;
			}
			var point = ray.GetPoint(distance);
			// A box hit reports the reversed ray direction as its normal; Unity reports the normal
			// of the face that was hit.
			hitInfo = new RaycastHit { point = point, distance = distance, collider = this, normal = shape.Radius >= 0f ? (point - shape.Box.center).normalized : -ray.direction };
			return true;
		}
	}

	// A collider's world shape: a sphere (circle when flat) of Radius around Box.center, or the box when Radius < 0.
	// flat: compared in the XY plane only (2D physics).
	internal struct Shape
	{
		public Bounds Box;
		public float Radius;

		public static Shape Aabb(Bounds box) => new Shape { Box = box, Radius = -1f };
		public static Shape Sphere(Vector3 center, float radius) => new Shape { Box = new Bounds(center, Vector3.one * (2f * radius)), Radius = radius };

		public bool Overlaps(Shape o, bool flat)
		{
			if (Radius >= 0f && o.Radius >= 0f)
			{
				return Distance2(Box.center, o.Box.center, flat) <= (Radius + o.Radius) * (Radius + o.Radius);
			}
			if (Radius >= 0f || o.Radius >= 0f)
			{
				Shape sphere = Radius >= 0f ? this : o, box = Radius >= 0f ? o : this;
				return Distance2(box.Box.ClosestPoint(sphere.Box.center), sphere.Box.center, flat) <= sphere.Radius * sphere.Radius;
			}
			Vector3 lo = Box.min, hi = Box.max, olo = o.Box.min, ohi = o.Box.max;
			return lo.x <= ohi.x && hi.x >= olo.x && lo.y <= ohi.y && hi.y >= olo.y && (flat || lo.z <= ohi.z && hi.z >= olo.z);
		}

		public bool Contains(Vector3 point, bool flat) => Overlaps(Sphere(point, 0f), flat);

		private static float Distance2(Vector3 a, Vector3 b, bool flat)
		{
			var d = a - b;
			return flat ? d.x * d.x + d.y * d.y : d.sqrMagnitude;
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField]
		private Vector3 m_Center;
		[SerializeField]
		private Vector3 m_Size = Vector3.one;

		public Vector3 center { get => m_Center; set => m_Center = value; }
		public Vector3 size { get => m_Size; set => m_Size = value; }
		/// <summary>
		/// A rotated box is tested as the axis-aligned box around its eight corners, so it overlaps
		/// and is hit over a larger region than the oriented box Unity tests.
		/// </summary>
		public override Bounds bounds => BoxBounds(m_Center, m_Size);
	}

	public class SphereCollider : Collider
	{
		[SerializeField]
		private Vector3 m_Center;
		[SerializeField]
		private float m_Radius = 0.5f;

		public Vector3 center { get => m_Center; set => m_Center = value; }
		public float radius { get => m_Radius; set => m_Radius = value; }
		public override Bounds bounds => new Bounds(transform.TransformPoint(m_Center), Vector3.one * (WorldRadius * 2f));

		private float WorldRadius
		{
			get
			{
				var s = transform.lossyScale;
				return m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		internal override Shape WorldShape => Shape.Sphere(transform.TransformPoint(m_Center), WorldRadius);
	}

	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	// The ground is the plane y = 0: Move never takes transform.position.y below 0. Solid colliders do not block;
	// overlapping one sends OnControllerColliderHit to this object.
	public class CharacterController : Collider
	{
		[SerializeField]
		private Vector3 m_Center;
		[SerializeField]
		private float m_Radius = 0.5f;
		[SerializeField]
		private float m_Height = 2f;

		public Vector3 center { get => m_Center; set => m_Center = value; }
		public float radius { get => m_Radius; set => m_Radius = value; }
		public float height { get => m_Height; set => m_Height = value; }
		/// <summary>
		/// The controller is a box around its capsule here, so its corners touch things that
		/// Unity's capsule would miss.
		/// </summary>
		public override Bounds bounds => BoxBounds(m_Center, new Vector3(m_Radius * 2f, Mathf.Max(m_Height, m_Radius * 2f), m_Radius * 2f));

		public CollisionFlags Move(Vector3 motion)
		{
			if (!IsLive)
			{
				return CollisionFlags.None;
			}
			var start = transform.position;
			var end = start + motion;
			var flags = CollisionFlags.None;
			if (end.y <= 0f)
			{
				end.y = 0f;
				flags = CollisionFlags.Below;
			}
			transform.position = end;
			var shape = WorldShape;
			foreach (var other in All.ToArray())
			{
				if (other != this && other.IsLive && !other.isTrigger && other.gameObject != gameObject && shape.Overlaps(other.WorldShape, false))
				{
					flags |= CollisionFlags.Sides;
					gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = other },
						SendMessageOptions.DontRequireReceiver);
				}
			}
			return flags;
		}
	}

	/// <summary>
	/// Carries only the collider; Unity's hit also gives the contact point, normal and move
	/// direction.
	/// </summary>
	public class ControllerColliderHit
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
	}


	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		// Hits on enabled colliders of active objects whose layer is in the mask, nearest first; triggers included.
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (var c in Collider.All.ToArray())
			{
				RaycastHit hit;
				if (c.IsLive && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out hit, maxDistance))
				{
					hits.Add(hit);
				}
			}
			// Unity's RaycastAll returns hits in no guaranteed order. The sorting is this stub's
			// own, so callers that take hits[0] as the nearest hit get it only here.
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}
	}
}
