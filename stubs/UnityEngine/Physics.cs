// Stand-in for the Unity engine: colliders, rigidbodies and plain trigger physics (boxes overlapping in x and y).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] bool m_IsTrigger;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] Vector3 m_Size = Vector3.one;

		public Vector3 center
		{
			get { return m_Center; }
		}

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}
	}

	// The trigger physics needs only the component: its settings are taken and ignored.
	public class Rigidbody : Component
	{
		public bool isKinematic
		{
			set { }
		}

		public bool useGravity
		{
			set { }
		}
	}

	// Run by Engine.Step after Update and the coroutines.
	internal static class Physics
	{
		class Pair
		{
			public BoxCollider a;
			public BoxCollider b;
			public long key;
		}

		static List<Pair> touching = new List<Pair>();

		internal static void Reset()
		{
			touching = new List<Pair>();
		}

		// Pairs of enabled colliders on active objects, one a trigger, one object with a Rigidbody,
		// whose boxes overlap: OnTriggerEnter, then OnTriggerStay, then OnTriggerExit when they part.
		internal static void Step()
		{
			List<BoxCollider> live = new List<BoxCollider>();
			foreach (Component c in Engine.components)
			{
				BoxCollider box = c as BoxCollider;
				if (!ReferenceEquals(box, null) && !box.isDestroyed && box.enabled && box.gameObject.activeInHierarchy)
					live.Add(box);
			}

			List<Pair> now = new List<Pair>();
			HashSet<long> nowKeys = new HashSet<long>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					BoxCollider a = live[i];
					BoxCollider b = live[j];
					if (ReferenceEquals(a.gameObject, b.gameObject) || !(a.isTrigger || b.isTrigger))
						continue;
					if (!HasBody(a) && !HasBody(b))
						continue;
					if (!Overlap(a, b))
						continue;
					Pair pair = new Pair();
					pair.a = a;
					pair.b = b;
					pair.key = Key(a, b);
					now.Add(pair);
					nowKeys.Add(pair.key);
				}
			}

			HashSet<long> before = new HashSet<long>();
			foreach (Pair pair in touching)
				before.Add(pair.key);
			List<Pair> previous = touching;
			touching = now;
			foreach (Pair pair in now)
				Send(pair, before.Contains(pair.key) ? MonoBehaviour.MsgTriggerStay : MonoBehaviour.MsgTriggerEnter);
			foreach (Pair pair in previous)
			{
				if (!nowKeys.Contains(pair.key))
					Send(pair, MonoBehaviour.MsgTriggerExit);
			}
		}

		static long Key(Collider a, Collider b)
		{
			int low = Math.Min(a.instanceId, b.instanceId);
			int high = Math.Max(a.instanceId, b.instanceId);
			return ((long)low << 32) | (uint)high;
		}

		static bool HasBody(Collider c)
		{
			return c.gameObject.GetComponent(typeof(Rigidbody)) != null;
		}

		// Boxes of size times the lossy scale around the (scaled) center, overlapping strictly in x and y.
		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Vector3 scaleA = a.transform.lossyScale;
			Vector3 scaleB = b.transform.lossyScale;
			Vector3 pa = a.transform.position;
			Vector3 pb = b.transform.position;
			double ax = pa.x + a.center.x * scaleA.x, ay = pa.y + a.center.y * scaleA.y;
			double bx = pb.x + b.center.x * scaleB.x, by = pb.y + b.center.y * scaleB.y;
			double width = (Math.Abs(a.size.x * scaleA.x) + Math.Abs(b.size.x * scaleB.x)) / 2;
			double height = (Math.Abs(a.size.y * scaleA.y) + Math.Abs(b.size.y * scaleB.y)) / 2;
			return Math.Abs(ax - bx) < width && Math.Abs(ay - by) < height;
		}

		// To the MonoBehaviours of both objects (disabled ones too, as in Unity), each with the other collider.
		static void Send(Pair pair, int message)
		{
			SendTo(pair.a.gameObject, message, pair.b);
			SendTo(pair.b.gameObject, message, pair.a);
		}

		static void SendTo(GameObject go, int message, Collider other)
		{
			if (go.isDestroyed || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour behaviour = c as MonoBehaviour;
				if (ReferenceEquals(behaviour, null) || behaviour.isDestroyed)
					continue;
				MethodInfo method = MonoBehaviour.Message(behaviour.GetType(), message);
				if (method != null)
					Engine.Invoke(behaviour, method, new object[] { other });
			}
		}
	}
}
