/*
 * BattlePlayerCharacter variant that adds hand images and a weapon category id.
 */
using Game.Api.Model.BattleResponse.Battle;

namespace Game.Api.Model.BattleResponse.Player
{
    public class BattleHeroCharacter : BattlePlayerCharacter
    {
        public string left_hand_image;

        public string right_hand_image;

        public int weapon_category_id;
    }
}
