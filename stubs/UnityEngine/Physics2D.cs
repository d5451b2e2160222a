// Stand-in for the Unity engine's 2D physics (UnityEngine): colliders with bounds, bodies without forces, trigger messages and area queries.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Base of the 2D colliders: an axis-aligned box in world space derived from the transform.
	/// </summary>
	public abstract class Collider2D : Behaviour
	{
		#region Fields

		[SerializeField] private bool m_IsTrigger;
		[SerializeField] private Vector2 m_Offset;

		#endregion

		#region Properties

		/// <summary>Whether the collider is a trigger (every overlap sends trigger messages in the stand-in).</summary>
		public bool isTrigger { set { m_IsTrigger = value; } }

		/// <summary>Local offset of the collider's center.</summary>
		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

		/// <summary>World bounds: transform position + offset, size scaled by the lossy scale; z extent 0.</summary>
		public Bounds bounds { get { return ComputeBounds(); } }

		/// <summary>Computes the world bounds from the transform.</summary>
		internal abstract Bounds ComputeBounds();

		/// <summary>The Rigidbody2D on this object or its nearest parent that has one, or null.</summary>
		internal Rigidbody2D AttachedBody { get { return GetComponentInParent<Rigidbody2D>(); } }

		/// <summary>Enabled, alive and on an active object.</summary>
		internal bool IsLive { get { return this != null && enabled && gameObject.activeInHierarchy; } }

		#endregion
	}

	/// <summary>
	/// A box collider of a given size.
	/// </summary>
	public class BoxCollider2D : Collider2D
	{
		#region Fields

		[SerializeField] private Vector2 m_Size = new Vector2(1f, 1f);

		#endregion

		#region Properties

		/// <summary>Size of the box in local units.</summary>
		public Vector2 size { get { return m_Size; } set { m_Size = value; } }

		/// <inheritdoc/>
		internal override Bounds ComputeBounds()
		{
			return Bounds.FromLocal(transform, offset, m_Size * 0.5f);
		}

		#endregion
	}

	/// <summary>
	/// A circle collider; overlaps are tested with its bounding box.
	/// </summary>
	public class CircleCollider2D : Collider2D
	{
		#region Fields

		[SerializeField] private float m_Radius = 0.5f;

		#endregion

		#region Properties

		/// <summary>Radius in local units.</summary>
		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		/// <inheritdoc/>
		internal override Bounds ComputeBounds()
		{
			// As in the engine, the circle is scaled by the larger of the x and y scales.
			Vector3 l_Scale = transform.lossyScale;
			float l_Radius = m_Radius * Math.Max(Math.Abs(l_Scale.x), Math.Abs(l_Scale.y));
			Vector3 l_Center = Bounds.FromLocal(transform, offset, Vector3.zero).center;
			return new Bounds(l_Center, new Vector3(l_Radius * 2f, l_Radius * 2f, 0f));
		}

		#endregion
	}

	/// <summary>
	/// A 2D body. It applies no forces; a simulated body makes its colliders (and those of its
	/// children) take part in trigger detection.
	/// </summary>
	public class Rigidbody2D : Component
	{
		#region Fields

		[SerializeField] private bool m_Simulated = true;
		[SerializeField] private bool m_IsKinematic;
		[SerializeField] private float m_GravityScale = 1f;

		#endregion

		#region Properties

		/// <summary>Whether the body takes part in the simulation (trigger detection).</summary>
		public bool simulated { get { return m_Simulated; } set { m_Simulated = value; } }

		/// <summary>Whether the body is kinematic (no effect in the stand-in).</summary>
		public bool isKinematic { set { m_IsKinematic = value; } }

		/// <summary>Gravity factor (no effect in the stand-in: nothing falls).</summary>
		public float gravityScale { set { m_GravityScale = value; } }

		#endregion
	}

	/// <summary>
	/// 2D physics queries, and the trigger detection the frame loop runs after each fixed step.
	/// </summary>
	public static class Physics2D
	{
		#region Nested Types

		private sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
		{
			public bool Equals((Collider2D, Collider2D) in_A, (Collider2D, Collider2D) in_B)
			{
				return (ReferenceEquals(in_A.Item1, in_B.Item1) && ReferenceEquals(in_A.Item2, in_B.Item2))
					|| (ReferenceEquals(in_A.Item1, in_B.Item2) && ReferenceEquals(in_A.Item2, in_B.Item1));
			}

			public int GetHashCode((Collider2D, Collider2D) in_Pair)
			{
				return RuntimeHelpers.GetHashCode(in_Pair.Item1) ^ RuntimeHelpers.GetHashCode(in_Pair.Item2);
			}
		}

		#endregion

		#region Fields

		private static readonly PairComparer g_Comparer = new PairComparer();

		/// <summary>Pairs that overlapped after the last step, in the order they started.</summary>
		private static List<(Collider2D, Collider2D)> g_Contacts = new List<(Collider2D, Collider2D)>();

		#endregion

		#region Public Methods

		/// <summary>
		/// First live collider whose bounds overlap the area between the two corners, whose
		/// GameObject's layer is in the mask and whose transform z is within [minDepth, maxDepth].
		/// </summary>
		public static Collider2D OverlapArea(Vector2 in_PointA, Vector2 in_PointB, int in_LayerMask = -5, float in_MinDepth = float.NegativeInfinity, float in_MaxDepth = float.PositiveInfinity)
		{
			Vector2 l_Min = new Vector2(Math.Min(in_PointA.x, in_PointB.x), Math.Min(in_PointA.y, in_PointB.y));
			Vector2 l_Max = new Vector2(Math.Max(in_PointA.x, in_PointB.x), Math.Max(in_PointA.y, in_PointB.y));
			foreach (Collider2D l_Collider in Object.FindObjectsOfType<Collider2D>())
			{
				if (!l_Collider.IsLive || ((1 << l_Collider.gameObject.layer) & in_LayerMask) == 0)
					continue;
				float l_Depth = l_Collider.transform.position.z;
				if (l_Depth < in_MinDepth || l_Depth > in_MaxDepth)
					continue;
				Bounds l_Bounds = l_Collider.bounds;
				if (Overlaps(l_Bounds.min, l_Bounds.max, l_Min, l_Max))
					return l_Collider;
			}
			return null;
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Trigger detection, run by the frame loop after each fixed step: live collider pairs whose
		/// bounds overlap in x/y, where at least one side has a simulated Rigidbody2D on itself or a
		/// parent (and not both the same body), get OnTriggerEnter2D(other) when they start to
		/// overlap and OnTriggerExit2D(other) when they stop or a side is disabled, deactivated or
		/// destroyed. Messages go to both GameObjects (only to living, active ones on exit).
		/// </summary>
		internal static void Simulate()
		{
			Collider2D[] l_All = Object.FindObjectsOfType<Collider2D>();
			List<Collider2D> l_Live = new List<Collider2D>(l_All.Length);
			foreach (Collider2D l_Collider in l_All)
			{
				if (l_Collider.IsLive)
					l_Live.Add(l_Collider);
			}

			int l_Count = l_Live.Count;
			Rigidbody2D[] l_Bodies = new Rigidbody2D[l_Count];
			Vector3[] l_Mins = new Vector3[l_Count];
			Vector3[] l_Maxs = new Vector3[l_Count];
			for (int i = 0; i < l_Count; i++)
			{
				Rigidbody2D l_Body = l_Live[i].AttachedBody;
				l_Bodies[i] = l_Body != null && l_Body.simulated ? l_Body : null;
				Bounds l_Bounds = l_Live[i].bounds;
				l_Mins[i] = l_Bounds.min;
				l_Maxs[i] = l_Bounds.max;
			}

			List<(Collider2D, Collider2D)> l_Current = new List<(Collider2D, Collider2D)>();
			HashSet<(Collider2D, Collider2D)> l_CurrentSet = new HashSet<(Collider2D, Collider2D)>(g_Comparer);
			for (int i = 0; i < l_Count; i++)
			{
				for (int j = i + 1; j < l_Count; j++)
				{
					if ((object)l_Bodies[i] == null && (object)l_Bodies[j] == null)
						continue;
					if (ReferenceEquals(l_Bodies[i], l_Bodies[j]))
						continue;
					if (!Overlaps(l_Mins[i], l_Maxs[i], l_Mins[j], l_Maxs[j]))
						continue;
					l_Current.Add((l_Live[i], l_Live[j]));
					l_CurrentSet.Add((l_Live[i], l_Live[j]));
				}
			}

			// Pairs that stopped overlapping (or lost a side) leave first.
			List<(Collider2D, Collider2D)> l_Previous = g_Contacts;
			HashSet<(Collider2D, Collider2D)> l_Kept = new HashSet<(Collider2D, Collider2D)>(g_Comparer);
			g_Contacts = new List<(Collider2D, Collider2D)>();
			foreach ((Collider2D, Collider2D) l_Pair in l_Previous)
			{
				if (l_CurrentSet.Contains(l_Pair))
				{
					g_Contacts.Add(l_Pair);
					l_Kept.Add(l_Pair);
					continue;
				}
				SendExit(l_Pair.Item1, l_Pair.Item2);
				SendExit(l_Pair.Item2, l_Pair.Item1);
			}

			// New pairs enter; a pair whose side was switched off by an earlier message this step
			// is left for the next step.
			foreach ((Collider2D, Collider2D) l_Pair in l_Current)
			{
				if (l_Kept.Contains(l_Pair) || !l_Pair.Item1.IsLive || !l_Pair.Item2.IsLive)
					continue;
				g_Contacts.Add(l_Pair);
				l_Pair.Item1.gameObject.SendMessage("OnTriggerEnter2D", l_Pair.Item2, SendMessageOptions.DontRequireReceiver);
				if (l_Pair.Item2 != null && l_Pair.Item2.gameObject.activeInHierarchy)
					l_Pair.Item2.gameObject.SendMessage("OnTriggerEnter2D", l_Pair.Item1, SendMessageOptions.DontRequireReceiver);
			}
		}

		#endregion

		#region Private Methods

		private static void SendExit(Collider2D in_Receiver, Collider2D in_Other)
		{
			if (in_Receiver != null && in_Receiver.gameObject.activeInHierarchy)
				in_Receiver.gameObject.SendMessage("OnTriggerExit2D", in_Other, SendMessageOptions.DontRequireReceiver);
		}

		private static bool Overlaps(Vector3 in_MinA, Vector3 in_MaxA, Vector3 in_MinB, Vector3 in_MaxB)
		{
			return in_MinA.x <= in_MaxB.x && in_MaxA.x >= in_MinB.x && in_MinA.y <= in_MaxB.y && in_MaxA.y >= in_MinB.y;
		}

		#endregion
	}
}
