/*
 * One row in the coin purchase list. setItemData fills the row from a product master record and
 * its payment model. The bonus text comes from a product bonus for this product whose time window
 * contains the current server time. A click plays a scale-and-fade copy of the icon and passes the
 * stored payment model to PaymentLogicManager's age check.
 */
using UnityEngine;
using System.Collections;
using Game.Scene.Common;
using Game.Language;
using Game.BusinessEntities;
using Game.MasterEntities;
using Game.GlobalData;

namespace Game.Scene.Shop
{
    public class UpgradePurchaseItem : MonoBehaviour
    {
        /// <summary>
        /// Defaults to OnItemClick through the constructor; it is hidden from the inspector, so it
        /// can only be set from code.
        /// </summary>
        [HideInInspector]
        public OnItemClickCallback OnItemClickEvent;
        
        public UILabel lblName;
        public UILabel lblBonus;
        public UILabel lblPayCoinNum;
        public UILabel lblFreeCoinNum;
        public UILabel lblTotalNum;

        public UILabel lblAmount;

        public UILabel lblAdditionSign;
        public UILabel lblFreeDes;
        public UILabel lblFreeCoin;
        public UILabel lblTotalText;

        public GameObject icon;

        public delegate void OnItemClickCallback();

        /// <summary>
        /// Stored by setItemData and passed on when clicked; a click before setItemData passes
        /// null.
        /// </summary>
        PaymentModel paymentModel;

        public UpgradePurchaseItem()
        {
            OnItemClickEvent = OnItemClick;
        }

        public void setItemData(MProduct mProduct, PaymentModel model)
        {
            paymentModel = model;

            string desc = GetDispText(mProduct);
            lblBonus.GetComponent<UILabel>().text = desc;

            lblName.GetComponent<UILabel>().text = mProduct.name;

            lblPayCoinNum.GetComponent<UILabel>().text = mProduct.additional_paid_coin.ToString();

			if(mProduct.additional_free_coin>0)
			{
                lblFreeCoinNum.gameObject.SetActive(true);
	            lblFreeCoinNum.GetComponent<UILabel>().text = mProduct.additional_free_coin.ToString();
			}
			else
			{
                // With no free coins, the plus sign, free-coin description and free-coin label are
                // hidden along with the count, so the row shows only the paid amount.
                lblFreeCoinNum.gameObject.SetActive(false);
                lblAdditionSign.gameObject.SetActive(false);
                lblFreeDes.gameObject.SetActive(false);
                lblFreeCoin.gameObject.SetActive(false);
			}

            string text = (mProduct.additional_paid_coin + mProduct.additional_free_coin).ToString();

            lblTotalNum.GetComponent<UILabel>().text = string.Format(LanguageJP.ShopPurchase_Item_Total_Num_Unit, text);
            Vector3 vec = this.lblTotalText.transform.localPosition;
            // Shifts the total caption to fit the number's width. A 3-digit total leaves it in
            // place, "1200" moves it 25 units right, and "50" moves it 25 units left.
            vec.x -= (3 - text.Length) * 25;
            this.lblTotalText.transform.localPosition = vec;

            lblAmount.GetComponent<UILabel>().text = model.formatePrice;

        }

        public void OnItemClick()
        {
            ClickEffect();

            PaymentLogicManager.Instance().ItemAgeCheck(paymentModel);
        }

        private void ClickEffect()
        {
            // The copy gets the same parent and local position as the icon, and one higher depth,
            // so it draws exactly over the original.
            GameObject iconCopy = (GameObject)Instantiate(icon);
            iconCopy.transform.parent = icon.gameObject.transform.parent;
            iconCopy.transform.localPosition = icon.transform.localPosition;
            iconCopy.SetActive(true);

            UISprite sprite = iconCopy.GetComponent<UISprite>();
            sprite.depth = sprite.depth + 1;

            TweenScale tweenScale = iconCopy.AddComponent<TweenScale>();
            tweenScale.to = new Vector3(2f, 2f, 1f);
            tweenScale.duration = 0.3f;
            tweenScale.style = UITweener.Style.Once;
            // The copy is destroyed when the scale tween ends. The alpha tween has the same 0.3
            // second duration, so the fade has also finished by then.
            tweenScale.AddOnFinished(() => {
                Destroy(iconCopy);
            });
            tweenScale.Play();

            TweenAlpha tweenAlpha = iconCopy.AddComponent<TweenAlpha>();
            tweenAlpha.to = 0;
            tweenAlpha.duration = 0.3f;
            tweenAlpha.style = UITweener.Style.Once;
            tweenAlpha.Play();
        }
        
        /// <summary>
        /// Scans every product bonus. It returns the first match, in red markup, that is active and
        /// has display text, otherwise an empty string. Hashtable order is not defined, so if
        /// several bonuses are active for one product, which one is returned is not fixed.
        /// </summary>
        public string GetDispText(MProduct product)
		{
			foreach(System.Collections.DictionaryEntry de in MasterData.productBonusHb)
			{
				MProductBonus pb = (MProductBonus)(de.Value);
				if(product.ID == pb.product_id)
				{
                    int sev = PlayerData.GetCurrentSeverTime();
                    // The comparisons are strict, so a server time exactly equal to start_at or
                    // end_at does not count as inside the window.
                    if (sev > SceneCommon.ConvertDateStringToInt(pb.start_at) && sev < SceneCommon.ConvertDateStringToInt(pb.end_at) && !string.IsNullOrEmpty(pb.display_text))
					{
                        return "[FF0000]" + pb.display_text;
					}
				}
			}
			return string.Empty;
		}
    }
}
