/*
 * Fetches one page of a general ranking's members. BELGeneralRankingMemberLogic writes its owner,
 * parent owner and paging fields into a JSON body and posts it to SERVER_HOST plus a caller-set
 * Path. The reply is parsed as BELGeneralRankingMemberResponse and handed to the inherited
 * HttpResponse callback. UpdateLocalDataAndCallDelegateFunction passes the parsed response on
 * through functionDel and stores nothing locally.
 */
using Game.Api.Model.PlayerSignIn;
using System.Collections.Generic;
using LitJson;
using Game.Api;

namespace Game.BusinessEntities
{
    public class  BELGeneralRankingMemberResponse : Game.Api.Model.Response
    {
        public int owner_type;
        public string owner_id;
        public int m_general_ranking_group_id;
        public string name;
        public int rank;
        public string rank_value;
        public string rank_value_unit;
        public int _lv;
        public int members_total;
        public List<BELGeneralRankingMembers> members;
    }

    public class BELGeneralRankingMemberLogic : BELGeneralAPILogic
    {
        public string OwnerId;
        public int Page;
        /// <summary>
        /// Defaults to 20 entries per page unless the caller changes it before SendAPIRequest runs.
        /// </summary>
        public int PageSize = 20;
        public string ParentOwnerId;
        /// <summary>
        /// Path is joined to SERVER_HOST by plain concatenation, so it must carry any separator the
        /// endpoint needs; a null Path leaves only the host.
        /// </summary>
        public string Path;
     
        public override void SendAPIRequest()
        {         
      
                JsonData json = new JsonData();
                json["owner_id"] = OwnerId;
                json["parent_owner_id"] = ParentOwnerId;
                json["page"] = Page;
                json["page_size"] = PageSize;
                string param = json.ToJson();
                string url = APIs.SERVER_HOST + Path;

                StartCoroutine(APIs.Post<BELGeneralRankingMemberResponse>(url, param, HttpResponse));
            

        }
        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            // If the cast fails, response is null and is reported as (false, null) rather than
            // passing on an object of the wrong type.
            BELGeneralRankingMemberResponse response = obj as BELGeneralRankingMemberResponse;
            if (functionDel != null)
            {
                if (response != null)
                {
                    functionDel(true, response);
                }
                else
                {
                    functionDel(false, null);
                }
            }
        }

    }

    public class BELGeneralRankingMembers{
    
        public string name;
        public int rank;
        public string rank_value;
        public string rank_value_unit;
        public int _lv;
        public HeroCharacter hero_character;
        public PlayerNpcCharacter player_npc_character;

    }


}
