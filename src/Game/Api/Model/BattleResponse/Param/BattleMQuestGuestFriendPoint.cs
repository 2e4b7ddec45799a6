/*
 * Friend points gained by the host and by the guest for one friend type, keyed by id.
 */
namespace Game.Api.Model.BattleResponse.Param
{
    public class BattleMQuestGuestFriendPoint
    {
        public int id;

        public int friend_type;

        public int gained_friend_point_host;

        public int gained_friend_point_guest;
    }
}
