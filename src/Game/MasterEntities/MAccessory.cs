using System;
 
namespace Game.MasterEntities
{
	// マスタ名		アクセサリー
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MAccessory
	{
		#region properties
		/// <summary>
		/// Stat fields are fixed modifiers, not ranges as on armour.
		/// </summary>
		public Int32 ID;						// ID
		public string name;						// アクセサリー名
		public string description;				// 説明
		public Int32 str;						// STR補正値
		public Int32 vit;						// VIT補正値
		public Int32 intl;						// INT補正値
		public Int32 men;						// MEN補正値
		public Int32 equip_type;				// 装備種別
		public Int32 can_equip_character_level;	// 装備可能キャラレベル
		public Int32 m_accessory_rarity_id;		// アクセサリーレアリティID
		public Int32 m_unit_skill_1_id;			// ユニットスキル1
		public Int32 m_unit_skill_2_id;			// ユニットスキル2
		public Int32 m_unit_skill_3_id;			// ユニットスキル3
		public string image_resource_name;		// アイコン画像           
        public Int32 sex_type;				// 性別
        /// <summary>
        /// Held as a long, so it is wider than the Int32 timestamps elsewhere.
        /// </summary>
        public long createtime;// 作成时间
		#endregion
	}
}
