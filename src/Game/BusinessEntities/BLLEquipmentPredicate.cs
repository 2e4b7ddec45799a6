using System.Collections;
using Game.MasterEntities;
using Game.GlobalData;

using Game.Scene;
using LitJson;

namespace Game.BusinessEntities
{
	public class BLLEquipmentPredicate
	{
		/// <summary>
		/// Sells the price for equipment.
		/// </summary>
		/// <returns>
		/// The price for equipment.
		/// </returns>
		/// <param name='equipment'>
		/// Equipment.
		/// </param>
		public static int SellPriceForEquipment(BEEquipment equipment)
		{
            // Weapons and armor sell for level × rarity price; accessories sell for the flat
            // rarity price, whatever their level.
            int sellPrice = equipment.lv;
            
			switch (equipment.type)
			{
			case EquipmentType.EquipmentWeapon:
                    {
                sellPrice *= (GlobalData.MasterData.weaponRarityHb[(GlobalData.MasterData.weaponGenerateGroupHb[GlobalData.MasterData.GetMWeapon(equipment.masterId).m_weapon_generate_group_id] as MWeaponGenerateGroup).m_weapon_rarity_id] as MWeaponRarity).sell_price;
				break;
                    }
			case EquipmentType.EquipmentArmor:
                    {
                sellPrice *= (GlobalData.MasterData.armorRarityHb[GlobalData.MasterData.GetMArmor(equipment.masterId).m_armor_rarity_id] as MRarity).sell_price;
				break;
                    }
			case EquipmentType.EquipmentAccessory:
                    {
                sellPrice = (GlobalData.MasterData.accessoryRarityHb[GlobalData.MasterData.GetMAccessory(equipment.masterId).m_accessory_rarity_id] as MRarity).sell_price;
				break;
                    }
			default:
				break;
			}
            return sellPrice;
		}
		/// <summary>
		/// Forges the price for equipment.
		/// </summary>
		/// <returns>
		/// The price for equipment.
		/// </returns>
		/// <param name='equipment'>
		/// Equipment.
		/// </param>
		public static int ForgePriceForEquipment(BEEquipment equipment)
        {
            // Takes the first row matching type and level; as a side effect it writes that row's
            // success rate onto the equipment.
            foreach (DictionaryEntry de in GlobalData.MasterData.equipmentLevelUpSuccessRateHb)
            {
                MEquipmentLevelUpSuccessRate item = de.Value as MEquipmentLevelUpSuccessRate;
                if (item.equip_type == (int)equipment.type
                    && item.level == equipment.lv)
                {
                    equipment.successRate = item.equip_levelup_rate;
                    return item.reinforce_price;
                }
            }
			MyDebug.Log("no record matching for forge price");
			return 0;
		}
		/// <summary>
		/// Producings the price for equipment.
		/// </summary>
		/// <returns>
		/// The price for equipment.
		/// </returns>
		/// <param name='equipment'>
		/// Equipment.
		/// </param>
		public static int ProducingPriceForEquipment(BEEquipment equipment)
		{
			MyDebug.Log("WARNNING: CALLING UNIMPLEMENTED FUNCTION = ProducingPriceForEquipment");
			return 0;
		}
	}
}
