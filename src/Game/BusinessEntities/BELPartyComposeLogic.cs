/*
 * Saves the player's party setup. SendAPIRequest turns newList, one inner list of characters per
 * party slot, into Party and PartyDetail records, wraps them with the selected index in a
 * PartyTeamPara and posts the JSON. On reply, UpdateLocalDataAndCallDelegateFunction replaces the
 * cached parties and party details in PlayerData with the returned lists. It then copies the
 * server's selected party index onto the player and calls functionDel with no payload. The request
 * and response shapes are nested classes.
 */
using Game.GlobalData;
using Game.Api;
using Game.Api.Model.PlayerSignIn;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

namespace Game.BusinessEntities{
	public class BELPartyComposeLogic :BELGeneralAPILogic {
		public List<List<BEPlayerCharacterInfo>> newList;
		public int currentPartyIndex;
		public override void UpdateLocalDataAndCallDelegateFunction(object obj){
			BELPartyComposeResponse response = obj as BELPartyComposeResponse;
			
			PlayerData.playerSignInResponseData.player_party_detail_hb.Clear();
			PlayerData.playerSignInResponseData.player_party_hb.Clear();
			foreach( PlayerParty partyTemp in response.party_list){
				PlayerData.playerSignInResponseData.player_party_hb.Add( partyTemp.id, partyTemp);
			}
			foreach(PlayerPartyDetail playerPartyDetailTemp in response.party_detail_list){
				PlayerData.playerSignInResponseData.player_party_detail_hb.Add(playerPartyDetailTemp.id , playerPartyDetailTemp );
			}
			
			PlayerData.playerSignInResponseData.player.player_party_index = response.player_party_index;
			functionDel( true , null );
		}
		public override void SendAPIRequest(){
			var parties = new List<Party>();
			for(var i = 0; i < newList.Count; i++){
				var item = newList[i];
                // A slot whose only member is a non-NPC is skipped, but its index is still used
                // up, so party_index keeps each slot's position in newList. For example, if slot 0
                // is skipped, slot 1 is still sent with party_index 1.
                if(item.Count == 1 && !item[0].isNPC)continue;
				var partyDetails = new List<PartyDetail>();
				foreach(var item2 in item){
					var partyDetail = new PartyDetail();
					partyDetail.position = item2.partyPosition;
					// NPC characters are sent as character_type 2 and player characters as 1.
					partyDetail.character_type = item2.isNPC ? 2 : 1;
					partyDetail.character_id = item2.id;
					partyDetails.Add(partyDetail);
				}
				var party = new Party();
				party.party_index = i;
				party.party_detail_list = partyDetails;
				parties.Add(party);
			}
			
			var partyTemp1 = new PartyTeamPara();
			partyTemp1.parties = parties;
			partyTemp1.selected_party = currentPartyIndex;
			string param = JsonMapper.ToJson( partyTemp1 );
			
			MyDebug.Log(param);
			
			StartCoroutine(APIs.Post<BELPartyComposeResponse>(APIs.SERVER_HOST + APIs.PARTY_TEAM, param, HttpResponse));
		}
		
		
		public class BELPartyComposeResponse : Game.Api.Model.Response
		{
			public int player_party_index;    // int
			public List<PlayerParty> party_list;    // List<PlayerParty>
			public List<PlayerPartyDetail> party_detail_list;    // List<PlayerPartyDetail>
		}
		public class Party {
			public int party_index;    // int
			public List<PartyDetail> party_detail_list;    // List<PartyDetail>
		}
		public class PartyDetail {
			public int position;    // int
			public int character_type;    // int
			public int character_id;    // int
		}
		public class PartyTeamPara {
			public int selected_party;    // int
			public List<Party> parties;    // List<Party>
		}
	}
}
