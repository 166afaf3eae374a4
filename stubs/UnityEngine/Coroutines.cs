// Stand-in for the Unity engine API: coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;

		internal readonly string name;

		internal bool done;

		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();

		private object wait;

		private int frame;

		private double resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			this.owner = owner;
			this.name = name;
			stack.Push(routine);
		}

		internal bool Due()
		{
			if (frame >= Time.frameCount)
			{
				return false;
			}
			if (wait is Coroutine)
			{
				return ((Coroutine)wait).done;
			}
			return !(wait is WaitForSeconds) || Time.now + EngineLoop.Eps >= resumeAt;
		}

		internal void Advance()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					EngineLoop.Report(e);
					Stop();
					return;
				}
				if (done)
				{
					return;
				}
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0)
					{
						Finish();
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					stack.Push((IEnumerator)y);
					continue;
				}
				wait = y;
				frame = Time.frameCount;
				if (y is WaitForSeconds)
				{
					resumeAt = Time.now + ((WaitForSeconds)y).seconds;
				}
				return;
			}
		}

		internal void Stop()
		{
			done = true;
			this.owner.routines.Remove(this);
			EngineLoop.coroutines.Remove(this);
		}

		private void Finish()
		{
			Stop();
			foreach (Coroutine w in EngineLoop.coroutines.ToArray())
			{
				if (w.wait == this && !w.done)
				{
					w.Advance();
				}
			}
		}
	}
}
