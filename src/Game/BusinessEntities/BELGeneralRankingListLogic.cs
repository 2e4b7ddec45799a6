/*
 * Fetches the rankings of one group by sending the group id and type, then passes the typed reply
 * straight to functionDel; nothing is cached locally.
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
    public class BELGeneralRankingListResponse : Response
    {
        public int m_general_ranking_group_id;
        public int m_general_ranking_group_type;
        public object start_at;
        public object end_at;
        public string banner_image_resource_name;
        public List<BELGeneralRanking> rankings;
    }

    public class BELGeneralRankingListLogic : BELGeneralAPILogic
    {
        public int MGeneralRankingGroupId;
        public int m_general_ranking_group_type;

        public override void SendAPIRequest()
        {
            JsonData json = new JsonData();
            json["m_general_ranking_group_id"] = MGeneralRankingGroupId;
            // Unlike the group list request, the type is sent even when it is 0.
            json["m_general_ranking_group_type"] = m_general_ranking_group_type;

            string assetJson = json.ToJson();
            StartCoroutine(Game.Api.APIs.Post<BELGeneralRankingListResponse>(APIs.SERVER_HOST + APIs.RANKING_LIST, assetJson, HttpResponse));
        }


        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELGeneralRankingListResponse info = obj as BELGeneralRankingListResponse;
            if (functionDel != null)
            {
                // info is null only when the reply is not a BELGeneralRankingListResponse;
                // functionDel then gets false and null. With no functionDel set, the reply is
                // dropped.
                if (info != null)
                {
                    functionDel(true, info);
                }
                else
                {
                    functionDel(false, null);
                }
            }
        }
    }
}
