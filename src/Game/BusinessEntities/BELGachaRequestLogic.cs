/*
 * Performs one draw on a gacha chosen from a BELGachaEntity and folds the reply into the signed-in
 * player's cached data. The request posts to the path named by the selected gacha_info entry, so
 * one class serves every gacha in the list. On success it updates tickets, coin and friend points,
 * adds drawn characters and proficiencies, replaces mail when the reply carries it, refreshes
 * badges and hands a BELGachaRequestReturnObject to functionDel. A GHA005 error reloads the gacha
 * page once its popup is dismissed.
 */
using UnityEngine;
using Game.Api;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using LitJson;
using System.Collections.Generic;
using Game.Scene.Common;
using Game.Language;
using Game.Scene;
using Game.Scene.Shop;


namespace Game.BusinessEntities
{
    /// <summary>
    /// Result handed to functionDel: result_bonus and gacha_info are the reply's lists as received,
    /// while character is built here from the drawn characters.
    /// </summary>
    public class BELGachaRequestReturnObject
    {
        public List<PlayerMail> result_bonus;
        public List<BEPlayerCharacterInfo> character;
        public List<BELGachaInfoEntity> gacha_info;
    }

    public class BELGachaRequestLogic : BELGeneralAPILogic
    {
        public BELGachaEntity gachaEntity;
        /// <summary>
        /// Index into gachaEntity.gacha_info; it must be in range when SendAPIRequest runs, since
        /// both the id and the path are read from that entry.
        /// </summary>
        public int gachaIndex;
        public int count;

        public override void SendAPIRequest()
        {
            string assetJson = "{}";
            JsonData json = new JsonData();
            json["gacha_id"] = gachaEntity.gacha_info[gachaIndex].gacha_id;
            json["count"] = count;
            assetJson = json.ToJson();
            MyDebug.Log(assetJson);
            // The URL joins SERVER_HOST, a slash and the entry's api_path, e.g. api_path draw
            // gives SERVER_HOST + "/draw"; the reply is read as BELGaChaFreeRespon whatever the
            // path.
            StartCoroutine(APIs.Post<BELGaChaFreeRespon>(APIs.SERVER_HOST + "/" + gachaEntity.gacha_info[gachaIndex].api_path, assetJson, HttpResponse));
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELGaChaFreeRespon gachaResponse = obj as BELGaChaFreeRespon;
            BELGachaEntity entity = gachaEntity;
            // Coin and friend points start at the cached balances. If the reply lists no "coin" or
            // "friend_point" entry, that balance below keeps its cached value.
            int friend = GlobalData.PlayerData.playerSignInResponseData.player.friend_point;
            int coin = GlobalData.PlayerData.playerSignInResponseData.player.coin;
            // With no consumes list the tickets stay as they are and both balances keep their
            // cached values.
            if (gachaResponse.consumes != null)
            {
                for (int i = 0; i < gachaResponse.consumes.Count; i++)
                {
                    // Tickets are saved per consume_id as they are met, while coin and friend
                    // points are held in locals and written back after the loop; entries of any
                    // other type are ignored.
                    if (gachaResponse.consumes[i].type == "ticket")
                    {
                        GlobalData.PlayerData.playerSignInResponseData.player.SaveTicket(gachaResponse.consumes[i].consume_id, gachaResponse.consumes[i].having_num);

                    }
                    else if (gachaResponse.consumes[i].type == "coin")
                    {
                        coin = gachaResponse.consumes[i].having_num;

                    }
                    else if (gachaResponse.consumes[i].type == "friend_point")
                    {
                        friend = gachaResponse.consumes[i].having_num;

                    }

                }

            }


            // Only friend point gachas update the footer's free count, using the new balance in
            // integer division: 350 points gives 3 and 99 gives 0. Nothing is set when no footer
            // script exists.
            if (entity.type == "friend_point")
            {
                if (SceneController.GetInstance().footerScript != null)
                {
                    SceneController.GetInstance().footerScript.freeGachaCount = friend / 100;
                }
            }


            if (gachaResponse.result_npc_proficiency != null)
            {
                foreach (PlayerNpcCharacterProficiency characterProficiency in gachaResponse.result_npc_proficiency)
                {
                    GlobalData.PlayerData.playerSignInResponseData.player_npc_character_proficiency_hb.Add(characterProficiency.id, characterProficiency);
                }

            }



            // Written back here in both cases: either the values from the consumes list or the
            // unchanged cached balances.
            GlobalData.PlayerData.playerSignInResponseData.player.coin = coin;
            GlobalData.PlayerData.playerSignInResponseData.player.friend_point = friend;


            BELGachaRequestReturnObject returnObj = new BELGachaRequestReturnObject();
            returnObj.character = new List<BEPlayerCharacterInfo>();

            // Every drawn character is first stored and converted into returnObj.character; the
            // awake ids are then updated in a second pass over the same list.
            foreach (PlayerNpcCharacter npcCharacter in gachaResponse.result_npc)
            {
                GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb.Add(npcCharacter.id, npcCharacter);
                returnObj.character.Add(BEPlayerCharacterInfo.CharacterInfoFromID(npcCharacter.id, true));
            }


            foreach (PlayerNpcCharacter npcCharacter in gachaResponse.result_npc)
            {
                GlobalData.PlayerData.updateAwakeNpcChatercterIds(npcCharacter.m_npc_character_id);
            }


            returnObj.result_bonus = gachaResponse.result_bonus;
            returnObj.gacha_info = gachaResponse.gacha_info;
            // Mail list and unread count are replaced together, and only when the reply includes a
            // mail list.
            if (gachaResponse.player_mail != null)
            {
                GlobalData.PlayerData.playerSignInResponseData.player_mail = gachaResponse.player_mail;
                GlobalData.PlayerData.playerSignInResponseData.mail_unread_count = gachaResponse.mail_unread_count;
            }


            // Runs after the coin, friend point, character and mail updates above, just before the
            // caller is told of success.
            SceneController.GetInstance().UpdateBadge();
            functionDel(true, returnObj);
        }

        /// <summary>
        /// Closes open popups and shows the server's reason with an OK button that reinitializes
        /// the gacha page.
        /// </summary>
        protected override void GachaResultApiErrorCode005(Response response)
        {
            SceneController.GetInstance().ClosePopup(false);
            SceneController.GetInstance().ShowMessagePopup(LanguageJP.ASSETBUNDLE_ERROR_TITLE, response.reason, LanguageJP.MyPage_Gift_Detail_OK, OnGachaResultApiErrorCode005BtnGClicked, false);
        }
        private void OnGachaResultApiErrorCode005BtnGClicked(PopupButtonType buttonType)
        {

            // Nothing happens when no object named gachaView exists; otherwise its GachaPage is
            // told it was not opened from the footer and is then reinitialized.
            if (GameObject.Find("gachaView") != null)
            {
                GameObject.Find("gachaView").GetComponent<GachaPage>().SetIsFromFooter(false);
                GameObject.Find("gachaView").GetComponent<GachaPage>().InitGacha();
            }
        }
    }

}
