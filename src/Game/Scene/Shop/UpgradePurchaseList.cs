/*
 * Shop screen that lists the coin products. Start sets up the header, footer and background, and
 * registers this view with PaymentLogicManager as needViewVisiable. setList creates one
 * UpgradePurchaseItem under the grid for each android product in master data that has an entry in
 * PaymentManager's paymentDic, in product-id order. The buttons open the balance dialog or the
 * description popups. OnClose unregisters the view and, when a notify object is set, destroys this
 * screen and hands control back to notify.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.MasterEntities;
using Game.Scene.Common;
using Game.BusinessEntities;
using Game.Language;
using Game.Api;
using Game.Scene.Quest;
using Game.GlobalData;

namespace Game.Scene.Shop
{
    public class UpgradePurchaseList : MonoBehaviour
    {

        public UIGrid grid;
        public GameObject notify;

        /// <summary>
        /// Holds whether a popup was open in the previous frame. Update uses it so that an Escape
        /// press is judged against the popup state from before the frame.
        /// </summary>
        private bool lastFrameHasPopup;

        public void Start()
        {
            SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
            SceneController.GetInstance().HideFooter(false);

            PaymentLogicManager.Instance().needViewVisiable = this;

            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow);

        }

        public void setList(List<PaymentModel> payments)
        {
            List<string> productIdList = new List<string>();

            foreach (System.Collections.DictionaryEntry de in MasterData.productHb)
            {
                MProduct mProduct = (MProduct)de.Value;
                // Only products whose platform is exactly "android" are listed.
                if (mProduct.platform.Equals("android"))
                {
                    productIdList.Add(mProduct.product_id);
                }
            }

            // Sorting is by string, so "p10" comes before "p2".
            productIdList.Sort();

            foreach (string productId in productIdList)
            {
                // The table is indexed here by product_id, the same value that was collected
                // above.
                MProduct mProduct = (MProduct)MasterData.productHb[productId];

                string key = mProduct.product_id;
                // Products with no entry in paymentDic get no row.
                if (!PaymentManager.Instance().paymentDic.ContainsKey(key))
                {
                    continue;
                }

                GameObject item = (GameObject)Instantiate(Resources.Load("prefab/upgradePurchaseItem"));
                UpgradePurchaseItem upgradePurchaseItem = item.GetComponent<UpgradePurchaseItem>();
                upgradePurchaseItem.setItemData(mProduct, PaymentManager.Instance().paymentDic[key]);

                // Produces, for example, "upgradePurchaseItem" followed by the key; the format
                // call adds nothing to the plain concatenation.
                item.name = string.Format("upgradePurchaseItem" + key);

                item.transform.parent = grid.transform;
                // Scale and position are reset after reparenting; the grid sets the final layout.
                item.transform.localScale = new Vector3(1f, 1f, 1f);
                item.transform.localPosition = new Vector3(0, 0, 0);
            }

            // UIGrid lays out the new children on its next update.
            grid.repositionNow = true;
        }

        public void onClickOwnCoins()
        {
            // A new request component is added on each click; OnChargeBalanceCallback removes it
            // when the result arrives.
            BELChargeBalanceLogic logic = this.gameObject.AddComponent<BELChargeBalanceLogic>();
            logic.functionDel = OnChargeBalanceCallback;
            logic.launch = true;
        }

        public void OnChargeBalanceCallback(bool succeed, object obj)
        {
            // The component is removed on success and on failure, so the next click starts from a
            // fresh one.
            BELChargeBalanceLogic logic = this.gameObject.GetComponent<BELChargeBalanceLogic>();
            if (logic != null)
            {
                DestroyObject(logic);
            }
            if (succeed)
            {
                GameObject window = (GameObject)Instantiate(Resources.Load("prefab/UpgradePurchaseLogDlg"));
                UpgradePurchaseLogDlg upgradePurchaseLogDlg = window.GetComponent<UpgradePurchaseLogDlg>();

                // On success, obj is expected to be the balance response holding the paid and free
                // coin counts.
                BELChargeBalanceResponse responseData = obj as BELChargeBalanceResponse;
                upgradePurchaseLogDlg.SetValue(responseData.paid_coin, responseData.free_coin);

                SceneController.GetInstance().PushInWindowPopup(window, new Vector3(0, 0), new Vector3(1, 1, 1), null, false);
                SceneController.GetInstance().SetSelectdViewVisible(false);

            }
        }

        public void onClickPaymentItemsBtn()
        {
            GameObject window = (GameObject)Instantiate(Resources.Load("prefab/textDescriptionPop"));
            TextDecriptionPop textDecriptionPop = window.GetComponent<TextDecriptionPop>();

            textDecriptionPop.descriptStr = LanguageJP.ShopPurchase_PaymentItems_Description_Body_android;
            textDecriptionPop.titleStr = LanguageJP.ShopPurchase_PaymentItemsBtn_Second_Title;

            SceneController.GetInstance().PushInWindowPopup(window, new Vector3(0, 0), new Vector3(1, 1, 1), null, false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
        }

        public void onClickTransactionItemsBtn()
        {
            // Same description prefab as the payment-items button, filled with the
            // transaction-items text.
            GameObject window = (GameObject)Instantiate(Resources.Load("prefab/textDescriptionPop"));
            TextDecriptionPop textDecriptionPop = window.GetComponent<TextDecriptionPop>();

            textDecriptionPop.descriptStr = LanguageJP.ShopPurchase_TransactionItems_Description_Body_android;
            textDecriptionPop.titleStr = LanguageJP.ShopPurchase_TransactionItemsBtn_Second_Title;

            SceneController.GetInstance().PushInWindowPopup(window, new Vector3(0, 0), new Vector3(1, 1, 1), null, false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
        }

        /**
         * Method for notify which view to update.
         */
        public void OnClose()
        {

            PaymentLogicManager.Instance().needViewVisiable = null;

            // Without a notify object, closing only unregisters the view, and the screen stays in
            // place.
            if (this.notify != null)
            {
                // Destroy is deferred to the end of the frame, so the lines below still run on
                // this object.
                Destroy(this.gameObject);

                this.notify.SetActive(true);
                this.notify.GetComponent<BattleQuestMenuScript>().OnShopClose();
                this.notify = null;
            }
        }

        void Update()
        {
            // Escape closes the shop only when CheckHasPopup reports true and CheckHasPopupOnly
            // was false in the previous frame.
            if (Input.GetKeyDown(KeyCode.Escape) && SceneController.GetInstance().CheckHasPopup() && !lastFrameHasPopup)
            {
                OnClose();
            }
            lastFrameHasPopup = SceneController.GetInstance().CheckHasPopupOnly();
        }
    }
}
