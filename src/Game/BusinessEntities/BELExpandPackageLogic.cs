/*
 * Expands an inventory limit. The reply's inventory entry replaces the local one with the same id,
 * and the coin balance is taken from the server.
 */
using Game.Api;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using Game.GlobalData;

namespace Game.BusinessEntities
{
	public class BELExpandPackageResponse: Response
	{
		public PlayerInventory player_inventory;
		public int player_coin;
	}

	public class BELExpandPackageLogic: BELGeneralAPILogic
	{
		public int m_inventory_limit_id;
		public override void SendAPIRequest ()
		{
			LitJson.JsonData data = new LitJson.JsonData();
			data["m_inventory_id"] = m_inventory_limit_id;
			string json = data.ToJson();
			MyDebug.Log(json);
			StartCoroutine(Api.APIs.Post<BELExpandPackageResponse>(APIs.SERVER_HOST + APIs.INVENTORY_EXPANED, json, HttpResponse));
		}

		public override void UpdateLocalDataAndCallDelegateFunction(object obj)
		{
			BELExpandPackageResponse response = obj as BELExpandPackageResponse;
			// Any entry under the same id is removed first, so the following Add stores the
			// reply's version.
			if(PlayerData.playerSignInResponseData.player_inventory_hb[response.player_inventory.id] != null)
			{
				PlayerData.playerSignInResponseData.player_inventory_hb.Remove(response.player_inventory.id);
			}
			PlayerData.playerSignInResponseData.player_inventory_hb.Add(response.player_inventory.id, response.player_inventory);
			// Coins are overwritten with the server's value, not adjusted by a local cost.
			PlayerData.playerSignInResponseData.player.coin = response.player_coin;
			functionDel(true, null);
		}
	}
}
