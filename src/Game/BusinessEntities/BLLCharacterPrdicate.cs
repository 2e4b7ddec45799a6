using System.Collections.Generic;
using Game.MasterEntities;
using Game.GlobalData;
namespace Game.BusinessEntities
{
	/// <summary>
	/// Coin, experience and success-rate formulas for character and weapon training, all looked up
	/// through the character or weapon rarity tables.
	/// </summary>
	public class BLLCharacterPrdicate
	{
		/// <summary>
		/// Enhances the exp for base character and sub character.
		/// </summary>
		/// <returns>
		/// The exp for base character and sub character.
		/// </returns>
		/// <param name='baseCharacter'>
		/// Base character.
		/// </param>
		/// <param name='subCharacter'>
		/// Sub character.
		/// </param>
		public static int EnhanceExpForBaseAndSub(BEPlayerCharacterInfo baseCharacter, BEPlayerCharacterInfo subCharacter) {
			//NPC角色培养获得的经验基础值
            int t = (GlobalData.MasterData.npcCharacterRarityHb[(GlobalData.MasterData.characterKindHb[GlobalData.MasterData.GetMNpcCharacter(subCharacter.masterId).m_character_kind_id] as MCharacterKind).m_rarity_id] as MNpcCharacterRarity).training_acquired_exp;
            // Experience is base × (1 + 0.3 × (level − 1)), with ×1.5 when the base is an NPC of
            // the same kind; base 100 at level 3 gives 160, or 240 with the bonus. The cast to int
            // truncates.
            double u = t;
			if (baseCharacter.isNPC && baseCharacter.characterKindId == subCharacter.characterKindId)
			{
				u = u * (1 + (float)(subCharacter.currentLv - 1) * 0.3f) * 1.5f;
			}
			else
			{
				u = u * (1 + (float)(subCharacter.currentLv - 1) * 0.3f);
			}
			return (int)u;
		}
		/// <summary>
		/// Enhances the price for base character.
		/// </summary>
		/// <returns>
		/// The price for base character.
		/// </returns>
		/// <param name='info'>
		/// Info.
		/// </param>
		public static int EnhancePriceForBaseCharacter(BEPlayerCharacterInfo info) {
            int sellPrice = (GlobalData.MasterData.npcCharacterRarityHb[(GlobalData.MasterData.characterKindHb[GlobalData.MasterData.GetMNpcCharacter(info.masterId).m_character_kind_id] as MCharacterKind).m_rarity_id] as MNpcCharacterRarity).base_training_cost * info.currentLv;
			return sellPrice;
		}
		/// <summary>
		/// Enhances the sum coins for BE player character.
		/// </summary>
		/// <returns>
		/// The sum coins for BE player character.
		/// </returns>
		/// <param name='baseCharacter'>
		/// Base character.
		/// </param>
		/// <param name='materials'>
		/// Materials.
		/// </param>
		public static int EnhanceSumCoinsForBEPlayerCharacter(BEPlayerCharacterInfo baseCharacter, List<BEPlayerCharacterInfo> materials) {
            // Fee is the sum of each material's rarity cost × level plus 500 × the base level;
            // with base level 10, cost 200 and one level-5 material this is 1000 + 5000 = 6000. A
            // null list charges only the base part.
            const int baseCoins = 500;
            int coins = 0;
            if (materials != null)
            {
                using (List<BEPlayerCharacterInfo>.Enumerator enumerator = materials.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        BEPlayerCharacterInfo be = enumerator.Current;
                        coins += (GlobalData.MasterData.npcCharacterRarityHb[(GlobalData.MasterData.characterKindHb[GlobalData.MasterData.GetMNpcCharacter(be.masterId).m_character_kind_id] as MCharacterKind).m_rarity_id] as MNpcCharacterRarity).base_training_cost * be.currentLv;
                    }
                }
            }
            coins += baseCoins * baseCharacter.currentLv;
			return coins;
		}
		/// <summary>
		/// Trainings the price for character weapon category.
		/// </summary>
		/// <returns>
		/// The price for character weapon category.
		/// </returns>
		/// <param name='baseCharacter'>
		/// Base character.
		/// </param>
		/// <param name='equipments'>
		/// Equipments.
		/// </param>
		public static int TrainingPriceForCharacterWeaponCategory(BEPlayerCharacterInfo baseCharacter, List<BEEquipment> equipments)
		{
            // Same pattern with 3000 per weapon category level of the base character and each
            // weapon's rarity cost × level.
            const int baseCoins = 3000;
            int cost = 0;
            if (equipments != null)
            {
                foreach (BEEquipment equip in equipments)
                {
                    cost += (GlobalData.MasterData.weaponRarityHb[(GlobalData.MasterData.weaponGenerateGroupHb[GlobalData.MasterData.GetMWeapon(equip.masterId).m_weapon_generate_group_id] as MWeaponGenerateGroup).m_weapon_rarity_id] as MWeaponRarity).weapon_category_training_cost * equip.lv;
                }
            }
            cost += baseCoins * baseCharacter.weaponCategoryLevel;
			return cost;
		}
		/// <summary>
		/// Trainings the gained exp for sub weapon.
		/// </summary>
		/// <returns>
		/// The gained exp for sub weapon.
		/// </returns>
		/// <param name='equip'>
		/// Equip.
		/// </param>
		public static int TrainingGainedExpForSubWeapon(BEEquipment equip) {
            int t = (GlobalData.MasterData.weaponRarityHb[(GlobalData.MasterData.weaponGenerateGroupHb[GlobalData.MasterData.GetMWeapon(equip.masterId).m_weapon_generate_group_id] as MWeaponGenerateGroup).m_weapon_rarity_id] as MWeaponRarity).proficiency;
            // Gained proficiency is rarity proficiency × (1 + 0.3 × (level − 1)); 50 at level 4
            // gives 95.
            return (int)((1 + (double)(equip.lv - 1) * 0.3) * t);
		}
		
		/// <summary>
		/// Limits the break success rate.
		/// </summary>
		/// <returns>
		/// The break success rate.
		/// </returns>
		/// <param name='baseCharacter'>
		/// Base character.
		/// </param>
		/// <param name='materials'>
		/// Materials.
		/// </param>
		public static float LimitBreakSuccessRate(BEPlayerCharacterInfo baseCharacter, List<BEPlayerCharacterInfo> materials)
		{
			// With no materials the rate is 0, not the base rate.
			if (materials != null && materials.Count > 0)
			{
				float premitCoefficient = (float)((GlobalData.MasterData.npcCharacterRarityHb[(GlobalData.MasterData.characterKindHb[GlobalData.MasterData.GetMNpcCharacter(baseCharacter.masterId).m_character_kind_id] as MCharacterKind).m_rarity_id] as MNpcCharacterRarity)).unlimited_training_base_success_rate;
				int premitNum = (GlobalData.MasterData.npcCharacterRarityHb[(GlobalData.MasterData.characterKindHb[GlobalData.MasterData.GetMNpcCharacter(baseCharacter.masterId).m_character_kind_id] as MCharacterKind).m_rarity_id] as MNpcCharacterRarity).rarity_num;
				
				float temp = 0;
				foreach (BEPlayerCharacterInfo info in materials)
				{
					float t = (float)(GlobalData.MasterData.npcCharacterRarityHb[(GlobalData.MasterData.characterKindHb[GlobalData.MasterData.GetMNpcCharacter(info.masterId).m_character_kind_id] as MCharacterKind).m_rarity_id] as MNpcCharacterRarity).unlimited_training_partner_success_rate;
					// Each partner's rate is divided by the base rarity_num, so a rarity_num of 0
					// gives infinity or NaN in float.
					temp += (t / premitNum);
				}
				temp += premitCoefficient;
				return temp;
			}
			return 0;
		}
		/// <summary>
		/// Limits the break coins.
		/// </summary>
		/// <returns>
		/// The break coins.
		/// </returns>
		/// <param name='baseCharacter'>
		/// Base character.
		/// </param>
		/// <param name='materials'>
		/// Materials.
		/// </param>
		public static int LimitBreakCoinsForBEPlayerCharacter(BEPlayerCharacterInfo baseCharacter, List<BEPlayerCharacterInfo> materials)
		{

			if (materials != null && materials.Count > 0)
			{
				int premitCoinRatio = (GlobalData.MasterData.npcCharacterRarityHb[(GlobalData.MasterData.characterKindHb[GlobalData.MasterData.GetMNpcCharacter(baseCharacter.masterId).m_character_kind_id] as MCharacterKind).m_rarity_id] as MNpcCharacterRarity).base_unlimited_training_cost * 10;
				int premitNum = (GlobalData.MasterData.npcCharacterRarityHb[(GlobalData.MasterData.characterKindHb[GlobalData.MasterData.GetMNpcCharacter(baseCharacter.masterId).m_character_kind_id] as MCharacterKind).m_rarity_id] as MNpcCharacterRarity).rarity_num;
				
				int temp = 0;
                foreach (BEPlayerCharacterInfo info in materials)
                {
                    int t = (GlobalData.MasterData.npcCharacterRarityHb[(GlobalData.MasterData.characterKindHb[GlobalData.MasterData.GetMNpcCharacter(info.masterId).m_character_kind_id] as MCharacterKind).m_rarity_id] as MNpcCharacterRarity).rarity_num * 1000;
                    temp += t;
                }
				// Sum of 10 × the base rarity cost, the base character's cost, unlimited_num ×
				// rarity_num × 20, and 1000 × rarity_num per material; no materials costs 0.
				return premitCoinRatio + baseCharacter.cost + (baseCharacter.unlimited_num * premitNum * 20) + temp;
			}
			return 0;
		}
	}
}
