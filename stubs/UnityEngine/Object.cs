// Stand-in for the Unity engine: UnityEngine.Object (names, destroyed-is-null, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;

		internal readonly int instanceId = nextId++;
		internal bool isDestroyed;
		internal string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.isDestroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original);
		}

		// Takes effect at the end of the frame (the next one when called between frames).
		public static void Destroy(Object obj)
		{
			if (IsNull(obj))
				return;
			foreach (Object pending in Engine.pendingDestroy)
			{
				if (ReferenceEquals(pending, obj))
					return;
			}
			Engine.pendingDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (go != null)
				go.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] found = FindObjectsOfType(typeof(T));
			T[] result = new T[found.Length];
			Array.Copy(found, result, found.Length);
			return result;
		}

		// Live components (and game objects) on objects active in the hierarchy, in creation order.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			if (type.IsAssignableFrom(typeof(GameObject)))
			{
				foreach (GameObject go in Engine.objects)
				{
					if (!go.isDestroyed && go.activeInHierarchy)
						found.Add(go);
				}
			}
			foreach (Component c in Engine.components)
			{
				if (!c.isDestroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy)
					found.Add(c);
			}
			return found.ToArray();
		}

		#region Instantiate

		static Object Clone(Object original)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");

			// Only game objects and their components are cloned here.
			GameObject sourceRoot = original as GameObject;
			if (sourceRoot == null)
				sourceRoot = ((Component)original).gameObject;

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject root = CloneTree(sourceRoot, null, map, pairs);
			root.name = sourceRoot.name + "(Clone)";
			for (int i = 0; i < pairs.Count; i += 2)
			{
				if (!(pairs[i] is Transform))
					CopyFields(pairs[i], pairs[i + 1], map, 0);
			}

			if (root.activeSelf)
				root.Activated();
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.selfActive = source.selfActive;
			if (source.transform is RectTransform)
				go.Attach(typeof(RectTransform));
			map[source] = go;

			Transform from = source.transform;
			Transform to = go.transform;
			to.localPos = from.localPos;
			to.scale = from.scale;
			to.euler = from.euler;
			if (from is RectTransform)
				((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
			if (parent != null)
			{
				to.parentTransform = parent;
				parent.children.Add(to);
			}

			foreach (Component c in source.components.ToArray())
			{
				if (c.isDestroyed)
					continue;
				Component copy = c is Transform ? to : go.Attach(c.GetType());
				map[c] = copy;
				pairs.Add(c);
				pairs.Add(copy);
			}
			foreach (Transform child in from.children.ToArray())
				CloneTree(child.gameObject, to, map, pairs);
			return go;
		}

		static Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		// Unity's rule: public or [SerializeField] instance fields of a type Unity serializes.
		static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> fields;
			if (fieldCache.TryGetValue(type, out fields))
				return fields;
			fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
						continue;
					if (IsSerializable(f.FieldType, true))
						fields.Add(f);
				}
			}
			fieldCache[type] = fields;
			return fields;
		}

		static bool IsSerializable(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (allowCollection && t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
			if (allowCollection && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(t.GetGenericArguments()[0], false);
			if (t.Namespace != null && t.Namespace.StartsWith("System"))
				return false;
			if (t.IsValueType)
				return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth));
		}

		static object CopyValue(object value, Type type, Dictionary<object, object> map, int depth)
		{
			if (value == null || type.IsValueType || type == typeof(string))
				return value;
			if (value is Object)
			{
				object mapped;
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			if (type.IsArray)
			{
				Array source = (Array)value;
				Type element = type.GetElementType();
				Array copy = Array.CreateInstance(element, source.Length);
				for (int i = 0; i < source.Length; i++)
					copy.SetValue(CopyValue(source.GetValue(i), element, map, depth), i);
				return copy;
			}
			if (value is IList)
			{
				Type element = type.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, element, map, depth));
				return copy;
			}
			if (depth >= 7)
				return null;
			Type kind = value.GetType();
			object instance = kind.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
				? RuntimeHelpers.GetUninitializedObject(kind) : Activator.CreateInstance(kind, true);
			CopyFields(value, instance, map, depth + 1);
			return instance;
		}

		#endregion
	}
}
