// Stand-in for the Unity engine: GameObject (hierarchy activation, components, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool selfActive = true;
		internal bool keepOnLoad;
		string objectTag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			Attach(typeof(Transform));
		}

		// Asking for a RectTransform puts it in the Transform's place.
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type type in components)
				AddComponent(type);
		}

		public Transform transform
		{
			get { return transformComponent; }
		}

		public string tag
		{
			get { return objectTag; }
			set { objectTag = value; }
		}

		public bool activeSelf
		{
			get { return selfActive; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transformComponent.parentTransform;
				return selfActive && (ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (selfActive == value)
				return;
			bool wasActive = activeInHierarchy;
			selfActive = value;
			ActiveChanged(wasActive);
		}

		internal void ActiveChanged(bool wasActive)
		{
			bool nowActive = activeInHierarchy;
			if (nowActive && !wasActive)
				Activated();
			else if (wasActive && !nowActive)
				Deactivated();
		}

		// This object has just become active in the hierarchy: Awake at the first activation, then OnEnable.
		internal void Activated()
		{
			if (Engine.building)
				return;
			foreach (MonoBehaviour behaviour in Behaviours(true))
				behaviour.Wake();
		}

		// This object has just become inactive: OnDisable, and the coroutines of its behaviours stop.
		internal void Deactivated()
		{
			List<MonoBehaviour> behaviours = Behaviours(false);
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (!Engine.building)
					behaviour.Sleep();
			}
			foreach (MonoBehaviour behaviour in behaviours)
				behaviour.StopAllCoroutines();
		}

		// The object and its descendants, depth first (only the active branches when activeOnly).
		internal void CollectTree(List<GameObject> list, bool activeOnly)
		{
			if (activeOnly && !selfActive)
				return;
			list.Add(this);
			foreach (Transform child in transformComponent.children.ToArray())
				child.gameObject.CollectTree(list, activeOnly);
		}

		internal List<MonoBehaviour> Behaviours(bool activeOnly)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(tree, activeOnly);
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour)
						behaviours.Add((MonoBehaviour)c);
				}
			}
			return behaviours;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// Outside a level build, a behaviour added to an active object wakes at once.
		public Component AddComponent(Type componentType)
		{
			Component c = Attach(componentType);
			MonoBehaviour behaviour = c as MonoBehaviour;
			if (behaviour != null && !Engine.building && activeInHierarchy)
				behaviour.Wake();
			return c;
		}

		internal Component Attach(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type) && !ReferenceEquals(transformComponent, null))
			{
				if (type == typeof(RectTransform) && !(transformComponent is RectTransform))
					ReplaceTransform();
				return transformComponent;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.ownerObject = this;
			components.Add(c);
			Engine.components.Add(c);
			if (c is Transform)
				transformComponent = (Transform)c;
			return c;
		}

		void ReplaceTransform()
		{
			Transform old = transformComponent;
			RectTransform rt = new RectTransform();
			rt.ownerObject = this;
			rt.localPos = old.localPos;
			rt.scale = old.scale;
			rt.euler = old.euler;
			rt.parentTransform = old.parentTransform;
			if (!ReferenceEquals(old.parentTransform, null))
			{
				List<Transform> siblings = old.parentTransform.children;
				siblings[siblings.FindIndex(t => ReferenceEquals(t, old))] = rt;
			}
			rt.children = old.children;
			foreach (Transform child in rt.children)
				child.parentTransform = rt;
			components[components.FindIndex(c => ReferenceEquals(c, old))] = rt;
			Engine.components[Engine.components.FindIndex(c => ReferenceEquals(c, old))] = rt;
			old.isDestroyed = true;
			transformComponent = rt;
		}

		// Subclasses count.
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.isDestroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (!c.isDestroyed && c is T)
					found.Add((T)(object)c);
			}
			return found.ToArray();
		}

		// The object itself included, depth-first in hierarchy order.
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			if (!includeInactive && !activeInHierarchy)
				return found.ToArray();
			List<GameObject> tree = new List<GameObject>();
			CollectTree(tree, !includeInactive);
			foreach (GameObject go in tree)
				found.AddRange(go.GetComponents<T>());
			return found.ToArray();
		}

		// The first object of that name that is active in the hierarchy.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (!go.isDestroyed && go.activeInHierarchy && go.name == name)
					return go;
			}
			return null;
		}

		// Calls the method (public or private, no argument) on each MonoBehaviour of the object.
		public void SendMessage(string methodName)
		{
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour behaviour = c as MonoBehaviour;
				if (behaviour == null)
					continue;
				MethodInfo method = MonoBehaviour.FindMethod(behaviour.GetType(), methodName, null);
				if (method != null)
				{
					received = true;
					Engine.Invoke(behaviour, method, null);
				}
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
