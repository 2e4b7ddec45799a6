/*
 * Runs a unit skill that only hits every receiver, with no healing. StartActor plays the conjure
 * animation, label, voice, fade and effect, and subscribes StartEffect to the effect's finish
 * event. ActorBehaviorCompleteHandler then restores the time scale, plays hit reactions, pops the
 * battle layer if it is not already popped, applies each hit with death handling and calls
 * SendEvent.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitSkillAttackBattlePlayerActorBehavior : UnitSkillBattlePlayerActorBehavior
{
	protected override void StartActor ()
	{
		// When the skill is avoided, Avoid replaces the entire conjure sequence.
		if (!isAvoid) {
			if(BattleDataManager.isQuickBattle)
			{
				Time.timeScale = 2;
			}
			SetConjureLayer ();
			actorSender.SetConjureAnimation ();
			if (unitSkillMode == UnitSkillMode.Special) {
				CreateDualEffect ();
			}
			if (unitSkillMode != UnitSkillMode.Normal) {
				SetPanel (false);
				ShowUnitSkillLabel ();
			}
			CreateUnitSKillVoice ();
			ScreenEffector.Instance.BlackFadeOut ("fade_BA");
			EffectManager.Instance.InstantiateEffect (GetConjureEffectResourceName (actorSender), new Vector3 (actorSender.gameObject.transform.localPosition.x, actorSender.gameObject.transform.localPosition.y, actorSender.gameObject.transform.localPosition.z - 1999), Vector3.one, GameObject.Find ("Battle/Effect").transform, (ef) => {
				ef.GetComponent<RemoveTimeEffect> ().sendFinishTimeEffect += StartEffect;

			});
			new Game.Scene.Common.CriAtomSourceCreator ().CreateSE ("SE_040012");	
		} else {
			Avoid ();
		}
	}
	
	protected override void SetActorBehaviorProperty ()
	{
		base.SetActorBehaviorProperty ();
		isMoveable = false;
		isAttack = true;
	}
	
	protected override void GetBattleObject (BattlePlayer attackerPlayer, BattlePlayer defenderPlayer, AttackType attackType, int unitSkillType = 0, int index = 0)
	{
		
		// Both trailing arguments are ignored in favour of battleUnitSkill's type and level. A
		// defender at 0 HP or below runs the death animation, colour reset, Dead and GoUpToHeaven
		// in that order.
		base.GetBattleObject (attackerPlayer, defenderPlayer, attackType, battleUnitSkill.unit_skill_type, battleUnitSkill.unit_skill_level);
		if (defenderPlayer.battlePropertyObject.currentOfHp <= 0) {
			defenderPlayer.SetDeadAnimation ();
			defenderPlayer.SetNormalColor (defenderPlayer.normalColor);
			defenderPlayer.Dead ();
			defenderPlayer.GoUpToHeaven ();
		} else {
		}
	}
	


	protected override void ActorBehaviorCompleteHandler(UnityEngine.GameObject go)
	{
		Time.timeScale = 1;
		GetBattleAttackingPlayer ();
		if (!battleLayerControl.isPopped) {
			battleLayerControl.Pop();
		}
		int i = 0;
		// Copying receiver first keeps the enumeration valid if the list is modified while hits
		// are applied.
		foreach (var receiverPlayer in copyArrayList(receiver)) {
			GetBattleObject (actorSender, receiverPlayer, AttackType.UnitSkill, battleUnitSkill.unit_skill_type, battleUnitSkill.unit_skill_level);
			i++;
		}
		SendEvent ();
	}
	
	
	private List<BattlePlayer> copyArrayList(List<BattlePlayer> value)
	{
		List<BattlePlayer> tempList = new List<BattlePlayer>();
		for (int i = 0; i < value.Count; i++)
		{
			tempList.Add(value[i]);
		}
		return tempList;
	}
	
	protected override void GetBattleAttackingPlayer ()
	{
		base.GetBattleAttackingPlayer ();
		for (int i = 0; i < receiver.Count; i ++) {
			BattlePlayer bp = receiver[i] as BattlePlayer;
				// Receivers for which the check returns false react with a hurt animation and, if
				// they have a panel button, a panel quake.
				if(!bp.CheckAndCreateGuardEffect(e=>false))
				{
						receiver[i].SetHurtAnimationByTime (0.5f);
					if(receiver[i].battlePanelButton != null)
					{
						QuakeFactory.CreateQuake (receiver[i].battlePanelButton, EasyQuakeType.UP);
					}
				}
		}
		// One camera quake plays per call, even when receiver is empty or no receiver reacted.
		QuakeFactory.CreateCustomQuake (Camera.main.gameObject, 0.3f, 60, 0, 7, 7);
	}
}
