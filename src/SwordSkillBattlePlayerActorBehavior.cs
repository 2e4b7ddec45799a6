/*
 * Plays a sword-skill special attack for one battle actor against its receivers, and then hands
 * control back to the normal attack flow. StartActorBehavior runs the conjure stage at once: the
 * camera zooms toward the sender, sprite depths change and a conjure effect plays. When that
 * effect is removed, the flow moves to a background and a cut-in, and then into a scripted
 * SSAnimatorNeo animation. Spine events drive the rest: "Attacking" plays the effects for each
 * hit, "cutin" shows the extra cut-ins and "AttackComplete" fades to white and tears everything
 * down. The damage and additional effects are then applied, and the camera and layers are
 * restored. Several handlers share the counters, camera values and spawned objects stored in
 * fields, so they must run in this order.
 */
using Game.Api.Model.BattleResponse.Battle;
using Game.MasterEntities;
using UnityEngine;
using static UnityEngine.Object;
using System.Collections.Generic;
using Holoville.HOTween;
using Game.Manager;

/// <summary>
/// Runs a sword skill as a chain of callbacks: conjure effect removal, then cut-in finish, then
/// Spine events, then the fade and quake callbacks.
/// </summary>
public class SwordSkillBattlePlayerActorBehavior : AttackBattlePlayerActorBehavior
{
    #region field

    /// <summary>
    /// Declared here but never read or written by the code in this class.
    /// </summary>
    private float actorSenderDepth;
    private float actorReceiverDepth;
    private float defaultCamX;
    private GameObject background_stream;
    private GameObject background_dust;
    private GameObject mainCamera;
    /// <summary>
    /// Camera size and X position saved before the zoom, so that ResetCameraOrthographicSize and
    /// ComeBackCompleteHandler can restore them.
    /// </summary>
    private float cameraOrthographicSize;
    /// <summary>
    /// Per-hit effect settings from master data, keyed from 1 upward; atkcounter selects the entry
    /// for the current "Attacking" event.
    /// </summary>
    private Dictionary<int, MSwordSkillEffect> swordSkillEffect;
    /// <summary>
    /// The entry for the current hit, set by GetBattleAttackingPlayer and read by SetHurtEffect
    /// within the same hit.
    /// </summary>
    private MSwordSkillEffect currentSSEffect;
    private SwordSkillEffectObject swordSkillEffectObject;
    private int comboCount = 1;
    /// <summary>
    /// Both counters start at 1 and are reset to 1 in CutInFinishedHandler. Each Spine event of the
    /// matching kind moves its counter up by one after it is used.
    /// </summary>
    private int atkcounter = 1;
    private int cutincounter = 1;
    /// <summary>
    /// Combo level from BattleComboManager, added as a suffix to the hit effect and sound resource
    /// names in SetHurtEffect.
    /// </summary>
    private int currentcombolevel = 1;
    /// <summary>
    /// Each control covers one side's list. Both are set in ArrivedCompleteHandler and popped in
    /// GetBattlePlayerAttackComplete.
    /// </summary>
    private BattleLayerControl battleFriendLayerControl;
    private BattleLayerControl battleEnemyLayerControl;

    #endregion
    #region property
    /// <summary>
    /// The sword skill keeps the sender in place and targets a single receiver setup, so both flags
    /// are turned off after the base defaults are set.
    /// </summary>
    protected override void SetActorBehaviorProperty()
    {
        base.SetActorBehaviorProperty();
        isMoveable = false;
        isMultiple = false;
    }
    #endregion

    #region public
    public override void Execute()
    {
        // Ignored behaviors do nothing; otherwise the base move check decides how the behavior
        // proceeds.
        if (!isIgnore)
        {
            CheckIsMoveable();
        }
    }
    #endregion

    #region private
    /// <summary>
    /// Begins the sequence without a move step: it resets the animation speeds, clears the sender's
    /// sword gauge and jumps straight to ArrivedCompleteHandler.
    /// </summary>
    protected override void StartActorBehavior()
    {
        // Both skeletons are forced to normal speed so the conjure and cut-in timings start from a
        // known rate; GetBattlePlayerAttackComplete later applies the quick-battle speed again.
        actorSender.GetComponent<SkeletonAnimation>().timeScale = 1f;
        receiver[0].GetComponent<SkeletonAnimation>().timeScale = 1f;

        //ソードゲージのリセットはここ
        SkillPointManager.getInstance().CleanSwordPoint(actorSender);

        // Called directly with the sender, because with isMoveable false there is no approach
        // movement to wait for.
        ArrivedCompleteHandler(actorSender);

        new Game.Scene.Common.CriAtomSourceCreator().CreateSE("SE_020005");
    }
    
    /// <summary>
    /// Replaces this behavior with a normal attack behavior on the same sender and starts it at
    /// once.
    /// </summary>
    protected override void ResetActorBehavior()
    {
        BattleCheckUseSkillObject attackCommand = new BattleCheckUseSkillObject();
        attackCommand.typeName = "NormalAttackBattlePlayerActorBehavior";
        actorSender.CreateActorBehaviorAction(actorSender, attackCommand);
        actorSender.StartActorBehavior(false);
    }

    /// <summary>
    /// Conjure stage: loads effect data, pushes the two fighters in front of the others and starts
    /// the zoom. The rest of the sequence continues in ConjureCompleteHandler when the conjure
    /// effect removes itself.
    /// </summary>
    protected override void ArrivedCompleteHandler(BattlePlayer battlePlayer)
    {
        if (BattleDataManager.isQuickBattle)
        {
            // Quick battle doubles the global time scale for the whole sword skill.
            // GetBattlePlayerAttackComplete sets it back to 1.
            Time.timeScale = 2.0f;
        }

        // The effect object is chosen by skill id. Its base animation name then selects the
        // per-hit master data list used by GetBattleAttackingPlayer.
        swordSkillEffectObject = actorSender.battlePlayerEffectObject.swordSkillEffectObjects[battleSwordSkill.id];
        swordSkillEffect = Game.GlobalData.MasterData.GetSwordSkillEffectBySwordSkillMotionName(swordSkillEffectObject.swordSkillBaseAnimationResourceName);
        mainCamera = Camera.main.gameObject;
        battlePlayer.SetConjureAnimation();

        double add_rate = 0;
        comboCount = BattlePlayerAttributeCalculator.Calculate( actorSender.battlePropertyObject.elementalID, BattleFighting.currentRound, ref add_rate);
        currentcombolevel = GameObject.Find("Battle").GetComponent<BattleComboManager>().GetEffectComboLevel();

        battleFriendLayerControl = new BattleLayerControl(BattleDataManager.GetInstance().FriendsList);
        battleEnemyLayerControl = new BattleLayerControl(BattleDataManager.GetInstance().EnemiesList);
        // Every fighter on both sides is first pushed to Z 18000. Then only the sender and its
        // first receiver are brought forward to Z 2000, so the two fighters render above the rest.
        battleFriendLayerControl.SetAllLayerZ(18000f);
        battleEnemyLayerControl.SetAllLayerZ(18000f);

        // The sender goes into the friend control or the enemy control depending on its side, and
        // receiver[0] goes into the other one.
        battleFriendLayerControl.SetLayerZ(actorSender.playerType == PlayerType.Friend ? actorSender : receiver[0], 2000f);
        battleEnemyLayerControl.SetLayerZ(actorSender.playerType == PlayerType.Friend ? receiver[0] : actorSender, 2000f);
				
			// The conjure effect is placed 80 units above the sender and 1999 units nearer in Z.
			// Its removal event is the only trigger shown for ConjureCompleteHandler.
			EffectManager.Instance.InstantiateEffect("efyui_0062",
		                                         new Vector3(actorSender.gameObject.transform.localPosition.x, 
			                                            actorSender.gameObject.transform.localPosition.y + 80f, 
			                                            actorSender.gameObject.transform.localPosition.z - 1999f), 
		                                         Vector3.one, GameObject.Find("Battle/Effect").transform, (ef) => {
				ef.GetComponent<RemoveTimeEffect>().sendRemoveTimeEffect += ConjureCompleteHandler;
			});
        
        // The camera values must be saved before the tweens start, or the restore code would read
        // values taken mid-zoom.
        cameraOrthographicSize = Camera.main.camera.orthographicSize;
        defaultCamX = Camera.main.transform.localPosition.x;
        // The pan offset points toward the sender's facing side: +100 for a friend and -100 for an
        // enemy.
        float x = actorSender.playerType == PlayerType.Friend ? 100 : -100;
        // Zooms in over 0.3 seconds to 73% of the saved size; for example, a size of 400 becomes
        // 292.
        HOTween.To(
            Camera.main.camera, 0.3f,
            new TweenParms()
                .Prop("orthographicSize", cameraOrthographicSize * 0.73f)
        );

        HOTween.To(
            Camera.main.transform, 0.3f,
            new TweenParms()
                .Prop("localPosition", new Vector3(actorSender.gameObject.transform.localPosition.x + x, actorSender.gameObject.transform.localPosition.y - 100f, Camera.main.transform.localPosition.z))
        );

        ScreenEffector.Instance.BlackFadeOut("fadeout_SS", null);
    }
    /// <summary>
    /// Runs when the conjure effect is removed. It registers the state event hook, plays the voice,
    /// spawns the background, hides the battle UI and the receiver's shadow, and then starts the
    /// cut-in.
    /// </summary>
    private void ConjureCompleteHandler(GameObject go)
    {
        AddStateEvent();
        new Game.Scene.Common.CriAtomSourceCreator().CreateSE("SE_020006");

        BattleVoiceAsset battleVoice = actorSender.GetComponent<BattleVoiceAsset>();
        // The voice plays only when the effect object names a voice resource.
        if (!string.IsNullOrEmpty(swordSkillEffectObject.swordSkillVoiceResourceName))
        {
            battleVoice.Play(swordSkillEffectObject.swordSkillVoiceResourceName, "VO_" + actorSender.GetComponent<BattleVoiceAsset>().characterVoiceResourceName + "_bat");
        }

        // Enemy-side effects are turned 180 degrees about Y so they face the opposite way.
        Vector3 effectRotate = actorSender.playerType == PlayerType.Friend ? Vector3.zero : new Vector3(0, 180, 0);
        Vector3 effectPos = Camera.main.transform.localPosition;
        // The background is centred on the current, already panned camera position, 200 units
        // higher, at Z 2000 and scaled by 1.3. It is kept so the "AttackComplete" teardown can
        // destroy it.
        EffectManager.Instance.InstantiateEffect(
            swordSkillEffectObject.swordSkillBackgoundResourceName,
            new Vector3(effectPos.x, effectPos.y + 200f, 2000f),
            effectRotate,
            new Vector3(1.3f, 1.3f, 1.3f),
            GameObject.Find("Battle/Effect").transform,
            (ef) =>
            {
                background_stream = ef;
                SSAnimatorNeo.Instance.BackgroundB = background_stream;
            }
        );

        actorSender.SetAllAuraMode(UnlimitedAuraMode.HIDE);

        SSAnimatorNeo.Instance.CameraMain = mainCamera;
        SetPanel(false);
        // The shadow is hidden during the skill and shown again in the "AttackComplete" fade
        // callback.
        if (receiver[0].transform.FindChild("Shadow") != null)
        {
            receiver[0].transform.FindChild("Shadow").gameObject.SetActive(false);
        }
        CreateCutIn();
    }
    /// <summary>
    /// Starts the scripted animation. It is reached either when the cut-in effect is removed or
    /// directly from CreateCutIn when the sender has no cut-in texture, in which case go is null.
    /// </summary>
    private void CutInFinishedHandler(GameObject go)
    {
        // バトルシーン自体が消えていた場合
        if (GameObject.Find("Battle") == null) return;
        SSAnimatorNeo.Instance.Player = actorSender.gameObject;
        SSAnimatorNeo.Instance.Enemy = receiver[0].gameObject;

        // Both real actors are moved far off screen at (1000000, 1000000) while SSAnimatorNeo
        // plays the scripted animation with them.
        SSAnimatorNeo.Instance.Player.transform.localPosition = new Vector3(1000000f, 1000000f, 0f);
        SSAnimatorNeo.Instance.Enemy.transform.localPosition = new Vector3(1000000f, 1000000f, 0f);
        ScreenEffector.Instance.Stop("fadeout_SS", false);
        SSAnimatorNeo.Instance.StartAnimation(swordSkillEffectObject.swordSkillAnimationResourceName);
        actorSender.SetSwordSkillAnimationByAnimationName(swordSkillEffectObject.swordSkillMotionResourceName);

        // The skill effect follows the sender's slot in the SSAnimatorNeo container: myPlayer for
        // friends and myEnemy for enemies, plus the shared container offset.
        Vector3 effectPos = actorSender.playerType == PlayerType.Friend ? (SSAnimatorNeo.Instance.myPlayer.localPosition + SSAnimatorNeo.containerOffset) : (SSAnimatorNeo.Instance.myEnemy.localPosition + SSAnimatorNeo.containerOffset);
        Vector3 effectRotate = actorSender.playerType == PlayerType.Friend ? Vector3.zero : new Vector3(0, 180, 0);
        EffectManager.Instance.InstantiateEffect(swordSkillEffectObject.swordSkillEffectResourceName,
                                                 new Vector3(effectPos.x, effectPos.y, effectPos.z - 1999f),
                                                 effectRotate,
                                                 Vector3.one,
                                                 GameObject.Find("Battle/Effect").transform,
                                                 null
        );

        CreateSpecialEffect(swordSkillEffectObject.swordSkillSpecialEffectName);

        // The counters are reset before the animation can raise any "Attacking" or "cutin" events,
        // so the first event of each kind uses entry 1.
        atkcounter = 1;
        cutincounter = 1;

        if (!string.IsNullOrEmpty(swordSkillEffectObject.swordSkillSoundResourceName))
        {
            // The "SwordSKill_" prefix is removed from the resource name before the sound is
            // created.
            CriAtomSource soundSource = new Game.Scene.Common.CriAtomSourceCreator().CreateSwordSkillSound(swordSkillEffectObject.swordSkillSoundResourceName.Replace("SwordSKill_", string.Empty));
            if (BattleDataManager.isQuickBattle)
            {
                // CRI Atom pitch is measured in cents, so 1200 raises the sound by one octave.
                // That is double rate, matching the doubled Time.timeScale of quick battle; 0
                // leaves it unchanged.
                soundSource.pitch = 1200;
            }
            else
            {
                soundSource.pitch = 0;
            }
        }
    }

    /// <summary>
    /// Plays one hit, selected by atkcounter. If the animation sends more "Attacking" events than
    /// there are entries, the extra events do nothing.
    /// </summary>
    protected override void GetBattleAttackingPlayer()
    {
        if (atkcounter <= swordSkillEffect.Count)
        {
            currentSSEffect = swordSkillEffect[atkcounter];

            //フラッシュエフェクト
            if (!string.IsNullOrEmpty(currentSSEffect.flash_color))
            {
                // A flash_color of "0" stands for white; any other non-empty value is converted by
                // UtilColor; an empty value means no flash.
                Color flashColor = currentSSEffect.flash_color == "0" ? Color.white : UtilColor.GetColorFromString(currentSSEffect.flash_color);
                ScreenEffector.Instance.Flash("fadein_Flash", flashColor, null);
            }

            // 揺れエフェクト
            SSAnimatorNeo.Instance.AddQuake((EasyQuakeType)currentSSEffect.quake_id);
            foreach (var plr in receiver)
            {
                // Only hits flagged is_motion_set change the hurt animation and flash the
                // skeleton.
                if (currentSSEffect.is_motion_set)
                {
                    // On the last entry the hurt pose is held. Earlier hits play it for 0.3
                    // seconds so the receiver recovers between hits.
                    if (atkcounter == swordSkillEffect.Count)
                    {
                        plr.KeepHurtAnimation();
                    }
                    else
                    {
                        plr.SetHurtAnimationByTime(0.3f);
                    }

                    SpineColorEditor colorEditor;
                    // A SpineColorEditor is reused if present; otherwise one is added. Either way
                    // it goes on receiver[0].
                    if (receiver[0].gameObject.GetComponent<SpineColorEditor>() == null)
                    {
                        colorEditor = receiver[0].gameObject.AddComponent<SpineColorEditor>();
                    }
                    else
                    {
                        colorEditor = receiver[0].gameObject.GetComponent<SpineColorEditor>();
                    }
                    colorEditor.shader = Shader.Find("Custom/SkeletonCustom");
                    colorEditor.brightness = 1;
                    colorEditor.color = Color.white;
                    // Tweens brightness from 1 to 1 over 0.1 seconds, which holds the white,
                    // full-brightness look for that time. DeleteSpineColor then removes the
                    // component.
                    HOTween.To(
                        colorEditor, 0.1f,
                        new TweenParms()
                            .Prop("brightness", 1f)
                            .OnComplete(DeleteSpineColor)
                    );
                }
                // Both effect calls sit inside the receiver loop, so they run once per receiver.
                // SetHurtEffect also loops over all receivers itself, so two receivers give four
                // hurt effects for each hit.
                SetAttackEffect();
                SetHurtEffect();
            }

            BattleVoiceAsset voiceAsset = actorSender.GetComponent<BattleVoiceAsset>();
            if (voiceAsset != null && !string.IsNullOrEmpty(currentSSEffect.character_voice_resource_name))
            {
                // The voice name is built as the lowercased character voice name, then "_sys_",
                // then the hit's suffix. The cue sheet is "VO_" + name + "_bat".
                new Game.Scene.Common.CriAtomSourceCreator().CreateVoice(voiceAsset.characterVoiceResourceName.ToLower() + "_sys_" + currentSSEffect.character_voice_resource_name, "VO_" + voiceAsset.characterVoiceResourceName + "_bat");
            }
        }
    }

    /// <summary>
    /// Settles the attack after the animation. It restores time scale, camera and layers, applies
    /// sword-skill damage to each receiver, and then either kills the receiver or applies the
    /// additional effects before passing control to the base class.
    /// </summary>
    protected override void GetBattlePlayerAttackComplete()
    {
        Time.timeScale = 1f;
        ResetCameraOrthographicSize();
        // Pop is paired with the SetAllLayerZ and SetLayerZ calls made in ArrivedCompleteHandler.
        battleFriendLayerControl.Pop();
        battleEnemyLayerControl.Pop();

        for (int i = 0; i < receiver.Count; i++)
        {
                BattlePlayer actorReceiver = receiver[i];

                // Attack type SwordSkill, with the skill's level taken from battleSwordSkill.
                GetBattleObject(actorSender, actorReceiver, AttackType.SwordSkill, 0, battleSwordSkill.sword_skill_level);

                // Only shield effects of type OnlySwordSkillAttackAdditionalEffect are passed to
                // the guard effect check.
                actorReceiver.CheckAndCreateGuardEffect(
                    (AdditionalHelpfulUniqueShieldEffect e) => e.GetType() == typeof(OnlySwordSkillAttackAdditionalEffect)
                );
            // An HP of zero or below counts as dead. Only enemies are recorded as the overkill
            // target, and dead receivers skip all additional effects.
            if (actorReceiver.battlePropertyObject.currentOfHp <= 0)
            {
                actorReceiver.Dead();
                if (actorReceiver.playerType == PlayerType.Enemy)
                {
                    BattleOverkillManager.DeadTarget = actorReceiver;
                }
                actorReceiver.SetNormalColor(actorReceiver.normalColor);
            }
            else
            {
                
                // For a surviving receiver, the skill's own effect list is applied first, then the
                // accessory, armor and weapon lists, each with its self list before its enemy
                // list. Null lists are skipped one by one.
                if (null != additionalEffectIdList)
                {
                    AdditionalEffectFactory.createEffect(actorSender, actorReceiver, null, additionalEffectIdList, false, true);
                }
                if (null != actorSender.battlePropertyObject.battleAccessory)
                {
                    if (null != actorSender.battlePropertyObject.battleAccessory.m_attatched_effect_detail_id_self)
                    {
                        AdditionalEffectFactory.createEffect(actorSender, actorReceiver, null, actorSender.battlePropertyObject.battleAccessory.m_attatched_effect_detail_id_self, false, true);
                    }
                    if (null != actorSender.battlePropertyObject.battleAccessory.m_attatched_effect_detail_id_enemy)
                    {
                        AdditionalEffectFactory.createEffect(actorSender, actorReceiver, null, actorSender.battlePropertyObject.battleAccessory.m_attatched_effect_detail_id_enemy, false, true);
                    }
                }

                if (null != actorSender.battlePropertyObject.battleArmor)
                {
                    if (null != actorSender.battlePropertyObject.battleArmor.m_attatched_effect_detail_id_self)
                    {
                        AdditionalEffectFactory.createEffect(actorSender, actorReceiver, null, actorSender.battlePropertyObject.battleArmor.m_attatched_effect_detail_id_self, false, true);
                    }
                    if (null != actorSender.battlePropertyObject.battleArmor.m_attatched_effect_detail_id_enemy)
                    {
                        AdditionalEffectFactory.createEffect(actorSender, actorReceiver, null, actorSender.battlePropertyObject.battleArmor.m_attatched_effect_detail_id_enemy, false, true);
                    }
                }

                if (null != actorSender.battlePropertyObject.battleWeapon)
                {
                    if (null != actorSender.battlePropertyObject.battleWeapon.m_attatched_effect_detail_id_self)
                    {
                        AdditionalEffectFactory.createEffect(actorSender, actorReceiver, null, actorSender.battlePropertyObject.battleWeapon.m_attatched_effect_detail_id_self, false, true);
                    }
                    if (null != actorSender.battlePropertyObject.battleWeapon.m_attatched_effect_detail_id_enemy)
                    {
                        AdditionalEffectFactory.createEffect(actorSender, actorReceiver, null, actorSender.battlePropertyObject.battleWeapon.m_attatched_effect_detail_id_enemy, false, true);
                    }
                }
            }
        }
		// The quick-battle animation speed is set again here, because StartActorBehavior forced
		// both skeletons to a time scale of 1.
		actorSender.GetComponent<BattlePlayerAnimation>().SetAnimationSpeed(BattleDataManager.isQuickBattle);
		receiver [0].GetComponent<BattlePlayerAnimation>().SetAnimationSpeed(BattleDataManager.isQuickBattle);

        base.GetBattlePlayerAttackComplete();
    }

    /// <summary>
    /// Sets the camera straight to the saved X (Y 0) and size with no tween, in case the 0.3-second
    /// reset tween has not finished.
    /// </summary>
    protected override void ComeBackCompleteHandler(BattlePlayer battlePlayer)
    {
        Camera.main.transform.localPosition = new Vector3(defaultCamX, 0, Camera.main.transform.localPosition.z);
        Camera.main.orthographicSize = cameraOrthographicSize;
        base.ComeBackCompleteHandler(battlePlayer);
    }

    /// <summary>
    /// Handles the Spine events by name. "Attacking" and "cutin" each use and then advance their
    /// own counter; "AttackComplete" starts the white fade and the teardown.
    /// </summary>
    protected override void StateEventHandler(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.ToString() == "Attacking")
        {
            GetBattleAttackingPlayer();
            atkcounter++;
        }
        else if (e.ToString() == "cutin")
        {
            CreateSecondaryCutIn();
            cutincounter++;
        }
        else if (e.ToString() == "AttackComplete")
        {
            // The white overlay fades in from alpha 0 to 1 over 0.5 seconds. All teardown happens
            // in its finish callback, while the screen is fully white.
            ScreenEffectPlayerFade screenEffectPlayerFade = new ScreenEffectPlayerFade();
            screenEffectPlayerFade.time = 0.5f;
            screenEffectPlayerFade.beginAlpha = 0f;
            screenEffectPlayerFade.endAlpha = 1f;
            screenEffectPlayerFade.depth = 1;

            ScreenEffector.Instance.SetEffectPlayer<ScreenEffectPlayerFade>(
                "fadein_W",
                screenEffectPlayerFade
            );
            
            ScreenEffector.Instance.SetLayerZ("fadein_W", 0f);
            ScreenEffector.Instance.Play("fadein_W",
            () =>
                {
                    ScreenEffector.Instance.Stop("fadein_W", false);
                    // The teardown undoes the conjure stage: it destroys the cut-in container,
                    // shows the panel and shadow again, ends SSAnimatorNeo and removes the
                    // afterimage and background objects.
                    Destroy(swordSkillContainer);
                    SetPanel(true);
                    if (receiver[0].transform.FindChild("Shadow") != null)
                    {
                        receiver[0].transform.FindChild("Shadow").gameObject.SetActive(true);
                    }

                    SSAnimatorNeo.Instance.EndAnimation();
                    DestroyZanzouEffect();
                    Destroy(background_stream);
                    Destroy(background_dust);

                    // Settling does not run right away: GetBattlePlayerAttackComplete runs when
                    // the left quake on the camera finishes.
                    QuakeFactory.CreateQuake(Camera.main.gameObject, EasyQuakeType.LEFT, () => GetBattlePlayerAttackComplete());

                    actorSender.SetAllAuraMode(UnlimitedAuraMode.IDLE);
                    actorSender.SetReadyAnimation(false);
                    
                    for (int i = 0; i < receiver.Count; i++)
                    {
                        receiver[i].SetReadyAnimation(false);
                    }

                    // Reset so a later run of the skill starts again from the first hit entry.
                    atkcounter = 1;

                    // A second fade on "fadein_SS" goes from alpha 1 to 0 over 0.5 seconds to
                    // reveal the restored battle scene. It stops itself when done.
                    ScreenEffectPlayerFade screenEffectPlayerFadeOut = new ScreenEffectPlayerFade();
                    screenEffectPlayerFadeOut.time = 0.5f;
                    screenEffectPlayerFadeOut.beginAlpha = 1f;
                    screenEffectPlayerFadeOut.endAlpha = 0f;
                    screenEffectPlayerFadeOut.depth = 1;
                    ScreenEffector.Instance.SetEffectPlayer<ScreenEffectPlayerFade>(
                        "fadein_SS",
                        screenEffectPlayerFadeOut
                    );
                    ScreenEffector.Instance.Play("fadein_SS",
                    () =>
                    {
                        ScreenEffector.Instance.Stop("fadein_SS", false);
                    });
                }
            );
        }
    }

    /// <summary>
    /// Spawns the hit effect and plays the hit sound for the current entry. Position and angle come
    /// from the master data strings, or use defaults when the value is "0".
    /// </summary>
    protected override void SetHurtEffect()
    {
        Vector3 rotationVector = Vector3.zero;
        Vector3 coordVector = Vector3.zero;
        // effect_position is "x,y" in integers, for example "10,-20", which gives (10, -20, 0).
        // "0" picks a random integer offset from -30 up to 29 on each axis, because Random.Range
        // excludes the integer maximum.
        if (currentSSEffect.effect_position != "0")
        {
            string[] coordArray = currentSSEffect.effect_position.Split(new[] { ',' });
            coordVector = new Vector3(int.Parse(coordArray[0]), int.Parse(coordArray[1]), 0);
        }
        else
        {
            var xcoord = UnityEngine.Random.Range(-30, 30);
            var ycoord = UnityEngine.Random.Range(-30, 30);
            coordVector = new Vector3(xcoord, ycoord, 0);
        }

        // effect_angle is "x,y,z" Euler angles in integers; "0" leaves the rotation at zero.
        if (currentSSEffect.effect_angle != "0")
        {
            string[] rotationArray = currentSSEffect.effect_angle.Split(new[] { ',' });
            rotationVector = new Vector3(int.Parse(rotationArray[0]), int.Parse(rotationArray[1]), int.Parse(rotationArray[2]));
        }

        // The combo level is added as a suffix to both base names; for example, level 2 turns a
        // base name "hit" into "hit2".
        var comboString = currentcombolevel.ToString();
        var effectName = actorSender.battlePlayerEffectObject.attackEffectResourceName + comboString;
        var soundName = actorSender.battlePlayerEffectObject.attackSoundResourceName + comboString;
        new Game.Scene.Common.CriAtomSourceCreator().CreateSE(soundName);
        for (var i = 0; i < receiver.Count; i++)
        {
            int targetLayer = receiver[i].gameObject.layer;
            // Each effect is parented to SSAnimatorNeo's enemy slot at Z -1999 plus the offset,
            // and then takes on the receiver's layer.
            EffectManager.Instance.InstantiateEffect(effectName,
                                            new Vector3(0, 0, -1999f) + coordVector,
                                            rotationVector,
                                            new Vector3(1, 1, 1),
                                             SSAnimatorNeo.Instance.myEnemy,
                                            (ef) => {
                                                ef.layer = targetLayer;
                                            }
            );
        }
    }

    /// <summary>
    /// Skip path: it stops the black fade, runs the same left quake that leads to
    /// GetBattlePlayerAttackComplete, and returns the sender to its ready pose.
    /// </summary>
    private void SkippedSwordSkillCompleteHandler(GameObject go)
    {
        ScreenEffector.Instance.Stop("fadeout_SS", false);
        
        QuakeFactory.CreateQuake(Camera.main.gameObject, EasyQuakeType.LEFT, () => GetBattlePlayerAttackComplete());

        actorSender.SetReadyAnimation(false);
    }

    /// <summary>
    /// Parent of all first cut-in effects under UIContainer; it is destroyed as one object in the
    /// "AttackComplete" fade callback.
    /// </summary>
    GameObject swordSkillContainer;
    
    /// <summary>
    /// Builds the first cut-in from three effects in one container. Only the first effect's removal
    /// leads on to CutInFinishedHandler; without a cut-in texture the animation starts right away.
    /// </summary>
    private void CreateCutIn()
    {
        swordSkillContainer = new GameObject("SwordSkillContainer");
        swordSkillContainer.transform.parent = GameObject.Find("UIContainer").transform;
        swordSkillContainer.transform.localScale = Vector3.one;
        swordSkillContainer.transform.localPosition = Vector3.zero;

		Texture cutintex = actorSender.GetComponent<AssetResourceGetter>().cutin;
        
        if (cutintex != null)
        {
            EffectManager.Instance.InstantiateEffect("efyui_0118",
                                                     new Vector3(0, 0, 0),
                                                     new Vector3(400, 400, 400),
                                                     swordSkillContainer.transform,
                                                     (effect) =>
                                                     {
                                                         // The removal of this effect is what starts the
                                                         // scripted animation, so the cut-in length decides
                                                         // when it begins.
                                                         effect.GetComponent<RemoveTimeEffect>().sendRemoveTimeEffect += CutInFinishedHandler;
                                                         
                // The character image in the prefab is replaced with the sender's cut-in texture.
                MeshRenderer characterRenderer = effect.transform.Find("efyui_cutin_5_char_offset/efyui_cutin_5_char01").GetComponent<MeshRenderer>();
                characterRenderer.material.mainTexture = cutintex;

                BattleSceneUtil.ChangeLayerRecursively(effect.transform, LayerMask.NameToLayer("ui"));

            }
            );

            EffectManager.Instance.InstantiateEffect("efyui_0120",
                                                     new Vector3(0, 0, -1000f),
                                                     new Vector3(454.5f, 454.5f, 454.5f),
                                                     swordSkillContainer.transform,
                                                     (swordskillname) =>
                                                     {
                GameObject swordSkillTxtMesh = swordskillname.transform.Find("efyui_cutin_11_txt_swordskill/efyui_cutin_11_txt_swordskill").gameObject;
                Transform haikeiTxt = swordskillname.transform.Find("efyui_cutin_10_obi_swordskill_name_offset");
                Transform nameTxt = swordskillname.transform.Find("efyui_cutin_11_txt_swordskill/efyui_cutin_11_txt_swordskill");
                Vector3 ssNamePos = swordSkillTxtMesh.transform.localPosition;
                // The prefab's built-in text mesh is hidden and a TextMesh showing the skill's
                // name is added in its place, with its own position, rotation and scale.
                swordSkillTxtMesh.GetComponent<MeshRenderer>().enabled = false;

                GameObject swordSkillLabel = new GameObject("label");
                swordSkillLabel.transform.parent = nameTxt;
                swordSkillLabel.transform.localScale = new Vector3(0.2f, 2f, 1f);
                swordSkillLabel.transform.localPosition = new Vector3(0.26f, 0.09999987f, 3.275406f);
                swordSkillLabel.transform.localEulerAngles = new Vector3(90, -180, 0);
                TextMesh ssTextMesh = swordSkillLabel.AddComponent<TextMesh>();
                ssTextMesh.text = battleSwordSkill.name;
                ssTextMesh.font = Resources.Load<Font>("Font/RodinNTLGPro-B");
                ssTextMesh.fontSize = 30;
                ssTextMesh.color = Color.white;
                ssTextMesh.anchor = TextAnchor.MiddleCenter;

                MeshRenderer meshRenderer = swordSkillLabel.GetComponent<MeshRenderer>();
                // The TextMesh renderer needs the font's material, or the text does not render
                // with that font.
                meshRenderer.material = ssTextMesh.font.material;

                // The name strip and its text go on the "uniswf" layer, while the rest of the
                // cut-in uses "ui".
                var layer = LayerMask.NameToLayer("uniswf");
                BattleSceneUtil.ChangeLayerRecursively(haikeiTxt, layer);
                BattleSceneUtil.ChangeLayerRecursively(nameTxt, layer);
            }
            );
            
            EffectManager.Instance.InstantiateEffect("efyui_0119",
                                                     new Vector3(0, 0, 1000f),
                                                     new Vector3(454.5f, 454.5f, 454.5f),
                                                     swordSkillContainer.transform,
                                                     (ef) => {
                                                         BattleSceneUtil.ChangeLayerRecursively(ef.transform, LayerMask.NameToLayer("ui"));
                                                     });
        }
        else
        {
            CutInFinishedHandler(null);
        }
    }

    /// <summary>
    /// Shows the extra cut-in for the current "cutin" event, looked up with the 1-based
    /// cutincounter, and spawns its combination effect at the sender's slot.
    /// </summary>
    private void CreateSecondaryCutIn()
    {
        if (cutincounter <= swordSkillEffectObject.swordSkillCutinObject.Count)
        {
            SwordSkillCutinObject cutinData = swordSkillEffectObject.swordSkillCutinObject[cutincounter];
            string prefabname = string.Empty;
            Sprite cutinsecond1 = cutinData.cutin1;
            Sprite cutinsecond2 = cutinData.cutin2;
            // Two sprites pick the two-image prefab and only the first sprite picks the
            // single-image one. With no first sprite, no cut-in image appears, but the combination
            // effect below still plays.
            if (cutinsecond1 != null && cutinsecond2 != null)
            {
                prefabname = "efyui_5002";
            }
            else if (cutinsecond1 != null)
            {
                prefabname = "efyui_5001";
            }
            if (prefabname != string.Empty)
            {
                EffectManager.Instance.InstantiateEffect(prefabname,
                                                            Vector3.zero,
                                                            Vector3.one,
                                                            GameObject.Find("UIContainer").transform,
                                                            (ef) =>
                                                            {
                                                                BattleSceneUtil.ChangeLayerRecursively(ef.transform, LayerMask.NameToLayer("ui"));
                                                                if (prefabname == "efyui_5002")
                                                                {
                                                                    ef.transform.Find("efyui_5001_obj_offset/ef_79_cutin_test").GetComponent<SpriteRenderer>().sprite = cutinsecond1;
                                                                    ef.transform.Find("efyui_5002_obj_offset/ef_79_cutin_test").GetComponent<SpriteRenderer>().sprite = cutinsecond2;
                                                                }
                                                                else if (prefabname == "efyui_5001")
                                                                {
                                                                    ef.transform.Find("efyui_5001_obj_offset/ef_79_cutin_test").GetComponent<SpriteRenderer>().sprite = cutinsecond1;
                                                                }
                                                            }
                                                        );
            }

            // Placement matches CutInFinishedHandler: the sender's SSAnimatorNeo slot plus the
            // container offset, 1999 units nearer in Z, and turned 180 degrees for enemies.
            Vector3 effectPos = actorSender.playerType == PlayerType.Friend ? (SSAnimatorNeo.Instance.myPlayer.localPosition + SSAnimatorNeo.containerOffset) : (SSAnimatorNeo.Instance.myEnemy.localPosition + SSAnimatorNeo.containerOffset);
            Vector3 effectRotate = actorSender.playerType == PlayerType.Friend ? Vector3.zero : new Vector3(0, 180, 0);
            if (!string.IsNullOrEmpty(cutinData.combinationEffectResourceName))
            {
                EffectManager.Instance.InstantiateEffect(cutinData.combinationEffectResourceName,
                                                         new Vector3(effectPos.x, effectPos.y, effectPos.z - 1999f),
                                                         effectRotate,
                                                         Vector3.one,
                                                         GameObject.Find("Battle/Effect").transform,
                                                         null
                );
            }
        }
    }

    /// <summary>
    /// Tweens the camera back over 0.3 seconds to the size and X saved in ArrivedCompleteHandler,
    /// with Y set to 0.
    /// </summary>
    private void ResetCameraOrthographicSize()
    {
        HOTween.To(
            Camera.main.camera, 0.3f,
            new TweenParms()
                .Prop("orthographicSize", cameraOrthographicSize)
        );
        HOTween.To(
            Camera.main.transform, 0.3f,
            new TweenParms()
                .Prop("localPosition", new Vector3(defaultCamX, 0, Camera.main.transform.localPosition.z))
        );
    }
    /// <summary>
    /// Completion callback for the brightness tween; it removes the color editor from receiver[0].
    /// </summary>
    private void DeleteSpineColor()
    {
        Destroy(receiver[0].gameObject.GetComponent<SpineColorEditor>());
    }
    /// <summary>
    /// "zanzou" is the only special effect name acted on; any other name does nothing.
    /// </summary>
    protected void CreateSpecialEffect(string effectname)
    {
        if (effectname == "zanzou")
        {
            CreateZanzouEffect();
        }
    }

    protected void CreateZanzouEffect()
    {
        // Adds a shader exchange component to the sender and sets up a purple afterimage at half
        // alpha every 0.07 seconds. If that is not available, the component is removed again at
        // once.
        ShaderUpdatesSpineZanzou zanzouEffect = (ShaderUpdatesSpineZanzou)actorSender.gameObject.AddComponent<SpineShaderExchangeUtil>().Create(SpineShaderType.Zanzou);
        zanzouEffect.color = new Color(0.5f, 0.3f, 1f, 1f);
        zanzouEffect.alpha = 0.5f;
        zanzouEffect.interval = 0.07f;
        if (!zanzouEffect.isAvailable) DestroyZanzouEffect();
    }

    /// <summary>
    /// Checks first, because the afterimage component exists only if CreateZanzouEffect ran and
    /// succeeded.
    /// </summary>
    protected void DestroyZanzouEffect()
    {
        if (actorSender.gameObject.GetComponent<SpineShaderExchangeUtil>() != null)
        {
            Destroy(actorSender.gameObject.GetComponent<SpineShaderExchangeUtil>());
        }
    }
    #endregion
}
