// Stand-in for the Unity engine: Transform and RectTransform (position and scale, no rotation in the math).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 localPos;
		internal Vector3 scale = Vector3.one;
		internal Vector3 euler;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Vector3 localScale
		{
			get { return scale; }
			set { scale = value; }
		}

		public Vector3 lossyScale
		{
			get { return ReferenceEquals(parentTransform, null) ? scale : Multiply(parentTransform.lossyScale, scale); }
		}

		// The parent's position plus localPosition scaled by the parents' scale.
		public Vector3 position
		{
			get
			{
				if (ReferenceEquals(parentTransform, null))
					return localPos;
				return parentTransform.position + Multiply(localPos, parentTransform.lossyScale);
			}
			set
			{
				if (ReferenceEquals(parentTransform, null))
					localPos = value;
				else
					localPos = Divide(value - parentTransform.position, parentTransform.lossyScale);
			}
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, parentTransform))
				return;
			for (Transform t = parent; !ReferenceEquals(t, null); t = t.parentTransform)
			{
				if (ReferenceEquals(t, this))
					return;
			}
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 worldPosition = position;
			Vector3 worldScale = lossyScale;
			if (!ReferenceEquals(parentTransform, null))
				parentTransform.RemoveChild(this);
			parentTransform = parent;
			if (!ReferenceEquals(parent, null))
				parent.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				scale = ReferenceEquals(parent, null) ? worldScale : Divide(worldScale, parent.lossyScale);
			}
			gameObject.ActiveChanged(wasActive);
		}

		internal void RemoveChild(Transform child)
		{
			children.RemoveAll(t => ReferenceEquals(t, child));
		}

		// Degrees about each axis, kept in 0..360.
		public Vector3 eulerAngles
		{
			// Unlike Unity, whose eulerAngles can also be assigned, this stub gives no setter.
			get { return euler; }
		}

		public void Rotate(Vector3 axis, float angle)
		{
			double length = Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
			if (length == 0)
				return;
			float f = (float)(angle / length);
			// Unlike Unity, which composes a quaternion turn and reads eulerAngles back from it,
			// this stub adds each axis component times angle/length to the matching Euler angle.
			// For axis (0,2,0) and angle 4, f is 2 and y gains 4.
			euler = new Vector3(Wrap(euler.x + axis.x * f), Wrap(euler.y + axis.y * f), Wrap(euler.z + axis.z * f));
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		static float Wrap(float degrees)
		{
			float d = degrees % 360f;
			if (d < 0f)
				d += 360f;
			return d >= 360f ? 0f : d;
		}

		static Vector3 Multiply(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}

	// anchoredPosition3D and localPosition are one value here.
	public sealed class RectTransform : Transform
	{
		Vector2 size;

		public Vector3 anchoredPosition3D
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Vector2 sizeDelta
		{
			get { return size; }
			set { size = value; }
		}
	}
}
