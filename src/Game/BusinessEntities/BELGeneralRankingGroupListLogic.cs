/*
 * Requests ranking groups and passes the reply to functionDel without storing any of it. The body
 * always carries the group id, count and is_detail, and it carries a group type only when one is
 * set. A reply that is not a BELGeneralRankingGroupListResponse reaches functionDel as a failure
 * with null.
 */
using UnityEngine;
using Game.Api;
using Game.Api.Model;
using LitJson;
using System.Collections.Generic;
using Game.Scene.Common;
using Game.GlobalData;

namespace Game.BusinessEntities
{
    public class BELGeneralRankingGroupListResponse : Response
    {
        public int m_general_ranking_group_type;
        public List<BELGeneralRankingGroup> groups;
    }

    public class BELGeneralRankingGroupListLogic : BELGeneralAPILogic
    {
		public int MGeneralRankingGroupType;
		public int MGeneralRankingGroupId;
		public int Count;
        public bool is_detail;

        public override void SendAPIRequest()
        {
            JsonData json = new JsonData();
			// A type of 0 is left out of the body entirely, e.g. id 5 and count 10 give
			// {"m_general_ranking_group_id":5,"count":10,"is_detail":false}.
			if (MGeneralRankingGroupType != 0) {
				json ["m_general_ranking_group_type"] = MGeneralRankingGroupType;
			}
			json ["m_general_ranking_group_id"] = MGeneralRankingGroupId;
			json ["count"] = Count;
            json["is_detail"] = is_detail;
            
            string assetJson = json.ToJson();
			StartCoroutine(Game.Api.APIs.Post<BELGeneralRankingGroupListResponse>(APIs.SERVER_HOST + APIs.RANKING_GROUP_LIST, assetJson, HttpResponse));
        }


        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELGeneralRankingGroupListResponse info = obj as BELGeneralRankingGroupListResponse;
            // With no functionDel set, the reply is dropped without effect.
            if (functionDel != null) {
                if (info != null) {
                    functionDel (true, info);
                } else {
					functionDel (false, null);
				}
            }
        }

    }
}
