// Stand-in for HOTween (Holoville.HOTween): tweens registered here and stepped in the engine's frame loop by a hidden driver object.
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInQuart,
		EaseOutCubic,
		EaseInCirc,
		EaseInBounce,
		EaseOutBounce
	}

	public enum LoopType
	{
		Restart,
		Yoyo
	}

	/// <summary>
	/// What a callback registered with parameters receives.
	/// </summary>
	public class TweenEvent
	{
		public IHOTweenComponent tween;
		public object[] parms;

		public TweenEvent(IHOTweenComponent p_tween, object[] p_parms)
		{
			tween = p_tween;
			parms = p_parms;
		}
	}

	public interface IHOTweenComponent
	{
		void Kill();
		void Play();
		void Pause();
	}

	public static class HOTween
	{
		static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
		static HOTweenDriver driver;

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			return Add(new Tweener(p_target, p_duration, p_parms, false));
		}

		public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal)
		{
			return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal));
		}

		public static Tweener From(object p_target, float p_duration, TweenParms p_parms)
		{
			return Add(new Tweener(p_target, p_duration, p_parms, true));
		}

		/// <summary>
		/// Kills every tween and returns how many there were.
		/// </summary>
		public static int Kill()
		{
			int count = tweens.Count;
			foreach (ABSTweenComponent tween in tweens.ToArray()) {
				tween.killed = true;
			}
			tweens.Clear();
			return count;
		}

		/// <summary>
		/// Kills the tweens that move the given target.
		/// </summary>
		public static int Kill(object p_target)
		{
			int count = 0;
			foreach (ABSTweenComponent tween in tweens.ToArray()) {
				if (tween.HasTarget(p_target)) {
					tween.Kill();
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Sends every tween that can end to its end, firing its callbacks.
		/// </summary>
		public static int Complete()
		{
			int count = 0;
			foreach (ABSTweenComponent tween in tweens.ToArray()) {
				if (tween.loops >= 0 && !tween.killed) {
					tween.Complete();
					count++;
				}
			}
			return count;
		}

		public static int Pause()
		{
			foreach (ABSTweenComponent tween in tweens) {
				tween.isPaused = true;
			}
			return tweens.Count;
		}

		public static int Play()
		{
			foreach (ABSTweenComponent tween in tweens) {
				tween.isPaused = false;
			}
			return tweens.Count;
		}

		internal static T Add<T>(T p_tween) where T : ABSTweenComponent
		{
			if (!tweens.Contains(p_tween)) {
				tweens.Add(p_tween);
			}
			if (driver == null) {
				GameObject go = new GameObject("HOTween");
				UnityEngine.Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<HOTweenDriver>();
			}
			return p_tween;
		}

		internal static void Remove(ABSTweenComponent p_tween)
		{
			tweens.Remove(p_tween);
		}

		/// <summary>
		/// One frame: steps each running tween; a finished or killed one leaves the list.
		/// </summary>
		internal static void Update(float p_elapsed)
		{
			foreach (ABSTweenComponent tween in tweens.ToArray()) {
				if (tween.killed) {
					tweens.Remove(tween);
					continue;
				}
				try {
					if (tween.Step(p_elapsed)) {
						tweens.Remove(tween);
					}
				} catch (Exception e) {
					tweens.Remove(tween);
					Debug.LogError(e.ToString());
				}
			}
		}
	}

	/// <summary>
	/// The hidden object's script that steps the tweens once a frame.
	/// </summary>
	public class HOTweenDriver : MonoBehaviour
	{
		void Update()
		{
			HOTween.Update(Time.deltaTime);
		}
	}
}
