/*
 * Builds the scrolling list of gift mails from the global sign-in response. RefreshList destroys
 * the old rows and reads player_mail. It then shows the unread count over the total, greys out the
 * bulk-receive button when nothing is unread, and creates one MyPageGiftItem row per mail. After
 * the grid repositions, one extra inactive row is placed below the last row. The bulk button sends
 * up to 20 new mails in a single multi-receive request, and on success the list is rebuilt and a
 * multi-result dialog is shown. MyPageGiftDetailDlg also calls RefreshList after a single claim.
 */
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Scene.Common;
using UnityEngine;
using Resources = UnityEngine.Resources;

namespace Game.Scene.MyPage
{
	public class MyPageGiftList : MoveAble
	{

		public UILabel lblGiftNum;
		public UIGrid grid;

		public UISprite btnReceive;
		public UIPanel lblReceive;

		private GameObject mailItem;

		private List<GameObject> myPageGiftItemList;
		private List<PlayerMail> playerMailList;

		public UIScrollView scrollview;

		/// <summary>
		/// Both lists exist from construction, so ClearAllItems can run on the first RefreshList
		/// without null checks.
		/// </summary>
		public MyPageGiftList()
		{
			myPageGiftItemList = new List<GameObject>();
			playerMailList = new List<PlayerMail>();
		}

		// Use this for initialization
		public void Start()
		{
			Initialize();
			RefreshList();
 		}

		public void Initialize()
		{
			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
		}

		public void RefreshList()
		{
			ClearAllItems();

            // The field refers to the global list itself rather than a copy, so the rows always
            // reflect the current sign-in data.
            playerMailList = Game.GlobalData.PlayerData.playerSignInResponseData.player_mail;
            int playerMailCount = playerMailList.Count;
            // For example, 3 unread mails out of 10 shows "3/10".
            lblGiftNum.GetComponent<UILabel>().text = string.Format("{0}/{1}", Game.GlobalData.PlayerData.playerSignInResponseData.mail_unread_count, playerMailCount);
            // The button is disabled three ways: sprite, 60% alpha colour, and a switched-off
            // BoxCollider that stops clicks.
            if (Game.GlobalData.PlayerData.playerSignInResponseData.mail_unread_count == 0)
            {
                btnReceive.spriteName = "commonBtnsmall_left_disabled";
                btnReceive.color = new Color(1, 1, 1, 0.6f);
                btnReceive.GetComponent<BoxCollider>().enabled = false;
            }

			for (int i = 0; i < playerMailCount; i++)
			{
				GameObject item = (GameObject)Instantiate(Resources.Load("prefab/MyPageGiftItem"));
				item.name = string.Format("MyPageGiftItem_{0}", i);
				item.transform.parent = grid.transform;
				item.transform.localScale = new Vector3(1, 1, 1);
				// Rows are spaced 120 units down by index, so row 3 sits at y = -360.
				item.transform.localPosition = new Vector3(0, -i * 120, 0);

				PlayerMail playerMail = playerMailList[i];
				MyPageGiftItem myPageGiftItem = item.GetComponent<MyPageGiftItem>();
				myPageGiftItem.SetItemData(playerMail,i);


				if (playerMail.is_new == false)
				{
					myPageGiftItem.setBackgroundActive(i);
				}
				myPageGiftItemList.Add(item);
			}

			// With five or more mails, the scroll view stays draggable even if the content fits.
			if(playerMailCount >=5)
			{
				this.scrollview.disableDragIfFits = false;
			}
			// AddSlotItem is hooked to the grid's reposition event and triggered by repositionNow.
			// It unhooks itself, so it runs once per refresh.
			grid.onReposition += this.AddSlotItem;
			grid.repositionNow = true;
  			grid.GetComponent<GALDETRAGrid>().MChildren = myPageGiftItemList;

		}
 
		private void AddSlotItem()
		{
			grid.onReposition -= this.AddSlotItem;
 
			// With no mails there is no extra row, which also keeps the last-row lookup below from
			// indexing an empty list.
			if (playerMailList.Count < 1)
			{
				return;
			}

			if (mailItem != null)
			{
				Destroy(mailItem);
				mailItem = null;
			}




			// The extra row is an inactive MyPageGiftItem placed 151.5 units below the last real
			// row, with its down border moved to -98.1.
			GameObject lastObj = myPageGiftItemList[myPageGiftItemList.Count - 1].gameObject;
			mailItem = InstantiateUtil.InstantiateObject("mailItem", "prefab/MyPageGiftItem", Vector3.zero, Vector3.one, grid.transform);
			mailItem.gameObject.transform.Find("giftListDownBorder").gameObject.transform.localPosition = new Vector3(0,-98.1f,0);
			mailItem.SetActive(false);
			mailItem.transform.localPosition = new Vector3(lastObj.transform.localPosition.x,lastObj.transform.localPosition.y-151.5f,0);
		}
  		private void ClearAllItems()
		{
			if (mailItem != null)
			{
				Destroy(mailItem);
				mailItem = null;
			}


			// Both the rows and the extra row are destroyed, and the tracking list is emptied so
			// the next build starts at index 0.
			int count = myPageGiftItemList.Count;
			for (int i = 0; i < count; i++)
			{
				GameObject item = myPageGiftItemList[i];
				Destroy(item);

			}
			myPageGiftItemList.Clear();
		}

		public void onBtnClicked()
		{
			// The button stays at 60% alpha while the request is pending and returns to full alpha
			// only on success.
			btnReceive.alpha = 0.6f;
			//Add list which can get prize
			var mylist = new List<PlayerMail>();
			int totalCount = playerMailList.Count;
			// The list is scanned from its last index toward the first. Because the counter starts
			// at -1 and is checked before it is incremented, at most 20 new mails are collected.
			// With 25 new mails, for example, indices 24 down to 5 are taken.
			int canGetPrizesCount = -1;
			for(int i = totalCount-1;i>=0;i--)
			{
				if(playerMailList[i].is_new)
				{
					if(canGetPrizesCount>=19)
						break;
					canGetPrizesCount++;
					mylist.Add(playerMailList[i]);
				}
			}

			// The multi request sets the mail list instead of a single mail and index. launch is
			// assigned last.
			var operatePrizeLogic = (BELMailReceiveLogic)gameObject.AddComponent<BELMailReceiveLogic>();
			operatePrizeLogic.playerMailList = mylist;
			operatePrizeLogic.isMultReceiveRequest = true;
			operatePrizeLogic.functionDel = OnReceiveCallback;
			operatePrizeLogic.launch = true;

			mylist = null;

		}
		public void OnReceiveCallback(bool succeed,object obj)
		{
			var operatePrizeLogic = (BELMailReceiveLogic)gameObject.GetComponent<BELMailReceiveLogic>();

			if (operatePrizeLogic!=null)
			{
				// The logic component is removed on both success and failure, so the button can
				// start a fresh request.
				DestroyObject(operatePrizeLogic);
			}

			if (succeed)
			{
				btnReceive.alpha = 1;
				RefreshList();

				GameObject go_MyPageGiftResultDlg = (GameObject)Instantiate(Resources.Load("prefab/MyPageGiftResultDlg"));
				var Result = go_MyPageGiftResultDlg.GetComponent<MyPageGiftResultDlg>();
				// The flag is set before SetValue because SetValue reads it to choose between the
				// multi and single layouts.
				Result.isMultQuestResult = true;
				Result.SetValue(obj);
				SceneController.GetInstance().PushInWindowPopup
				(
					go_MyPageGiftResultDlg,
					new Vector3(0, 0, 0),
					new Vector3(1, 1, 1)
				);
				SceneController.GetInstance().SetSelectdViewVisible(false);
		
			}
		}
	}
}
