/*
 * Master row linking an accessory to an attached effect. GetAttachedEffect scans the
 * weapon-accessory effect table and turns every row whose generate group id matches into a
 * BattleAttachedEffect.
 */
using System.Collections.Generic;
using Game.GlobalData;
using Game.Api.Model.BattleResponse.Player;

namespace Game.MasterEntities
{

public class MAccessoryAttachedEffect {
	public int ID;
	/** 装備ID*/
	public int	m_accessory_id;
	/** 名称*/
	public string	name;
	/** tutorial的な説明*/
	public string description;
	/** m_attched_effect_detail_idに設定されているIDのリスト（カンマ区切り）*/
	public int  m_attatched_effect_detail_id;

	
		/// <summary>
		/// It returns null rather than an empty list when nothing matches.
		/// </summary>
		public static List<BattleAttachedEffect> GetAttachedEffect(int accessoryId)
	{
		List<BattleAttachedEffect> list = new List<BattleAttachedEffect> ();
		foreach (System.Collections.DictionaryEntry dictionaryEntry in MasterData.weaponAccessoryAttachedEffectHb) {
			
			// Every value is cast directly to MWeaponAttachedEffect, so a value of any other type
			// throws InvalidCastException.
			MWeaponAttachedEffect  dic = (MWeaponAttachedEffect)dictionaryEntry.Value;
			if (accessoryId == dic.m_weapon_generate_group_id) {
				BattleAttachedEffect hb = new BattleAttachedEffect ();
				hb.ID = dic.ID;
				hb.description = dic.description;
				// Only the ID, description and effect detail id are copied; the other fields keep
				// their defaults.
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
