/*
 * Plays battle combo effects and sounds under one container object, which the constructor finds or
 * creates. Update looks up the master combo row for the current count and, only when its level
 * rises above the stored one, clears old effects, plays a level sound and spawns the row's effect.
 * Destroy clears the container, may spawn a "broken" effect, plays a sound and resets the level to
 * zero. Hide and Show toggle the whole container.
 */
using System;
using Game;
using Game.Scene.Common;
using Game.MasterEntities;
using UnityEngine;
using GlobalData = Game.GlobalData;

/// <summary>
/// バトル演出を管理するクラスです
/// </summary>
public class BattleComboEffect
{
	/// <summary>
	/// The combo level number is appended to this prefix, so level 3 gives "SE_011003".
	/// </summary>
	private const string sound_resource_name = "SE_01100";
	// ////////////////////////////
	// Public Methods
	// ////////////////////////////
	
	public BattleComboEffect ()
	{
		// コンボエフェクトの保持コンテナを作成
		this.comboEffectContainer = GameObject.Find("Battle/Effect/comboEffectContainer");
		// An existing container is reused as is, keeping its own position and scale.
		if(this.comboEffectContainer != null) {
			return;
		}
		
		this.comboEffectContainer= new GameObject("comboEffectContainer");
		this.comboEffectContainer.transform.parent = GameObject.Find("Battle/Effect").transform;
		this.comboEffectContainer.transform.localPosition = new Vector3(0, 0, 2000f);
		this.comboEffectContainer.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// コンボレベルがあがると連鎖数をセットしてエフェクトを再生します
	/// </summary>
	/// <param name='comboTime'>コンボ数</param>
	public void Update(int comboTime)
	{
		// Counts above the master maximum leave the level and effects unchanged.
		if (comboTime > GlobalData.MasterData.GetMaxMBattleCombo())
		{
			return;
		}
		MBattleCombo mBattleCombo = GlobalData.MasterData.GetMBattleComboByComboRangeMin(comboTime);
		
		var newComboLevel = mBattleCombo.combo_level;
		// A same or lower level counts as no change, so nothing is cleared or replayed.
		bool isLevelUp = newComboLevel > this.comboLevel;
		// Old effects are cleared, the sound plays and a new effect is created only when the level rises.
		if(isLevelUp) {
			foreach (Transform transform in comboEffectContainer.transform)
			{
				GameObject.Destroy(transform.gameObject);			
			}
			
			this.comboLevel = newComboLevel;
			
			var sound = new CriAtomSourceCreator();
			sound.CreateSE(sound_resource_name + this.comboLevel);
		}
		
		// コンボ数による背景変更演出
		// エフェクトが設定されていなければ何もしない
	    String effectResourceName = mBattleCombo.combo_effect_resource_name;
		// Both the new effect and the empty-name check apply only on level-up.
		if (!isLevelUp || String.IsNullOrEmpty(effectResourceName))
		{
			return;
		}
		
		EffectManager.Instance.InstantiateEffect(effectResourceName, Vector3.zero, Vector3.one,
		                                     this.comboEffectContainer.transform,
		                                     (ef) => {
			// The layer is set in the callback, once the effect instance exists.
			BattleSceneUtil.ChangeLayerRecursively(ef.transform, LayerMask.NameToLayer("effect"));
		});			
	}
	
	public void HideEffect()
	{
		if(comboEffectContainer == null) {
			return;
		}
		
		this.comboEffectContainer.SetActive(false);
	}
	
	public void ShowEffect()
	{
		if(comboEffectContainer == null) {
			return;
		}
		this.comboEffectContainer.SetActive(true);
	}
	
	public void Destroy(int comboTime, bool isDestoyEffect)
	{
		int maxComboTime = GlobalData.MasterData.GetMaxMBattleCombo();
		if (comboTime > maxComboTime)
		{
			// Capping lets the lookup find a row; with a maximum of 50, a count of 80 becomes 50.
			comboTime = maxComboTime;
		}
		
		foreach (Transform transform in this.comboEffectContainer.transform)
		{
			GameObject.Destroy(transform.gameObject);
		}
		
		// エフェクトが設定されていなければ何もしない
		if (isDestoyEffect)
		{
			// コンボ数による背景変更演出
			MBattleCombo mBattleCombo = GlobalData.MasterData.GetMBattleComboByComboRangeMin(comboTime);
			String effectResourceName = mBattleCombo.combo_broken_effect_resource_name;
			if (!String.IsNullOrEmpty(effectResourceName))
			{
				EffectManager.Instance.InstantiateEffect(effectResourceName, Vector3.zero, Vector3.one,
				                                     this.comboEffectContainer.transform,
				                                     (ef) => {
					BattleSceneUtil.ChangeLayerRecursively(ef.transform, LayerMask.NameToLayer("effect"));
				});						
			}
		}
		
		var sound = new CriAtomSourceCreator();
        sound.CreateSE("SE_011010");
		// After this reset, the next Update whose level is above zero counts as a level-up.
		comboLevel = 0;
	}
	
	// ////////////////////////////
	// Private Fields
	// ////////////////////////////

	private int comboLevel = 0;
	private GameObject comboEffectContainer;
}
