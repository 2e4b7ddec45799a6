/*
 * Plain record for one attached effect category, which BattleParam indexes by ID.
 */
namespace Game.Api.Model.BattleResponse.Param
{
    public class BattleMAttachedEffectCategroy
    {
        public string media_info;

        public int attached_effect_type;

        public int ID;

        public int debuff_priority;

        public string name;
    }
}
