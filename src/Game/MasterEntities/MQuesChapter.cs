/*
 * Holds one quest chapter row with its world and chapter group links. It implements IComparable so
 * that non-generic sorts order chapters by ID.
 */
using System;
 
namespace Game.MasterEntities
{
	// マスタ名		クエスト章
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MQuesChapter:System.IComparable
	{
		#region properties
		public Int32 ID;                    // クエストチャプターID
		public Int32 chapter_order;	        // クエストチャプター表示順
		public string name;	                // クエストチャプター名
		public string description;	        // 説明表示文言
		public Int32 m_parent_world_id;     // クエストワールドID
		public Int32 m_quest_chapter_group_id;// クエストチャプターグループID
		public Int32 previous_chapter_id;   // previous_chapter_id
		#endregion

        #region IComparable メンバ

        /// <summary>
        /// Compares by ID alone, ignoring chapter_order. For IDs 3 and 5 it returns -1, for equal
        /// IDs 0, and otherwise 1. If obj is null or not an MQuesChapter, the cast gives null and
        /// reading entity.ID throws. The catch rethrows that as a plain Exception carrying only the
        /// message.
        /// </summary>
        public int CompareTo(object obj)
        {
            try
            {
                MQuesChapter entity = obj as MQuesChapter;
                if (this.ID < entity.ID)
                {
                    return -1;
                }
                else if (this.ID == entity.ID)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion
    }
}
