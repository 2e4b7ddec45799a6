/*
 * Holds one combatant's battle data: identity, equipment, skill lists, damage and skill-point
 * rates, monster-only settings and limit-break bonuses. Level, the four core stats, weapon
 * category level, HP and the skill-point counters are stored in private fields. Each is written
 * only through BattleEnemyDropManager.IntSet_CalculationOfDisplacement and read back through
 * IntGet_CalculationOfDisplacement, so the fields hold a transformed value and all access should
 * go through the properties. The Get methods build effective stats from the base stat, the summed
 * stats of weapon, armor and accessory, and the weapon's flat and percentage bonuses.
 */
using Game.Api.Model.BattleResponse.Battle;
using Game.Api.Model.BattleResponse.Param;
using Game.Api.Model.BattleResponse.Player;
using System.Collections.Generic;

public class BattlePropertyObject
{
	public int id;

	public int elementalID;

	public string name;

	public string head_name;

	public int sex;

	public int partyPosition;

	/// <summary>
	/// Backing store for _lv. It holds the value produced by IntSet_CalculationOfDisplacement, not
	/// the plain level, so reading it directly bypasses the paired getter.
	/// </summary>
	private int __lv;

	private int __str;

	private int __vit;

	private int __int;

	private int __men;

	private int _weapon_category_lv;

	public BattleAccessory battleAccessory;

	public BattleArmor battleArmor;

	public BattleSwordSkill battleSwordSkill;

	public double criticalHitIncidenceRate;

	public double damageDown;

	public double damageUp;

	public double swordDamageUp;

	private int _totalOfHp;

	private int _currentOfHp;

	public List<BattleUnitSkill> playerBattleUnitSkillList;

	public int awakedNum;

	public int rarityNum;

	public int base_rarity;

	public int max_rarity;

	public List<string> unitSkillType;

	public BattleWeapon battleWeapon;

	public BattleRarity battleRarity;

	public double damageUpPercentage;

	public double damageDownPercentage;

	public double swordDamageUpPercentage;

	public double swordSkillPowerRate;

	public double monsterSwordSkillPowerRate;

	public int leaderSkillID;

	public int characterMaxLevel;

	public int characterCost;

	public List<BattleMAttachedEffectDetail> attached_effect;

	private int _swordSkillPoint;

	private int _unitSkillPoint;

	private int _totalUnitSkillPoint;

	private int _addSwordSkillPoint;

	public FriendType friendType;

	public int weaponCategoryID;

	public double swordSkillPointPercent;

	public List<double> unitSkillPointPercentList;

	public List<MonsterWeakWeaponCategoryInfo> monsterWeakWeaponCategory;

	public BattleUnitSkill monsterBattleUnitSkill;

	public BattleSwordSkill monsterBattleSwordSkill;

	public double monsterUnitSkillPerformRate;

	public List<BattleMonsterUnitSkillChange> battleMonsterUnitSkillChangeList;

	public List<BattleQuestBattleMonsterDrop> battleQuestBattleMonsterDropList;

	public BattleMonsterUnitSkillChange specialBattleMonsterUnitSkill;

	public List<MonsterAttachedEffectCorrections> monster_attached_effect_correction_rateList;

	public int masterID;

	/// <summary>
	/// Starts at -1 rather than the default 0.
	/// </summary>
	public int character_type_id = -1;

	public int m_avatar_type_id;

	public int unlimited_num;

	public int unlimited_plus_int;

	public int unlimited_plus_str;

	public int unlimited_plus_hp;

	public int unlimited_plus_men;

	public int unlimited_plus_vit;

	/// <summary>
	/// Every property below routes through the same set and get pair. A += on them works because C#
	/// expands it into a get followed by a set.
	/// </summary>
	public int _lv
	{
		get
		{
			return BattleEnemyDropManager.IntGet_CalculationOfDisplacement(this.__lv);
		}
		set
		{
			this.__lv = BattleEnemyDropManager.IntSet_CalculationOfDisplacement(value);
		}
	}

	public int _str
	{
		get
		{
			return BattleEnemyDropManager.IntGet_CalculationOfDisplacement(this.__str);
		}
		set
		{
			this.__str = BattleEnemyDropManager.IntSet_CalculationOfDisplacement(value);
		}
	}

	public int _vit
	{
		get
		{
			return BattleEnemyDropManager.IntGet_CalculationOfDisplacement(this.__vit);
		}
		set
		{
			this.__vit = BattleEnemyDropManager.IntSet_CalculationOfDisplacement(value);
		}
	}

	public int _int
	{
		get
		{
			return BattleEnemyDropManager.IntGet_CalculationOfDisplacement(this.__int);
		}
		set
		{
			this.__int = BattleEnemyDropManager.IntSet_CalculationOfDisplacement(value);
		}
	}

	public int _men
	{
		get
		{
			return BattleEnemyDropManager.IntGet_CalculationOfDisplacement(this.__men);
		}
		set
		{
			this.__men = BattleEnemyDropManager.IntSet_CalculationOfDisplacement(value);
		}
	}

	public int weapon_category_lv
	{
		get
		{
			return BattleEnemyDropManager.IntGet_CalculationOfDisplacement(this._weapon_category_lv);
		}
		set
		{
			this._weapon_category_lv = BattleEnemyDropManager.IntSet_CalculationOfDisplacement(value);
		}
	}

	public int totalOfHp
	{
		get
		{
			return BattleEnemyDropManager.IntGet_CalculationOfDisplacement(this._totalOfHp);
		}
		set
		{
			this._totalOfHp = BattleEnemyDropManager.IntSet_CalculationOfDisplacement(value);
		}
	}

	public int currentOfHp
	{
		get
		{
			return BattleEnemyDropManager.IntGet_CalculationOfDisplacement(this._currentOfHp);
		}
		set
		{
			this._currentOfHp = BattleEnemyDropManager.IntSet_CalculationOfDisplacement(value);
		}
	}

	public int swordSkillPoint
	{
		get
		{
			return BattleEnemyDropManager.IntGet_CalculationOfDisplacement(this._swordSkillPoint);
		}
		set
		{
			this._swordSkillPoint = BattleEnemyDropManager.IntSet_CalculationOfDisplacement(value);
		}
	}

	public int unitSkillPoint
	{
		get
		{
			return BattleEnemyDropManager.IntGet_CalculationOfDisplacement(this._unitSkillPoint);
		}
		set
		{
			this._unitSkillPoint = BattleEnemyDropManager.IntSet_CalculationOfDisplacement(value);
		}
	}

	public int totalUnitSkillPoint
	{
		get
		{
			return BattleEnemyDropManager.IntGet_CalculationOfDisplacement(this._totalUnitSkillPoint);
		}
		set
		{
			this._totalUnitSkillPoint = BattleEnemyDropManager.IntSet_CalculationOfDisplacement(value);
		}
	}

	public int addSwordSkillPoint
	{
		get
		{
			return BattleEnemyDropManager.IntGet_CalculationOfDisplacement(this._addSwordSkillPoint);
		}
		set
		{
			this._addSwordSkillPoint = BattleEnemyDropManager.IntSet_CalculationOfDisplacement(value);
		}
	}

	/// <summary>
	/// Sums _str over whichever of weapon, armor and accessory are set; with none equipped the
	/// result is 0. The three sibling methods below follow the same rule for VIT, MEN and INT.
	/// </summary>
	public int getEquipmentStr()
	{
		int num = 0;
		if (this.battleWeapon != null)
		{
			num += this.battleWeapon._str;
		}
		if (this.battleArmor != null)
		{
			num += this.battleArmor._str;
		}
		if (this.battleAccessory != null)
		{
			num += this.battleAccessory._str;
		}
		return num;
	}

	public int getEquipmentVit()
	{
		int num = 0;
		if (this.battleWeapon != null)
		{
			num += this.battleWeapon._vit;
		}
		if (this.battleArmor != null)
		{
			num += this.battleArmor._vit;
		}
		if (this.battleAccessory != null)
		{
			num += this.battleAccessory._vit;
		}
		return num;
	}

	public int getEquipmentMen()
	{
		int num = 0;
		if (this.battleWeapon != null)
		{
			num += this.battleWeapon._men;
		}
		if (this.battleArmor != null)
		{
			num += this.battleArmor._men;
		}
		if (this.battleAccessory != null)
		{
			num += this.battleAccessory._men;
		}
		return num;
	}

	public int getEquipmentInt()
	{
		int num = 0;
		if (this.battleWeapon != null)
		{
			num += this.battleWeapon._int;
		}
		if (this.battleArmor != null)
		{
			num += this.battleArmor._int;
		}
		if (this.battleAccessory != null)
		{
			num += this.battleAccessory._int;
		}
		return num;
	}

	/// <summary>
	/// Adds base, equipment, the weapon's flat bonus, and base times the weapon's percentage; the
	/// percentage ignores equipment stats. The bonus is truncated toward zero as one sum. For
	/// example, _str 100, equipment 30, bonusStrUp 5 and rate 0.15 give 100 + 30 + (int)(5 + 15.0)
	/// = 150. Without a weapon, only base plus armor and accessory count.
	/// </summary>
	public int GetSTR()
	{
		int num = this._str + this.getEquipmentStr();
		if (this.battleWeapon != null)
		{
			num += (int)((double)this.battleWeapon.bonusStrUp + (double)this._str * this.battleWeapon.bonusStrUpPercentage);
		}
		return num;
	}

	/// <summary>
	/// Same formula as GetSTR with the terms in another order. For example, _vit 80, equipment 20,
	/// rate 0.125 and flat 3 give 80 + 20 + (int)(10.0 + 3) = 113.
	/// </summary>
	public int GetVIT()
	{
		int num = this._vit + this.getEquipmentVit();
		if (this.battleWeapon != null)
		{
			num += (int)((double)this._vit * this.battleWeapon.bonusVitUpPercentage + (double)this.battleWeapon.bonusVitUp);
		}
		return num;
	}

	/// <summary>
	/// Same base, equipment and weapon-bonus formula, applied to MEN.
	/// </summary>
	public int GetMEN()
	{
		int num = this._men + this.getEquipmentMen();
		if (this.battleWeapon != null)
		{
			num += (int)((double)this.battleWeapon.bonusMenUp + (double)this._men * this.battleWeapon.bonusMenUpPercentage);
		}
		return num;
	}

	/// <summary>
	/// Same formula again, applied to INT.
	/// </summary>
	public int GetINT()
	{
		int num = this._int + this.getEquipmentInt();
		if (this.battleWeapon != null)
		{
			num += (int)((double)this.battleWeapon.bonusIntUp + (double)this._int * this.battleWeapon.bonusIntUpPercentage);
		}
		return num;
	}

	/// <summary>
	/// Returns the current HP read through the currentOfHp getter, not totalOfHp.
	/// </summary>
	public int GetHp()
	{
		int result = this.currentOfHp;
		return result;
	}
}
