// Stand-in for the Unity engine: the player's frame loop, its scenes and the registry of live objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// All live objects and components, in creation order.
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();

		static List<string> sceneNames = new List<string>();
		static List<Action> sceneBuilds = new List<Action>();
		static int pendingLevel = -1;

		internal static int loadedLevel = -1;
		internal static int frameCount;
		// A level is being built: Awake and OnEnable are held back.
		internal static bool building;
		internal static bool inFrame;

		internal static double time
		{
			// Time is the frame count at a fixed 30 frames per second, so frame 45 is 1.5 s
			// whatever the target frame rate; Unity's time follows the real clock.
			get { return frameCount / 30.0; }
		}

		// Scenes in build order (index 0, 1, ...).
		public static void RegisterScene(string name, Action build)
		{
			sceneNames.Add(name);
			sceneBuilds.Add(build);
		}

		// A clean slate: every object destroyed at once, no scenes, time 0, no level loaded.
		public static void Reset()
		{
			inFrame = false;
			building = false;
			pendingLevel = -1;
			foreach (GameObject go in objects.ToArray())
			{
				if (ReferenceEquals(go.transform.parentTransform, null))
					DestroyNow(go);
			}
			foreach (GameObject go in objects)
				go.isDestroyed = true;
			foreach (Component c in components)
				c.isDestroyed = true;
			objects.Clear();
			components.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			Physics.Reset();
			sceneNames.Clear();
			sceneBuilds.Clear();
			frameCount = 0;
			loadedLevel = -1;
			Application.targetFrameRate = -1;
			Input.Clear();
		}

		// One frame of 1/30 s.
		public static void Step()
		{
			frameCount++;
			inFrame = true;
			try
			{
				Input.OnFrameBegin();
				foreach (MonoBehaviour behaviour in Behaviours())
				{
					if (!behaviour.isDestroyed && behaviour.awoken && !behaviour.started && behaviour.isActiveAndEnabled)
					{
						behaviour.started = true;
						Send(behaviour, MonoBehaviour.MsgStart);
					}
				}
				foreach (MonoBehaviour behaviour in Behaviours())
				{
					if (!behaviour.isDestroyed && behaviour.started && behaviour.isActiveAndEnabled)
						Send(behaviour, MonoBehaviour.MsgUpdate);
				}
				foreach (Coroutine coroutine in coroutines.ToArray())
				{
					if (coroutine.done)
						continue;
					if (coroutine.owner.isDestroyed || !coroutine.owner.gameObject.activeInHierarchy)
						coroutine.done = true;
					else if (coroutine.ready)
						coroutine.Advance();
				}
				coroutines.RemoveAll(c => c.done);
				// Physics steps after Update and the coroutines here; in Unity the physics step
				// comes before Update.
				Physics.Step();
				ProcessDestroys();
			}
			finally
			{
				inFrame = false;
			}
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				DoLoad(level);
			}
		}

		// Steps until that much game time has passed.
		public static void Run(float seconds)
		{
			double end = time + seconds;
			while (time + 1e-4 < end)
				Step();
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (Component c in components)
			{
				if (c is MonoBehaviour)
					behaviours.Add((MonoBehaviour)c);
			}
			return behaviours;
		}

		internal static int SceneIndex(string name)
		{
			return sceneNames.IndexOf(name);
		}

		internal static string SceneName(int index)
		{
			return index >= 0 && index < sceneNames.Count ? sceneNames[index] : "";
		}

		// During a frame the load happens at its end; outside one at once.
		internal static void LoadLevel(int index)
		{
			if (index < 0 || index >= sceneBuilds.Count)
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (inFrame)
				pendingLevel = index;
			else
				DoLoad(index);
		}

		static void DoLoad(int index)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.isDestroyed && ReferenceEquals(go.transform.parentTransform, null) && !go.keepOnLoad)
					DestroyNow(go);
			}
			Compact();
			loadedLevel = index;
			building = true;
			try
			{
				sceneBuilds[index]();
			}
			finally
			{
				building = false;
			}
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour behaviour = c as MonoBehaviour;
				if (!ReferenceEquals(behaviour, null) && !behaviour.awoken)
					behaviour.Wake();
			}
			ProcessDestroys();
		}

		internal static void ProcessDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object obj = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
			Compact();
		}

		static void Compact()
		{
			objects.RemoveAll(go => go.isDestroyed);
			components.RemoveAll(c => c.isDestroyed);
		}

		// OnDisable and OnDestroy on the hierarchy (or the one component), then the object is gone.
		static void DestroyNow(Object obj)
		{
			if (obj.isDestroyed)
				return;
			GameObject go = obj as GameObject;
			if (!ReferenceEquals(go, null))
			{
				List<MonoBehaviour> behaviours = go.Behaviours(false);
				foreach (MonoBehaviour behaviour in behaviours)
					behaviour.Sleep();
				foreach (MonoBehaviour behaviour in behaviours)
				{
					if (behaviour.awoken && !behaviour.isDestroyed)
						Send(behaviour, MonoBehaviour.MsgOnDestroy);
				}
				if (!ReferenceEquals(go.transform.parentTransform, null))
					go.transform.parentTransform.RemoveChild(go.transform);
				List<GameObject> tree = new List<GameObject>();
				go.CollectTree(tree, false);
				foreach (GameObject g in tree)
				{
					g.isDestroyed = true;
					foreach (Component c in g.components)
						c.isDestroyed = true;
				}
				StopCoroutinesOfDestroyed();
				return;
			}
			Component component = obj as Component;
			if (!ReferenceEquals(component, null))
			{
				if (component is Transform)
				{
					Debug.LogError("Destroying the transform component is not allowed.");
					return;
				}
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (!ReferenceEquals(behaviour, null))
				{
					behaviour.Sleep();
					if (behaviour.awoken)
						Send(behaviour, MonoBehaviour.MsgOnDestroy);
				}
				component.isDestroyed = true;
				component.gameObject.components.RemoveAll(c => ReferenceEquals(c, component));
				StopCoroutinesOfDestroyed();
				return;
			}
			obj.isDestroyed = true;
		}

		static void StopCoroutinesOfDestroyed()
		{
			foreach (Coroutine coroutine in coroutines)
			{
				if (coroutine.owner.isDestroyed)
					coroutine.done = true;
			}
		}

		internal static void Send(MonoBehaviour behaviour, int message)
		{
			MethodInfo method = MonoBehaviour.Message(behaviour.GetType(), message);
			if (method != null)
				Invoke(behaviour, method, null);
		}

		// As in Unity, an exception in a script is logged and the frame goes on.
		internal static void Invoke(MonoBehaviour behaviour, MethodInfo method, object[] args)
		{
			try
			{
				// Any message returning IEnumerator, Awake and Update included, is started as a
				// coroutine here; Unity runs Start that way but not Awake or Update.
				IEnumerator routine = method.Invoke(behaviour, args) as IEnumerator;
				if (routine != null)
					behaviour.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
			}
		}
	}
}
