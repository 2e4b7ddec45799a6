/*
 * Shows the production screen for a single equipment recipe. SetProduceEquipment is called right
 * after the prefab is pushed. It builds a special-layout preview row and stores the recipe, then
 * AddProduceMateial fills the material rows, coin cost, possible count and button state. A produce
 * tap either shows a tutorial result, shows a package-full popup, or attaches a
 * BELEquipmentProduceLogic component. That component's callback shows the result and has
 * RefreshData subtract the used materials and rebuild the rows. Input stays disabled from Start
 * until the move-in completes.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Scene.Common;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Scene.Tutorial;
using Game.Language;


namespace Game.Scene.Equipment
{
	public class EquipmentGenerateMaterialSelect : MoveAble
	{
		public UISprite btnProduce;
		public UISprite btnProduceUnable;
		
		public enum ControlTypeEunm {
			EquipmentEnhance		= 1,
			EquipmentGenerate		= 2,
		}


        const int Material_Count = 5;
		
		public GameObject upView;

		
		/// <summary>
		/// Holds the material rows currently shown. CleanList destroys and clears them before each
		/// rebuild.
		/// </summary>
		private List<EnhanceItem> eqGenerateMateriaItemList = new List<EnhanceItem>();

		
		private List<GameObject> itemList = new List<GameObject>();
		
		const int Count = 3;
		
		public UILabel canPrduceCount;
		
		public UILabel txtNeedCoin;
		
		public UILabel txtName1;
		public UILabel txtNeedNum1;
		public UILabel txtOwnNum1;
		
		public UILabel txtName2;
		public UILabel txtNeedNum2;
		public UILabel txtOwnNum2;
		
		public UILabel txtName3;
		public UILabel txtNeedNum3;
		public UILabel txtOwnNum3;
		
		public UILabel txtName4;
		public UILabel txtNeedNum4;
		public UILabel txtOwnNum4;
		
		public UILabel txtName5;
		public UILabel txtNeedNum5;
		public UILabel txtOwnNum5;

		private BEEquipment equipment;
        private ControlTypeEunm controlType;

		/// <summary>
		/// Disables user input until ViewMoveInComplete, registered here, turns it back on for this
		/// screen.
		/// </summary>
		public void Start()
		{

			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
			SceneController.GetInstance().DisableUserInterface(true);
			this.AddMoveEventHandler();
		}
		
		
		public void Initialize()
		{
		}

		/// <summary>
		/// isSpecialEffect must be set before SetProduceValue, because resetPosition reads it at
		/// the end of that call. Passing false leaves the preview row without a click handler.
		/// Instead its icon's collider and allowClick are re-enabled so a tap opens the details.
		/// The recipe is stored before AddProduceMateial, which reads this.equipment.
		/// </summary>
		public void SetProduceEquipment(BEEquipment equipmentProduce)
		{
			GameObject a = (GameObject)GameObject.Instantiate(Resources.Load("prefab/equipmentGenerateItem"));
			a.name = string.Format("equipmentItem_{0}",equipmentProduce.name);
			a.transform.parent = upView.transform;
			a.transform.localScale = new Vector3(1,1,1);
			a.transform.localPosition = new Vector3(0f,-10f,0);
			EquipmentGenerateItem script =  a.GetComponent<EquipmentGenerateItem>();
			script.isSpecialEffect = true;
			script.SetProduceValue(equipmentProduce, false);
			script.SetBackgroundVisible(false);
			script.SetItemSeparatorVisible(false);
			script.ShowNewAnmation(false);
			script.GetItem().allowClick = true;
			script.GetItem().gameObject.GetComponent<BoxCollider>().enabled = true;
			script.GetItem().itemClickFunc = OnItemClickCallback;

			this.equipment = equipmentProduce;
			this.Initialize();
            this.AddProduceMateial(equipmentProduce);
		}

        /// <summary>
        /// fromEquipmentProduce is set before SetEquipment so the detail view knows where it was
        /// opened from.
        /// </summary>
        public void OnItemClickCallback(ListItem item) {
            GameObject prefab = (GameObject)GameObject.Instantiate(Resources.Load("prefab/equipmentDetail"));
            prefab.name = "equipmentDetail";
            EquipmentDetail script = prefab.GetComponent<EquipmentDetail>();
            script.fromEquipmentProduce = true;
            script.SetEquipment(item.itemObject as BEEquipment, null);
            SceneController.GetInstance().PushPrefabWithName(prefab, LanguageJP.EquipmentDetail_Title);
        }

        /// <summary>
        /// Set on each produce tap. It is cleared only by ResetRequestStatus.
        /// </summary>
        bool isRequestPrduce;

        /**
         *装備製作 
         */
		public void OnBtnProduceClicked()
		{
            // Repeated taps are dropped until ResetRequestStatus runs 0.3 s later, and while a
            // produce request waits for its reply. On the tutorial path that reset is never
            // scheduled, so the button stays locked.
            if (isRequestPrduce == true || gameObject.GetComponent<BELEquipmentProduceLogic>() != null) return;
            isRequestPrduce = true;

            if (TutorialController.getInstance().isTutorialPlayer()) {
				EquipMentProduceForTutorial();
				return;
			}
			
			// If the owned equipment count has reached the capacity, for example 100 owned with a
			// limit of 100, a popup is shown and no request is made.
			if (BEInventoryManager.GetEquipmentInventoryCount()._total_amount 
            	<= BEEquipmentDataManager.GetAllEquipments().Count) 
            {
				GameObject a = (GameObject)GameObject.Instantiate(Resources.Load("prefab/PackageFullPopUp"));
				a.name = "packageFull";
				
				PackageFull packageFull = a.GetComponent<PackageFull>();
				packageFull.setType(PackageType.Equipment);
				
				SceneController.GetInstance().PushInWindowPopup(a, Vector3.zero, Vector3.one);
			} else {
				// The request is run by a component added to this object. Its presence also blocks
				// further taps until the result or error callback removes it.
				BELEquipmentProduceLogic equipmentProduce = gameObject.AddComponent<BELEquipmentProduceLogic>();
				equipmentProduce.equip = this.equipment;
				equipmentProduce.functionDel = this.EquipmentProduceCallback;
				if(!GlobalData.PlayerData.playerSignInResponseData.play_tutorials.item_clear) {
					// The tutorial handler is assigned with = and this screen's handler is then
					// added with +=, so in the tutorial case both run.
					equipmentProduce.errorCallBack = TutorialInventory.ErrorPopupCallBack;
				}
				equipmentProduce.errorCallBack += this.OnProduceErrorClosed;
                equipmentProduce.launch = true;
			}

            Invoke("ResetRequestStatus", 0.3f);
		}

        void ResetRequestStatus() {
            isRequestPrduce = false;
        }

        /// <summary>
        /// Removes the request component only if its launch flag has been cleared, which lets a
        /// later produce tap through the guard.
        /// </summary>
        void OnProduceErrorClosed() {
            BELEquipmentProduceLogic equipmentProduce = gameObject.GetComponent<BELEquipmentProduceLogic>();
            if (equipmentProduce != null && !equipmentProduce.launch) {
                Destroy(equipmentProduce);
            }
        }

        /**
         *Tutorial装備製作 
         */
		private void EquipMentProduceForTutorial()
		{
			// On the tutorial path the result comes from TutorialDataLoader rather than a request,
			// and the materials are not refreshed.
			new CriAtomSourceCreator().CreateSE("SE_010014");
			BEEquipment equip = TutorialDataLoader.GetEquipmentProduceResult(equipment);


			GameObject g = (GameObject)GameObject.Instantiate(Resources.Load("prefab/EquipmentGenerateResult"));
			g.name = "resultView";
			EquipmentGenerateResult equipmentGenerateResult = g.GetComponent<EquipmentGenerateResult>();
			equipmentGenerateResult.SetResultEquipment(equip);
			SceneController.GetInstance().PushInWindowPopup(g, new Vector3(0, 26, 0), Vector3.one);
		}

        /**
         * 装備製作  结果回调
         */
		void EquipmentProduceCallback(bool succeed, object obj){
			BELEquipmentProduceLogic equipmentProduce = gameObject.GetComponent<BELEquipmentProduceLogic>();
			if (equipmentProduce != null) {
				Destroy(equipmentProduce);
			}
			if (succeed) {
				if (obj != null)
				{
					new CriAtomSourceCreator().CreateSE("SE_010014");
					BEEquipment newEqui = obj as BEEquipment;
					// Records the recipe's receiptId as the player's changed item.
					PlayerSceneData.GetInstance().playerChangedItemId = equipment.receiptId;
					GameObject g = (GameObject)GameObject.Instantiate(Resources.Load("prefab/EquipmentGenerateResult"));
					g.name = "resultView";
					EquipmentGenerateResult equipmentGenerateResult = g.GetComponent<EquipmentGenerateResult>();
					equipmentGenerateResult.SetResultEquipment(newEqui);
					SceneController.GetInstance().PushInWindowPopup(g, new Vector3(0, 26, 0), Vector3.one);
					SceneController.GetInstance().UpdatePlayerData();
				}
				RefreshData();
			}
		}
		
		/**
		 * 窗口关闭
		 */
		public void OnBtnCancelClicked()
		{
			SceneController.GetInstance().PopPrefab(1);
		}
		
		public void RequestSuccessful(PopupButtonType buttonType)
		{
			SceneController.GetInstance().PopPrefab(1);
		}

		/// <summary>
		/// Rebuilding the rows without this would leave the old EnhanceItem objects under the grid.
		/// </summary>
		private void CleanList() {
			for (int i = 0; i < eqGenerateMateriaItemList.Count; i++) {
				EnhanceItem maItem = eqGenerateMateriaItemList[i];
				GameObject.Destroy(maItem.gameObject);
			}
			eqGenerateMateriaItemList.Clear();
		}

        /// <summary>
        /// The coin label turns red when the price is more than the player's money, and gold
        /// otherwise.
        /// </summary>
        public void AddProduceMateial(BEEquipment equipmentProduce) {
            this.txtNeedCoin.text = TextFormatter.CommaSeperatedNumberFromInt(equipmentProduce.productionOrForgePrice);
            if(equipmentProduce.productionOrForgePrice > PlayerData.playerSignInResponseData.player.money){
                this.txtNeedCoin.color	= new Color(1.0f,0.0f,0.0f);
            } else {
                this.txtNeedCoin.color	= new Color(0.8745f,0.7450f,0.0627f);
            }
            
            CleanList();
            // The grid is looked up by name in the whole scene, not under this object.
            GameObject gird = GameObject.Find("eqGenerateMaterialGrid");
            // produceCount starts at a cap of 99 and becomes the smallest whole number of batches
            // over all materials. For example, 7 owned of 2 needed gives 3, and 20 of 5 gives 4,
            // so the result is 3. Any short material sets it to 0, and a recipe with no materials
            // keeps 99.
            int produceCount = 99;
            List<BEEquipmentMaterial> materiaList = equipmentProduce.materials;
            if (materiaList != null && materiaList.Count > 0) {
                for (int i = 0; i < materiaList.Count; i++) {
                    BEEquipmentMaterial m = materiaList[i];
                    if (TutorialController.TutorialSecond(TutorialSecondPageType.InventoryTop) && TutorialConst.isEquipmentGenerateMaterialShow) { //强制修改
                        // During this tutorial step the owned count is overwritten in the material
                        // object itself, not only for display.
                        m.gainedNumber = TutorialDataLoader.getProduceMaterialsGainedNumber(m);
                    }
                    if (m.gainedNumber >= m.requiredNumber) { //计算所能制作的次数
                        int count = m.gainedNumber / m.requiredNumber;
                        if (count < produceCount) {
                            produceCount = count;
                        }
                    } else { //制作次数为0
                        produceCount = 0;
                    }

                    GameObject maItemObj = GameObject.Instantiate(Resources.Load("prefab/EnhanceItem")) as GameObject;
                    maItemObj.name = "eqGenerateMateriaItem" + i;
                    maItemObj.transform.parent = gird.transform;
                    maItemObj.transform.localScale = Vector3.one;
                    maItemObj.transform.localPosition = Vector3.zero;
                    EnhanceItem maItem = maItemObj.GetComponent<EnhanceItem>();
                    maItem.parent = maItemObj.transform;
                    maItem.SetItemData(m);
                    eqGenerateMateriaItemList.Add(maItem);

                }
				// Asks the UIGrid to lay out the newly added rows.
				gird.GetComponent<UIGrid>().repositionNow = true;
            }
			canPrduceCount.text = string.Format(LanguageJP.PrduceCountString, produceCount);
			
			// In the tutorial step the button is forced on and the flag is cleared, so this
			// override applies only to the first build. Otherwise, too few ingredients swap in the
			// unable button and hide the count. Too little money dims the button and disables its
			// collider instead.
			if (TutorialController.TutorialSecond(TutorialSecondPageType.InventoryTop) && TutorialConst.isEquipmentGenerateMaterialShow) {
				btnProduce.gameObject.SetActive(true);
				btnProduceUnable.gameObject.SetActive(false);
				canPrduceCount.gameObject.SetActive(true);
				TutorialConst.isEquipmentGenerateMaterialShow = false;
			}else if (!equipment.checkIngredientsEnough()) {
				btnProduce.gameObject.SetActive(false);
				btnProduceUnable.gameObject.SetActive(true);
				canPrduceCount.gameObject.SetActive(false);
			} else if (equipmentProduce.productionOrForgePrice > PlayerData.playerSignInResponseData.player.money) {
				canPrduceCount.gameObject.SetActive(false);
				btnProduce.spriteName = "commonBtnsmall_left_disabled";
				btnProduce.gameObject.GetComponent<BoxCollider>().enabled = false;
				btnProduce.color = new Color(1, 1, 1, 0.6f);
            }
		}
	
		/// <summary>
		/// Subtracts one batch's requirements from the local owned counts, for example 7 owned
		/// minus 2 needed leaves 5, and then rebuilds the material rows, count and button state.
		/// </summary>
		private void RefreshData()
		{
			if (this.equipment != null) {
                for (int i = 0; i < this.equipment.materials.Count; i++) {
                    this.equipment.materials[i].gainedNumber -= this.equipment.materials[i].requiredNumber;
                }

                this.AddProduceMateial(this.equipment);
			}
		}
	
	
		/// <summary>
		/// Both handlers are added on the SceneController singleton, so they stay subscribed until
		/// removed.
		/// </summary>
		public override void AddMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInStart +=new SceneController.OnMoveInStart(this.ViewMoveInStart);
			SceneController.GetInstance().onMoveInComplete +=new SceneController.OnMoveInComplete(this.ViewMoveInComplete);
		}
	
		public override void RemoveMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInStart -=new SceneController.OnMoveInStart(this.ViewMoveInStart);
			SceneController.GetInstance().onMoveInComplete -=new SceneController.OnMoveInComplete(this.ViewMoveInComplete);
		}

		public void ViewMoveInStart(GameObject go)
		{
			// The move events fire for any pushed view, so only this screen's own object is
			// handled.
			if (go != this.gameObject) {
				return;
			}
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow,false,0);
		}
	
		private void ViewMoveInComplete(GameObject go)
		{
			if (go != this.gameObject) {
				return;
			}
			// Unsubscribes after the first completed move-in, so input is re-enabled only once.
			SceneController.GetInstance().onMoveInComplete -=new SceneController.OnMoveInComplete(this.ViewMoveInComplete);
			SceneController.GetInstance().DisableUserInterface(false);
			//talk animation			
			if (TutorialController.TutorialSecond(TutorialSecondPageType.InventoryTop) 
				&& TutorialController.getInstance().currentPage == "0352") {
				TutorialInventory.Instance.MoveStep();
			}
		}
	
		void OnDestroy()
		{
			// Skips unsubscribing when no shared SceneController exists, so GetInstance is not
			// called here.
			if (SceneController.sharedInstance == null) {
				return;
			}
			this.RemoveMoveEventHandler();
		}
	}
}
