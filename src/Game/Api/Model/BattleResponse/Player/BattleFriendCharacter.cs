/*
 * Battle character data for a friend, which adds a body image, hand images and a weapon category
 * id to BattlePlayerCharacter.
 */
using Game.Api.Model.BattleResponse.Battle;
using Game.GlobalData;
using Game.MasterEntities;

namespace Game.Api.Model.BattleResponse.Player
{
    public class BattleFriendCharacter : BattlePlayerCharacter
    {
        public string left_hand_image;

        public string image;

        public string right_hand_image;

        public int weapon_category_id;
    }
}
