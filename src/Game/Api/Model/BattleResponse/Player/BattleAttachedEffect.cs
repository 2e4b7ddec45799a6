/*
 * Named attached effect that links one category id and one detail id, with a description.
 */
namespace Game.Api.Model.BattleResponse.Player
{
    public class BattleAttachedEffect
    {
        public string description;

        public int ID;

        public int m_attached_effect_category_id;

        public int m_attached_effect_detail_id;

        public string name;
    }
}
