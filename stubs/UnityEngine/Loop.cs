// Plain stand-in for the Unity engine: the player loop, time, coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public const float FrameStep = 1f / 30f;

		public static bool Pending
		{
			get
			{
				return World.LoadPending || World.DestroyPending || Coroutines.Any || Invokes.AnyOnce || AsyncWork.Any || StartsPending;
			}
		}

		static bool StartsPending
		{
			get
			{
				foreach (var mb in World.Behaviours)
					if (!mb.m_started && !mb.m_destroyed && mb.m_enabled && mb.m_go.Live && World.Has(mb, "Start")) return true;
				return false;
			}
		}

		public static void Step()
		{
			AsyncWork.Wait((int)(FrameStep * 1000f));
			Time.Advance();
			var list = World.Behaviours.ToArray();
			foreach (var mb in list)
			{
				if (mb.m_started || mb.m_destroyed || !mb.m_enabled || !mb.m_go.Live) continue;
				mb.m_started = true;
				var r = World.Call(mb, "Start");
				if (r is IEnumerator e && !mb.m_destroyed && mb.m_go.Live) mb.StartCoroutine(e);
			}
			while (Time.s_fixedTime + Time.fixedDeltaTime <= Time.time && Time.fixedDeltaTime > 0f)
			{
				Time.s_fixedTime += Time.fixedDeltaTime;
				Time.s_inFixed = true;
				try { Run(list, "FixedUpdate"); } finally { Time.s_inFixed = false; }
			}
			Run(list, "Update");
			Invokes.Run();
			Coroutines.Run(false);
			Run(list, "LateUpdate");
			Coroutines.Run(true);
			World.ProcessDestroys();
			World.ProcessLoads();
		}

		static void Run(MonoBehaviour[] list, string name)
		{
			foreach (var mb in list)
				if (mb.m_started && !mb.m_destroyed && mb.m_enabled && mb.m_go.Live) World.Call(mb, name);
		}
	}

	public class Time
	{
		static readonly Stopwatch s_clock = Stopwatch.StartNew();
		static float s_time, s_unscaled, s_timeScale = 1f, s_fixed = 0.02f;
		static int s_frame;
		internal static float s_levelLoadTime, s_fixedTime;
		internal static bool s_inFixed;

		internal static void Advance()
		{
			s_frame++;
			s_time += deltaTime;
			s_unscaled += PlayerLoop.FrameStep;
		}

		public static float deltaTime { get { return s_inFixed ? s_fixed : PlayerLoop.FrameStep * s_timeScale; } }
		/// <summary>
		/// Returns deltaTime unchanged. Unity smooths this value over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get { return PlayerLoop.FrameStep; } }
		/// <summary>
		/// Still the frame time while FixedUpdate runs. Unity returns fixedTime inside FixedUpdate.
		/// </summary>
		public static float time { get { return s_time; } }
		public static float unscaledTime { get { return s_unscaled; } }
		public static float timeSinceLevelLoad { get { return s_time - s_levelLoadTime; } }
		public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }
		public static float fixedTime { get { return s_fixedTime; } }
		public static float fixedDeltaTime { get { return s_fixed; } set { s_fixed = value; } }
		/// <summary>
		/// Stored but never read, so nothing caps a step here. Unity limits deltaTime with this
		/// value.
		/// </summary>
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static int frameCount { get { return s_frame; } }
		public static int renderedFrameCount { get { return s_frame; } }
		/// <summary>
		/// Stored but never read. In Unity, setting it makes game time advance by a fixed step per
		/// frame; here frames always advance by FrameStep anyway.
		/// </summary>
		public static int captureFramerate { get; set; }
		public static float timeScale
		{
			get { return s_timeScale; }
			set { if (value < 0f) Debug.LogError("Time.timeScale is out of range."); else s_timeScale = value; }
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float m_until;
		public WaitForSecondsRealtime(float time) { m_until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_until; } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_predicate;
		public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
		public override bool keepWaiting { get { return !m_predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_predicate;
		public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
		public override bool keepWaiting { get { return m_predicate(); } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_root;
		internal string m_method;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done, m_endOfFrame;
		internal int m_frame;
		internal float m_until = -1f;
		internal Func<bool> m_ready;
		internal Coroutine() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		internal float m_progress;
		public bool isDone { get { return m_done; } }
		public float progress { get { return m_done ? 1f : m_progress; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	internal static class AsyncWork
	{
		static readonly List<Task> s_tasks = new List<Task>();
		internal static void Track(Task t) { lock (s_tasks) s_tasks.Add(t); }
		internal static bool Any
		{
			get { lock (s_tasks) { s_tasks.RemoveAll(t => t.IsCompleted); return s_tasks.Count > 0; } }
		}
		internal static void Wait(int ms)
		{
			Task[] a;
			lock (s_tasks) { s_tasks.RemoveAll(t => t.IsCompleted); a = s_tasks.ToArray(); }
			if (a.Length > 0) Task.WaitAny(a, ms);
		}
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> s_all = new List<Coroutine>();

		internal static bool Any
		{
			get
			{
				foreach (var c in s_all) if (!c.m_done && !c.m_owner.m_destroyed && c.m_owner.m_go.Live) return true;
				return false;
			}
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (owner.m_destroyed || owner.m_go == null || !owner.m_go.Live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_owner = owner, m_root = routine, m_method = method };
			c.m_stack.Push(routine);
			s_all.Add(c);
			Resume(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (var c in s_all.ToArray())
				if (c.m_owner == (object)owner && !c.m_done && match(c)) { c.m_done = true; c.m_stack.Clear(); }
			s_all.RemoveAll(c => c.m_done);
		}

		static void Resume(Coroutine c)
		{
			c.m_ready = null; c.m_until = -1f; c.m_endOfFrame = false;
			while (!c.m_done)
			{
				if (c.m_stack.Count == 0) { c.m_done = true; break; }
				var top = c.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.m_done = true; break; }
				if (c.m_done) break;
				if (!more) { c.m_stack.Pop(); continue; }
				var y = top.Current;
				c.m_frame = Time.frameCount;
				if (y is WaitForSeconds w) { c.m_until = Time.time + w.m_Seconds; return; }
				if (y is WaitForEndOfFrame) { c.m_endOfFrame = true; return; }
				if (y is Coroutine other) { if (other != c) c.m_ready = () => other.m_done; return; }
				if (y is AsyncOperation op) { c.m_ready = () => op.isDone; return; }
				if (y is WWW www) { c.m_ready = () => www.isDone; return; }
				if (y is IEnumerator e2) { c.m_stack.Push(e2); continue; }
				// A WaitForFixedUpdate yield falls through to this line like yield null, so it
				// resumes after the next frame's Update. Unity resumes it after the next
				// FixedUpdate.
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			if (c.m_endOfFrame) return false;
			if (c.m_until >= 0f) return Time.time >= c.m_until;
			if (c.m_ready != null) return c.m_ready();
			return Time.frameCount > c.m_frame;
		}

		internal static void Run(bool endOfFrame)
		{
			foreach (var c in s_all.ToArray())
			{
				if (c.m_done) continue;
				if (c.m_owner.m_destroyed || !c.m_owner.m_go.Live) { c.m_done = true; continue; }
				if (endOfFrame ? c.m_endOfFrame : Ready(c)) Resume(c);
			}
			s_all.RemoveAll(c => c.m_done);
		}
	}

	internal static class Invokes
	{
		sealed class Entry { public MonoBehaviour mb; public string name; public float at, rate; public bool dead; }
		static readonly List<Entry> s_all = new List<Entry>();

		internal static void Add(MonoBehaviour mb, string name, float time, float rate)
		{
			s_all.Add(new Entry { mb = mb, name = name, at = Time.time + Mathf.Max(0f, time), rate = rate });
		}
		internal static void Cancel(MonoBehaviour mb, string name)
		{
			foreach (var e in s_all) if (e.mb == (object)mb && (name == null || e.name == name)) e.dead = true;
			s_all.RemoveAll(e => e.dead);
		}
		internal static bool Has(MonoBehaviour mb, string name)
		{
			foreach (var e in s_all) if (!e.dead && e.mb == (object)mb && (name == null || e.name == name)) return true;
			return false;
		}
		internal static bool AnyOnce
		{
			get { foreach (var e in s_all) if (!e.dead && e.rate < 0f && !e.mb.m_destroyed) return true; return false; }
		}
		internal static void Run()
		{
			foreach (var e in s_all.ToArray())
			{
				if (e.dead || e.at > Time.time) continue;
				if (e.mb.m_destroyed) { e.dead = true; continue; }
				if (e.rate > 0f) e.at += e.rate; else e.dead = true;
				World.CallByName(e.mb, e.name, null, false, out bool found);
				if (!found) Debug.LogError("Trying to Invoke method: " + e.mb.GetType().Name + "." + e.name + " couldn't be called.");
			}
			s_all.RemoveAll(e => e.dead);
		}
	}
}
