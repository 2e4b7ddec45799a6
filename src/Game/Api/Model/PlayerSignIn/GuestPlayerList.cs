/*
 * Friend list entry extended with the guest's battle character data.
 */
using Game.BusinessEntities;
using Game.Api.Model.BattleResponse.Battle;

namespace Game.Api.Model.PlayerSignIn
{
    public class GuestPlayerList : BELFriendListFriend
    {
        public BattlePlayerCharacter battle_info;
    }
}
