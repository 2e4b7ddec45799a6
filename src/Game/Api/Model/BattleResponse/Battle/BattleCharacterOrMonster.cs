/*
 * Base types for battle units. BattleEntity gives each model a PrepareData step and a dataPrepared
 * flag. BattleCharacterOrMonster uses that flag so its pass, which folds weapon modifiers into the
 * unit's own HP and damage values, runs at most once per instance.
 */
using System.Collections.Generic;
using Game.GlobalData;

using Game.Api.Model.BattleResponse.Player;

namespace Game.Api.Model.BattleResponse.Battle
{
	public abstract class BattleEntity
	{
		public bool dataPrepared = false;

		public abstract void PrepareData();
	}

	public class BattleCharacterOrMonster : BattleEntity
	{
		public string name;
		public string head_name;
		public int id;
		public int master_id;

		public int m_elemental_id;
		
		public BattleSwordSkill sword_skill;

		public List<BattleUnitSkill> unit_skill;

		/** 敏捷度 */
		public int _int;//敏捷度
		/** 信念 */
		public int _men;//信念
		/** 筋力 */
		public int _str;//筋力
		/** 渾身 */
		public int _vit;//渾身
		public int hp;//最大HP

		public int party_position;
		
		public double critical_hit_incidence_rate;
		public double monster_sword_skill_power_rate;

		public BattleAccessory accessory;

		public BattleArmor armor;

		public BattleWeapon weapon;
		
		public double damageUp;
		public double damageDown;
		public double swordDamageUp;
		public double damageUpPercentage;
		public double damageDownPercentage;
		public double swordDamageUpPercentage;
		
		public override void PrepareData ()
		{
			if (this.dataPrepared)
			{
				return;
			}
			this.dataPrepared = true;
			
			// Without a weapon, hp and the rates stay as deserialized.
			if (weapon != null)
			{
				// The unit's element is handed to the weapon before the weapon prepares itself.
				weapon.mElementalId = this.m_elemental_id;
				weapon.PrepareData();
				//武器HP
				double w = weapon.hpPercentageChanges + 1;
				double v = w * this.hp;
				int temp = (int)v;
				this.hp = temp;
				this.hp += (int)weapon.hpChanges;
				
				// These values are copied from the weapon and replace any deserialized values
				// instead of adding to them.
				critical_hit_incidence_rate = weapon.critical_hit_incidence_rate;
				
				this.damageUp = weapon.damageUp;
				this.damageDown = weapon.damageDown;
				this.swordDamageUp = weapon.swordDamageUp;
				this.damageDownPercentage = weapon.damageDownPercentage;
				this.damageUpPercentage = weapon.damageUpPercentage;
				this.swordDamageUpPercentage = weapon.swordDamageUpPercentage;
			}
		}
	}
}
