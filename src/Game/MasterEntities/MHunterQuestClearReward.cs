
namespace Game.MasterEntities
{
    // マスタ名		ハンタークエストクリアリワード
    /// <summary>
    /// ゲーム起動時にマスタテーブルからロードするように
    /// </summary>
    public class MHunterQuestClearReward
    {
        #region properties
        public int ID;                  // ID
        public int m_hunter_quest_id;   // ハンタークエストID
        public int reward_type;         // リワード種類
        public int reward_id;           // リワードID
        public int reward_quantity;     // リワード個数
        /// <summary>
        /// Level, message and title are strings, unlike the numeric type, ID and quantity.
        /// </summary>
        public string reward_level;     // リワードレベル
        public string reward_message;   // リワードアナウンスメッセージ
        public string reward_title;     // リワードメッセージ
        #endregion
    }
}
