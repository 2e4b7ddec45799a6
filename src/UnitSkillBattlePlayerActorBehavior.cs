/*
 * Stages a unit skill from start to end. StartActorBehavior picks Normal or Special mode from the
 * skill's master data and the two sides from the actor's player type; Normal first moves all
 * allies out and runs the actor to the centre, while Special fades units and shifts the camera.
 * StartActor then computes per-receiver results and plays the conjure animation and effect, and
 * that effect's finish calls StartEffect to spawn the whole and single effects and apply skill
 * effects. effectCount decides which effect's finish reaches ActorBehaviorCompleteHandler, after
 * which SendEvent undoes the staging and ends the action through CheckActionCount.
 */
using UnityEngine;
using Holoville.HOTween;
using Spine;
using System;
using System.Collections.Generic;
using Event = Spine.Event;

public class UnitSkillBattlePlayerActorBehavior : BattlePlayerActorBehavior
{
	/// <summary>
	/// The camera's orthographic size is multiplied by this on zoom, so a size of 500 becomes 480.
	/// </summary>
	private const float SCALE_SIZE = 0.96f;

	/// <summary>
	/// Camera container shift along x during the zoom: -100 for a friend actor, +100 otherwise.
	/// </summary>
	private const int CAM_MOVE_DIST = 100;

	protected float defaultPlayerZ;

	/// <summary>
	/// True while allies still have to step out before the conjure; StartActor reads it to choose
	/// between Avoid and the conjure itself.
	/// </summary>
	protected bool isAvoid;

	/// <summary>
	/// True while allies still have to return at the end; AvoidInHandler clears it and re-enters
	/// SendEvent.
	/// </summary>
	protected bool isSuper;

	/// <summary>
	/// Number of effect groups spawned by StartEffect, from 0 to 2; zero means completion is called
	/// directly, and AddUnitSkillEffect tells the effect factory whether it is zero.
	/// </summary>
	protected int effectCount;

	/// <summary>
	/// The actor's own side, with the opposite side in the next field, both chosen in
	/// StartActorBehavior from the actor's player type.
	/// </summary>
	protected List<BattlePlayer> currentBattlePlayerList;

	protected List<BattlePlayer> currentReceiverBattlePlayerList;

	private GameObject unitSkillLabel;

	protected BattleLayerControl battleLayerControl;

	protected bool isSpecial;

	/// <summary>
	/// Set by CheckUnitSkillType; it steers the fading, the whole-effect offset and the
	/// Special-mode end sequence.
	/// </summary>
	protected bool isOppositeSideFromActor;

	/// <summary>
	/// Saved in MoveCamera so that ResetCamera can restore the zoom.
	/// </summary>
	private float currentOrthographicSize;

	private GameObject cameraContainer;

	private Camera camera;

	protected UnitSkillMode unitSkillMode;

	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty();
		// Only an effect_range of 1 counts as single-target.
		this.isMultiple = (this.battleUnitSkill.effect_range != 1);
	}

	protected virtual void AddUnitSkillEffect(BattlePlayer actorSender, BattlePlayer actorReceiver)
	{
		// The last argument is true only when StartEffect spawned no effect group.
		AdditionalEffectFactory.createEffect(actorSender, actorReceiver, this.battleUnitSkill, this.additionalEffectIdList, false, this.effectCount == 0);
	}

	protected void DealWithReceiver()
	{
		// Skill points are spent before any effect is applied; the receivers are then walked from
		// a copy, so changes to receiver during AddUnitSkillEffect do not disturb the loop.
		Game.Manager.SkillPointManager.getInstance().SubUnitPoint(this.actorSender, this.battleCheckUseSkillObject.usePoint);
		List<BattlePlayer> list = new List<BattlePlayer>();
		list.AddRange(this.receiver);
		for (int i = 0; i < list.Count; i++)
		{
			this.AddUnitSkillEffect(this.actorSender, list[i]);
		}
	}

	protected override void StateEventHandler(Spine.AnimationState state, int trackIndex, Event e)
	{
		base.StateEventHandler(state, trackIndex, e);
	}

	protected virtual void StartEffect(GameObject efgo)
	{
		if (efgo != null)
		{
			// StartEffect detaches itself so the conjure effect's finish event starts the skill
			// effects only once.
			efgo.GetComponent<RemoveTimeEffect>().sendFinishTimeEffect -= new RemoveTimeEffect.SendRemoveTimeEffect(this.StartEffect);
		}
		// When the black fade finishes, it pops the layer settings made in SetConjureLayer.
		ScreenEffector.Instance.BlackFadeIn("fade_BA", delegate
		{
			this.battleLayerControl.Pop();
		});
		if (Game.GlobalData.MasterData.unitSkillHb != null)
		{
			Game.MasterEntities.MUnitSkill mUnitSkill = Game.GlobalData.MasterData.unitSkillHb[this.battleUnitSkill.ID] as Game.MasterEntities.MUnitSkill;
			this.effectCount += this.CreateUnitSkillWholeEffect(mUnitSkill, new RemoveTimeEffect.SendRemoveTimeEffect(this.ActorBehaviorCompleteHandler));
			// When a whole effect exists, only its finish completes the behavior and the single
			// effects get no handler; otherwise the single effects carry the handler. With both
			// present effectCount is 2, and completion waits on the whole effect.
			if (this.effectCount == 1)
			{
				this.effectCount += this.CreateUnitSkillSingleEffect(mUnitSkill, null);
			}
			else
			{
				this.effectCount += this.CreateUnitSkillSingleEffect(mUnitSkill, new RemoveTimeEffect.SendRemoveTimeEffect(this.ActorBehaviorCompleteHandler));
			}
			if (mUnitSkill != null)
			{
				this.actorSender.SetUniqueUnitSkillAnimationByAnimationName(mUnitSkill.unique_motion_resource_name);
			}
		}
		this.DealWithReceiver();
		// With no effect spawned nothing would call the completion handler later, so it is called
		// here.
		if (this.effectCount == 0)
		{
			this.ActorBehaviorCompleteHandler(null);
		}
	}

	protected virtual void ActorBehaviorCompleteHandler(GameObject go)
	{
		// Undoes the doubled time scale that StartActor sets for quick battles.
		Time.timeScale = 1f;
		base.GetBattleAttackingPlayer();
		// The fade callback set in StartEffect may already have popped the layers.
		if (!this.battleLayerControl.isPopped)
		{
			this.battleLayerControl.Pop();
		}
		this.actorSender.SetReadyAnimation(false);
		this.SendEvent();
	}

	protected void SendEvent()
	{
		Game.Scene.Tutorial.TutorialController.isTutorialerBattle(Game.Scene.Tutorial.TutorialPageType.UnitSkillComplete);
		// In Normal mode the first pass (isSuper) runs the allies back in and AvoidInHandler
		// re-enters here; the second pass counts the action and brings back the panel and the map.
		if (this.unitSkillMode == UnitSkillMode.Normal)
		{
			if (!this.isSuper)
			{
				this.CheckActionCount();
				base.SetPanel(true);
				this.ShowMap();
			}
			else
			{
				foreach (BattlePlayer current in this.currentBattlePlayerList)
				{
					current.sendAvoidIn += new BattlePlayer.VoidDelegate(this.AvoidInHandler);
					current.SetRunAnimation();
					current.AvoidIn();
				}
			}
		}
		else if (this.unitSkillMode == UnitSkillMode.Special)
		{
			// In Special mode on the same side, receivers and the camera are restored directly;
			// from the opposite side the actor fades out first and FadeCompleteHandler carries the
			// sequence on.
			if (!this.isOppositeSideFromActor)
			{
				using (List<BattlePlayer>.Enumerator enumerator2 = this.currentReceiverBattlePlayerList.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						BattlePlayer current2 = enumerator2.Current;
						current2.SetFade(true, 0.25f);
					}
				}
				this.ResetCamera();
				this.CheckActionCount();
				base.SetPanel(true);
			}
			else
			{
				this.actorSender.sendFadeComplete += new BattlePlayer.BoolDelegate(this.FadeCompleteHandler);
				this.actorSender.SetFade(false, 0.25f);
			}
			this.ShowMap();
		}
		else
		{
			this.CheckActionCount();
		}
		if (this.unitSkillLabel != null)
		{
			this.unitSkillLabel.GetComponent<UnitSkillLabelAnimation>().MoveOut();
		}
	}

	private void CheckActionCount()
	{
		// Each skill use costs one action. With 2 left the count drops to 1 and the behavior
		// completes without ending the turn; at 0 the attack behavior also completes.
		this.actorSender.actionCount--;
		if (this.actorSender.actionCount > 0)
		{
			base.ActorBehaviorComplete(false);
		}
		else
		{
			base.ActorBehaviorComplete(true);
			base.AttackBehaviorComplete();
		}
	}

	private void ShowMap()
	{
		// ShowMap passes 1 and HideMap passes 0.25, each with the opposite gap setting, so the
		// pair undo each other around the skill.
		BattleMapManager component = GameObject.Find("Battle").GetComponent<BattleMapManager>();
		component.ShowOrHideMap(1f);
		component.SetGapForMap(false);
	}

	private void HideMap()
	{
		BattleMapManager component = GameObject.Find("Battle").GetComponent<BattleMapManager>();
		component.ShowOrHideMap(0.25f);
		component.SetGapForMap(true);
	}

	protected override void StartActorBehavior()
	{
		// A unique motion resource name in the master data is what makes a skill Special.
		Game.MasterEntities.MUnitSkill mUnitSkill = Game.GlobalData.MasterData.unitSkillHb[this.battleUnitSkill.ID] as Game.MasterEntities.MUnitSkill;
		if (mUnitSkill != null && !string.IsNullOrEmpty(mUnitSkill.unique_motion_resource_name))
		{
			this.unitSkillMode = UnitSkillMode.Special;
		}
		else
		{
			this.unitSkillMode = UnitSkillMode.Normal;
		}
		this.CheckUnitSkillType();
		if (this.actorSender.playerType == PlayerType.Friend)
		{
			this.currentBattlePlayerList = BattleDataManager.GetInstance().FriendsList;
			this.currentReceiverBattlePlayerList = BattleDataManager.GetInstance().EnemiesList;
		}
		else
		{
			this.currentBattlePlayerList = BattleDataManager.GetInstance().EnemiesList;
			this.currentReceiverBattlePlayerList = BattleDataManager.GetInstance().FriendsList;
		}
		// Normal mode sets isAvoid, so this StartActor call only moves the allies out; the conjure
		// itself runs when the actor reaches the centre.
		if (this.unitSkillMode == UnitSkillMode.Normal)
		{
			this.isSuper = (this.isAvoid = true);
			this.StartActor();
			this.HideMap();
		}
		else if (this.unitSkillMode == UnitSkillMode.Special)
		{
			this.PrepareActor();
			this.HideMap();
		}
		else
		{
			this.isSuper = (this.isAvoid = false);
			this.StartActor();
		}
	}

	private void PrepareActor()
	{
		// From the opposite side every ally fades out, and FadeAllCompleteHandler continues once
		// the actor's fade ends; on the same side the receivers fade, the camera zooms and the
		// conjure starts at once.
		if (this.isOppositeSideFromActor)
		{
			using (List<BattlePlayer>.Enumerator enumerator = this.currentBattlePlayerList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					BattlePlayer current = enumerator.Current;
					current.sendFadeComplete += new BattlePlayer.BoolDelegate(this.FadeAllCompleteHandler);
					current.SetFade(false, 0.25f);
				}
				return;
			}
		}
		foreach (BattlePlayer current2 in this.currentReceiverBattlePlayerList)
		{
			current2.SetFade(false, 0.25f);
		}
		this.cameraContainer = GameObject.Find("Main Camera Container");
		this.camera = this.cameraContainer.transform.FindChild("Main Camera").GetComponent<Camera>();
		this.MoveCamera();
		this.StartActor();
	}

	private void FadeAllCompleteHandler(BattlePlayer battlePlayer, bool state)
	{
		battlePlayer.sendFadeComplete -= new BattlePlayer.BoolDelegate(this.FadeAllCompleteHandler);
		// Every ally unsubscribes, but only the actor's fade moves the sequence on.
		if (this.actorSender != battlePlayer)
		{
			return;
		}
		// A false state continues the opening: the actor alone is moved to the centre and faded
		// back in, with its auras hidden. The other state ends the sequence after
		// FadeCompleteHandler has faded the allies back in.
		if (!state)
		{
			this.actorSender.SetToCenter();
			this.actorSender.sendFadeComplete += new BattlePlayer.BoolDelegate(this.FadeCompleteHandler);
			this.actorSender.SetFade(true, 0.25f);
			this.actorSender.SetAllAuraMode(UnlimitedAuraMode.HIDE);
		}
		else
		{
			this.CheckActionCount();
			base.SetPanel(true);
		}
	}

	private void FadeCompleteHandler(BattlePlayer battlePlayer, bool state)
	{
		battlePlayer.sendFadeComplete -= new BattlePlayer.BoolDelegate(this.FadeCompleteHandler);
		// On a false state the actor returns to its original position and all allies fade back in;
		// otherwise the actor has faded in at the centre and the conjure starts.
		if (!state)
		{
			battlePlayer.transform.localPosition = battlePlayer.originalPosition;
			foreach (BattlePlayer current in this.currentBattlePlayerList)
			{
				current.sendFadeComplete += new BattlePlayer.BoolDelegate(this.FadeAllCompleteHandler);
				current.SetFade(true, 0.25f);
			}
		}
		else
		{
			this.StartActor();
		}
	}

	protected virtual void StartActor()
	{
		// Results are computed for every receiver before any animation, with unit_skill_level
		// passed as the index.
		if (!this.isAvoid)
		{
			if (BattleDataManager.isQuickBattle)
			{
				Time.timeScale = 2f;
			}
			this.SetConjureLayer();
			for (int i = 0; i < this.receiver.Count; i++)
			{
				this.GetBattleObject(this.actorSender, this.receiver[i], AttackType.UnitSkill, this.battleUnitSkill.unit_skill_type, this.battleUnitSkill.unit_skill_level);
			}
			if (this.unitSkillMode != UnitSkillMode.Normal)
			{
				base.SetPanel(false);
				this.ShowUnitSkillLabel();
			}
			this.actorSender.SetConjureAnimation();
			if (this.unitSkillMode == UnitSkillMode.Special)
			{
				this.CreateDualEffect();
			}
			this.CreateUnitSKillVoice();
			ScreenEffector.Instance.BlackFadeOut("fade_BA", null);
			// The conjure effect sits 1999 units lower in z than the actor; its finish, or a null
			// effect, leads to StartEffect.
			EffectManager.Instance.InstantiateEffect(this.GetConjureEffectResourceName(this.actorSender), new Vector3(this.actorSender.gameObject.transform.localPosition.x, this.actorSender.gameObject.transform.localPosition.y, this.actorSender.gameObject.transform.localPosition.z - 1999f), Vector3.one, GameObject.Find("Battle/Effect").transform, delegate(GameObject ef)
			{
				if (ef != null)
				{
					ef.GetComponent<RemoveTimeEffect>().sendFinishTimeEffect += new RemoveTimeEffect.SendRemoveTimeEffect(this.StartEffect);
				}
				else
				{
					this.StartEffect(null);
				}
			});
			new Game.Scene.Common.CriAtomSourceCreator().CreateSE("SE_040012");
		}
		else
		{
			this.Avoid();
		}
	}

	protected void ShowGhosting()
	{
		// A clone of the actor scales to 1.5 over 0.75 seconds while fading, and
		// FadeOutCompleteHandler destroys it.
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.actorSender.gameObject);
		gameObject.name = "ghosting";
		gameObject.transform.parent = this.actorSender.transform.parent;
		gameObject.transform.localPosition = new Vector3(this.actorSender.transform.localPosition.x, this.actorSender.transform.localPosition.y, this.actorSender.transform.localPosition.z - 1f);
		gameObject.transform.localScale = Vector3.one;
		HOTween.To(gameObject.transform, 0.75f, new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f, 1f)));
		gameObject.GetComponent<BattlePlayer>().sendFadeComplete += new BattlePlayer.BoolDelegate(this.FadeOutCompleteHandler);
		gameObject.GetComponent<BattlePlayer>().SetFade(false, 0.75f);
	}

	private void FadeOutCompleteHandler(BattlePlayer battlePlayer, bool state)
	{
		battlePlayer.sendFadeComplete -= new BattlePlayer.BoolDelegate(this.FadeOutCompleteHandler);
		UnityEngine.Object.Destroy(battlePlayer.gameObject);
	}

	private void MoveCamera()
	{
		this.currentOrthographicSize = this.camera.orthographicSize;
		HOTween.To(this.cameraContainer.transform, 0.25f, new TweenParms().Prop("localPosition", this.cameraContainer.transform.localPosition + new Vector3((float)((this.actorSender is BattleFriend) ? -100 : CAM_MOVE_DIST), 0f, 0f)));
		HOTween.To(this.camera, 0.25f, new TweenParms().Prop("orthographicSize", this.camera.orthographicSize * SCALE_SIZE));
	}

	private void ResetCamera()
	{
		// The container goes back to the origin rather than to the position it had before
		// MoveCamera.
		HOTween.To(this.cameraContainer.transform, 0.25f, new TweenParms().Prop("localPosition", Vector3.zero));
		HOTween.To(this.camera, 0.25f, new TweenParms().Prop("orthographicSize", this.currentOrthographicSize));
	}

	protected void CheckUnitSkillType()
	{
		// A type of 3 leaves isOppositeSideFromActor false; a type of 4 or more sets it.
		if (this.battleUnitSkill.unit_skill_type < 4)
		{
			this.isOppositeSideFromActor = false;
		}
		else
		{
			this.isOppositeSideFromActor = true;
		}
	}

	protected void ShowUnitSkillLabel()
	{
		this.unitSkillLabel = Game.Scene.Common.InstantiateUtil.InstantiateObject("UnitSkillLabel", "prefab/UnitSkillLabel", new Vector3(0f, 45f, 0f), new Vector3(2f, 2f, 2f), GameObject.Find("UIContainer").transform, true);
		this.unitSkillLabel.transform.FindChild("Label").GetComponent<UILabel>().text = this.battleUnitSkill.name;
	}

	protected void Avoid()
	{
		foreach (BattlePlayer current in this.currentBattlePlayerList)
		{
			current.SetBackAnimation();
			current.sendAvoidOut += new BattlePlayer.VoidDelegate(this.AvoidOutHandler);
			current.AvoidOut();
		}
	}

	private void AvoidOutHandler(BattlePlayer battlePlayer)
	{
		// Each ally unsubscribes after stepping out; only the actor then runs to the centre, and
		// its arrival re-enters StartActor with isAvoid cleared.
		battlePlayer.sendAvoidOut -= new BattlePlayer.VoidDelegate(this.AvoidOutHandler);
		if (this.actorSender != battlePlayer)
		{
			return;
		}
		this.actorSender.sendArrivedComplete += new BattlePlayer.VoidDelegate(this.ArrivedCompleteHandler);
		this.actorSender.RunToCenter();
	}

	protected override void ArrivedCompleteHandler(BattlePlayer battlePlayer)
	{
		this.actorSender.sendArrivedComplete -= new BattlePlayer.VoidDelegate(this.ArrivedCompleteHandler);
		this.actorSender.SetReadyAnimation(false);
		this.isAvoid = false;
		this.StartActor();
	}

	protected void AvoidInHandler(BattlePlayer battlePlayer)
	{
		battlePlayer.sendAvoidIn -= new BattlePlayer.VoidDelegate(this.AvoidInHandler);
		battlePlayer.SetReadyAnimation(false);
		if (this.actorSender != battlePlayer)
		{
			return;
		}
		// Every ally returns to its ready pose, but only the actor's return clears isSuper and
		// resumes SendEvent.
		this.isSuper = false;
		this.SendEvent();
	}

	protected void SetConjureLayer()
	{
		List<BattlePlayer> list = new List<BattlePlayer>();
		list.AddRange(BattleDataManager.GetInstance().FriendsList);
		list.AddRange(BattleDataManager.GetInstance().EnemiesList);
		this.battleLayerControl = new BattleLayerControl(list);
		// Everyone is put at layer z 18000 and the actor alone at 2000, until the layer control is
		// popped.
		this.battleLayerControl.SetAllLayerZ(18000f);
		this.battleLayerControl.SetLayerZ(this.actorSender, 2000f);
	}

	protected void CreateUnitSKillVoice()
	{
		BattleVoiceAsset component = this.actorSender.GetComponent<BattleVoiceAsset>();
		if (component != null && !string.IsNullOrEmpty(component.characterVoiceResourceName))
		{
			// For a voice resource name Abc this plays abc_bat_0003, with VO_Abc_bat as the second
			// argument.
			component.Play(component.characterVoiceResourceName.ToLower() + "_bat_0003", "VO_" + component.characterVoiceResourceName + "_bat");
		}
	}

	protected void CreateDualEffect()
	{
		ShaderUpdatesSpineDual shaderUpdatesSpineDual = (ShaderUpdatesSpineDual)this.actorSender.gameObject.AddComponent<SpineShaderExchangeUtil>().Create(SpineShaderType.Dual);
		// Friend actors get blue and all others red; size grows to 2 and alpha falls to 0 over one
		// second, after which DestroyDualEffect removes the component.
		shaderUpdatesSpineDual.color = ((this.actorSender.playerType == PlayerType.Friend) ? Color.blue : Color.red);
		HOTween.To(shaderUpdatesSpineDual, 1f, new TweenParms().Prop("size", 2f).OnComplete(new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.DestroyDualEffect)));
		HOTween.To(shaderUpdatesSpineDual, 1f, new TweenParms().Prop("alpha", 0f));
	}

	protected void DestroyDualEffect()
	{
		if (this.actorSender.gameObject.GetComponent<SpineShaderExchangeUtil>() != null)
		{
			UnityEngine.Object.Destroy(this.actorSender.gameObject.GetComponent<SpineShaderExchangeUtil>());
		}
	}

	protected int CreateUnitSkillWholeEffect(Game.MasterEntities.MUnitSkill mUnitSkill, RemoveTimeEffect.SendRemoveTimeEffect completeHandler)
	{
		int result;
		if (mUnitSkill != null && !string.IsNullOrEmpty(mUnitSkill.whole_effect_resource_name))
		{
			Vector3 localPosition = Camera.main.transform.localPosition;
			// The effect is placed at the camera's x plus GetWholeEffectOffsetX and 100 above the
			// centre-front friend position; if no effect object comes back, the handler is called
			// at once. The method returns 1 when an effect was requested, else 0.
			EffectManager.Instance.InstantiateEffect(mUnitSkill.whole_effect_resource_name, new Vector3(localPosition.x + this.GetWholeEffectOffsetX(), BattlePosition.GetCenterFrontFriendPosition().y + 100f, 1f), new Vector3(0f, this.actorSender.ForwardRotation, 0f), Vector3.one, GameObject.Find("Battle/Effect").transform, delegate(GameObject ef)
			{
				if (ef != null)
				{
					ef.GetComponent<RemoveTimeEffect>().sendFinishTimeEffect += completeHandler;
				}
				else if (completeHandler != null)
				{
					completeHandler(null);
				}
			});
			MyDebug.Log("whole : " + mUnitSkill.whole_effect_resource_name);
			this.CreateUnitskillSE(mUnitSkill.sound_resource_name);
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	protected int CreateUnitSkillSingleEffect(Game.MasterEntities.MUnitSkill mUnitSkill, RemoveTimeEffect.SendRemoveTimeEffect completeHandler = null)
	{
		bool effectcheck = false;
		// eventAdded is shared by all the per-receiver callbacks, so only the first one hooks
		// completeHandler; the result is 1 however many receivers there are.
		bool eventAdded = false;
		if (mUnitSkill != null && !string.IsNullOrEmpty(mUnitSkill.single_effect_resource_name))
		{
			effectcheck = true;
			foreach (BattlePlayer current in this.receiver)
			{
				Vector3 localPosition = current.transform.localPosition;
				EffectManager.Instance.InstantiateEffect(mUnitSkill.single_effect_resource_name, new Vector3(localPosition.x, localPosition.y, 1f), new Vector3(0f, this.actorSender.ForwardRotation, 0f), Vector3.one, GameObject.Find("Battle/Effect").transform, delegate(GameObject ef)
				{
					if (completeHandler != null && !eventAdded)
					{
						eventAdded = true;
						if (ef != null)
						{
							ef.GetComponent<RemoveTimeEffect>().sendFinishTimeEffect += completeHandler;
						}
						else
						{
							completeHandler(null);
						}
					}
				});
			}
			MyDebug.Log("single : " + mUnitSkill.single_effect_resource_name);
			this.CreateUnitskillSE(mUnitSkill.sound_resource_name);
		}
		return (!effectcheck) ? 0 : 1;
	}

	private float GetWholeEffectOffsetX()
	{
		float result;
		if (this.actorSender is BattleFriend)
		{
			// A friend actor gets -200 on its own side and 200 across; an enemy actor gets the
			// reverse.
			result = ((!this.isOppositeSideFromActor) ? -200f : 200f);
		}
		else
		{
			result = ((!this.isOppositeSideFromActor) ? 200f : -200f);
		}
		return result;
	}

	protected string GetConjureEffectResourceName(BattlePlayer actorsender)
	{
		// A friend whose masterID starts with the digit 2, such as 21005, gets efyui_0197; anyone
		// else gets efyui_0150.
		return (actorsender.battlePropertyObject.masterID.ToString()[0] != '2' || actorsender.playerType != PlayerType.Friend) ? "efyui_0150" : "efyui_0197";
	}

	private void CreateUnitskillSE(string se)
	{
		if (!string.IsNullOrEmpty(se))
		{
			// Quick battles use the pitched variant, passing 1200 as the pitch.
			if (BattleDataManager.isQuickBattle)
			{
				new Game.Scene.Common.CriAtomSourceCreator().CreatePitchedSE(se, 1200f);
			}
			else
			{
				new Game.Scene.Common.CriAtomSourceCreator().CreateSE(se);
			}
		}
	}
}
