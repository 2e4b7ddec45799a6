/*
 * Sends a compose request for a list of items. When the server replies, the locally cached battle
 * items and dishes are replaced by the lists it returns. SendAPIRequest turns each entry of dishes
 * into a BELItemToComposeObject, serializes the BELItemComposeRequest wrapper with JsonMapper and
 * posts it. UpdateLocalDataAndCallDelegateFunction clears the two PlayerData collections, refills
 * them keyed by id, and then calls functionDel with no payload.
 */
using Game.Api;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using Game.GlobalData;
using Game.MasterEntities;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

namespace Game.BusinessEntities{
	public class BELItemToComposeObject  {
		public int player_item_id;    // int
		public int item_type;    // int
		public int amount;    // int
		public int m_item_id;    // int
		public int position;    // int

	}
	public class BELItemComposeRequest {
		public List<BELItemToComposeObject> player_item_id_list ;    // List<BELItemToComposeObject> 

	}
	public class BELItemComposeResponse :  Game.Api.Model.Response{
		public List<PlayerBattleItem> player_battle_item;    // List<PlayerBattleItem>
		public List<PlayerDish> player_dish;    // List<PlayerDish>

	}

	public class BELItemComposeLogic : BELGeneralAPILogic {
		public List<BEEquipmentItemOrMaterial> dishes;
		public override void SendAPIRequest(){
			BELItemComposeRequest obj = new BELItemComposeRequest ();
			obj.player_item_id_list = new List<BELItemToComposeObject> ();
			// dishes must be set before sending. Each entry becomes exactly one request element,
			// carrying its id, gained count, master id and position.
			foreach (var dish in dishes) {
				var item2Compose = new BELItemToComposeObject ();
				item2Compose.player_item_id = dish.id;
				// BEDish entries are sent as item_type 2, and every other item or material as 1.
				if(dish is BEDish){
					item2Compose.item_type = 2;
				}else{
					item2Compose.item_type = 1;
				}
				item2Compose.amount = dish.gainedNumber;
				item2Compose.m_item_id = dish.masterId;
				item2Compose.position = dish.position;
				obj.player_item_id_list.Add (item2Compose);
			}
			var param = JsonMapper.ToJson (obj);
			MyDebug.Log (param);
			StartCoroutine(APIs.Post<BELItemComposeResponse>(APIs.SERVER_HOST + APIs.ITEM_COMPOSE , param, HttpResponse));
		}
		public override void UpdateLocalDataAndCallDelegateFunction(object obj){
			var response = obj as BELItemComposeResponse;
			// Clearing before refilling makes the reply's lists the complete new state instead of
			// merging them with old entries.
			PlayerData.playerSignInResponseData.player_battle_item_hb.Clear ();
			foreach (var item in response.player_battle_item) {
				PlayerData.playerSignInResponseData.player_battle_item_hb.Add(item.id,item);
			}
			PlayerData.playerSignInResponseData.player_dish_hb.Clear ();
			foreach (var item2 in response.player_dish) {
				PlayerData.playerSignInResponseData.player_dish_hb.Add(item2.id,item2);
			}
			if (functionDel != null) {
				functionDel (true, null);
			}
		}

	}
}
