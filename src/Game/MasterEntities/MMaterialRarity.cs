
/*
 * Holds one material rarity row: its ID, name, selling price and rarity value.
 */
namespace Game.MasterEntities
{
    public class MMaterialRarity
    {
        #region properties
        public int ID;                      // ID
        public string name;                 // レアリティ名
        public int sell_price;              // 売値
        public int rarity_num;              // レアリティ値
        #endregion
    }
}
