/*
 * Builds a friend menu screen out of a fixed set of buttons. Start sets the header style and
 * subscribes to the scene controller's move-in event. It then spawns four buttons from the same
 * prefab, stacked 120 units apart at y 160, 40, -80 and -200. Each is added to the inherited
 * buttons list after the "img" child, before ContinueMoveAnimation runs. Every click handler
 * instantiates a prefab, names it and pushes it onto the scene controller with a title. The
 * move-in handler switches the main background only when this object itself moves in, and
 * OnDestroy removes the subscription.
 */
using UnityEngine;

using Game.Scene;
using Game.Scene.Common;
using Game.Util;
using Game.Api;
using Game.Language;


namespace Game.Scene.Friend
{
    public class FriendTop : MoveAnimation
    {
        public void Start()
        {
            SceneController.GetInstance().SetHeaderStyle(global::Game.Scene.HeaderStyle.ArcStyle);
            // The event fires for any object that moves in, which is why ViewMoveInStart filters
            // on gameObject; OnDestroy must remove this handler so the controller stops calling a
            // destroyed component.
            SceneController.GetInstance().onMoveInStart += ViewMoveInStart;


            // The image child goes into buttons first, ahead of the four menu buttons, so it holds
            // the first slot in the list.
            GameObject imgObject = gameObject.transform.FindChild("img").gameObject;
            buttons.Add(imgObject);

            // リストListButton
            var listBtn =
                   InstantiateUtil.InstantiateObject("listBtn",
                                        "prefab/MenuButtonNew",
                                                       new Vector3(0, 160),
                                                       Vector3.one,
                                                       gameObject.transform);
            listBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.FriendTopMenu_List);
            listBtn.GetComponent<UIPanel>().depth = 2;
            UIEventListener.Get(listBtn).onClick = ListBtnClicked;
            buttons.Add(listBtn);

            // 探すボタン
            GameObject searchBtn =
                   InstantiateUtil.InstantiateObject("searchBtn",
                                        "prefab/MenuButtonNew",
                                                       new Vector3(0, 40),
                                                       Vector3.one,
                                                       gameObject.transform);
            searchBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.FriendTopMenu_Search);
            searchBtn.GetComponent<UIPanel>().depth = 2;
            UIEventListener.Get(searchBtn).onClick = SearchBtnClicked;
            buttons.Add(searchBtn);

            //リクエストボタン
            GameObject requestBtn =
                   InstantiateUtil.InstantiateObject("requestBtn",
                                        "prefab/MenuButtonNew",
                                                       new Vector3(0, -80),
                                                       Vector3.one,
                                                       gameObject.transform);
            requestBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.FriendTopMenu_Request);
            requestBtn.GetComponent<UIPanel>().depth = 2;
            UIEventListener.Get(requestBtn).onClick = RequestBtnClicked;
            // The badge count is read from the stored sign-in response; nothing on this screen
            // refreshes it.
            requestBtn.GetComponent<MenuButtonNew>().SetBadge(Game.GlobalData.PlayerData.playerSignInResponseData.friend_request_count);
            // The footer script is handed this request button's MenuButtonNew component, so the
            // footer holds a reference to the same badge button.
            SceneController.GetInstance().footerScript.button = requestBtn.GetComponent<MenuButtonNew>();
            buttons.Add(requestBtn);
            // ギフト送信ボタン
             GameObject giftSendBtn =
                   InstantiateUtil.InstantiateObject("giftSendBtn",
                                        "prefab/MenuButtonNew",
                                                       new Vector3(0, -200),
                                                       Vector3.one,
                                                       gameObject.transform);
             giftSendBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.FriendTopMenu_GiftSend);
             giftSendBtn.GetComponent<UIPanel>().depth = 2;
             UIEventListener.Get(giftSendBtn).onClick = OnGiftBtnClick;
             buttons.Add(giftSendBtn);

            // Called only after the image and all four buttons have been added to buttons.
            ContinueMoveAnimation();
            gameObject.AddComponent<SenceListButtonHelp>();
        }

        public void OnGiftBtnClick(GameObject button)
        {
            // Unlike the other handlers, this one calls InitializeFriendList on the new list's
            // script before pushing it.
            GameObject obj = (GameObject)Instantiate(Resources.Load("prefab/FriendGiftSendList"));
            obj.name = "friendGiftSendList";
            FriendGiftSendList script = obj.GetComponent<FriendGiftSendList>();
            script.InitializeFriendList();
            SceneController.GetInstance().PushPrefabWithName(obj, LanguageJP.FriendTopMenu_GiftSend, false);
        }

        public void OnInviteBtnClick(GameObject button)
        {
            // The invite path is formatted with the access token and then prefixed with the server
            // host before being opened.
            SDKTool.OpenURL(APIs.SERVER_HOST + string.Format(WebViewLinks.WEB_SERIAL_SEND_INVITE_URL, WebViewLinks.getAccessToken(true)));
        }

        public void ListBtnClicked(GameObject button)
        {
            GameObject friendListObj = (GameObject)Instantiate(Resources.Load("prefab/FriendList"));
            friendListObj.name = "friendList";
            SceneController.GetInstance().PushPrefabWithName(friendListObj, LanguageJP.FriendList_Title, false);
        }

        public void RequestBtnClicked(GameObject button)
        {
            GameObject RequestListObj = (GameObject)Instantiate(Resources.Load("prefab/FriendRequestList"));
            RequestListObj.name = "requestList";
            SceneController.GetInstance().PushPrefabWithName(RequestListObj, LanguageJP.FriendRequestList_Title, false);
        }

        public void SearchBtnClicked(GameObject button)
        {
            GameObject searchViewObj = (GameObject)Instantiate(Resources.Load("prefab/FriendSearch"));
            searchViewObj.name = "searchView";
            SceneController.GetInstance().PushPrefabWithName(searchViewObj, LanguageJP.FriendSearch_Title, false);
        }

        public void ViewMoveInStart(GameObject go)
        {
            // Move-in events for other views are ignored, so the background changes only when this
            // menu moves in.
            if (go != gameObject) return;
            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg);
        }

        void OnDestroy()
        {
            // If the shared controller is already gone, GetInstance is not called, and the
            // unsubscribe is skipped.
            if (SceneController.sharedInstance == null) return;
            SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
        }
    }
}
