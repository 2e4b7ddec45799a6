/*
 * Drives the Spine SkeletonAnimation on the same GameObject. It sets playback speed, sets or
 * queues animations by track, and checks whether a named animation exists. Awake caches the
 * component, so the other methods depend on it having run. Both animation calls reset the bones to
 * the setup pose first, but only when a BattlePlayer is also attached.
 */
using Game.GlobalData;
using Spine;
using UnityEngine;

public class BattlePlayerAnimation : MonoBehaviour
{
	private SkeletonAnimation skeletonAnimation;

	public string motionResourceName;

	public AttackMode attackMode = AttackMode.Short;

	public AnimationObject animationObject = new AnimationObject();

	private void Awake()
	{
		this.skeletonAnimation = base.gameObject.GetComponent<SkeletonAnimation>();
	}

	public void SetAnimationSpeed(bool isQuickSpeed)
	{
		// The speed, 1.5 or 1, is also applied to a child named Effect if one exists, so an effect
		// built by SpineEffectCreator plays in step. That child needs its own SkeletonAnimation.
		Transform transform = base.gameObject.transform.FindChild("Effect");
		if (isQuickSpeed)
		{
			this.skeletonAnimation.timeScale = 1.5f;
			if (transform != null)
			{
				transform.gameObject.GetComponent<SkeletonAnimation>().timeScale = 1.5f;
			}
		}
		else
		{
			this.skeletonAnimation.timeScale = 1f;
			if (transform != null)
			{
				transform.gameObject.GetComponent<SkeletonAnimation>().timeScale = 1f;
			}
		}
	}

	public TrackEntry SetAnimationName(int trackIndex, string animationName, bool isLoop)
	{
		this.SetPose();
		TrackEntry trackEntry = this.skeletonAnimation.state.SetAnimation(trackIndex, animationName, isLoop);
		return trackEntry;
	}

	public TrackEntry AddAnimationName(int trackIndex, string animationName, bool isLoop, float delay)
	{
		this.SetPose();
		return this.skeletonAnimation.state.AddAnimation(trackIndex, animationName, isLoop, delay);
	}

	public bool hasAnimation(string name)
	{
		Spine.Animation x = this.skeletonAnimation.state.Data.skeletonData.FindAnimation(name);
		return !(x == null);
	}

	private void SetPose()
	{
		BattlePlayer component = base.gameObject.GetComponent<BattlePlayer>();
		if (component == null)
		{
			return;
		}
		this.skeletonAnimation.skeleton.SetBonesToSetupPose();
	}
}
