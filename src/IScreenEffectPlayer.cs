using System;
using UnityEngine;

/// <summary>
/// One kind of full-screen effect that ScreenEffector plays on its own child object.
/// </summary>
public interface IScreenEffectPlayer
{
	/// <summary>
	/// Prepares the object once, when the player is set.
	/// </summary>
	void Init(GameObject target);

	/// <summary>
	/// Plays the effect on the object and calls onFinish (which may be null) when it ends.
	/// </summary>
	void Play(GameObject target, Action onFinish);

	void Stop(GameObject target);
}
