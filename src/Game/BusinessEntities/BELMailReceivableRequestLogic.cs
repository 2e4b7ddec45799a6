using System.Collections.Generic;
using UnityEngine;
using Game.Api;
using Game.Api.Model;
using Game.GlobalData;
using Game.Scene.Common;
using Game.Api.Model.PlayerSignIn;
using LitJson;
using Game.MasterEntities;
using Game.Language;

namespace Game.BusinessEntities
{
    public class BELMailReceiveResponse : Game.Api.Model.Response
    {
        public int ok_count;
        public int ng_count;
        public Player player;
        public List<ResultList> result_list ;
        public List<string> popup_list;   
        public  List<PlayerMaterial> player_material;
        public  List<PlayerIngredient>player_ingredient;
        public  List<PlayerDish> player_dish;
        public  List<PlayerWeapon> player_weapon;
        public  List<PlayeArmor> player_armor;
        public  List<PlayerNpcCharacterProficiency> player_npc_character_proficiency;
        public  List<PlayerQuestkeyItem> player_quest_key_item;
        public  List<PlayerAccessory> player_accessory;
        public  List<PlayerNpcCharacter> player_npc_character;
        public  List<PlayerSuccessRateUpItem> player_success_rate_up_item;
        public  List<PlayerQualityUpItem> player_quality_up_item;
    }
    public class ResultList
    {
        public string name;
        public int player_mail_id;
        public bool is_error;
        public string error_message;
    }

    public class BELMailReceiveRequestPara
    {
        public List<int>player_mail_ids;
    }
    /// <summary>
    /// Collects gift mail, either one mail (playerMail at mailIndex) or every mail in
    /// playerMailList when isMultReceiveRequest is set.
    /// </summary>
    public class BELMailReceiveLogic : BELGeneralAPILogic
    {

        private BELMailReceiveRequestPara mailReceiveRequestPara;
        public PlayerMail playerMail;
        public int mailIndex;
        public bool isMultReceiveRequest;
        public List<PlayerMail> playerMailList = new List<PlayerMail>();
       
        public BELMailReceiveLogic()
        {
            mailReceiveRequestPara = new BELMailReceiveRequestPara();
            mailReceiveRequestPara.player_mail_ids = new List<int>();
        }
        /// <summary>
        /// Ids are appended to a list built once in the constructor, so sending twice from one
        /// instance resends the earlier ids too.
        /// </summary>
        public override void SendAPIRequest()
        {
            if (isMultReceiveRequest)
            {
                int receiveMailAmount= playerMailList.Count;
                for (int i = 0; i < receiveMailAmount; i++)
                {
                      mailReceiveRequestPara.player_mail_ids.Add(playerMailList[i].id);
                }
            }
            else
            {
                 mailReceiveRequestPara.player_mail_ids.Add(playerMail.id);
            }
            
            string param = LitJson.JsonMapper.ToJson(mailReceiveRequestPara);
            MyDebug.Log(param);
            StartCoroutine(APIs.Post<BELMailReceiveResponse>(APIs.SERVER_HOST + APIs.MAIL_RECEIVE, param, HttpResponse));
      }
       
        /// <summary>
        /// Branches on how many ids were sent, not on isMultReceiveRequest. A list of exactly one
        /// mail takes the single path and uses mailIndex.
        /// </summary>
        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            var response = obj as BELMailReceiveResponse;
            MyDebug.Log("response.ng_count: " + response.ng_count);
            MyDebug.Log("response.ok_count: " + response.ok_count);
            MyDebug.Log("response.result_list: " + response.result_list);
            MyDebug.Log("response.popup_list: " + response.popup_list);
            if (response.player != null)
            {
                PlayerData.playerSignInResponseData.player = response.player;
                // One free gacha is counted per 100 friend points, e.g. 250 points give 2.
                SceneController.GetInstance().footerScript.freeGachaCount = PlayerData.playerSignInResponseData.player.friend_point / 100;//1回のガチャチケット交換する数
                SceneController.GetInstance().UpdateBadge();
            }

     
            // The single path writes through mailIndex, so it must still point at that mail in the
            // cached player_mail list.
            if(mailReceiveRequestPara.player_mail_ids.Count==1)
            {
                if (response.ok_count == 1)
                {
                    PlayerData.playerSignInResponseData.player_mail[mailIndex].is_new = false;
                    // The unread count drops by one whatever the mail's previous is_new value was.
                    PlayerData.playerSignInResponseData.mail_unread_count--;                 
                    updateLocalDataRelatedToReward(response);
                    // functionDel is only called when popups come back; otherwise the caller gets
                    // no callback.
                    if (response.popup_list!=null && response.popup_list.Count>0){                     
                       functionDel(true, response.popup_list);
                    }
                    else
                    {
                        MyDebug.Log("the returned data is error from server");
                    }
                }
                else if (response.ok_count == 0)
                {                  
                    // Nothing was received: the top popup is closed and the first result's error
                    // is shown, so result_list must hold at least one entry here.
                    SceneController.GetInstance().PopPrefab(1);
                    SceneController.GetInstance().ShowMessagePopup(1, 
                                                                   LanguageJP.MyPage_Gift_List_Title, 
                                                                   response.result_list[0].error_message, null);

                }
                else
                {
                    MyDebug.Log("the returned data is error from server");
                }
            }
            else if(mailReceiveRequestPara.player_mail_ids.Count>1)
            {
                if (response.ok_count>0)
                {
                    int receiveMailAmount = playerMailList.Count;
                    int mailsAmountInServerData=PlayerData.playerSignInResponseData.player_mail.Count;
                    // Matches by id rather than position because the chosen mails need not sit in
                    // order in the cache.
                    for (int i=0;i<receiveMailAmount;i++)
                    {
                        for (int j = 0; j < mailsAmountInServerData; j++)
                        {
                            if (playerMailList[i].id == PlayerData.playerSignInResponseData.player_mail[j].id)
                            {
                               PlayerData.playerSignInResponseData.player_mail[j].is_new=false;
                            }
                        }
                       
                    }
                  
                    // Subtracts every requested mail, not ok_count, so partial success still
                    // lowers the count by the full list size.
                    PlayerData.playerSignInResponseData.mail_unread_count = PlayerData.playerSignInResponseData.mail_unread_count - receiveMailAmount;
                    updateLocalDataRelatedToReward(response);
                    if (response.popup_list != null && response.popup_list.Count > 0)
                    {
                        functionDel(true, response.popup_list);
                    }
                    else
                    {
                        MyDebug.Log("the returned data is error from server");
                    }
                }
                else if (response.ok_count == 0)
                {                  
                    SceneController.GetInstance().PopPrefab(1);
                    SceneController.GetInstance().ShowMessagePopup(1,LanguageJP.MyPage_Gift_List_Title, response.result_list[0].error_message, null);

                }
                else
                {
                    MyDebug.Log("the returned data is error from server");
                }
            }
           



        }
        /// <summary>
        /// For each kind present in the reply, the cached collection is cleared and refilled; a
        /// kind left null by the server keeps its old cache.
        /// </summary>
        private void updateLocalDataRelatedToReward(BELMailReceiveResponse response)
        {
            if (response.player_material != null)
            {
                var collection = PlayerData.playerSignInResponseData.player_material_hb;
                collection.Clear();
                foreach (var item in response.player_material)
                {
                    collection.Add(item.id, item);
                }
            }

            if (response.player_ingredient != null)
            {
                var collection = PlayerData.playerSignInResponseData.player_ingredient_hb;
                collection.Clear();
                foreach (var item in response.player_ingredient)
                {
                    collection.Add(item.id, item);
                }
            }


            if (response.player_dish != null)
            {
                var collection = PlayerData.playerSignInResponseData.player_dish_hb;
                collection.Clear();
                foreach (var item in response.player_dish)
                {
                    collection.Add(item.id, item);
                }
            }


            if (response.player_weapon != null)
            {
                var collection = PlayerData.playerSignInResponseData.player_weapon_hb;
                collection.Clear();
                foreach (var item in response.player_weapon)
                {
                    collection.Add(item.id, item);
                }
            }


            if (response.player_armor != null)
            {
                var collection = PlayerData.playerSignInResponseData.player_armor_hb;
                collection.Clear();
                foreach (var item in response.player_armor)
                {
                    collection.Add(item.id, item);
                }
            }


            if (response.player_npc_character_proficiency != null)
            {
                var collection = PlayerData.playerSignInResponseData.player_npc_character_proficiency_hb;
                collection.Clear();
                foreach (var item in response.player_npc_character_proficiency)
                {
                    collection.Add(item.id, item);
                }
            }


            if (response.player_quest_key_item != null)
            {
                var collection = PlayerData.playerSignInResponseData.player_quest_key_item_hb;
                collection.Clear();
                foreach (var item in response.player_quest_key_item)
                {
                    collection.Add(item.id, item);
                }
            }


            if (response.player_accessory != null)
            {
                var collection = PlayerData.playerSignInResponseData.player_accessory_hb;
                collection.Clear();
                foreach (var item in response.player_accessory)
                {
                    collection.Add(item.id, item);
                }
            }

            // Each received NPC also updates the awake-NPC id list by master id.
            if (response.player_npc_character != null)
            {
                           var collection = PlayerData.playerSignInResponseData.player_npc_character_hb;
                           collection.Clear();
                           foreach (var item in response.player_npc_character)
                           {
                               collection.Add(item.id, item);
                    //手に入れたのと仲間になっているのを分離する
                               PlayerData.updateAwakeNpcChatercterIds(item.m_npc_character_id);
                           }
            }

            if (response.player_success_rate_up_item != null)
            {
                var collection = PlayerData.playerSignInResponseData.player_success_rate_up_item_hb;
                collection.Clear();
                foreach (var item in response.player_success_rate_up_item)
                {
                    collection.Add(item.id, item);
                }
            }

            if (response.player_quality_up_item != null)
            {
                var collection = PlayerData.playerSignInResponseData.player_quality_up_item_hb;
                collection.Clear();
                foreach (var item in response.player_quality_up_item)
                {
                    collection.Add(item.id, item);
                }
            }



        }
    }

}
