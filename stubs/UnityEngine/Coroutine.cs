// Stand-in for the Unity engine's Coroutine (Unity is not on this machine); it also keeps the
// running coroutines and resumes them for the player.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A yielded IEnumerator runs nested, at once. Any yield resumes in a later frame: null in
	/// the next one, WaitForEndOfFrame after this frame's OnGUI pass.
	/// </summary>
	public sealed class Coroutine
	{
		private const double TimeTolerance = 1e-6;

		private static readonly List<Coroutine> s_running = new List<Coroutine>();
		private static List<Coroutine> s_endOfFrame = new List<Coroutine>();
		private static readonly List<Coroutine> s_buffer = new List<Coroutine>();

		private readonly MonoBehaviour m_owner;
		private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		private int m_yieldFrame;
		private double m_resumeTime;
		private Func<bool> m_until;
		private bool m_endOfFrame;
		private bool m_done;

		private Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_stack.Push(routine);
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			if (!owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(owner, routine);
			s_running.Add(coroutine);
			owner.m_coroutines.Add(coroutine);
			coroutine.Advance();
			return coroutine;
		}

		internal void Stop()
		{
			m_done = true;
			m_stack.Clear();
			m_owner.m_coroutines.Remove(this);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			if (owner.m_coroutines.Count == 0)
			{
				return;
			}
			Coroutine[] coroutines = owner.m_coroutines.ToArray();
			for (int i = 0; i < coroutines.Length; i++)
			{
				coroutines[i].Stop();
			}
		}

		private bool OwnerAlive
		{
			get { return !m_owner.m_destroyed && m_owner.m_gameObject.activeInHierarchy; }
		}

		private void Advance()
		{
			m_resumeTime = double.NegativeInfinity;
			m_until = null;
			m_endOfFrame = false;
			try
			{
				while (!m_done)
				{
					if (m_stack.Count == 0)
					{
						Stop();
						return;
					}
					IEnumerator top = m_stack.Peek();
					bool moved = top.MoveNext();
					if (m_done)
					{
						return;
					}
					if (!moved)
					{
						m_stack.Pop();
						continue;
					}
					object yielded = top.Current;
					IEnumerator nested = yielded as IEnumerator;
					if (nested != null)
					{
						m_stack.Push(nested);
						continue;
					}
					// Any other yielded value, including a Coroutine returned by StartCoroutine,
					// resumes one frame later here, while Unity waits for a yielded Coroutine to
					// finish.
					Wait(yielded);
					return;
				}
			}
			catch
			{
				Stop();
				// The exception reaches whoever called Start, RunFrame or RunEndOfFrame once the
				// coroutine has stopped; Unity instead logs a coroutine's exception and does not
				// throw it to the caller.
				throw;
			}
		}

		private void Wait(object yielded)
		{
			m_yieldFrame = Time.frameCount;
			WaitForSeconds seconds = yielded as WaitForSeconds;
			if (seconds != null)
			{
				m_resumeTime = Time.s_time + seconds.m_seconds;
				return;
			}
			WaitUntil until = yielded as WaitUntil;
			if (until != null)
			{
				m_until = until.m_predicate;
				return;
			}
			if (yielded is WaitForEndOfFrame)
			{
				m_endOfFrame = true;
				s_endOfFrame.Add(this);
			}
		}

		/// <summary>
		/// Resumes, in start order, the coroutines whose wait is over (not those that yielded in
		/// this frame).
		/// </summary>
		internal static void RunFrame()
		{
			int frame = Time.frameCount;
			s_buffer.Clear();
			s_buffer.AddRange(s_running);
			for (int i = 0; i < s_buffer.Count; i++)
			{
				Coroutine coroutine = s_buffer[i];
				if (coroutine.m_done)
				{
					continue;
				}
				if (!coroutine.OwnerAlive)
				{
					coroutine.Stop();
					continue;
				}
				if (coroutine.m_endOfFrame || coroutine.m_yieldFrame >= frame)
				{
					continue;
				}
				if (Time.s_time + TimeTolerance < coroutine.m_resumeTime)
				{
					continue;
				}
				if (coroutine.m_until != null && !coroutine.m_until())
				{
					continue;
				}
				coroutine.Advance();
			}
			s_buffer.Clear();
			s_running.RemoveAll(c => c.m_done);
		}

		internal static void RunEndOfFrame()
		{
			if (s_endOfFrame.Count == 0)
			{
				return;
			}
			List<Coroutine> waiting = s_endOfFrame;
			s_endOfFrame = new List<Coroutine>();
			for (int i = 0; i < waiting.Count; i++)
			{
				Coroutine coroutine = waiting[i];
				if (coroutine.m_done)
				{
					continue;
				}
				if (!coroutine.OwnerAlive)
				{
					coroutine.Stop();
					continue;
				}
				coroutine.Advance();
			}
		}

		internal static void Reset()
		{
			for (int i = 0; i < s_running.Count; i++)
			{
				s_running[i].Stop();
			}
			s_running.Clear();
			s_endOfFrame.Clear();
		}
	}
}
