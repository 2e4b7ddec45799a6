/*
 * Forwards hurt and ready animations to the BattlePlayer on the first child and raises
 * sendEndBattle when endBattle is called.
 */
using Game.Scene.Common;
using UnityEngine;

public class SwordSkillEventHandler : MonoBehaviour
{
	public delegate void VoidDelegate();

	public event SwordSkillEventHandler.VoidDelegate sendEndBattle;

	public void setCameraAction()
	{
	}

	public void set_AnimationName()
	{
	}

	public void SetHurtAnimation()
	{
		base.gameObject.transform.GetChild(0).GetComponent<BattlePlayer>().SetHurtAnimation();
	}

	public void SetReadyAnimation()
	{
		base.gameObject.transform.GetChild(0).GetComponent<BattlePlayer>().SetReadyAnimation(false);
	}

	public void endBattle()
	{
		// A handler must be subscribed first, since the event is raised without a null check.
		this.sendEndBattle();
	}
}
