 
namespace Game.MasterEntities
{
    // マスタ名		クエスト
    //   ゲーム起動時にマスタテーブルからロードするように
    /// <summary>
    /// ゲーム起動時にマスタテーブルからロードするように
    /// </summary>

    public class MQuest
    {
        #region properties
        /// <summary>
        /// Stamina, rewards and story IDs for one quest.
        /// </summary>
        public int ID;							// ID
        public int quest_order;					// クエスト表示順
        public string name;                     // クエスト名
        public string description;              // 説明表示文言
        public int m_quest_group_id;		    // クエストグループID
        public int required_stamina;            // 消費スタミナ
        public int gained_player_exp;		    // 取得プレイヤー経験値
        public int gained_character_exp;	    // 取得キャラクター経験値
        public int gained_money;			    // 取得お金
        public int m_start_story_id;		    // 開始ストーリID
        public int m_end_story_id;			    // 終了ストーリID
        public int m_quest_key_item_id;		    // 取得キーアイテムID
        public int quest_key_item_num;		    // 取得キーアイテム数
        /// <summary>
        /// Refers to the quest that must come before this one.
        /// </summary>
        public int previous_quest_id;		    // previous_quest_id
        /// <summary>
        /// Typed object, so readers must convert it before using it as an ID.
        /// </summary>
        public object m_quest_clear_reward_group_id;// クエストクリアリワードグループID
        public int m_elemental_id;			    // 属性ID
        public int m_quest_battle_background_id;// クエスト戦闘背景ID
        public int quest_category;				// クエスト分類
        public int battle_num;					// 戦闘回数
        #endregion
    }
}
