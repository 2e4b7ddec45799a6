/*
 * Builds the credits menu screen. Start finds the grid, sets the header style, hooks the move-in
 * event and creates two buttons, one for terms of use and one for credits. Each button opens a web
 * view popup whose URL joins the base address, a page path and an access token. The buttons go
 * into the inherited buttons list, which is handed to GALDETRAGrid before ContinueMoveAnimation
 * runs. ViewMoveInStart switches to the common background when this screen moves in, and OnDestroy
 * removes that handler if the scene controller still exists.
 */
using System; // DateTime
using System.Collections; // IEnumerator
using System.Collections.Generic; // List, Dictionary
using System.Text; // StringBuilder
using System.IO; // Stream
using System.Xml; // XmlDocument
using System.Net; // WebRequest
using UnityEngine; // for MonoBehavior
using Game.Api; // ApiLinks
using Game.Scene.Common; // SceneController
using Game.Util; // FileUtil
using Game.Language; // LanguageManager

namespace Game.Scene.Menu
{
    public class creditsTop : Game.Scene.Common.MoveAnimation
    {
        public UIGrid grid;
        /// <summary>
        /// Counts the buttons created in Start; no shown code reads it.
        /// </summary>
        private int index;

        public void Start()
        {
            // The prefab must hold a Scroll View/Grid child carrying UIGrid, and also GALDETRAGrid.
            this.grid = this.transform.Find("Scroll View/Grid").GetComponent<UIGrid>();
            index = 0;

            Game.Scene.Common.SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
            Game.Scene.Common.SceneController.GetInstance().onMoveInStart += new Game.Scene.Common.SceneController.OnMoveInStart(ViewMoveInStart);


            // The buttons are placed 130 units apart, at y=-130 and y=-260, each with panel depth
            // 3.
            GameObject newsDlgBtn = Game.Scene.Common.InstantiateUtil.InstantiateObject("newsDlgBtn", "prefab/MenuButtonNew", new Vector3(0f, -130f, 0f), Vector3.one, grid.transform, false);
            newsDlgBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.MenuTop_Credits_Top_Regulations_Title);
            newsDlgBtn.GetComponent<UIPanel>().depth = 3;

            // UIEventListener.Get returns the listener on the object, adding one if needed;
            // assigning onClick replaces any earlier handler.
            UIEventListener.Get(newsDlgBtn).onClick = this.newsDlgBtnOnClick;
            this.buttons.Add(newsDlgBtn);
            index++;

            GameObject giftListBtn = Game.Scene.Common.InstantiateUtil.InstantiateObject("giftListBtn", "prefab/MenuButtonNew", new Vector3(0f, -260f, 0f), Vector3.one, grid.transform, false);
            giftListBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.MenuTop_Credits_Top_Credits_Title);
            giftListBtn.GetComponent<UIPanel>().depth = 3;
            UIEventListener.Get(giftListBtn).onClick = this.giftListBtnOnClick;
            this.buttons.Add(giftListBtn);
            index++;

            // GALDETRAGrid receives the button list only after both buttons are added, so it sees both.
            this.grid.GetComponent<GALDETRAGrid>().MChildren = this.buttons;

            this.ContinueMoveAnimation();
            this.gameObject.AddComponent<SenceListButtonHelp>();
        }

        /// <summary>
        ///   利用規約 ボタンの押下
        /// </summary>
        /// <param name="go">GameObject.</param>
        public void newsDlgBtnOnClick(GameObject go)
        {
            
            GameObject temp = (GameObject)GameObject.Instantiate(Resources.Load("prefab/WebViewPresenter"));

            // The URL joins three parts in this order: base address, policy page path and access
            // token; the credits handler builds its URL the same way.
            temp.GetComponent<WebViewPresenterScript>().requestUrl = WebViewLinks.getWebViewBaseUrl() + WebViewLinks.WEB_POLICY_ANDROID_URL + WebViewLinks.getAccessToken(false);
            temp.GetComponent<WebViewPresenterScript>().setTitleActive(LanguageJP.WEB_POLICY_TITLE);
            // Opens the page as a popup at the origin with unit scale.
            Game.Scene.Common.SceneController.GetInstance().PushInWindowPopupAtLayer(temp,Vector3.zero,new Vector3(1f, 1f, 1f));
        }

        /// <summary>
        /// クレジット ボタンの押下
        /// </summary>
        /// <param name="go">GameObject.</param>
        public void giftListBtnOnClick(GameObject go)
        {
            
            GameObject temp = (GameObject)GameObject.Instantiate(Resources.Load("prefab/WebViewPresenter"));
			temp.GetComponent<WebViewPresenterScript>().requestUrl = WebViewLinks.getWebViewBaseUrl() + WebViewLinks.WEB_CREDIT_URL + WebViewLinks.getAccessToken(false);
			temp.GetComponent<WebViewPresenterScript>().setTitleActive(LanguageJP.WEB_CREDIT_TITLE);
			Game.Scene.Common.SceneController.GetInstance().PushInWindowPopupAtLayer(temp,Vector3.zero,new Vector3(1f, 1f, 1f));
        }

        public void ViewMoveInStart(GameObject go)
        {
            // The event fires for every object that moves in, so only this screen changes the
            // background.
            if (go != this.gameObject)
            {
                return;
            }

            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg);
        }

        void OnDestroy()
        {
            if (SceneController.sharedInstance == null)
                return;
            Game.Scene.Common.SceneController.GetInstance().onMoveInStart -= new Game.Scene.Common.SceneController.OnMoveInStart(ViewMoveInStart);
        }

        
    }
}
