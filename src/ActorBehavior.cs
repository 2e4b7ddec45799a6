using UnityEngine;
using System.Collections.Generic;

using Game.Api.Model.BattleResponse.Player;
using Game.Api.Model.BattleResponse.Battle;

// アクターの動き①
public class ActorBehavior : IActorBehavior
{
	/// <summary>
	/// 攻撃、技の使用する側.
	/// </summary>
	public Actor sender;
	
	/// <summary>
	/// 攻撃、技を使用される側.
	/// </summary>
	public List<BattlePlayer> receiver;
	
	/// <summary>
	/// 可動させりかどうか.
	/// </summary>
	public bool isMoveable;
	
	/// <summary>
	/// 複数、単体.
	/// </summary>
	public bool isMultiple;
	
	/// <summary>
	/// 攻撃、技（攻撃,  技）.
	/// </summary>
	public bool isAttack;
	
	/// <summary>
	/// 回避.
	/// </summary>
	public bool isIgnore;
	
	/// <summary>
	/// 技の詳細.
	/// </summary>
	public BattleUnitSkill battleUnitSkill;
	
	/// <summary>
	/// 剣技の詳細.
	/// </summary>
	public BattleSwordSkill battleSwordSkill;
	
	/// <summary>
	/// 追加効果ID.
	/// </summary>
	public List<int> additionalEffectIdList;
	
	/// <summary>
	/// 技を当てられるか.
	/// </summary>
	public BattleCheckUseSkillObject battleCheckUseSkillObject;
	
	 /// <summary>
	 /// Empty in the base, so a subclass that does not override it leaves the fields above at their
	 /// defaults.
	 /// </summary>
	 public virtual void Init ()
	{
	}
	 
	/// <summary>
	/// Does nothing here; each move subclass carries out its own action.
	/// </summary>
	public virtual void Execute ()
	{
	}
 
	/// <summary>
	/// Protected hook with no base behaviour; only subclasses call or override it.
	/// </summary>
	protected virtual void StartActorBehavior ()
	{
	}
}
