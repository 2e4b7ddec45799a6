/*
 * Serializable set of Spine animation names that a battle character plays for each action; the
 * single names default to empty strings, while the win and sword skill lists stay null until
 * assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Spine;
	
[Serializable]
public class AnimationObject
{
	/// <summary>
	/// 跑
	/// </summary>
	public string runAnimation = string.Empty;
	public List<string> winAnimation;
	public string normalAttackAnimation = string.Empty;
	public string readyAnimation = string.Empty;
	public string kneelAnimation = string.Empty;
	public string hurtAnimation = string.Empty;
	public string deadAnimation = string.Empty;
    public List<string> swordSkillAnimation;
	public string unitSkillAnimation = string.Empty;
    public string conjureAnimation = string.Empty;
    public string comboAttackAnimation = string.Empty;
	public string backstepAnimation = string.Empty;
	public string standAnimation = string.Empty;

    public AnimationObject()
    {

    }
}
