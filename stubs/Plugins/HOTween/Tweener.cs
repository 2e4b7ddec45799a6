// Stand-in for HOTween (Holoville.HOTween): a tween that moves named fields or properties of one target.
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween
{
	public class TweenParms : ABSTweenComponentParms<TweenParms>
	{
		internal struct PropData
		{
			internal string name;
			internal object value;
			internal bool isRelative;
		}

		internal readonly List<PropData> props = new List<PropData>();
		internal EaseType easeType = EaseType.Linear;

		public TweenParms Prop(string p_propName, object p_endVal)
		{
			return Prop(p_propName, p_endVal, false);
		}

		/// <summary>
		/// With p_isRelative the value is added to the one the target has when the tween starts.
		/// </summary>
		public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
		{
			props.Add(new PropData { name = p_propName, value = p_endVal, isRelative = p_isRelative });
			return this;
		}

		public TweenParms Ease(EaseType p_easeType)
		{
			easeType = p_easeType;
			return this;
		}
	}

	/// <summary>
	/// To moves each property from the value it has when the delay is over to the given one;
	/// From sets the given value at once and moves back to the value the property had. A target
	/// that lacks a named property keeps running (so its callbacks still come) without it. A
	/// tween whose engine object has been destroyed is killed.
	/// </summary>
	public class Tweener : ABSTweenComponent
	{
		class PropTween
		{
			internal PlugMember member;
			internal object value;
			internal bool isRelative;
			internal object start;
			internal object end;
		}

		readonly object target;
		readonly float tweenDuration;
		readonly EaseType easeType;
		readonly List<PropTween> props = new List<PropTween>();

		internal Tweener(object p_target, float p_duration, TweenParms p_parms, bool p_isFrom)
		{
			target = p_target;
			tweenDuration = p_duration;
			easeType = p_parms.easeType;
			Setup(p_parms);
			foreach (TweenParms.PropData data in p_parms.props) {
				PlugMember member = PlugMember.Find(p_target, data.name);
				if (member == null) {
					Debug.LogWarning("HOTween: " + (p_target == null ? "null" : p_target.GetType().Name) + " has no field or property named " + data.name);
					continue;
				}
				PropTween prop = new PropTween { member = member, value = PlugValue.ConvertTo(data.value, member.type), isRelative = data.isRelative };
				if (p_isFrom) {
					prop.end = member.Get(p_target);
					prop.start = prop.isRelative ? PlugValue.Add(prop.end, prop.value) : prop.value;
					member.Set(p_target, prop.start);
				}
				props.Add(prop);
			}
		}

		public override float duration
		{
			get { return tweenDuration; }
		}

		internal override void Startup()
		{
			foreach (PropTween prop in props) {
				if (prop.end == null) {
					prop.start = prop.member.Get(target);
					prop.end = prop.isRelative ? PlugValue.Add(prop.start, prop.value) : prop.value;
				}
			}
		}

		internal override void Apply(float p_time, int p_loop)
		{
			float ratio = PlugValue.Ease(easeType, tweenDuration > 0 ? p_time / tweenDuration : 1f);
			foreach (PropTween prop in props) {
				prop.member.Set(target, PlugValue.Lerp(prop.start, prop.end, ratio));
			}
		}

		internal override bool HasTarget(object p_target)
		{
			return Equals(target, p_target);
		}

		internal override bool IsTargetAlive()
		{
			UnityEngine.Object engineObject = target as UnityEngine.Object;
			return (object)engineObject == null || engineObject != null;
		}
	}
}
