/*
 * Friend approval; setting status makes the shared request send status 1 when accepted, otherwise
 * 2.
 */
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Api.Model;
using Game.Api;
using LitJson;

namespace Game.BusinessEntities
{
	public class BELFriendApprovalLogic: BELFriendOperationGeneralLogic
	{
		public BELFriendApprovalLogic():base()
		{
			usesGenericErrorPopup = false;
			requestHost = APIs.SERVER_HOST + APIs.FRIEND_APPROVAL;
			status = 1;
		}
	}
}
