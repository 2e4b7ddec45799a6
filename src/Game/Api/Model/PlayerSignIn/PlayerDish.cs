/*
 * Owned dish with an amount and a lookup of its master entry.
 */
using Game.MasterEntities;
using Game.GlobalData;

namespace Game.Api.Model.PlayerSignIn
{
    public class PlayerDish
    {
        public int id;

        public int m_dish_id;

        public int amount;

        public object created_at;

        /// <summary>
        /// Returns null when the dish table is not loaded or has no entry for m_dish_id.
        /// </summary>
        public MDish GetMastDish()
        {

            if (MasterData.dishHb != null) {
                return MasterData.dishHb[m_dish_id] as MDish;
            }
            return null;
        }
    }
}
