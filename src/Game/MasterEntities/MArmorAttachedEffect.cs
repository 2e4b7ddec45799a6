/*
 * Master row linking an armor piece to an attached effect. Its lookup works like the accessory one
 * but reads weaponArmorAttachedEffectHb, building a BattleAttachedEffect for each matching row.
 */
using System.Collections.Generic;
using Game.GlobalData;
using Game.Api.Model.BattleResponse.Player;

namespace Game.MasterEntities
{

public class MArmorAttachedEffect {
	public int ID;
	/*防具ID*/
	public int	m_armor_id;
	/*名称*/
	public string	name;
	/*tutorial的な説明*/
	public string description;
	/** m_attched_effect_detail_idに設定されているIDのリスト（カンマ区切り）*/
	/*データIDの紐づけ*/
	public int  m_attatched_effect_detail_id;

	
		/// <summary>
		/// Matches m_weapon_generate_group_id against the armor id. It returns null when nothing
		/// matches.
		/// </summary>
		public static List<BattleAttachedEffect> GetAttachedEffect(int armorId)
	{
		List<BattleAttachedEffect> list = new List<BattleAttachedEffect> ();
		foreach (System.Collections.DictionaryEntry dictionaryEntry in MasterData.weaponArmorAttachedEffectHb) {
			
			// A direct cast, so any value in the table that is not an MWeaponAttachedEffect throws
			// InvalidCastException.
			MWeaponAttachedEffect  dic = (MWeaponAttachedEffect)dictionaryEntry.Value;
			if (armorId == dic.m_weapon_generate_group_id) {
				BattleAttachedEffect hb = new BattleAttachedEffect ();
				hb.ID = dic.ID;
				hb.description = dic.description;
				// Only three fields are carried over, so anything else on the battle effect stays
				// at its default value.
				hb.m_attached_effect_detail_id = dic.m_attatched_effect_detail_id;
				list.Add(hb);

			}
			
		}
		if(list.Count == 0){
			return null;
		}
		return list;
	}
}
}
