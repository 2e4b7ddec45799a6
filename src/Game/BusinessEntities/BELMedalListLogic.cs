/*
 * Fetches the player's medal holdings and the exchange tabs, posting an empty JSON body and
 * forwarding the parsed BELMedalListResponse through functionDel. The nested types mirror the
 * reply: each ExchangeTab groups BEExchangeItem entries, and each entry lists its required item,
 * its reward and the player's exchange counts.
 */
using Game.Api;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using System.Collections.Generic;

namespace Game.BusinessEntities{
	public class BELMedalListLogic : BELGeneralAPILogic {

		public override void SendAPIRequest(){
			StartCoroutine(APIs.Post<BELMedalListResponse>(APIs.SERVER_HOST + APIs.MEDAL_LIST, "{}", HttpResponse));
		}
		public override void UpdateLocalDataAndCallDelegateFunction(object obj){
			// A reply that is not a BELMedalListResponse still reaches functionDel as a success,
			// with a null payload, so callers must null-check it.
			var response = obj as BELMedalListResponse;
			if(functionDel != null){
				functionDel(true, response);
			}
		}
	}
	public class BELMedalListResponse : Game.Api.Model.Response
	{
		public  List<PlayerMedal> player_medal_list;    // List<PlayerMedal>
		public  List<ExchangeTab> exchange_tabs;    // List<ExchangeTab>

	}
	public class PlayerMedal {
		public  int m_general_item_id;    // int
		public  int num;    // int
		public  string m_general_item_name;    // String
		public  string image_resource_name;    // String

	}
	public class ExchangeTab {
		public  string tab_name;    // String
		public  List<BEExchangeItem> exchange_list;    // List<BEExchangeItem>
	}
	public class BEExchangeItem {
		public  int id;    // int
		public  int m_required_general_item_id;    // int
		public  int required_amount;    // int
		/// <summary>
		/// Starts at -1, so a reply that leaves out can_exchange_num can be told apart from an
		/// explicit 0.
		/// </summary>
		public int can_exchange_num = -1;   // int
		public  string reward_name;    // String
		public  string reward_description;    // String
		public  int reward_type;    // int
		public  int reward_id;    // int
		public  int reward_quantity;    // int
		public  int reward_level;    // int
		public  string reward_image_resource_name;    // String
		public  string end_at_text;    // String
		public  int player_exchanged_num;    // int
		public  int player_has_num;    // int
		public  bool is_new;    // bool
	}

}
