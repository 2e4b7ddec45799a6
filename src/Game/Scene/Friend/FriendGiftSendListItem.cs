/*
 * Shows one gift option in the friend gift list and decides whether the player may pick it.
 * setValue chooses the background and icon from master data by reward type, then compares the
 * gift's required_player_rank with the player's level. An unlocked item gets onClick; a locked
 * item gets onClickDisable and is greyed by changeLight, which walks the whole child hierarchy.
 * onClick plays a sound effect, runs itemClickFunc, then opens a FriendGiftSendSelectList for the
 * stored present. setLabelText and both click handlers read presentObject, so setValue must run
 * first.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.MasterEntities;
using Game.Scene.Common;
using Game.GlobalData;
using Game.Language;
using Game.Api.Model;

namespace Game.Scene.Friend
{
	public class FriendGiftSendListItem : MonoBehaviour
	{
		/// <summary>
		/// Parameterless callback that onClick runs after the sound effect and before the selection
		/// screen is built.
		/// </summary>
		public delegate void GiftItemClickFunc ();

		[HideInInspector]
		public GiftItemClickFunc itemClickFunc = null;

	    public UISprite itemImg;
        public UISprite itemBackground;
        public GameObject giftPanel;
        public UILabel giftName;
        public UILabel giftDescription;

		/// <summary>
		/// When false, onClick returns before the sound, the callback or the new screen;
		/// FriendGiftSendSelectList clears it on its preview copy of this item.
		/// </summary>
		[HideInInspector]
		public bool isAllowClick = true;

		/// <summary>
		/// Set as the last step of setValue and read by setLabelText, onClick and onClickDisable.
		/// </summary>
		private MFriendPresent presentObject;
        /// <summary>
        /// Label colours saved in traversal order while greying, so they can be put back in the
        /// same order; it is created only on the locked path of setValue.
        /// </summary>
        private List<Color> colorList;

		// Use this for initialization
		void Start () 
		{

		}

        /// <summary>
        /// giftPanel is shown even when no present is set yet; in that case, or for a reward type
        /// other than 1 or 2, the labels keep their previous text.
        /// </summary>
        public void setLabelText()
        {
            giftPanel.SetActive(true);
            if (presentObject!=null)
            {
                switch (presentObject.reward_type)
                {
                    case 1: //material
                        // Name and description come from the same materialHb entry, keyed by the
                        // present's reward_id.
                        giftName.text = (MasterData.materialHb[presentObject.reward_id] as MMaterial).name;
                        giftDescription.text = (MasterData.materialHb[presentObject.reward_id] as MMaterial).description;
                        break;

                    case 2: // ingredients
                        giftName.text = (MasterData.ingredientHb[presentObject.reward_id] as MIngredient).name;
                        giftDescription.text = (MasterData.ingredientHb[presentObject.reward_id] as MIngredient).description;
                        break;
                }
            }
        }

		public void setValue (MFriendPresent friendPressent)
		{
			// Type 1 pairs the material box background with the material table, and type 2 pairs
			// the item box background with the ingredient table. Any other type leaves the
			// prefab's sprites unchanged.
			switch (friendPressent.reward_type)
			{
				case 1: //material
                {		
                    itemBackground.spriteName = "materialBoxBg";
					itemImg.atlas = SceneCommon.CONTENTS_ATLAS;
	                itemImg.spriteName = (MasterData.materialHb[friendPressent.reward_id] as MMaterial).image_resource_name;
                }
					break;

				case 2: // ingredients
                {
                    itemBackground.spriteName = "itemBoxBg";
					itemImg.atlas = SceneCommon.CONTENTS_ATLAS;
                    itemImg.spriteName = (MasterData.ingredientHb[friendPressent.reward_id] as MIngredient).image_resource_name;
                }
					break;
			}

            // Rank gate: a gift needing rank 10 is clickable at level 10 or above, and is locked
            // at level 9.
            BEPlayerInfo playerInfo = BEPlayerInfoManager.GetPlayerInfo(false);
            if (friendPressent.required_player_rank <= playerInfo.level)
            {
                // Add click event.
                UIEventListener.Get(this.gameObject).onClick = this.onClick;
            }
            else
            {
               
                // Locked items still respond to clicks, but only to show the rank-limit popup;
                // colorList is created here so changeLight has somewhere to store label colours.
                UIEventListener.Get(this.gameObject).onClick = this.onClickDisable;
                colorList = new List<Color>();

                // With flag true every sprite under this item turns gray, and every label is saved
                // into colorList and then darkened.
                changeLight(Color.gray, true);
            }

		    // Called after the sprite name has changed, so the widget is resized to the new
		    // sprite.
		    this.itemImg.MakePixelPerfect();

			presentObject = friendPressent;
		}

        /// <summary>
        /// Tints a sprite on the root object, if it has one, then hands the same colour and flag to
        /// the recursive child walk.
        /// </summary>
        private void changeLight(Color _color, bool flag)
        {
            if (this.gameObject.GetComponent<UISprite>() != null)
            {
                this.gameObject.GetComponent<UISprite>().color = _color;
            }
            ChildTraversal(this.gameObject.transform, _color, flag);
        }

        /// <summary>
        /// Depth-first walk: each child is handled before its own children. With flag true each
        /// label's colour is appended to colorList and replaced by dark grey (0.3, 0.3, 0.3). With
        /// flag false colours are taken back from the front of the list, so restoring depends on
        /// visiting the labels in the same order as when they were saved.
        /// </summary>
        private void ChildTraversal(Transform parent, Color _color, bool flag)
        {
            for (int i = 0; i < parent.gameObject.transform.childCount; i++)
            {
                Transform child = parent.gameObject.transform.GetChild(i);

                UISprite sprite = child.gameObject.GetComponent<UISprite>();
                if (sprite != null)
                {
                    sprite.color = _color;
                }

                UILabel label = child.gameObject.GetComponent<UILabel>();
                if (label != null)
                {
                    if (flag)
                    {
                        colorList.Add(label.color);
                        label.color = new Color(0.3f, 0.3f, 0.3f);
                    }
                    else
                    {
                        label.color = colorList[0];
                        colorList.RemoveAt(0);
                    }
                }

                if (child.gameObject.transform.childCount > 0)
                {
                    ChildTraversal(child, _color, flag);
                }
            }
        }

		public void onClick (GameObject go)
		{
			if (!isAllowClick)
			{
				return ;
			}

			CriAtomSourceCreator criAtomSouceCreater = new CriAtomSourceCreator();
			criAtomSouceCreater.CreateSE("SE_010001");

			if (itemClickFunc != null)
			{
				itemClickFunc ();
			}

			// Builds a new selection screen and hands it the present before it is pushed, so the
			// screen has its preview and gift text when it appears.
			GameObject listPrefab = (GameObject)Instantiate (Resources.Load ("prefab/FriendGiftSendSelectList"));
			listPrefab.name = "FriendGiftSendSelectList";

			FriendGiftSendSelectList fSelectView = listPrefab.GetComponent<FriendGiftSendSelectList>();

			fSelectView.setGiftInfo (presentObject);

			SceneController.GetInstance ().PushPrefabWithName (listPrefab, LanguageJP.FriendTopMenu_GiftSend, false);
		}

        /// <summary>
        /// The popup message is formatted with the gift's required rank.
        /// </summary>
        public void onClickDisable(GameObject go)
        {
            SceneController.GetInstance().ShowMessagePopup(1, LanguageJP.PopupMessage_FriendPresentRankLimtTitle,
                string.Format(LanguageJP.PopupMessage_FriendPresentRankLimtMessage, presentObject.required_player_rank), null, null, false);
        }
	}
}
