// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent with the inspector's persistent calls).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	// One call wired in the inspector: a method, by name, of a target object.
	[Serializable]
	public class PersistentCall
	{
		[SerializeField] Object target;
		[SerializeField] string methodName;

		public PersistentCall()
		{
		}

		public PersistentCall(Object target, string methodName)
		{
			this.target = target;
			this.methodName = methodName;
		}

		internal void Invoke(Type argumentType, object argument)
		{
			// A destroyed target is skipped, as in Unity.
			if (target == null)
				return;
			MethodInfo method = UnityEventBase.FindMethod(target.GetType(), methodName, argumentType);
			if (method == null)
			{
				Debug.LogError("UnityEvent: no method " + methodName + " on " + target.GetType().Name);
				return;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { argument };
			try
			{
				method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] protected List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		// The type of the event's argument, or null when it has none.
		protected abstract Type ArgumentType { get; }

		// Stand-in: the inspector's wiring, a call to target's method (public or private) by name,
		// with no argument or with the event's argument.
		public void AddPersistentListener(Object target, string methodName)
		{
			if (FindMethod(target.GetType(), methodName, ArgumentType) == null)
				throw new ArgumentException("No method " + methodName + " on " + target.GetType().Name + " that an event can call");
			if (m_PersistentCalls == null)
				m_PersistentCalls = new List<PersistentCall>();
			m_PersistentCalls.Add(new PersistentCall(target, methodName));
		}

		protected void InvokePersistentCalls(object argument)
		{
			if (m_PersistentCalls == null)
				return;
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
				call.Invoke(ArgumentType, argument);
		}

		// The method of that name taking the event's argument, else the one taking none.
		internal static MethodInfo FindMethod(Type type, string name, Type argumentType)
		{
			MethodInfo withoutArgument = null;
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name != name)
						continue;
					ParameterInfo[] parameters = method.GetParameters();
					if (argumentType != null && parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(argumentType))
						return method;
					if (parameters.Length == 0 && withoutArgument == null)
						withoutArgument = method;
				}
			}
			return withoutArgument;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		protected override Type ArgumentType { get { return null; } }

		public void Invoke()
		{
			InvokePersistentCalls(null);
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		protected override Type ArgumentType { get { return typeof(T0); } }

		public void Invoke(T0 arg0)
		{
			InvokePersistentCalls(arg0);
		}
	}
}
