/*
 * Shows a popup listing the player's weapon category proficiencies, one UnitCategoryListItem row
 * per entry, ordered by m_weapon_category_id. Start builds the rows and maps the Android back key
 * to the close handler. A row click is forwarded through OnItemClickCallBack to callBack, and the
 * close button and back key both close the popup.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Game.GlobalData;
using Game.BusinessEntities;
using Game.MasterEntities;
using Game.Scene.Common;

namespace Game.Scene.Unit
{
    public class UnitCategoryList : MonoBehaviour
    {
        public delegate void OnClickCallBack(Game.Api.Model.PlayerSignIn.PlayerCharacterProficiency item);
        [HideInInspector]
        public OnClickCallBack callBack;

        public UIGrid grid;
        private List<GameObject> characterList;
        /// <summary>
        /// The row slot for the next item; it starts at 0 and is decremented per row, so rows stack
        /// downward.
        /// </summary>
        private int index;
        private Game.Api.Model.PlayerSignIn.PlayerCharacterProficiency SelectedProficiency = null;

        void Awake()
        {
            index = 0;
            characterList = new List<GameObject>();
        }

        // Use this for initialization
        void Start()
        {
            init();
            AndroidPopupBackCheck abc = gameObject.AddMissingComponent<AndroidPopupBackCheck>();
            abc.EventListenerDleCallback = this.onCloseBtnClick;
        }

        private void init()
        {
            // A SortedList keyed by weapon category id orders the rows; two proficiencies with the
            // same id would make Add throw.
            SortedList sortedProficiencyList = new SortedList();
            foreach (DictionaryEntry d in PlayerData.playerSignInResponseData.player_character_proficiency_hb)
            {
                Game.Api.Model.PlayerSignIn.PlayerCharacterProficiency proficiency = d.Value as Game.Api.Model.PlayerSignIn.PlayerCharacterProficiency;
                sortedProficiencyList.Add(proficiency.m_weapon_category_id, proficiency);
            }

            IDictionaryEnumerator enumerator = sortedProficiencyList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                Game.Api.Model.PlayerSignIn.PlayerCharacterProficiency proficiency = enumerator.Value as Game.Api.Model.PlayerSignIn.PlayerCharacterProficiency;

                GameObject proficiencyListItem = (GameObject)Instantiate(Resources.Load("prefab/UnitCategoryListItem"));
                proficiencyListItem.transform.parent = grid.transform;
                // Row n is placed at y = n * cellHeight with n at or below zero; for example, a
                // cellHeight of 100 gives 0, -100, -200.
                proficiencyListItem.transform.localPosition = new Vector3(0, index * grid.cellHeight);
                proficiencyListItem.transform.localScale = Vector3.one;
                index--;
                UnitCategoryListItem item = proficiencyListItem.GetComponent<UnitCategoryListItem>();
                item.setData(proficiency);
                item.callBack = this.OnItemClickCallBack;
                characterList.Add(proficiencyListItem);
            }

            UIEventListener.Get(transform.FindChild("closeBtn").gameObject).onClick = this.onCloseBtnClick;
        }

        // 点击item时回调
        public void OnItemClickCallBack(Game.Api.Model.PlayerSignIn.PlayerCharacterProficiency proficiencyObject)
        {
            if (callBack != null)
            {
                callBack(proficiencyObject);
            }
        }

        /// <summary>
        /// Runs init again without resetting index or characterList, so new rows are placed below
        /// the existing ones; then the popup is closed.
        /// </summary>
        public void LogicResponseCallBack(bool success, object obj)
        {
            init();
            SceneController.GetInstance().ClosePopup(false);
        }

        // 点击关闭按钮
        public void onCloseBtnClick(GameObject go)
        {
            SceneController.GetInstance().ClosePopup(false);
        }
    }

}
