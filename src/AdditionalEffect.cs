/*
 * Base class for a battle status effect that one player puts on another, built from a cloned
 * master-data detail row. CreateEffect stores both players and the detail, then calls init. init
 * sets the duration, rolls the chance, checks the element limit and registers the effect with
 * AdditionalEffectManager, then writes the battle log and plays visuals. Subclasses override the
 * Execute hooks. CheckTime counts elapsed turns and, at the end, calls OverTimeAction and then
 * RemoveAdditionalEffect, which unregisters the effect, drops its icon and logs the removal. The
 * detail's category id drives the icon name, the log wording and the effect resource lookup.
 */
using System;
using UnityEngine;
using Game.Scene.Common;
using Game.MasterEntities;

/// <summary>
///追加効果権の情報
/// </summary>
public class AdditionalEffect
{
	/// <summary>
	/// 攻撃者
	/// </summary>
	protected BattlePlayer attackerPlayer = null;
	/// <summary>
	/// 被攻撃者
	/// </summary>
	protected BattlePlayer defenderPlayer = null;

	/// <summary>
	/// 全実行時間
	/// </summary>
	protected int totalOfExecuteTime;
	/// <summary>
	/// 現在の実行時間
	/// </summary>
	protected int currentOfExecuteTime;
	/// <summary>
	/// 効果値
	/// </summary>
	protected double currentValue;
	/// <summary>
	/// 値
	/// </summary>
	protected double value;
	/// <summary>
	/// 率
	/// </summary>
	protected double rate;
	/// <summary>
	/// 固定値
	/// </summary>
	protected bool isValueFixed;



	/// <summary>
	/// 追加効果詳細
	/// </summary>
	public Game.Api.Model.BattleResponse.Param.BattleMAttachedEffectDetail battleMAttachedEffectDetail = null;

	/// <summary>
	/// 追加効果ID
	/// </summary>
	public int additionalEffectID = 0;

	/// <summary>
	/// 無効か
	/// </summary>
	public bool isIgnore = false;

	/// <summary>
	/// 追加効果タイプ
	/// </summary>
	public ConflictRelationType additionalEffectType = ConflictRelationType.Default;

	/// <summary>
	/// 要素制限
	/// </summary>
	protected int elementalLimit = 0;

	/// <summary>
	/// 追加効果による効果値
	/// </summary>
	protected double additionalEffectValue = 0;
	/// <summary>
	/// ダメージ計算のタイミングチェック
	/// </summary>
	public int Priority;
	/// <summary>
	/// 単体スキルから発動した時のスキルID
	/// </summary>
	public int unitSkillId;

	/// <summary>
	/// ポーション効果なら真
	/// </summary>
	public bool isItem = false;

	/// <summary>
	/// When false, the next ShowEffect call only sets this to true and plays nothing, so that first
	/// display is skipped.
	/// </summary>
	public bool isShowStageEffect = false;

	/// <summary>
	/// When true, CheckTime no longer removes the expired effect; checkRemoveAdditionalEffect does
	/// that instead.
	/// </summary>
	public bool isRetard = false;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AdditionalEffect ()
	{
	}

	public int GetExcuteTime()
	{
		// This is the total set by init, which is one higher than the configured turn count.
		return totalOfExecuteTime;
	}

	/// <summary>
	/// 生成エフェクト
	/// </summary>
	public virtual void CreateEffect (BattlePlayer attackerPlayer, BattlePlayer defenderPlayer, Game.Api.Model.BattleResponse.Param.BattleMAttachedEffectDetail _battleMAttachedEffectDetail, int _unitSkillId)
	{
		this.unitSkillId = _unitSkillId;
		this.attackerPlayer = attackerPlayer;
		this.defenderPlayer = defenderPlayer;
		// The detail is cloned, so later changes to this effect's copy do not reach the shared
		// master row.
		this.battleMAttachedEffectDetail = _battleMAttachedEffectDetail.Clone () as Game.Api.Model.BattleResponse.Param.BattleMAttachedEffectDetail;
		if (battleMAttachedEffectDetail != null) {
			additionalEffectID = this.battleMAttachedEffectDetail.m_attached_effect_category_id;
			elementalLimit = this.battleMAttachedEffectDetail.elemental_limit;
		}
		// init must run after the fields above are set, because it reads the detail, the defender
		// and the element limit.
		init ();


	}
	/// <summary>
	/// Rolls the chance of applying the effect. The roll is the integer part of a float in 0–100.
	/// The threshold is rate × correction × 100, and for rates other than exactly 1 it is also
	/// scaled by the defender's harm-reduce rate. For example, rate 0.5, correction 1 and reduce
	/// 0.5 give 25, so rolls 0–25 succeed.
	/// </summary>
	public bool DoOrNotFromRate ()
	{
		int ran = (int)UnityEngine.Random.Range (0f, 100f);
		int rrate = 0;
		// A rate of exactly 1 skips the defender's harm reduction.
		if (battleMAttachedEffectDetail.attached_effect_incidence_rate == 1) {
			rrate = (int)(rate * GetCorrectionRate () * 100);
		} else {
			rrate = (int)(rate * GetCorrectionRate () * defenderPlayer.GetHarmEffectReduceRate (battleMAttachedEffectDetail.m_attached_effect_category_id) * 100);
		}
		MyDebug.Log ("rateNum:" + rrate + "/" + ran);
		// Uses <=, so a threshold of 0 still succeeds on a roll of 0.
		return ran <= rrate;
	}

	public void init()
	{
		if (battleMAttachedEffectDetail != null) {
			isValueFixed = battleMAttachedEffectDetail.value_type == 1 ? true : false;
			additionalEffectValue = value = battleMAttachedEffectDetail.attached_effect_value;
			rate = battleMAttachedEffectDetail.attached_effect_incidence_rate;
			if (battleMAttachedEffectDetail.is_turn_random == false) {
				totalOfExecuteTime = battleMAttachedEffectDetail.attached_effect_turn;
			} else {
				// Unity's integer Random.Range excludes its maximum, so the +1 makes the
				// configured turn count a possible result.
				totalOfExecuteTime = UnityEngine.Random.Range (battleMAttachedEffectDetail.attached_effect_turn_random_min, battleMAttachedEffectDetail.attached_effect_turn + 1);
			}
			// The extra turn makes the count include the turn the effect is applied. For example,
			// 3 configured turns give a total of 4.
			totalOfExecuteTime++;
			if (!DoOrNotFromRate ()) {
				// A failed roll marks the effect ignored and never registers it.
				this.isIgnore = true;
				if (battleMAttachedEffectDetail != null) {
					ShowInfoOnLogPanelForInitFailed ();
				}
				return;
			} else {
				// An element limit of 0 means any defender element is accepted.
				if (elementalLimit == 0 || elementalLimit == defenderPlayer.battlePropertyObject.elementalID) {
					// If the manager refuses the effect, init returns with no log and no visuals.
					if (!AdditionalEffectManager.GetInstance ().AddAdditionalEffect (defenderPlayer, this)) {
						return;
					} else {
						ShowInfoOnLogPanelForInit ();
						ShowEffect ();
						return;
					}
				} else {
					ShowInfoOnLogPanelForInitFailed ();
					return;
				}
			}

		}
	}

	/// <summary>
	/// 倍率補正値を取得する
	/// </summary>
	private double GetCorrectionRate ()
	{
		// Returns the correction_rate of the first list entry whose category matches this effect.
		// When there is no list or no match, it returns 1.
		if (defenderPlayer.battlePropertyObject.monster_attached_effect_correction_rateList != null) {
			for (int i = 0; i < defenderPlayer.battlePropertyObject.monster_attached_effect_correction_rateList.Count; i++) {
				if (battleMAttachedEffectDetail.m_attached_effect_category_id == defenderPlayer.battlePropertyObject.monster_attached_effect_correction_rateList [i].m_attached_effect_category_id) {
					return defenderPlayer.battlePropertyObject.monster_attached_effect_correction_rateList [i].correction_rate;
				}
			}
			return 1;
		} else {
			return 1;
		}
	}


	/// <summary>
	/// 通常の追加効果為の効果エフェクトメソッド
	/// </summary>
	protected virtual void ShowAddToEffect ()
	{
		// Places the skill's single-target effect at the defender's original position, with z
		// moved 1999 toward the camera and parented under Battle/Effect. It needs unitSkillId to
		// be a key in unitSkillHb.
		if (Game.GlobalData.MasterData.unitSkillHb != null) {
			MUnitSkill mUnitSkill = Game.GlobalData.MasterData.unitSkillHb[unitSkillId] as MUnitSkill;

			if(mUnitSkill!=null){  
				if (mUnitSkill.single_effect_resource_name != null) {
					if(!String.IsNullOrEmpty(mUnitSkill.single_effect_resource_name))
					{
						EffectManager.Instance.InstantiateEffect (mUnitSkill.single_effect_resource_name, new Vector3 (defenderPlayer.originalPosition.x, defenderPlayer.originalPosition.y,defenderPlayer.originalPosition.z - 1999f), 
						                                          Vector3.one, GameObject.Find ("Battle/Effect").transform);
						MyDebug.Log(mUnitSkill.single_effect_resource_name);
					}

				}
		 	}
		}
	}

	/// <summary>
	/// 実行時間の残りを出す
	/// </summary>
	public int remainCount ()
	{
		return totalOfExecuteTime - currentOfExecuteTime;
	}

	/// <summary>
	/// 残りターンは延長
	/// </summary>
	public void reSetTotalOfExecuteTime (int value)
	{
		// Replaces the total and restarts the count, so the remaining count becomes the new value.
		totalOfExecuteTime = value;
		currentOfExecuteTime = 0;
	}

	/// <summary>
	/// 効果を見せる関数
	/// </summary>
	public virtual void ShowEffect ()
	{
		// With no category table loaded, nothing is shown and the first-show flag stays unchanged.
		if (Game.GlobalData.MasterData.attachedEffectCategoryHb == null) {
			return;
		}
		if (!isShowStageEffect) {
			isShowStageEffect = true;
			return;
		}
		MAttachedEffectCategory attachedCategory = Game.GlobalData.MasterData.attachedEffectCategoryHb [battleMAttachedEffectDetail.m_attached_effect_category_id] as MAttachedEffectCategory;
		if (attachedCategory != null) {
			if(!String.IsNullOrEmpty(attachedCategory.effect_resource_name))
			{

				  Vector3 pos = defenderPlayer.originalPosition;
					EffectManager.Instance.InstantiateEffect (attachedCategory.effect_resource_name, 
			                                          new Vector3 (pos.x,
			            pos.y,
			            BattlePosition.GetNearestPosition ().z - 1999f + pos.z / 10),
			                                          Vector3.one, GameObject.Find ("Battle/Effect").transform);
				// Also plays the same resource on the UI panel, but only for item effects.
				ShowItemEffectOnPanel (attachedCategory.effect_resource_name);
				MyDebug.Log ("effect_resource_name : " + attachedCategory.effect_resource_name);
				
				if (!String.IsNullOrEmpty (attachedCategory.sound_resource_name)) {
					CriAtomSourceCreator soundCreator = new CriAtomSourceCreator ();
					soundCreator.CreateSE (attachedCategory.sound_resource_name);
				}
			}
		
		}
	}

	/// <summary>
	/// 追加効果を追加することです
	/// </summary>
	public virtual void AddAdditionalEffect ()
	{
		string name = ToString ();
		int nn = name.IndexOf ("AdditionalEffect");
		string aa = name.Substring (0, nn);
	
		MyDebug.Log ("totalOfExecuteTime   =  " + totalOfExecuteTime);
		// An empty icon name means the category has no status icon.
		if (getIconName () != null && getIconName () != string.Empty) {

			defenderPlayer.addAdditionalEffectIcon (getIconName ());
		}
		// CheckTime runs at the end, so adding the effect already uses up one counted turn.
		CheckTime ();

	}

	/// <summary>
	/// 追加効果を消除することです
	/// </summary>
	/// <param name="flag">ログパネルに出すか</param>
	public virtual void RemoveAdditionalEffect (bool flag)
	{

		// The icon stays while another entry in the defender's helpful-effect list shares this
		// category.
		if (getIconName () != string.Empty &&isRemoveIconImage()) {
			defenderPlayer.removeAdditionalEffectIcon (getIconName ());
		}
		// The effect is unregistered before the colour reset and the log, and the log runs only
		// when flag is true.
		AdditionalEffectManager.GetInstance ().DestroyAdditionalEffect (defenderPlayer, this);
		defenderPlayer.SetNormalColor(defenderPlayer.normalColor);
		if (flag) {
			ShowInfoOnLogPanelForRemove ();}

	}
	/// <summary>
	/// Returns false if any entry in the defender's helpful-effect list has this effect's category.
	/// Otherwise it returns true.
	/// </summary>
	protected virtual bool isRemoveIconImage()
	{
		int count = 0;
		for (int i = 0; i < defenderPlayer.additionalHelpfulEffectList.Count; i++) {
			if (battleMAttachedEffectDetail.m_attached_effect_category_id == defenderPlayer.additionalHelpfulEffectList [i].battleMAttachedEffectDetail.m_attached_effect_category_id) {
				count++;
			}
		}
		if (count >= 1) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// HP MP等　値を直接に変わる時の効果を執行の為の純ナ関数
	/// </summary>
	public virtual void ExecuteImmediately ()
	{
	}

	/// <summary>
	/// 延続の時の効果を執行の為の純ナ関数
	/// </summary>
	public virtual void ExecuteForTime ()
	{
	}

	/// <summary>
	/// 効果の実行が終わりの時の固有の効果を執行の為の純ナ関数
	/// </summary>
	public virtual void OverTimeAction ()
	{
	}

	/// <summary>
	/// ターンの時毛涵効果を執行の為の純ナ関数
	/// </summary>
	public virtual void ExecuteForTurn ()
	{
		ShowEffect ();
		// The handler unsubscribes itself from the manager's turn event, so each subscription runs
		// it once.
		AdditionalEffectManager.GetInstance ().executeAdditionalEffectForTurn -= ExecuteForTurn;
		CheckTime ();
	}

	/// <summary>
	/// 率を計算するメソッド
	/// </summary>
	public virtual double getValueRate ()
	{	return 0;
	}

	/// <summary>
	/// 効果をチクタクにする為の関数
	/// </summary>
	protected virtual void CheckTime ()
	{
		// Totals of 99 or more never count down, so those effects last until removed some other
		// way.
		if (totalOfExecuteTime < 99) {
			currentOfExecuteTime++;
			// When isRetard is set, the expiry is left to checkRemoveAdditionalEffect.
			if (currentOfExecuteTime >= totalOfExecuteTime&&!isRetard) {
				//Time is overed
				OverTimeAction ();
				RemoveAdditionalEffect (true);
			}
		}

	}
	public void checkRemoveAdditionalEffect()
	{
		// This is the counterpart of CheckTime's expiry for delayed effects. It only removes the
		// effect, without counting a turn.
		if (currentOfExecuteTime >= totalOfExecuteTime&&isRetard) {
			//Time is overed
			OverTimeAction ();
			RemoveAdditionalEffect (true);
		}
	}
	public int DebugLeftExecuteTime ()
	{
		return totalOfExecuteTime - currentOfExecuteTime;
	}



	/// <summary>
	/// 計算する
	/// </summary>
	protected double CountValue (float _value)
	{
		// Scales the base value and stores the result for the log. For example, an input of 200
		// with a value of 0.1 gives 20.
		additionalEffectValue = _value * value;
		return additionalEffectValue;
	}

	/// <summary>
	/// 攻撃者が追加効果を設定したとき。
	/// </summary>
	public void ShowInfoOnLogPanelForInit ()
	{
		
		string message = string.Empty;
		if (this is HealingAdditionalEffect) {
			message = Game.Language.LanguageJP.DLOG_Value_effect + additionalEffectValue;}

		
		int logId = BattleLogUtil.getLogIdByEffectCategoryAdd (battleMAttachedEffectDetail.m_attached_effect_category_id);


		string[] logStrs = new string[2];
		// Slot 0 is the defender's name. Slot 1 holds the category-specific number, and it stays
		// null for categories not listed below.
		logStrs [0] = defenderPlayer.battlePropertyObject.name;
		if (logId > 0) {
	
			switch (battleMAttachedEffectDetail.m_attached_effect_category_id) {
			case 102:
			case 2:
				// The rate is applied to the matching base stat and rounded. For example, a rate
				// of 0.2 on a STR of 153 gives 30.6, which rounds to 31.
				logStrs [1] = Math.Round(this.getValueRate () * defenderPlayer.battlePropertyObject._str).ToString();
				break;
			case 103:
			case 3:
				logStrs [1] = Math.Round(this.getValueRate () * defenderPlayer.battlePropertyObject._vit).ToString();
				break;
			case 104:
			case 4:
				logStrs [1] = Math.Round(this.getValueRate () * defenderPlayer.battlePropertyObject._int).ToString();
				break;
			case 105:
			case 5:
				logStrs [1] = Math.Round(this.getValueRate () * defenderPlayer.battlePropertyObject._men).ToString();
				break;
			case 106:
				// Rates above 1 print as percentages, so 1.5 becomes "150%". Smaller rates print
				// raw.
				if (this.getValueRate () > 1) {
					logStrs [1] = string.Format ("{0}%", this.getValueRate () * 100);
				
					
				} else {
					logStrs [1] = this.getValueRate ().ToString ();
				}
				break;
			case 134:
				// The log names the category that this effect reduces.
				MAttachedEffectCategory attachedCategory = Game.GlobalData.MasterData.attachedEffectCategoryHb [this.battleMAttachedEffectDetail.m_reduce_attached_effect_category_id] as MAttachedEffectCategory;
				if (attachedCategory != null) {
					logStrs [1] = attachedCategory.name;
				}
				break;
			case 146:
				logStrs [1] = string.Format ("{0}", additionalEffectValue);
				break;
			case 14:
				// Prints the remaining count, which is the total minus the turns already counted.
				logStrs[1] = DebugLeftExecuteTime().ToString();
				break;
			}
			BattleLogUtil.AddLog (logId, true, logStrs);
		
		
		}
	}

	/// <summary>
	/// 標記追加効果を発動されない場合(距離を括弧内に入ってない、属性効果は適切ない等)
	/// </summary>
	public void ShowInfoOnLogPanelForInitFailed ()
	{

		int logId = BattleLogUtil.getLogIdByEffectCategoryAdd (battleMAttachedEffectDetail.m_attached_effect_category_id);

		if (logId > 0) {
			// A failure log carries only the defender's name. When no log id exists for the
			// category, nothing is logged.
			BattleLogUtil.AddLog (logId,false, new string[]{ defenderPlayer.battlePropertyObject.name });
		}

	}

	/// <summary>
	/// 追加効果を消除する場合ログパネルに出す
	/// </summary>
	public void ShowInfoOnLogPanelForRemove ()
	{
		// No removal log is written while the defender is dying.
		if (defenderPlayer.playerStatus == PlayerStatus.Dying) {
			return;
		}
		int logId = BattleLogUtil.getLogIdByEffectCategoryRemove (battleMAttachedEffectDetail.m_attached_effect_category_id);

		if (logId > 0) {
			// These categories use a log line with no arguments.
			if (battleMAttachedEffectDetail.m_attached_effect_category_id == 107||battleMAttachedEffectDetail.m_attached_effect_category_id == 108||battleMAttachedEffectDetail.m_attached_effect_category_id == 11) {
				BattleLogUtil.AddLog (logId, true, null);
			} else {
				BattleLogUtil.AddLog (logId, true, new string[1]{ defenderPlayer.battlePropertyObject.name });
			}
		}
	}


	/// <summary>
	/// アビリティ、単体スキル関係なく、
	/// </summary>
	/// <param name="efname"></param>
	private void ShowItemEffectOnPanel (string efname)
	{
		if (isItem == false) {
			return;
		}
		// The item effect is placed at the panel button's local x and y, parented under
		// battlePanel, and moved to the uniswf layer once it exists.
		EffectManager.Instance.InstantiateEffect (efname, new Vector3 (defenderPlayer.battlePanelButton.transform.localPosition.x, defenderPlayer.battlePanelButton.transform.localPosition.y, 0), 
		                                          Vector3.one, GameObject.Find ("battlePanel").transform, delegate(GameObject ef) {
			BattleSceneUtil.ChangeLayerRecursively (ef.transform, LayerMask.NameToLayer ("uniswf"));
		
		});
		
	}

	/// <summary>
	/// アイコンを接着するスタイルこれは固める。
	/// </summary>
	public string getIconName ()
	{
		string iconName = string.Empty;
		// Maps the category to an icon sprite name. Unlisted categories, and categories 9, 10, 11,
		// 106, 107 and 108, give an empty string, meaning no icon.
		switch (battleMAttachedEffectDetail.m_attached_effect_category_id) {
		case 1:
			iconName = "poisonIcon";
			break;
		case 2:
			iconName = "vit_Down";
			break;
		case 3:
			iconName = "str_Down";
			break;
		case 4:
			iconName = "int_Down";
			break;
		case 5:
			iconName = "men_Down";
			break;
		case 6:
			iconName = "palsIcon";
			break;
		case 7:
			iconName = "silenceIcon";
			break;
		case 8:
			iconName = "confusionIcon";
			break;
		case 9:
			iconName = string.Empty;
			break;
		case 10:
			iconName = string.Empty;
			break;
		case 11:
			iconName = string.Empty;
			break;
		case 12:
			iconName = "palsIcon";
			break;
		case 21:
			iconName = "fireElement_AttackDown";
			break;
		case 22:
			iconName = "wingElement_AttackDown";
			break;
		case 23:
			iconName = "waterElement_AttackDown";
			break;
		case 31:
			iconName = "fireElement_DiffenceDown";
			break;
		case 32:
			iconName = "wingElement_DiffenceDown";
			break;
		case 33:
			iconName = "waterElement_DiffenceDown";
			break;
		case 101:
			iconName = "regeneration";
			break;
		case 102:
			iconName = "str_Up";
			break;
		case 103:
			iconName = "vit_Up";
			break;
		case 104:
			iconName = "int_Up";
			break;
		case 105:
			iconName = "men_Up";
			break;
		case 106:
			iconName = string.Empty;
			break;
		case 107:
			iconName = string.Empty;
			break;
		case 108:
			iconName = string.Empty;
			break;
		case 110:
			iconName = "charaPoint_Up";
			break;
		case 111:
			iconName = "criticalUp";
			break;
		case 112:
			iconName = "diffeceAbsolute";
			break;
		case 113:
			iconName = "sord-Up";
			break;
		case 114:
			iconName = "sordPoint_Up";
			break;
		case 121:
			iconName = "fireElement_AttackUp";
			break;
		case 122:
			iconName = "wingElement_AttackUp";
			break;
		case 123:
			iconName = "waterElement_AttackUp";
			break;
		case 131:
			iconName = "fireElement_diffeceUp";
			break;
		case 132:
			iconName = "wingElement_diffeceUp";
			break;
		case 133:
			iconName = "waterElement_diffeceUp";
			break;
		case 134:
			iconName = "effectReduceIcon";
			break;
		case 141:
			iconName = "diffeceReduction";
			break;
		case 144:
			iconName = "diffeceSowdSkill";
			break;
		}

		return iconName;
	}
}
