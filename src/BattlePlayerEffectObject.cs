/*
 * Plain data holders for a battle player's attack and sword skill resource names.
 * BattlePlayerEffectObject keeps the basic attack names and a map from sword skill id to
 * SwordSkillEffectObject. Each SwordSkillEffectObject maps a cutin action number to its two
 * sprites and its combination effect name.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattlePlayerEffectObject  {
    public string attackEffectResourceName;//单挑攻击的特效资源名
	public string attackSideEffectResourceName;//合体攻击的资源名
	public string attackSoundResourceName;//平A的声音资源名
    
	//剑技相关
    public Dictionary<int, SwordSkillEffectObject> swordSkillEffectObjects = new Dictionary<int, SwordSkillEffectObject>();

	public void AddSwordSkillEffectObject(int id , SwordSkillEffectObject swordSkillEffectObject){
		// An id that is already present keeps its first entry; later adds with the same id are
		// ignored instead of throwing.
		if(!swordSkillEffectObjects.ContainsKey(id)){
			swordSkillEffectObjects.Add(id,swordSkillEffectObject);
		}
	}
}

public class SwordSkillEffectObject{
    public string swordSkillEffectResourceName;//剑技资源名
    public string swordSkillSoundResourceName;//剑技声音资源名
    public string swordSkillVoiceResourceName;//剑技声效资源名
    public string swordSkillMotionResourceName;//剑技的动作名
    public string swordSkillAnimationResourceName;//剑技的Animation的名
    public string swordSkillBaseAnimationResourceName;//剑技的base的Animation的名
	public string swordSkillBackgoundResourceName;//剑技底部的资源名
	public string swordSkillSpecialEffectName;//闪光特效 白光/白闪/灰闪
    public Dictionary<int, SwordSkillCutinObject> swordSkillCutinObject; //cutin的基本信息
}

public class SwordSkillCutinObject
{
    public Sprite cutin1;
    public Sprite cutin2;
    public string combinationEffectResourceName;
}
