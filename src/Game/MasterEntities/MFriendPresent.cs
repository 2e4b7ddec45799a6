
namespace Game.MasterEntities
{
    // マスタ名		友達へのプレゼント
    /// <summary>	
    /// ゲーム起動時にマスタテーブルからロードするように
    /// </summary>
    public class MFriendPresent
    {
        #region properties
        /// <summary>
        /// Reward type decides which table the reward ID refers to.
        /// </summary>
        public int ID;						// ID
        public int reward_type;				// リワード種類
        public int reward_id;				// リワードID
        public int m_elemental_id;			// 属性ID
        public int required_player_rank;	// 必要プレイヤーランク
        #endregion
    }
}
