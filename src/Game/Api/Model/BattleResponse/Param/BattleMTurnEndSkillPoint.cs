/*
 * Skill point amount paired with an upper-case ID.
 */
namespace Game.Api.Model.BattleResponse.Param
{
    public class BattleMTurnEndSkillPoint
    {
        public int ID;

        public int skill_point;
    }
}
