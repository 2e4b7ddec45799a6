/*
 * Builds the top help menu as a vertical list of buttons. There is one button per large help
 * category in master data, followed by an account-recover button and a contact button. Clicks are
 * dispatched by the button's GameObject name. The recover name opens the AccountRecover popup, the
 * contact name opens a URL, and any other button pushes a HelpSmallCategory view for its category
 * id. While alive, it listens to onMoveInStart to restore the common background and unsubscribes
 * in OnDestroy.
 */
using System.Collections;
using UnityEngine;
using Game.MasterEntities;
using Game.Scene.Common;

namespace Game.Scene.Menu{
    public class HelpLargeCategory : MoveAnimation
    {
        public UIGrid grid;

        private int index = 0;

        public void Start()
        {
			// The grid is always taken from the child path, replacing any inspector assignment.
			grid = transform.Find("Scroll View/Grid").GetComponent<UIGrid>();
        	index = 0;
			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
            // This subscription is removed in OnDestroy, so a destroyed view is not called back.
            SceneController.GetInstance().onMoveInStart += this.ViewMoveInStart;
			
            init();
			
			ContinueMoveAnimation();

        }

        private void init()
        {
            foreach (DictionaryEntry info in Game.GlobalData.MasterData.helpLargeCategoryHb)
            {
                MHelplargecategory _info = info.Value as MHelplargecategory;
                // Entries that are not MHelplargecategory are skipped without advancing index, so
                // the buttons have no gaps. Each button sits at y = -cellHeight * index; with a
                // cellHeight of 100, the third button lands at y -200.
                if (_info != null)
                {
                    // 手動でつくる
                    GameObject topBackButton = InstantiateUtil.InstantiateObject(string.Format("MHelplargecategory#{0}",_info.ID), "prefab/MenuButtonNew",
                                new Vector3(0, -grid.cellHeight * index, 0),
                                Vector3.one,
                               grid.transform, false);
                    topBackButton.GetComponent<MenuButtonNew>().SetBtnTitle(_info.name);
                    // The stored id is what the click handler uses to look the category up again.
                    topBackButton.GetComponent<MenuButtonNew>().helpCategoryId = _info.ID;
                    topBackButton.GetComponent<UIPanel>().depth = 3;
                    UIEventListener.Get(topBackButton).onClick = ListItemClickCallBack;

                    buttons.Add(topBackButton);

                    index++;
                }
            }
            // アカウント復帰ボタン
            GameObject recover = InstantiateUtil.InstantiateObject(string.Format("bindBtn#{0}",99), "prefab/MenuButtonNew",
                                new Vector3(0, -grid.cellHeight * index, 0),
                                Vector3.one,
                               grid.transform, false);
            recover.GetComponent<MenuButtonNew>().SetBtnTitle(Game.Language.LanguageJP.Help_Recover);
            recover.GetComponent<UIPanel>().depth = 3;
            UIEventListener.Get(recover).onClick = ListItemClickCallBack;
			
            buttons.Add(recover);

            // Advancing index places the contact button one cell below the recover button.
            index++;
			
			// お問い合わせ
            GameObject bind = InstantiateUtil.InstantiateObject(string.Format("bindBtn#{0}",100), "prefab/MenuButtonNew",
                                new Vector3(0, -grid.cellHeight * index, 0),
                                Vector3.one,
                               grid.transform, false);
            bind.GetComponent<MenuButtonNew>().SetBtnTitle(Game.Language.LanguageJP.Help_Contaction);
			bind.GetComponent<MenuButtonNew>().setContactIcon();
            bind.GetComponent<UIPanel>().depth = 3;
            UIEventListener.Get(bind).onClick = ListItemClickCallBack;
			
            buttons.Add(bind);

            index++;
			
            // This is added only after every button exists.
            this.gameObject.AddComponent<SenceListButtonHelp>();
		}

        public void ListItemClickCallBack(GameObject go)
        {
			// お問い合わせ
            if(go.name.Equals(string.Format("bindBtn#{0}",100)))
            {
				Application.OpenURL(Game.Api.WebViewLinks.WEB_CONTACT_FAQ_ANDROID);
			}
			// アカウント復帰
            else if(go.name.Equals(string.Format("bindBtn#{0}",99)))
            {
				GameObject recover = (GameObject)Instantiate(Resources.Load("prefab/AccountRecover"));
		   		recover.name = "AccountRecover";
				SceneController.GetInstance().PushInWindowPopup(recover, Vector3.zero, Vector3.one);
			}
			else
			{
				// ヘルプ大カテゴリーＩＤ
				int id = go.GetComponent<MenuButtonNew>().helpCategoryId;
				// Ids missing from master data are ignored, so the click does nothing.
				if (Game.GlobalData.MasterData.helpLargeCategoryHb.ContainsKey(id))
				{
					MHelplargecategory info = Game.GlobalData.MasterData.helpLargeCategoryHb[id] as MHelplargecategory;
					GameObject menuTop = (GameObject)Instantiate(Resources.Load("prefab/menuTop"));
					menuTop.name = "creditsTop";
					HelpSmallCategory lis = menuTop.AddComponent<HelpSmallCategory>();
					lis.LargeCategoryId = info.ID;
					SceneController.GetInstance().PushPrefabWithName(menuTop, info.name, false);
					SceneController.GetInstance().SetSelectdViewVisible(false);	
				}
			
			}
			
        }
		
 		/// <summary>
 		/// onMoveInStart fires for any view, so only this view's own object resets the background.
 		/// </summary>
 		public void ViewMoveInStart(GameObject go)
        {
            if (go != this.gameObject)
                return;
            
            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg, false, 0);
        }

        private void OnDestroy()
        {
            // When the shared controller is already gone there is nothing to unsubscribe from.
            if (SceneController.sharedInstance == null)
                return;
            SceneController.GetInstance().onMoveInStart -= this.ViewMoveInStart;
        }
		
    }

}
