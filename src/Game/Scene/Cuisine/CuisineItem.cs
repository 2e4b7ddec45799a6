/*
 * Drives one row of the dish list. SetBEDishedToProduce fills the row from a BEDish and keeps the
 * dish for later. ClickedCuisineCell checks the click gate and inventory space before opening the
 * production screen for that dish, and ShowNewAnmation hides or animates the new-dish label.
 * CuisineList creates the rows and sets allowClick.
 */
using UnityEngine;
using Game.GlobalData;
using Game.Language;
using Game.Scene.Common;
using Game.BusinessEntities;

namespace Game.Scene.Cuisine
{
    /// <summary>
    /// CuisineItem用户界面表示的各成本项
    /// </summary>
    public class CuisineItem : MonoBehaviour
    {
        public UISprite itemShort;
        public UISprite itmeImage;
        public UILabel itemName;
        public UILabel itemDescription;
        public UILabel itemCount;
        public UILabel txtNewFlag;

        /// <summary>
        /// Dish shown by this row; set in SetBEDishedToProduce, which must run before a click
        /// reaches ClickedCuisineCell.
        /// </summary>
        private BEDish dishedToProduce;
        private CommonWordAnimation wordAnimation;

        [HideInInspector]
        public bool allowClick;

        void Start()
        {
            
        }

        public void SetBEDishedToProduce(BEDish dish)
        {
            dishedToProduce = dish;
            // The short marker is shown when checkIngredientsEnough returns false.
            itemShort.gameObject.SetActive(!dish.checkIngredientsEnough());
            itemName.text = dish.name;
            itemDescription.text = dish.description;
            // Counts of 100 or more display as 99; lower counts show as they are, e.g. 42 shows
            // 42.
            itemCount.text = (dish.gainedNumber >= 100) ? "99" : dish.gainedNumber.ToString();

            SceneCommon.GetItemImage(ItemType.Dish, dish, ref itmeImage);
            itmeImage.MakePixelPerfect();
        }

        /// <summary>
        /// CuisineItemがクリックされる事後の処理
        /// </summary>
        public void ClickedCuisineCell()
        {
            if (!allowClick)
                return;

            CriAtomSourceCreator bgmCreator = new CriAtomSourceCreator();
            bgmCreator.CreateSE("SE_010001");

            var dishCount = BEDishDataManager.GetAllDishesOfPlayer(true).Count + BEDishDataManager.GetAllPlayerIngredients(true).Count;

            if (dishedToProduce.checkIngredientsEnough())
            {
                // The full-package popup is shown only for dishes with enough ingredients. It
                // appears when _total_amount is below the player's dish count plus ingredient
                // count, or equal to it while gainedNumber is a multiple of BEDish.STACK_LIMIT,
                // including zero. Dishes lacking ingredients skip this check and open the
                // production screen directly.
                if (BEInventoryManager.GetItemInventoryCount()._total_amount < dishCount ||
                (BEInventoryManager.GetItemInventoryCount()._total_amount == dishCount && dishedToProduce.gainedNumber % BEDish.STACK_LIMIT == 0))
                {
                    
                    //pakage is full
                    GameObject popup = (GameObject)Instantiate(Resources.Load("prefab/PackageFullPopUp"));
                    popup.name = "packageFull";
                    PackageFull packfull = popup.GetComponent<PackageFull>();
                    packfull.setType(PackageType.Item);
                    SceneController.GetInstance().PushInWindowPopup(popup, Vector3.zero, Vector3.one);
                    return;
                }
            }

           cuisineProduce();

        }

        private void cuisineProduce()
        {
            GameObject prefab = (GameObject)Instantiate(Resources.Load("prefab/CuisineProduce"));
            prefab.name = "cuisineProduce";
            prefab.GetComponent<CuisineProduce>().SetBEDishedToProduce(dishedToProduce);
            SceneController.GetInstance().PushPrefabWithName(prefab, LanguageJP.CuisineProduce_Title);
        }

        //新料理の場合、表示処理を行う。
        public void ShowNewAnmation(bool visble)
        {
            if (!visble)
            {
                txtNewFlag.gameObject.SetActive(false);
                return;
            }

            // The animation component is fetched or added and then configured once; later calls
            // with visble true do nothing further.
            if (wordAnimation == null)
            {
                wordAnimation = base.gameObject.GetComponent<CommonWordAnimation>();
                if (wordAnimation == null)
                {
                    wordAnimation = base.gameObject.AddComponent<CommonWordAnimation>();
                }
                wordAnimation.gapWidth = 13;
                wordAnimation.loopInterval = 2.5f;
                wordAnimation.setWordString_jump(txtNewFlag, false);
            }
        }
    }
}
