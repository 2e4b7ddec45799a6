/*
 * Lists the small help categories that belong to one large category as a column of buttons.
 * LargeCategoryId must be assigned before Start runs; HelpLargeCategory does this right after
 * AddComponent. Clicking a button opens a MenuHelpText view for that small category and switches
 * to the shadowed background. ViewMoveInStart switches back to the common background when this
 * view moves in again.
 */
using System.Collections;
using UnityEngine;
using Game.MasterEntities;
using Game.Scene.Common;

namespace Game.Scene.Menu{
    public class HelpSmallCategory : MoveAnimation
    {
        [HideInInspector]
        public int LargeCategoryId;

        public UIGrid grid;

        private int index = 0;

        public void Start()
        {
			grid = transform.Find("Scroll View/Grid").GetComponent<UIGrid>();
        	index = 0;
			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
            SceneController.GetInstance().onMoveInStart += this.ViewMoveInStart;
            init();

            ContinueMoveAnimation();

        }

        private void init()
        {
            foreach (DictionaryEntry info in Game.GlobalData.MasterData.helpSmallCategoryHb)
            {
                MHelpSmallCategory _info = info.Value as MHelpSmallCategory;
                // Only entries whose large category id matches are shown, and index counts only
                // those, so rows stay contiguous.
                if (_info != null && _info.m_helplargecategory_id == LargeCategoryId)
                {
                    // 手動でつくる
                    GameObject topBackButton = InstantiateUtil.InstantiateObject(string.Format("MHelpSmallCategory#{0}",_info.ID), "prefab/MenuButtonNew",
                                new Vector3(0, -grid.cellHeight * index, 0),
                                Vector3.one,
                               grid.transform, false);
                    topBackButton.GetComponent<MenuButtonNew>().SetBtnTitle(_info.name);
                    topBackButton.GetComponent<MenuButtonNew>().helpCategoryId = _info.ID;
                    topBackButton.GetComponent<UIPanel>().depth = 3;
                    UIEventListener.Get(topBackButton).onClick = ListItemClickCallBack;

                    buttons.Add(topBackButton);

                    index++;
                }
            }

			this.gameObject.AddComponent<SenceListButtonHelp>();
		}

        public void ListItemClickCallBack(GameObject go)
        {
            // ヘルプ小カテゴリーＩＤ
            int id = go.GetComponent<MenuButtonNew>().helpCategoryId;
            // Unknown ids, or entries of another type, are ignored.
            if (Game.GlobalData.MasterData.helpSmallCategoryHb.ContainsKey(id))
            {
                MHelpSmallCategory info = Game.GlobalData.MasterData.helpSmallCategoryHb[id] as MHelpSmallCategory;
                if (info != null)
                {
                    GameObject menuTop = (GameObject)Instantiate(Resources.Load("prefab/MenuHelpText"));
                    menuTop.name = "MenuHelpText";
                    // SmallCategoryId is set before the help text view's Start reads it.
                    menuTop.GetComponent<MenuHelpText>().SmallCategoryId = id;
                    SceneController.GetInstance().PushPrefabWithName(menuTop, info.name, false);
                    SceneController.GetInstance().SetSelectdViewVisible(false);	
					// The shadowed background stays until this view moves back in and
					// ViewMoveInStart restores CommonBg.
					SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow, false, 0);	
                }
            }
			
        }
		
 		public void ViewMoveInStart(GameObject go)
        {
            if (go != this.gameObject)
                return;
            
            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg, false, 0);
        }

        private void OnDestroy()
        {
            if (SceneController.sharedInstance == null)
                return;
            SceneController.GetInstance().onMoveInStart -= this.ViewMoveInStart;
        }
    }

}
