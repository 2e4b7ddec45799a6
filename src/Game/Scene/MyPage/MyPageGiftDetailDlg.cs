/*
 * Shows one gift mail's title and reward message in a popup and handles its button. For a new
 * mail, the button claims the reward by adding a BELMailReceiveLogic component set up for a single
 * request. The callback removes that component, rebuilds the gift list found by object name,
 * replaces this popup with a MyPageGiftResultDlg and hides the selected view. For a mail already
 * read, the button only closes the popup. SetValue must run before the button is used, because
 * OnBtnReceiveClicked reads the mail it stores.
 */
using Game.Api.Model.PlayerSignIn;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Language;
using Game.Scene.Common;
using UnityEngine;
using Resources = UnityEngine.Resources;

namespace Game.Scene.MyPage
{
    public class MyPageGiftDetailDlg : MonoBehaviour
    {
        public UILabel lblPopTitle;
        public UILabel lblMessage;
        public UILabel lblOkMessage;
        private Api.Model.PlayerSignIn.PlayerMail playerMail;
        private int mailIndex;

        public void Start()
        {
            // AddMissingComponent attaches AndroidPopupBackCheck only if the popup object does not
            // already have one.
            NGUITools.AddMissingComponent<AndroidPopupBackCheck>(gameObject);
        }


        public void SetValue(PlayerMail playerMail,int index)
        {
            ((UILabel)this.lblPopTitle).GetComponent<UILabel>().text = playerMail.title;
            ((UILabel)this.lblMessage).GetComponent<UILabel>().text = playerMail.reward_message;
            // The mail and its index are kept so that OnBtnReceiveClicked can pass them to the
            // receive request later.
            this.playerMail = playerMail;
            this.mailIndex = index;
            // A new mail shows the GET text. A read mail shows lblHasReadMessage and switches the
            // button label to the OK text, with a font loaded from Resources at size 46.
            if(this.playerMail.is_new)
                lblOkMessage.text = LanguageJP.MyPage_Gift_Detail_GET;
            else{
                this.lblHasReadMessage.gameObject.SetActive(true);
				lblOkMessage.text = LanguageJP.MyPage_Gift_Detail_OK;
				lblOkMessage.trueTypeFont = Resources.Load<Font>("Font/saofontregularv1");
				lblOkMessage.fontSize = 46;
            }
        }

        public UILabel lblHasReadMessage;
        public void OnBtnReceiveClicked()
        {
            if (playerMail.is_new)
            {
                // The request is configured entirely through fields on a freshly added component,
                // and launch is assigned last, after the mail, index, single-request flag and
                // callback are in place.
                var operatePrizeLogic = (BELMailReceiveLogic)gameObject.AddComponent<BELMailReceiveLogic>();
                operatePrizeLogic.playerMail = playerMail;
                operatePrizeLogic.mailIndex = mailIndex;
                operatePrizeLogic.isMultReceiveRequest = false;
                operatePrizeLogic.functionDel = OnReceiveCallback;
                operatePrizeLogic.launch = true;
            }
            else
            {
                SceneController.GetInstance().ClosePopup(false);
            }
        }
     
        public void OnReceiveCallback(bool succeed,object obj)
        {
            // The logic component is destroyed whether or not the request succeeded, so the next
            // claim starts from a new component.
            var operatePrizeLogic = (BELMailReceiveLogic)gameObject.GetComponent<BELMailReceiveLogic>();

            if (operatePrizeLogic!=null)
            {
                DestroyObject(operatePrizeLogic);
            }

            string title = string.Empty;

            if (succeed)
            {
                // The list is located by the exact object name "MyPageGiftList", so an object with
                // that name must exist in the scene when a claim succeeds.
                GameObject obj_MyPageGiftList = GameObject.Find("MyPageGiftList");
                MyPageGiftList myPageGiftList = obj_MyPageGiftList.GetComponent<MyPageGiftList>();
                myPageGiftList.RefreshList();

                // The detail popup is closed before the result prefab is created and pushed, so
                // the result dialog takes its place.
                SceneController.GetInstance().ClosePopup(false);
                GameObject go_MyPageGiftResultDlg = (GameObject)Instantiate(Resources.Load("prefab/MyPageGiftResultDlg"));
                var Result = go_MyPageGiftResultDlg.GetComponent<MyPageGiftResultDlg>();
                Result.SetValue(obj);
                Result.isMultQuestResult = false;
                SceneController.GetInstance().PushInWindowPopup
                (
                    go_MyPageGiftResultDlg,
                    new Vector3(0, 0, 0),
                    new Vector3(1, 1, 1)
                );
                SceneController.GetInstance().SetSelectdViewVisible(false);
            }
            else
            {
                title = "receive failure";
            }
        }
    }
}
