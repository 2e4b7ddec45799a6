
namespace Game.MasterEntities
{
    // マスタ名		装備レシピ内訳
    //   ゲーム起動時にマスタテーブルからロードするように
    public class MEquipmentReceiptBreakdown
    {
        #region properties
        /// <summary>
        /// One row per material needed by one equipment recipe.
        /// </summary>
        public int ID;						// ID
        public int m_equipment_receipt_id;	// 装備レシピID
        public int m_material_id;			// MaterialsID※材料マスター
        public int required_amount;			// 需要量
        #endregion
    }
}
