/*
 * Friend operation posting to FRIEND_REMOVE; status stays -1, so only target_player_id is sent.
 */
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Api.Model;
using Game.Api;
using LitJson;

namespace Game.BusinessEntities
{
	public class BELFriendRemovalLogic: BELFriendOperationGeneralLogic
	{
		public BELFriendRemovalLogic():base()
		{
			requestHost = APIs.SERVER_HOST + APIs.FRIEND_REMOVE;
		}
	}
}
