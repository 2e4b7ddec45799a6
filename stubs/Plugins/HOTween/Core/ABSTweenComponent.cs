// Stand-in for HOTween (Holoville.HOTween.Core): the time, loop and callback handling that tweens and sequences share.
using System;

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
	}

	/// <summary>
	/// One callback as registered: plain, or with the parameters handed back in its TweenEvent.
	/// </summary>
	internal struct TweenCallbackData
	{
		internal TweenDelegate.TweenCallback callback;
		internal TweenDelegate.TweenCallbackWParms callbackWParms;
		internal object[] parms;

		internal void Fire(IHOTweenComponent p_tween)
		{
			if (callback != null) {
				callback();
			}
			if (callbackWParms != null) {
				callbackWParms(new TweenEvent(p_tween, parms));
			}
		}
	}

	/// <summary>
	/// The settings that TweenParms and SequenceParms share; each call returns the parms for chaining.
	/// </summary>
	public abstract class ABSTweenComponentParms<T> where T : ABSTweenComponentParms<T>
	{
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal TweenCallbackData onStart;
		internal TweenCallbackData onUpdate;
		internal TweenCallbackData onComplete;

		public T Delay(float p_delay)
		{
			delay = p_delay;
			return (T)this;
		}

		/// <summary>
		/// -1 loops for ever.
		/// </summary>
		public T Loops(int p_loops)
		{
			loops = p_loops;
			return (T)this;
		}

		public T Loops(int p_loops, LoopType p_loopType)
		{
			loops = p_loops;
			loopType = p_loopType;
			return (T)this;
		}

		public T OnStart(TweenDelegate.TweenCallback p_function)
		{
			onStart = new TweenCallbackData { callback = p_function };
			return (T)this;
		}

		public T OnStart(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
		{
			onStart = new TweenCallbackData { callbackWParms = p_function, parms = p_funcParms };
			return (T)this;
		}

		public T OnUpdate(TweenDelegate.TweenCallback p_function)
		{
			onUpdate = new TweenCallbackData { callback = p_function };
			return (T)this;
		}

		public T OnUpdate(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
		{
			onUpdate = new TweenCallbackData { callbackWParms = p_function, parms = p_funcParms };
			return (T)this;
		}

		public T OnComplete(TweenDelegate.TweenCallback p_function)
		{
			onComplete = new TweenCallbackData { callback = p_function };
			return (T)this;
		}

		public T OnComplete(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
		{
			onComplete = new TweenCallbackData { callbackWParms = p_function, parms = p_funcParms };
			return (T)this;
		}
	}

	/// <summary>
	/// Time of a tween or sequence: the delay, then its duration once per loop (a Yoyo loop runs
	/// backwards every second time). OnStart fires when the delay is over, OnUpdate after each
	/// step, OnComplete once the last loop ends; a finished component leaves HOTween's list.
	/// </summary>
	public abstract class ABSTweenComponent : IHOTweenComponent
	{
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal TweenCallbackData onStart;
		internal TweenCallbackData onUpdate;
		internal TweenCallbackData onComplete;
		internal float delayLeft;
		internal float elapsed;
		internal bool started;
		internal bool isPaused;
		internal bool killed;
		internal bool isComplete;
		internal Sequence sequence;

		internal void Setup<T>(ABSTweenComponentParms<T> p_parms) where T : ABSTweenComponentParms<T>
		{
			delay = delayLeft = p_parms.delay;
			loops = p_parms.loops == 0 ? 1 : p_parms.loops;
			loopType = p_parms.loopType;
			onStart = p_parms.onStart;
			onUpdate = p_parms.onUpdate;
			onComplete = p_parms.onComplete;
		}

		/// <summary>
		/// One loop, in seconds.
		/// </summary>
		public abstract float duration { get; }

		public float fullDuration
		{
			get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
		}

		public bool isSequenced
		{
			get { return sequence != null; }
		}

		public void Kill()
		{
			killed = true;
			HOTween.Remove(this);
		}

		public void Play()
		{
			isPaused = false;
			if (!isComplete && !killed && sequence == null) {
				HOTween.Add(this);
			}
		}

		public void PlayForward()
		{
			Play();
		}

		public void Pause()
		{
			isPaused = true;
		}

		/// <summary>
		/// Back to the start, delay included, and playing.
		/// </summary>
		public void Restart()
		{
			isComplete = false;
			killed = false;
			delayLeft = delay;
			Rewind();
			Play();
		}

		/// <summary>
		/// Jumps to the end and fires the end's callbacks; one that loops for ever can't end.
		/// </summary>
		public void Complete()
		{
			if (loops < 0 || killed || isComplete) {
				return;
			}
			delayLeft = 0;
			GoTo(fullDuration);
			HOTween.Remove(this);
		}

		/// <summary>
		/// Advances by a frame's time; true once it has ended or been killed.
		/// </summary>
		internal bool Step(float p_elapsed)
		{
			if (killed) {
				return true;
			}
			if (isPaused) {
				return false;
			}
			if (delayLeft > 0) {
				delayLeft -= p_elapsed;
				if (delayLeft > 0) {
					return false;
				}
				p_elapsed = -delayLeft;
				delayLeft = 0;
			}
			return GoTo(elapsed + p_elapsed);
		}

		/// <summary>
		/// Sets the component to a time from its start (delay left out, loops added up).
		/// </summary>
		internal bool GoTo(float p_time)
		{
			if (!IsTargetAlive()) {
				killed = true;
				return true;
			}
			if (!started) {
				started = true;
				Startup();
				onStart.Fire(this);
			}
			bool done = p_time >= fullDuration;
			int loop = 0;
			float time = 0;
			if (done) {
				p_time = fullDuration;
				loop = Math.Max(loops - 1, 0);
				time = duration;
			} else if (duration > 0) {
				loop = (int)(p_time / duration);
				time = p_time - loop * duration;
			}
			elapsed = p_time;
			bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
			Apply(backwards ? duration - time : time, loop);
			if (killed) {
				return true;
			}
			onUpdate.Fire(this);
			if (done && !isComplete) {
				isComplete = true;
				onComplete.Fire(this);
			}
			return done;
		}

		internal virtual void Rewind()
		{
			elapsed = 0;
		}

		internal virtual bool HasTarget(object p_target)
		{
			return false;
		}

		internal virtual bool IsTargetAlive()
		{
			return true;
		}

		/// <summary>
		/// Runs once, when the delay is over.
		/// </summary>
		internal abstract void Startup();

		/// <summary>
		/// Puts the component at a time within one loop.
		/// </summary>
		internal abstract void Apply(float p_time, int p_loop);
	}
}
