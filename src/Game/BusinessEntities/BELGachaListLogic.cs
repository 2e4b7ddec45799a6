/*
 * Fetches the list of gachas with an empty JSON body and, before handing the list to functionDel,
 * copies the holdings the server reports into the cached player data. Each BELGachaEntity groups
 * one or more BELGachaInfoEntity options, and BELGachaRequestLogic later draws from one of them by
 * index.
 */
using UnityEngine;
using Game.Api;
using Game.Api.Model;
using LitJson;
using System.Collections.Generic;
using Game.Scene.Common;

namespace Game.BusinessEntities
{
    public class BELGachaEntity
    {
        public string image_prefix;
        public string type;
        public int having_num;
        public string drop_list_path;
        public object end_at;
        public int disp_gacha_official_information_num;
        public int disp_gacha_id;
        public string disp_gacha_official_information_url;
        public List<BELGachaInfoEntity> gacha_info;
        public int consume_id;
        public string consume_name;
    }

    public class BELGachaInfoEntity
    {
        public string gacha_description;
        public string gacha_dialog_text;
        public int gacha_id;
        public string gacha_name;
        public int price;
        public string api_path;
        public int execute_count_limit;
        public int is_first_free;
        public int is_daily_discount;
        public bool is_enable;
        public int original_price;
    }


    public class BELGachaListResponse : Response
    {
        public List<BELGachaEntity> gacha_list;

    }

    public class BELGachaListLogic : BELGeneralAPILogic
    {
        public override void SendAPIRequest()
        {
            // The endpoint takes no parameters, so an empty JSON object is posted.
            string assetJson = "{}";
            MyDebug.Log(assetJson);
            StartCoroutine(Game.Api.APIs.Post<BELGachaListResponse>(APIs.SERVER_HOST + APIs.GACHA_LIST, assetJson, HttpResponse));
        }


        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELGachaListResponse beltGachaResonpon = obj as BELGachaListResponse;
            // friend_point entries overwrite the cached friend point balance with having_num,
            // ticket entries store having_num under their consume_id, and any other type leaves
            // player data unchanged; with several friend_point entries the last one wins.
            foreach (BELGachaEntity entity in beltGachaResonpon.gacha_list)
            {
                if (entity.type == "friend_point")
                {
                    GlobalData.PlayerData.playerSignInResponseData.player.friend_point = entity.having_num;

                }
                else if (entity.type == "ticket")
                {
                    GlobalData.PlayerData.playerSignInResponseData.player.SaveTicket(entity.consume_id, entity.having_num);

                }

            }

            // The whole list goes to the caller, entries of every type included.
            functionDel(true, beltGachaResonpon.gacha_list);
        }

    }
}
