// Stand-in for the Unity engine: coroutines and the instructions they yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
		internal virtual bool KeepWaiting() { return false; }
	}

	public class WaitForSeconds : YieldInstruction
	{
		readonly float seconds;
		float until = -1f;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }

		internal virtual float Now { get { return Time.time; } }

		internal override bool KeepWaiting()
		{
			// The end time is fixed at the first check and never reset, so yielding the same
			// instance a second time does not wait here; Unity waits the full time on each yield
			// of a reused instance.
			if (until < 0f)
				until = Now + seconds;
			return Now < until;
		}
	}

	public sealed class WaitForSecondsRealtime : WaitForSeconds
	{
		public WaitForSecondsRealtime(float seconds) : base(seconds) { }

		internal override float Now { get { return Time.realtimeSinceStartup; } }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal bool stopped;
		internal bool finished;
		internal int lastFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal override bool KeepWaiting() { return !finished; }

		internal bool WaitsForEndOfFrame { get { return waitingOn is WaitForEndOfFrame; } }

		// Runs the routine until it yields something that is not done yet; true while it goes on.
		internal bool Advance()
		{
			while (!stopped)
			{
				if (waitingOn != null)
				{
					if (waitingOn is YieldInstruction yi && yi.KeepWaiting())
						return true;
					waitingOn = null;
				}
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, owner);
					more = false;
					stack.Clear();
				}
				if (!more)
				{
					if (stack.Count > 0)
						stack.Pop();
					if (stack.Count == 0)
						break;
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				waitingOn = yielded ?? NextFrame;
				return true;
			}
			finished = true;
			return false;
		}

		internal static readonly object NextFrame = new object();
	}
}
