// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (messages, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject ownerObject;

		public GameObject gameObject
		{
			get { return ownerObject; }
		}

		public Transform transform
		{
			get { return ownerObject.transform; }
		}

		public override string name
		{
			get { return ownerObject.name; }
			set { ownerObject.name = value; }
		}

		/// <summary>
		/// Read-only here; Unity's Component.tag can also be set.
		/// </summary>
		public string tag
		{
			get { return ownerObject.tag; }
		}

		public T GetComponent<T>()
		{
			return ownerObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return ownerObject.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		// Toggling a behaviour on an active object calls OnEnable / OnDisable.
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				MonoBehaviour behaviour = this as MonoBehaviour;
				if (behaviour == null || Engine.building)
					return;
				if (value)
				{
					if (behaviour.awoken && gameObject.activeInHierarchy)
						behaviour.Wake();
				}
				else
				{
					behaviour.Sleep();
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_Enabled && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal const int MsgAwake = 0, MsgOnEnable = 1, MsgStart = 2, MsgUpdate = 3, MsgOnDisable = 4, MsgOnDestroy = 5;
		internal const int MsgTriggerEnter = 6, MsgTriggerStay = 7, MsgTriggerExit = 8;
		/// <summary>
		/// Only these nine messages are ever sent here; Unity also sends others, such as LateUpdate
		/// and FixedUpdate, which a script here never receives.
		/// </summary>
		static readonly string[] messageNames = { "Awake", "OnEnable", "Start", "Update", "OnDisable", "OnDestroy", "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit" };
		static Dictionary<Type, MethodInfo[]> messageCache = new Dictionary<Type, MethodInfo[]>();

		internal bool awoken;
		internal bool started;
		// OnEnable has been called and OnDisable not since.
		internal bool live;

		// Runs the coroutine to its first yield at once; the engine resumes it in later frames.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				throw new ArgumentNullException("routine");
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			Engine.coroutines.Add(coroutine);
			coroutine.Advance();
			return coroutine;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in Engine.coroutines)
			{
				if (ReferenceEquals(coroutine.owner, this))
					coroutine.done = true;
			}
		}

		// Awake at the first activation, then OnEnable when enabled.
		internal void Wake()
		{
			if (isDestroyed || !gameObject.activeInHierarchy)
				return;
			if (!awoken)
			{
				awoken = true;
				Engine.Send(this, MsgAwake);
			}
			if (enabled && !live && !isDestroyed && gameObject.activeInHierarchy)
			{
				live = true;
				Engine.Send(this, MsgOnEnable);
			}
		}

		internal void Sleep()
		{
			if (!live)
				return;
			live = false;
			Engine.Send(this, MsgOnDisable);
		}

		// The engine's messages of a behaviour type, private ones included, looked up once per type.
		internal static MethodInfo Message(Type type, int message)
		{
			MethodInfo[] methods;
			if (!messageCache.TryGetValue(type, out methods))
			{
				methods = new MethodInfo[messageNames.Length];
				for (int i = 0; i < methods.Length; i++)
					methods[i] = FindMethod(type, messageNames[i], i >= MsgTriggerEnter ? typeof(Collider) : null);
				messageCache[type] = methods;
			}
			return methods[message];
		}

		internal static MethodInfo FindMethod(Type type, string name, Type parameter)
		{
			Type[] parameters = parameter == null ? Type.EmptyTypes : new Type[] { parameter };
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
				if (method != null)
					return method;
			}
			return null;
		}
	}
}
