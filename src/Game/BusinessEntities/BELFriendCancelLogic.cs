/*
 * Friend operation posting to FRIEND_CANCEL; status stays -1, so only target_player_id is sent.
 */
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Api.Model;
using Game.Api;
using LitJson;

namespace Game.BusinessEntities
{
	public class BELFriendCancelLogic: BELFriendOperationGeneralLogic
	{
		public BELFriendCancelLogic():base()
		{
			requestHost = APIs.SERVER_HOST + APIs.FRIEND_CANCEL;
		}
	}
}
