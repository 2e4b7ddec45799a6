/*
 * Drives the cooking screen for one dish. SetBEDishedToProduce shows the dish, builds one row per
 * ingredient and works out how many can be made. Each press of the produce button counts one more
 * dish, takes its coin cost off the local player money and recalculates what the ingredients still
 * allow. The presses pile up in dishCount and go out as one cook request when the scene controller
 * reports that the view will disappear. Only after that request succeeds does ViewDidDisappear
 * carry out the navigation stored in returnType.
 */
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Language;
using Game.Scene.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Scene.Cuisine
{
    public class CuisineProduce : MonoBehaviour
    {
        public UISprite itemShort;
        public UISprite itmeImage;
        public UISprite dishBtn;
        public UISprite dishBtnUnable;
        public UILabel itemName;
        public UILabel itemDescription;
        public UILabel itemCount;
        public UILabel btnTitle;
        public UILabel canPrduceCount;
        public UILabel payLabel;
        public GameObject produceEffect;

        /// <summary>
        /// Where the player asked to go when the view began to disappear; ViewWillDisappear stores
        /// it and ViewDidDisappear reads it once the cook request is done.
        /// </summary>
        private CommonReturnType returnType;
        private BEDish dishedToProduce;
        /// <summary>
        /// Stacks the player's existing copies of this dish take, fixed at setup; isPackageFull
        /// subtracts it so only newly opened stacks count against the inventory.
        /// </summary>
        private int dishStackCount;
        /// <summary>
        /// Dishes ordered in this view and not yet sent. Ingredient and item counts are shown as
        /// owned amounts minus this many dishes, because the owned numbers themselves are not
        /// changed here.
        /// </summary>
        private int dishCount;
        private System.Collections.Generic.List<EnhanceItem> dishedProducingIngredientItemList = new System.Collections.Generic.List<EnhanceItem>();
        /// <summary>
        /// Upper limit of presses, taken from the ingredients at setup and never above 99.
        /// </summary>
        private int canProduceTotalCount;
        /// <summary>
        /// Presses so far; it is compared against canProduceTotalCount and passed to isPackageFull
        /// as the pending amount.
        /// </summary>
        private int currentProduceTotalCount;

        // Use this for initialization
        void Start()
        {
           dishCount = 0;
            // Subscribed here and removed in OnDestroy; the move-out and disappear handlers are
            // only added once a dish has been set.
            SceneController.GetInstance().onMoveInStart += new SceneController.OnMoveInStart(ViewMoveInStart);
            UIEventListener.Get(dishBtn.gameObject).onClick = ProduceButtonClicked;
        }

        public void ViewMoveInStart(GameObject go)
        {
            // The scene controller raises this for whichever view is moving in, so calls for other
            // views are ignored.
            if (go != base.gameObject)
            {
                return;
            }

            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow, false, 0);
        }

        void OnDestroy()
        {
            // When the scene controller is already gone there is nothing left to unsubscribe from.
            if (SceneController.sharedInstance == null)
            {
                return;
            }
            // 移动完了以后的callback
            RemoveMoveEventHandler();
            // Removing a newly created delegate works because delegates for the same method on the
            // same object compare equal.
            SceneController.GetInstance().onMoveInStart -= new SceneController.OnMoveInStart(ViewMoveInStart);
        }

		/// <summary>
		/// 外部の情報を設定する
		/// </summary>
		public void SetBEDishedToProduce(BEDish dish)
		{
            // Must be called before any press. It stores the dish, fills the labels and ingredient
            // rows, sets the limits that ProduceButtonClicked and isPackageFull use, and then
            // subscribes the move-out and disappear handlers.
            dishedToProduce = dish;
            BEDish existingDish = BEDishDataManager.GetPlayerDishOfId(dishedToProduce.id);
            if (existingDish == null)
            {
                dishStackCount = 0;
            } 
            else
            {
                // Stacks are rounded up; for example, if STACK_LIMIT were 10, 25 owned copies
                // would take 3 stacks.
                dishStackCount = Mathf.CeilToInt((float)existingDish.gainedNumber / BEDish.STACK_LIMIT);
            }
            itemName.text = dish.name;
			itemDescription.text = dish.description;
            // The count label never shows more than 99.
            itemCount.text = string.Format("{0}", dishedToProduce.gainedNumber > 99 ? 99 : dishedToProduce.gainedNumber);
            SceneCommon.GetItemImage(ItemType.Dish, dish, ref itmeImage);
            itmeImage.MakePixelPerfect();
			payLabel.text = dish.cookMoneyRequired.ToString();
            //金足りない場合⇒赤く表示する！
            if (dish.cookMoneyRequired > PlayerData.playerSignInResponseData.player.money)
            {
                // Red marks a coin cost above the player's money; otherwise the label keeps its
                // normal yellow tone.
                payLabel.color = new Color(1f, 0f, 0f);
            } 
            else
            {
                payLabel.color = new Color(0.8745f, 0.745f, 0.0627f);
            }
            
            // Starts at the display cap of 99 and drops to the smallest owned/required ratio. With
            // ratios of 7/2 and 10/5, integer division gives 3 and 2, so 2 dishes can be made. A
            // dish with no ingredients keeps 99.
            int canProduce = 99;
            // Rows are parented to a grid found by name in the scene, so that object must exist
            // before this runs.
            GameObject dishedProducingIngredientsGrid = GameObject.Find("dishedProducingIngredientsGrid");
			for (int i = 0; i < dish.ingredients.Count; i ++)
			{
				BEDishedProducingIngredient ingredient = dish.ingredients[i];
                int ingredientCanProduce = ingredient.gainedNumber / ingredient.requiredNumber;
                if (ingredientCanProduce < canProduce)
                {
                    canProduce = ingredientCanProduce;
                }
                GameObject dishedProducingIngredientItem = (GameObject)Object.Instantiate(Resources.Load("prefab/EnhanceItem"));
                // The row name ends with the ingredient index; ProduceButtonClicked finds each row
                // again by this exact name, so the two must stay in step.
                dishedProducingIngredientItem.name = "dishedProducingIngredientItem" + i;
                dishedProducingIngredientItem.transform.parent = dishedProducingIngredientsGrid.transform;
				dishedProducingIngredientItem.transform.localScale = Vector3.one;
				dishedProducingIngredientItem.transform.localPosition = Vector3.zero;
				EnhanceItem dishedProducingIngredientItemComp = dishedProducingIngredientItem.GetComponent<EnhanceItem>();
                dishedProducingIngredientItemComp.parent = dishedProducingIngredientItem.transform;
                dishedProducingIngredientItemComp.SetItemData(ingredient);
                dishedProducingIngredientItemList.Add(dishedProducingIngredientItemComp);
            }
            canProduceTotalCount = canProduce;
            canPrduceCount.text = string.Format(LanguageJP.PrduceCountString, canProduce);
            // The shortage marker shows whenever checkIngredientsEnough is false.
            itemShort.gameObject.SetActive(!dish.checkIngredientsEnough());

            //料理素材の不足する場合⇒製造不可
            if (!dish.checkIngredientsEnough())
            {
                // The checks run in priority order: missing ingredients hide the button outright,
                // while lacking coins or a full inventory only dim it and turn off its collider.
                canPrduceCount.gameObject.SetActive(false);
                DisableProduceButton();
            }
            //料理素材は足りているが、金が足りない
            else if (dish.cookMoneyRequired > PlayerData.playerSignInResponseData.player.money)
            {
                canPrduceCount.gameObject.SetActive(false);
                DisableProduceButtonForCoin();
            }
            //料理素材は足りているが、所持料理が限界に達する
            else if (isPackageFull(0))
            {
                // isPackageFull(0) checks whether the copies already owned leave no room, before
                // any press.
                DisableProduceButtonForCoin();
            }
            // Attached only after a dish is set, since ViewWillDisappear uses dishedToProduce.
            AddMoveEventHandler();
		}
        /// <summary>
        /// 製造ボタンクリック時
        /// </summary>
		public void ProduceButtonClicked(GameObject button)
		{
            // Stops once the presses reach the count allowed at setup, even if the button is still
            // active.
            if (currentProduceTotalCount >= canProduceTotalCount)
            {
                return;
            }
            // dishCount and currentProduceTotalCount both rise by one for each accepted press.
            dishCount ++;
            currentProduceTotalCount ++;
            // Shows the owned count plus pending dishes, capped at 99.
            itemCount.text = string.Format("{0}", dishedToProduce.gainedNumber + dishCount > 99 ? 99 : dishedToProduce.gainedNumber + dishCount);

            bool canProduceRemain = true;
            int ableToProduceCount = 99;
            //クリック⇒お金を消費する
            PlayerData.playerSignInResponseData.player.money -= dishedToProduce.cookMoneyRequired;
            for (int i = 0; i < dishedToProduce.ingredients.Count; i++)
            {
                BEDishedProducingIngredient ingredient = dishedToProduce.ingredients[i];
				GameObject dishedProducingIngredientItem = GameObject.Find("dishedProducingIngredientItem" + i);
				GameObject ownNumLabel = dishedProducingIngredientItem.transform.FindChild("txtOwnItemNum").gameObject;
                // Amount left after the pending dishes. With 7 owned, 2 required and 2 presses, 3
                // remain, which is enough for 1 more. After a third press 1 remains, below the 2
                // required, so the row shows the shortage text and the limit becomes 0.
                int remain = ingredient.gainedNumber - dishCount* ingredient.requiredNumber;
                if (remain < ingredient.requiredNumber)
                {
                    canProduceRemain = false;
                    ownNumLabel.GetComponent<UILabel>().text = string.Format(LanguageJP.MaterialCount_String_Lack, remain);
                    ableToProduceCount = 0;
                } 
                else
                {
                    int canProduce = (ingredient.gainedNumber - dishCount * ingredient.requiredNumber) / ingredient.requiredNumber;
					ownNumLabel.GetComponent<UILabel>().text = string.Format(LanguageJP.MaterialCount_String, remain > 99 ? 99 : remain);
                    if (canProduce < ableToProduceCount)
                    {
                        ableToProduceCount = canProduce;
                    }
                }
            }

            // Shows the smallest remaining ratio, or 0 as soon as any ingredient falls short.
            canPrduceCount.text = string.Format(LanguageJP.PrduceCountString, ableToProduceCount);
            itemShort.gameObject.SetActive(!canProduceRemain);

            //料理素材の不足する場合⇒製造不可
            if (!canProduceRemain)
            {
                canPrduceCount.gameObject.SetActive(false);
                DisableProduceButton();
            } 
            else if (dishedToProduce.cookMoneyRequired > PlayerData.playerSignInResponseData.player.money)
            {
                canPrduceCount.gameObject.SetActive(false);
                // Coins are re-checked against the amount already reduced above, and unlike setup
                // the cost label also turns red here.
                payLabel.color = new Color(1f, 0f, 0f);
                DisableProduceButtonForCoin();
            }
            else if (isPackageFull(this.currentProduceTotalCount))
            {
                // The pending presses count as extra copies when checking for inventory room.
                DisableProduceButtonForCoin();
            }
            PlayProduceEffect();
		}

        void PlayProduceEffect()
        {
            produceEffect.SetActive (true);
			produceEffect.GetComponent<TweenScale>().ResetToBeginning();
			produceEffect.GetComponent<TweenScale>().Play();
			produceEffect.GetComponent<TweenAlpha>().ResetToBeginning();
			produceEffect.GetComponent<TweenAlpha>().Play();
        }

		public void OnEffectEnd()
		{
			produceEffect.SetActive(false);
        }

        /// <summary>
        /// Reports whether the inventory cannot hold this dish with produceCount more copies.
        /// Stacks newly opened by the extra copies are added to the counts from
        /// GetAllDishesOfPlayer(true) and GetAllPlayerIngredients(true) and compared with the
        /// inventory total. At equality it also counts as full when the total is an exact multiple
        /// of STACK_LIMIT, because the next copy would open a new stack. For example, if
        /// STACK_LIMIT were 10 with 25 owned and 5 pending, 30 still fits in 3 stacks, but at equal
        /// capacity 30 % 10 is 0, so it reports full.
        /// </summary>
        private bool isPackageFull(int produceCount)
        {
            int existingCount = 0;
            BEDish existingDish = BEDishDataManager.GetPlayerDishOfId(dishedToProduce.id);
            if (existingDish != null)
            {
                existingCount = existingDish.gainedNumber;
            }
            int dishTotalCount = existingCount + produceCount;
            int totalStack = Mathf.CeilToInt((float)dishTotalCount / BEDish.STACK_LIMIT);
            int neededStack = totalStack - dishStackCount + BEDishDataManager.GetAllDishesOfPlayer(true).Count + BEDishDataManager.GetAllPlayerIngredients(true).Count;
            if (BEInventoryManager.GetItemInventoryCount()._total_amount < neededStack || (BEInventoryManager.GetItemInventoryCount()._total_amount == neededStack && dishTotalCount % BEDish.STACK_LIMIT == 0))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Used when ingredients run out: it swaps in the unavailable button sprite and hides the
        /// produce count.
        /// </summary>
        private void DisableProduceButton()
        {
            dishBtn.gameObject.SetActive(false);
            dishBtnUnable.gameObject.SetActive(true);
            canPrduceCount.gameObject.SetActive(false);
        }

        /// <summary>
        /// Leaves the button visible but dimmed to 60% alpha with its collider off, so clicks no
        /// longer arrive; used for both missing coins and a full inventory.
        /// </summary>
        private void DisableProduceButtonForCoin()
        {
            dishBtn.spriteName = "commonBtnsmall_left_disabled";
            dishBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
            dishBtn.color = new Color(1f, 1f, 1f, 0.6f);
        }
        // 移動イベントのコールバック処理の設定
        void AddMoveEventHandler()
        {
            // 移動完了以後のイベントハンドラ
            SceneController.GetInstance().onMoveOutStart += new SceneController.OnMoveOutStart(ViewMoveOutStart);
            SceneController.GetInstance().viewWillDisappearCallback += new SceneController.ViewWillDisappearCallback(ViewWillDisappear);
        }

        // 移動イベントのコールバック処理の解除
        void RemoveMoveEventHandler()
        {
            SceneController.GetInstance().onMoveOutStart -= new SceneController.OnMoveOutStart(ViewMoveOutStart);
            SceneController.GetInstance().viewWillDisappearCallback -= new SceneController.ViewWillDisappearCallback(ViewWillDisappear);
        }

        public void ViewMoveOutStart(UnityEngine.GameObject go)
        {
            if (go != base.gameObject)
            {
                return;
            }

			// Once this view starts moving out, its move-out and disappear handlers are dropped.
			RemoveMoveEventHandler();
        }

        public void ViewWillDisappear(CommonReturnType type)
        {
            // Kept so the navigation can be replayed after the cook request returns.
            returnType = type;
            // With no presses there is nothing to send, so navigation goes ahead at once.
            if (dishCount > 0)
            {
                RequestDishCook(dishCount, dishedToProduce);
            } 
            else
            {
                ViewDidDisappear();
            }
        }

        private void RequestDishCook(int dishCount, BEDish dishedToProduce)
        {
            // The request runs in a component added to this object, with its callback, dish and
            // amount set before launch; DishCookCallback removes it again.
            BELDishCookLogic dishCookLogic = base.gameObject.AddComponent<BELDishCookLogic>();
            dishCookLogic.functionDel = DishCookCallback;
            dishCookLogic.dish = dishedToProduce;
            dishCookLogic.amount = dishCount;
            dishCookLogic.launch = true;
        }

        private void DishCookCallback(bool succeed, object obj)
        {
            // The request component is removed whatever the outcome. Navigation continues only
            // when succeed is true; otherwise the view stays where it is.
            BELDishCookLogic dishCookLogic = base.gameObject.GetComponent<BELDishCookLogic>();
            if(dishCookLogic != null)
            {
                Destroy(dishCookLogic);
            }
            if (succeed)
            {
                ViewDidDisappear();
            }
        }

        private void ViewDidDisappear()
        {
            // Unsubscribed first, so the header or footer action triggered below can no longer
            // reach ViewWillDisappear on this object.
            SceneController.GetInstance().viewWillDisappearCallback -= new SceneController.ViewWillDisappearCallback(ViewWillDisappear);
            // Replays the header return or footer tab the player chose; any other return type does
            // nothing.
            switch(returnType)
            {
            case CommonReturnType.HeaderReturn:
                GameObject header = GameObject.Find("header");
                header.GetComponent<Header>().OnReturnButtonClicked();
                break;
            case CommonReturnType.FooterQuest:
                header = GameObject.Find("footer");
                header.GetComponent<Footer>().OnQuestClicked();
                break;
            case CommonReturnType.FooterInventry:
                header = GameObject.Find("footer");
                header.GetComponent<Footer>().OnInventryClicked();
                break;
            case CommonReturnType.FooterShop:
                header = GameObject.Find("footer");
                header.GetComponent<Footer>().OnShopClicked();
                break;
            case CommonReturnType.FooterUnit:
                header = GameObject.Find("footer");
                header.GetComponent<Footer>().OnUnitClicked();
                break;
            case CommonReturnType.FooterFriend:
                header = GameObject.Find("footer");
                header.GetComponent<Footer>().OnFriendClicked();
                break;
            case CommonReturnType.FooterGacha:
                header = GameObject.Find("footer");
                header.GetComponent<Footer>().OnGachaClicked();
                break;
            case CommonReturnType.FooterMypage:
                header = GameObject.Find("footer");
                header.GetComponent<Footer>().OnMypageClicked();
                break;
            default:
                break;
            }
        }
    }
}
