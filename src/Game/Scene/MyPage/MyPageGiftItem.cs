/*
 * Fills one row of the gift list from a PlayerMail. Title and reward message are flattened to one
 * line and trimmed with "..." when NGUI cannot fit them. The row also gets the creation time, a
 * sender icon and dimmed colours for read mails. A ListItem prefab is created as a child to show
 * the reward icon, with its ItemType derived from reward_type. Clicking that icon, unless
 * isFirstLaunch is set, opens a MyPageGiftDetailDlg for the same mail and list index, which the
 * detail dialog later uses to claim it.
 */
using System;
using Game.Api.Model.PlayerSignIn;
using Game.Language;
using Game.Scene;
using Game.Scene.Common;
using Game.Util;
using UnityEngine;
using Resources = UnityEngine.Resources;
using Game.GlobalData;

namespace Game.Scene.MyPage
{
	public class MyPageGiftItem : MonoBehaviour
	{
		public UILabel lblGiftTitle;
		public UILabel lblDateTime;
		public UISprite background;
		public UISprite senderTypeBg;
		public UILabel lblGiftDescrible;
		[HideInInspector]
		public bool isFirstLaunch;

		private PlayerMail playerMail;
        private int mailIndex;

		/// <summary>
		/// With a null mail, only the mail and index are stored and the row's labels and icon are
		/// left as the prefab has them.
		/// </summary>
		public void SetItemData(PlayerMail playerMail,int index)
		{
			this.playerMail = playerMail;
            mailIndex = index;
			if (playerMail != null)
			{
				if (null != lblGiftTitle)
				{
					// Newlines are stripped first. processedText is the text NGUI can actually fit
					// in the label, so any difference means clipping. In that case the last
					// fitting character is swapped for "...", so "Login Bonus Reward" clipped to
					// "Login Bonus Re" becomes "Login Bonus R...", and the label is then fixed at
					// 410x36.
					lblGiftTitle.GetComponent<UILabel>().text = playerMail.title.Replace("\n",string.Empty);
					string processedStr = lblGiftTitle.GetComponent<UILabel>().processedText;
					if(processedStr!=lblGiftTitle.GetComponent<UILabel>().text)
					{
						lblGiftTitle.GetComponent<UILabel>().text = processedStr.Remove(processedStr.Length-1)+"...";
						lblGiftTitle.GetComponent<UILabel>().SetDimensions(410,36);
					}

				}

				// The description is trimmed the same way as the title, then fixed at 460x28.
				// Unlike the title, it has no null check on the label.
				lblGiftDescrible.GetComponent<UILabel>().text = playerMail.reward_message.Replace("\n",string.Empty);
				string processedStr_DesC = lblGiftDescrible.GetComponent<UILabel>().processedText;
				if(processedStr_DesC!=lblGiftDescrible.GetComponent<UILabel>().text)
				{
					lblGiftDescrible.GetComponent<UILabel>().text = processedStr_DesC.Remove(processedStr_DesC.Length-1)+"...";
					lblGiftDescrible.GetComponent<UILabel>().SetDimensions(460,28);
				}

				if (playerMail.created_at != null)
				{
					// created_at is turned into a string and parsed by
					// TimeStampController.GetTime. The result is shown as year/month/day
					// hour:minute.
					string unixTimeString = playerMail.created_at.ToString();
					DateTime currentDateTime = TimeStampController.GetTime(unixTimeString);
					if (null != lblDateTime)
					{
						lblDateTime.GetComponent<UILabel>().text = currentDateTime.ToString("yyyy/MM/dd HH:mm");
					}
				}

				// Only sender_type 1 and 2 change the icon. Any other value keeps the sprite set
				// in the prefab.
				if (playerMail.sender_type == 1)
				{
					senderTypeBg.spriteName = "giftIcon_Operate";
				}else if(playerMail.sender_type == 2)
					senderTypeBg.spriteName = "giftIcon_Friend";

				// Read mails gray the title and tint the date with a translucent colour, while the
				// description keeps its colour.
				if(!playerMail.is_new)
				{
					if (null != lblGiftTitle)
						lblGiftTitle.GetComponent<UILabel>().color = Color.gray ;
					if (null != lblDateTime)
						lblDateTime.GetComponent<UILabel>().color = new Color(0.05882353f,0.8156863f,0.83137256f,0.27058825f);
				}

                // Default stays in place for any reward_type the switch does not list.
                ItemType itemType = ItemType.Default;

                // The reward icon is a separate ListItem prefab made on every call. It is parented
                // to this row, scaled to 0.7 and placed at the row's left.
                GameObject item = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
                item.name = "giftItem";
                item.transform.parent = this.transform;
                item.transform.localScale = new Vector3(0.7f, 0.7f, 1);
                item.transform.localPosition = new Vector3(-256, -3, 0);
                ListItem listItem = item.GetComponent<ListItem>();

                // Several codes share a type: 2–4, 10, 11 and 14 become Items, and 8, 12 and 13
                // become GoldCredit. For example, reward_type 12 shows the mail as GoldCredit.
                switch (playerMail.reward_type)
                {
	                case  1://"所持素材"类型
	                    itemType = ItemType.EquipmentMaterial;
	                    break;
	                case  2://"素材"类型 
	                case  3://"合成素材" 
	                case  4://"进化素材" 
	                    itemType = ItemType.Items;
	                    break;
	                case  5://武器
	                    itemType = ItemType.Weapon;
	                    break;
	                case  6://防具
	                    itemType = ItemType.Armor;
	                    break;
	                case  7://饰品
	                    itemType = ItemType.Accessory;
	                    break;
	                case  8://金币&Plus
	                    itemType = ItemType.GoldCredit;
	                    break;
	                case  9://角色类型
	                    itemType = ItemType.Character;
	                    break;
	                case  12://Cash(Blue gem)
	                    itemType = ItemType.GoldCredit;
	                    break;
	                case  10://ダンジョン交換素材
	                case  11://ワールド共闘交換素材
	                    itemType = ItemType.Items;
	                    break;
	                case  13://Red gem
	                    itemType = ItemType.GoldCredit;
	                    break;
	                case  14://冒険の書
	                    itemType = ItemType.Items;
	                    break;
                }

                listItem.SetMailItemData(itemType, playerMail, playerMail.image_resource_name);
                listItem.ShowItemSimpleInfo();
                listItem.isSelected = false;
				
				listItem.allowClick = true;
                // Clicks on the reward icon reach OnItemClick, which applies the isFirstLaunch
                // check before opening the detail popup.
                listItem.itemClickFunc = new ListItem.ItemClickCallback(OnItemClick);
			}
		}
		public void OnItemClick(ListItem item)
		{
            // While isFirstLaunch is true, icon clicks are ignored. The flag is hidden in the
            // Inspector, so only code sets it.
            if(isFirstLaunch){
                return;
            }
            OnClicked();
		}

		/// <summary>
		/// The list calls this for read mails. The background is shown for every index, but only
		/// row 0 is moved and resized to 642x127.
		/// </summary>
		public void setBackgroundActive(int i){
			this.background.gameObject.SetActive(true);
			if(i==0){
				background.gameObject.transform.localPosition = new Vector3(-0.6f,6,0);
				background.SetDimensions(642,127);
			}
		}
        public void OnClicked()
        {
            // Each click builds a new detail popup and fills it with SetValue before pushing it,
            // so the labels are set when it appears. The selected view is then hidden.
            GameObject go_MyPageGiftDetailDlg = (GameObject)Instantiate(Resources.Load("prefab/MyPageGiftDetailDlg"));
            var Detail = go_MyPageGiftDetailDlg.GetComponent<MyPageGiftDetailDlg>();
            Detail.SetValue(playerMail,mailIndex);
            SceneController.GetInstance().PushInWindowPopup
            (
                go_MyPageGiftDetailDlg,
                new Vector3(0, 0, 0),
                new Vector3(1, 1, 1)
            );
			SceneController.GetInstance().SetSelectdViewVisible(false);

        }
	}
}
