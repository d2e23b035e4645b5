// Stand-in for UnityEngine's 2D physics (Unity engine is not available here): Collider2D, BoxCollider2D,
// CircleCollider2D and Physics2D.OverlapPoint in the XY plane (boxes as world AABBs). Trigger messages are sent
// from Host.FixedStepSimulation (HostSimulation.cs).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		internal static readonly List<Collider2D> All = new List<Collider2D>();

		[SerializeField]
		private bool m_IsTrigger;
		[SerializeField]
		private Vector2 m_Offset;

		public Collider2D()
		{
			All.Add(this);
		}

		public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
		public Vector2 offset { get => m_Offset; set => m_Offset = value; }
		public virtual Bounds bounds => new Bounds(transform.TransformPoint(m_Offset), Vector3.zero);

		internal bool IsLive => this != null && isActiveAndEnabled;

		internal virtual Shape WorldShape => Shape.Aabb(bounds);

		public bool OverlapPoint(Vector2 point) => WorldShape.Contains(point, true);
	}

	public class BoxCollider2D : Collider2D
	{
		[SerializeField]
		private Vector2 m_Size = Vector2.one;

		public Vector2 size { get => m_Size; set => m_Size = value; }

		public override Bounds bounds
		{
			get
			{
				var b = new Bounds(transform.TransformPoint(offset), Vector3.zero);
				for (int i = 0; i < 4; i++)
				{
					b.Encapsulate(transform.TransformPoint(offset + Vector2.Scale(m_Size * 0.5f, new Vector2((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1))));
				}
				return b;
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		[SerializeField]
		private float m_Radius = 0.5f;

		public float radius { get => m_Radius; set => m_Radius = value; }
		public override Bounds bounds => new Bounds(transform.TransformPoint(offset), new Vector3(2f * WorldRadius, 2f * WorldRadius, 0f));

		private float WorldRadius
		{
			get
			{
				var s = transform.lossyScale;
				return m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
			}
		}

		internal override Shape WorldShape => Shape.Sphere(transform.TransformPoint(offset), WorldRadius);
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = Physics.DefaultRaycastLayers;

		// The first (oldest) enabled collider of an active object in the mask that contains the point; triggers count.
		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
		{
			foreach (var c in All2D())
			{
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point))
				{
					return c;
				}
			}
			return null;
		}

		internal static List<Collider2D> All2D() => Collider2D.All.FindAll(c => c.IsLive);
	}
}
