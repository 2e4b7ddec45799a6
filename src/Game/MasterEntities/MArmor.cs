
namespace Game.MasterEntities
{
    // マスタ名		防具
    // ゲーム起動時にマスタテーブルからロードするように
    public class MArmor
    {
        #region properties
        /// <summary>
        /// Stats are ranges; each of STR, VIT, INT and MEN has its own min and max column.
        /// </summary>
        public int ID;						// ID
        public string name;					// 防具名
        public string description;			// 説明
        /// <summary>
        /// Refers to an armour rarity row, which shares the base rarity fields.
        /// </summary>
        public int m_armor_rarity_id;		// 防具レアリティID
        public int sex_type;				// 性別            
        public int str_min;					// STR最小値
        public int str_max;					// STR最大値
        public int vit_min;					// VIT最小値
        public int vit_max;					// VIT最大値
        public int int_min;					// INT最小値
        public int int_max;					// INT最大値
        public int men_min;					// MEN最小値
        public int men_max;					// MEN最大値
        public int equip_type;				// 装備種別
        public int can_equip_character_level;	// 装備可能キャラレベル
        public string image_resource_name;	// 防具アイコン
        #endregion
    }
}
