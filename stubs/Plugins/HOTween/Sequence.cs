// Stand-in for HOTween (Holoville.HOTween): a timeline of tweens and callbacks, played as one.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class SequenceParms : ABSTweenComponentParms<SequenceParms>
	{
	}

	/// <summary>
	/// Holds tweens and callbacks at times on its own timeline and runs them as it plays; a tween
	/// put in leaves HOTween's list and runs only through the sequence. It waits for Play. On
	/// each new loop the timeline starts again from the beginning.
	/// </summary>
	public class Sequence : ABSTweenComponent
	{
		class Item
		{
			internal float time;
			internal ABSTweenComponent tween;
			internal TweenCallbackData callback;
			internal bool done;
		}

		readonly List<Item> items = new List<Item>();
		float sequenceDuration;
		int lastLoop;

		public Sequence() : this(new SequenceParms())
		{
		}

		public Sequence(SequenceParms p_parms)
		{
			Setup(p_parms);
		}

		public override float duration
		{
			get { return sequenceDuration; }
		}

		/// <summary>
		/// Puts the tween after everything already in; returns the sequence's new duration.
		/// </summary>
		public float Append(IHOTweenComponent p_twMember)
		{
			return Insert(sequenceDuration, p_twMember);
		}

		public float Insert(float p_time, IHOTweenComponent p_twMember)
		{
			ABSTweenComponent tween = (ABSTweenComponent)p_twMember;
			HOTween.Remove(tween);
			tween.sequence = this;
			float start = p_time + tween.delay;
			tween.delayLeft = 0;
			items.Add(new Item { time = start, tween = tween });
			if (start + tween.fullDuration > sequenceDuration) {
				sequenceDuration = start + tween.fullDuration;
			}
			return sequenceDuration;
		}

		public float AppendCallback(TweenDelegate.TweenCallback p_callback)
		{
			items.Add(new Item { time = sequenceDuration, callback = new TweenCallbackData { callback = p_callback } });
			return sequenceDuration;
		}

		public float AppendCallback(TweenDelegate.TweenCallbackWParms p_callback, params object[] p_callbackParms)
		{
			items.Add(new Item { time = sequenceDuration, callback = new TweenCallbackData { callbackWParms = p_callback, parms = p_callbackParms } });
			return sequenceDuration;
		}

		internal override void Startup()
		{
		}

		internal override void Apply(float p_time, int p_loop)
		{
			if (p_loop != lastLoop) {
				// The rest of the loop that has ended, then the timeline from its start.
				Advance(sequenceDuration);
				ResetItems();
				lastLoop = p_loop;
			}
			Advance(p_time);
		}

		internal override void Rewind()
		{
			base.Rewind();
			lastLoop = 0;
			ResetItems();
		}

		void ResetItems()
		{
			foreach (Item item in items) {
				item.done = false;
				if (item.tween != null) {
					item.tween.isComplete = false;
				}
			}
		}

		void Advance(float p_time)
		{
			foreach (Item item in items.ToArray()) {
				if (item.done || p_time < item.time) {
					continue;
				}
				if (item.tween == null) {
					item.done = true;
					item.callback.Fire(this);
					continue;
				}
				if (item.tween.killed) {
					item.done = true;
					continue;
				}
				item.done = item.tween.GoTo(p_time - item.time);
			}
		}
	}
}
