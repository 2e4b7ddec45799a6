// Stand-in for the Spine runtime: animation tracks (AnimationState, TrackEntry, AnimationStateData, Animation, Event).
using System;
using System.Collections.Generic;

namespace Spine
{
	/// <summary>
	/// Plays animations on numbered tracks. Update advances each track and fires Start when an
	/// entry becomes current, Event for the timeline events it passes, Complete at the end of each
	/// play or loop, and End when an entry is replaced or cleared.
	/// </summary>
	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);

		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event StartEndDelegate Start;

		public event StartEndDelegate End;

		public event EventDelegate Event;

		public event CompleteDelegate Complete;

		public float TimeScale = 1f;

		private readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public AnimationState(AnimationStateData data)
		{
			Data = data;
		}

		public AnimationStateData Data { get; private set; }

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		/// <summary>
		/// Replaces the track's current entry and drops what was queued after it.
		/// </summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = NewEntry(animationName, loop);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		/// <summary>
		/// Queues after the last entry of the track. The delay is counted from the start of that
		/// entry; zero or less means its duration less the mix time, plus the delay.
		/// </summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry entry = NewEntry(animationName, loop);
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null)
			{
				SetCurrent(trackIndex, entry);
				return entry;
			}
			while (last.Next != null)
			{
				last = last.Next;
			}
			if (delay <= 0f)
			{
				delay = Math.Max(0f, delay + last.Animation.Duration - Data.GetMix(last.Animation.Name, animationName));
			}
			entry.Delay = delay;
			last.Next = entry;
			return entry;
		}

		public void ClearTrack(int trackIndex)
		{
			TrackEntry current = GetCurrent(trackIndex);
			if (current == null)
			{
				return;
			}
			tracks[trackIndex] = null;
			if (End != null)
			{
				End(this, trackIndex);
			}
		}

		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry entry = tracks[i];
				if (entry == null)
				{
					continue;
				}
				entry.Time += delta * entry.TimeScale;
				if (!Advance(i, entry))
				{
					continue;
				}
				// Queued entries start once the current one has played for their delay; the time
				// past that point carries over.
				while (entry.Next != null && entry.Time >= entry.Next.Delay)
				{
					TrackEntry next = entry.Next;
					next.Time = entry.Time - next.Delay;
					SetCurrent(i, next);
					if (tracks[i] != next || !Advance(i, next))
					{
						break;
					}
					entry = next;
				}
			}
		}

		private TrackEntry NewEntry(string animationName, bool loop)
		{
			Animation animation = Data.skeletonData.FindAnimation(animationName);
			if (animation == null)
			{
				throw new ArgumentException("Animation not found: " + animationName);
			}
			return new TrackEntry(animation, loop);
		}

		private void SetCurrent(int trackIndex, TrackEntry entry)
		{
			while (tracks.Count <= trackIndex)
			{
				tracks.Add(null);
			}
			TrackEntry current = tracks[trackIndex];
			tracks[trackIndex] = entry;
			if (current != null)
			{
				current.Next = null;
				if (End != null)
				{
					End(this, trackIndex);
				}
			}
			if (tracks[trackIndex] == entry && Start != null)
			{
				Start(this, trackIndex);
			}
		}

		/// <summary>
		/// Fires the events and completion that the entry passed since the last call. False when a
		/// handler replaced the entry.
		/// </summary>
		private bool Advance(int trackIndex, TrackEntry entry)
		{
			float from = entry.lastTime;
			float to = entry.Time;
			entry.lastTime = to;
			float duration = entry.Animation.Duration;
			bool looping = entry.Loop && duration > 0.0001f;
			float start = looping ? (float)Math.Floor(Math.Max(from, 0f) / duration) * duration : 0f;
			for (; start <= to; start += duration)
			{
				foreach (Event e in entry.Animation.Events)
				{
					float time = start + e.Time;
					if (time > from && time <= to && Event != null)
					{
						Event(this, trackIndex, e);
						if (tracks[trackIndex] != entry)
						{
							return false;
						}
					}
				}
				if (!looping)
				{
					break;
				}
			}
			int loopCount = 0;
			if (looping)
			{
				int count = (int)(to / duration);
				if (count > (int)(Math.Max(from, 0f) / duration))
				{
					loopCount = count;
				}
			}
			else if (from < duration && to >= duration)
			{
				loopCount = 1;
			}
			if (loopCount > 0 && Complete != null)
			{
				Complete(this, trackIndex, loopCount);
			}
			return tracks[trackIndex] == entry;
		}
	}

	public class TrackEntry
	{
		public Animation Animation;

		public bool Loop;

		public float Time;

		public float Delay;

		public float TimeScale = 1f;

		public TrackEntry Next;

		/// <summary>
		/// Time at the last Update; below zero before the first, so events at time zero fire.
		/// </summary>
		internal float lastTime = -1f;

		public TrackEntry(Animation animation, bool loop)
		{
			Animation = animation;
			Loop = loop;
		}

		public override string ToString()
		{
			return Animation.Name;
		}
	}

	/// <summary>
	/// The skeleton data and the crossfade times between pairs of animations.
	/// </summary>
	public class AnimationStateData
	{
		public SkeletonData skeletonData;

		public float DefaultMix;

		private readonly Dictionary<string, float> mixes = new Dictionary<string, float>();

		public AnimationStateData(SkeletonData skeletonData)
		{
			this.skeletonData = skeletonData;
		}

		public void SetMix(string fromName, string toName, float duration)
		{
			mixes[fromName + "\n" + toName] = duration;
		}

		public float GetMix(string fromName, string toName)
		{
			float duration;
			return mixes.TryGetValue(fromName + "\n" + toName, out duration) ? duration : DefaultMix;
		}
	}

	public class Animation
	{
		public readonly string Name;

		public readonly float Duration;

		/// <summary>
		/// Timeline events in time order.
		/// </summary>
		public readonly List<Event> Events;

		public Animation(string name, float duration, List<Event> events)
		{
			Name = name;
			Duration = duration;
			Events = events;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public class EventData
	{
		public readonly string Name;

		public int Int;

		public float Float;

		public string String;

		public EventData(string name)
		{
			Name = name;
		}
	}

	public class Event
	{
		public readonly EventData Data;

		public readonly float Time;

		public int Int;

		public float Float;

		public string String;

		public Event(EventData data, float time)
		{
			Data = data;
			Time = time;
		}

		/// <summary>
		/// The event's name, which the battle scripts compare against.
		/// </summary>
		public override string ToString()
		{
			return Data.Name;
		}
	}
}
