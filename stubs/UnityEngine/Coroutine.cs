// Stand-in for the Unity engine: coroutines and what they yield (null, WaitForSeconds, WWW, Coroutine).
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	// Waits that much game time.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object current;
		internal int yieldFrame;
		internal double waitUntil;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		// Runs the routine to its next yield.
		internal void Advance()
		{
			try
			{
				if (!routine.MoveNext())
				{
					done = true;
					return;
				}
			}
			catch (Exception e)
			{
				done = true;
				Debug.LogError(e.ToString());
				return;
			}
			current = routine.Current;
			yieldFrame = Engine.frameCount;
			WaitForSeconds wait = current as WaitForSeconds;
			if (wait != null)
				waitUntil = Engine.time + wait.seconds;
		}

		// Whatever it yields, it resumes at the earliest in the next frame.
		internal bool ready
		{
			get
			{
				if (Engine.frameCount <= yieldFrame)
					return false;
				if (current is WaitForSeconds)
					return Engine.time + 1e-4 >= waitUntil;
				if (current is WWW)
					return ((WWW)current).isDone;
				if (current is Coroutine)
					return ((Coroutine)current).done;
				return true;
			}
		}
	}
}
