/*
 * Runs the equipment enhancement screen. SetProduceEquipment builds the shown equipment, its stat
 * and level previews, the coin cost, the base success rate and the material rows, then sets
 * whether the enhance button works. OnSelectItemReBack applies or removes a rate-up item and
 * recomputes the displayed and stored rate. OnBtnEnhanceClicked attaches a forge logic component
 * that carries the equipment and chosen item, and OnEnhanceCallback removes it and pushes a result
 * animation. RefreshBaseEquipment tears down the shown item and rebuilds the screen for new
 * equipment data, and OnDestroy releases spawned objects and scene controller subscriptions.
 */
using System;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Language;
using Game.Scene.Common;
using Game.Scene.Tutorial;
using Game.Util;
using UnityEngine;

namespace Game.Scene.Equipment
{
	public class EquipmentGenerateEnhance : MonoBehaviour
	{
		public GameObject upView;

		public UISprite btnEnhance;

		public UISprite btnEnhanceUnable;

		public UILabel txtNeedCoin;

		public Transform itemCon;

		public UILabel percentLabel;

		public UILabel percentLabel2;

		public UILabel remarklabel;

		public UILabel successRateLabel;

		public GameObject centerUnder;

		public UILabel currentLevel;

		public UILabel lbToLevel;

		private List<UILabel> materialPropertyList;

		/// <summary>
		/// Material row components spawned by AddProduceMateial. CleanList destroys their game
		/// objects and empties the list before each rebuild and on destroy.
		/// </summary>
		private List<EnhanceItem> enhanceItemList = new List<EnhanceItem>();

		/// <summary>
		/// The equipment on display. SetProduceEquipment assigns it before SetEquipmentSuccessRate
		/// reads it.
		/// </summary>
		private BEEquipment equipment;

		/// <summary>
		/// Cell spawned for the chosen rate-up item, or null when none is chosen. Whether it exists
		/// decides if the item list offers a remove button.
		/// </summary>
		private GameObject gemItem;

		/// <summary>
		/// Rate-up item sent with the forge request. CleanSelectGemItem clears it.
		/// </summary>
		private BEEquipmentItem upItem;

		/// <summary>
		/// Spawned equipment display. ViewMoveInComplete updates its favorite icon and
		/// RefreshBaseEquipment destroys it.
		/// </summary>
		private GameObject baseItem;

		/// <summary>
		/// Fractional rate passed to the result animation. SetProduceEquipment sets it to the
		/// equipment's own rate, and OnSelectItemReBack replaces it with base plus item rate,
		/// capped at 1.
		/// </summary>
		private float successRate;

		/// <summary>
		/// Base rate from SetEquipmentSuccessRate: the campaign rate while a campaign runs,
		/// otherwise the equipment's own rate.
		/// </summary>
		private float equipmentSuccessRate;

		/// <summary>
		/// Short repeat-tap guard, set by OnBtnEnhanceClicked and cleared by ResetRequestStatus.
		/// </summary>
		private bool isRequestEnahnce;

		public EquipmentGenerateEnhance()
		{
			this.materialPropertyList = new List<UILabel>();
		}

		/// <summary>
		/// OnDestroy removes these handlers with new delegates of the same target and method, which
		/// C# delegate removal matches.
		/// </summary>
		public void Start()
		{
			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
			SceneController.GetInstance().onMoveInStart += new SceneController.OnMoveInStart(this.ViewMoveInStart);
			SceneController.GetInstance().onMoveInComplete += new SceneController.OnMoveInComplete(this.ViewMoveInComplete);
		}

		public void ViewMoveInStart(GameObject go)
		{
			// Every view's move-in reaches this handler, so it returns unless the moving view is
			// this screen.
			if (go != base.gameObject)
			{
				return;
			}
			if (SceneController.sharedInstance != null)
			{
				SceneController.GetInstance().disableAndroidBack = false;
			}
			if (TutorialController.TutorialSecond(TutorialSecondPageType.InventoryTop))
			{
				// Only the two listed tutorial pages advance a step here. Other pages leave the
				// tutorial where it is.
				string currentPage = TutorialController.getInstance().currentPage;
				if (currentPage == "1430" || currentPage == "1431")
				{
					TutorialInventory.Instance.MoveStep();
				}
			}
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow, false, 0);
		}

		public void ViewMoveInComplete(GameObject go)
		{
			if (go != base.gameObject)
			{
				return;
			}
			// After a screen that changed this equipment, the entry is reloaded by id and type,
			// but only its favorite flag is copied and shown on the display.
			if (this.equipment != null && this.equipment.id == PlayerSceneData.GetInstance().playerChangedItemId)
			{
				BEEquipment latestEquipment = BEEquipment.EquipmentFromIdAndType(this.equipment.id, this.equipment.type);
				this.equipment.is_favorite = latestEquipment.is_favorite;
				this.baseItem.GetComponent<EquipmentGenerateItem>().itemScript.favoriteIcon.gameObject.SetActive(this.equipment.is_favorite);
			}
		}

		/// <summary>
		/// Hooks the tap under the center. SetProduceEquipment calls this outside the tutorial, and
		/// RefreshBaseEquipment unhooks it first so a rebuild does not add the handler twice.
		/// </summary>
		public void Initialize()
		{
			if (this.centerUnder != null)
			{
				this.centerUnder.GetComponent<UIEventListener>().onClick += new UIEventListener.VoidDelegate(this.OnCenterUnderClick);
			}
		}

		/// <summary>
		/// Destroys each row's game object, then empties the list so no destroyed references stay
		/// behind.
		/// </summary>
		private void CleanList()
		{
			for (int i = 0; i < this.enhanceItemList.Count; i++)
			{
				EnhanceItem enhanceItem = this.enhanceItemList[i];
				UnityEngine.Object.Destroy(enhanceItem.gameObject);
			}
			this.enhanceItemList.Clear();
		}

		/// <summary>
		/// Plays a sound and pushes the rate-up item list, with this screen as its forge reference
		/// and the items from GetAllForgeSucceesRateUpItems(true).
		/// </summary>
		private void OnCenterUnderClick(GameObject go)
		{
			new CriAtomSourceCreator().CreateSE("SE_010001");
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/EquipmentQualityUpItemList"));
			gameObject.GetComponent<EquipmentQualityUpItemList>().forge = this;
			gameObject.GetComponent<EquipmentQualityUpItemList>().itemList = BEItemManager.GetAllForgeSucceesRateUpItems(true);
			gameObject.GetComponent<EquipmentQualityUpItemList>().needRemoveButton = (this.gemItem != null);
			SceneController.GetInstance().PushPrefabWithName(gameObject, LanguageJP.EquipmentQualityUpItemTitle, false);
		}

		public void SetProduceEquipment(BEEquipment equipmentProduce)
		{
			// Spawns the equipment display under upView at a fixed offset and makes it clickable,
			// so OnItemClickCallback can open its detail.
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/equipmentGenerateItem"));
			gameObject.name = string.Format("equipmentItem_{0}", equipmentProduce.name);
			gameObject.transform.parent = this.upView.transform;
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.localPosition = new Vector3(0f, -12f, 0f);
			this.baseItem = gameObject;
			EquipmentGenerateItem component = gameObject.GetComponent<EquipmentGenerateItem>();
			component.SetProduceValue(equipmentProduce, false);
			component.SetBackgroundVisible(false);
			component.SetItemSeparatorVisible(false);
			component.ShowNewAnmation(false);
			component.GetItem().allowClick = true;
			component.GetItem().gameObject.GetComponent<BoxCollider>().enabled = true;
			component.GetItem().itemClickFunc = new ListItem.ItemClickCallback(this.OnItemClickCallback);
			component.txtINT.gameObject.SetActive(true);
			component.txtMen.gameObject.SetActive(true);
			component.txtSTR.gameObject.SetActive(true);
			component.txtVIT.gameObject.SetActive(true);
			// Each of the four stats gets an arrow and a next-level preview only when the next
			// value is higher. For example, INT 40 with next 45 shows the arrow and 45, while a
			// next value of 40 hides the arrow and clears the text.
			if (equipmentProduce.GetNextLevelINT() > equipmentProduce.intl)
			{
				component.txtINTOri.transform.FindChild("arrow").gameObject.SetActive(true);
				component.txtINT.color = Color.white;
				component.txtINT.text = string.Format("[00ffe4]{0}[-]", equipmentProduce.GetNextLevelINT());
			}
			else
			{
				component.txtINTOri.transform.FindChild("arrow").gameObject.SetActive(false);
				component.txtINT.text = string.Empty;
			}
			if (equipmentProduce.GetNextLevelMEN() > equipmentProduce.men)
			{
				component.txtMenOri.transform.FindChild("arrow").gameObject.SetActive(true);
				component.txtMen.color = Color.white;
				component.txtMen.text = string.Format("[00ffe4]{0}[-]", equipmentProduce.GetNextLevelMEN());
			}
			else
			{
				component.txtMenOri.transform.FindChild("arrow").gameObject.SetActive(false);
				component.txtMen.text = string.Empty;
			}
			if (equipmentProduce.GetNextLevelSTR() > equipmentProduce.str)
			{
				component.txtSTROri.transform.FindChild("arrow").gameObject.SetActive(true);
				component.txtSTR.color = Color.white;
				component.txtSTR.text = string.Format("[00ffe4]{0}[-]", equipmentProduce.GetNextLevelSTR());
			}
			else
			{
				component.txtSTROri.transform.FindChild("arrow").gameObject.SetActive(false);
				component.txtSTR.text = string.Empty;
			}
			if (equipmentProduce.GetNextLevelVIT() > equipmentProduce.vit)
			{
				component.txtVITOri.transform.FindChild("arrow").gameObject.SetActive(true);
				component.txtVIT.color = Color.white;
				component.txtVIT.text = string.Format("[00ffe4]{0}[-]", equipmentProduce.GetNextLevelVIT());
			}
			else
			{
				component.txtVITOri.transform.FindChild("arrow").gameObject.SetActive(false);
				component.txtVIT.text = string.Empty;
			}
			this.txtNeedCoin.text = TextFormatter.CommaSeperatedNumberFromInt(equipmentProduce.productionOrForgePrice);
			// The cost turns red when it exceeds the player's money and stays gold-toned
			// otherwise.
			if (equipmentProduce.productionOrForgePrice > GlobalData.PlayerData.playerSignInResponseData.player.money)
			{
				this.txtNeedCoin.color = new Color(1f, 0f, 0f);
			}
			else
			{
				this.txtNeedCoin.color = new Color(0.8745f, 0.745f, 0.0627f);
			}
			// Below max level, level 3 shows "3" with a target of 4. At max, "MAX" replaces the
			// number and the target label is hidden.
			if (equipmentProduce.lv < equipmentProduce.maxLv)
			{
				this.currentLevel.text = equipmentProduce.lv.ToString();
				this.lbToLevel.gameObject.SetActive(true);
				this.lbToLevel.text = string.Format("[00ffe4]{0}[-]", equipmentProduce.lv + 1);
			}
			else
			{
				this.currentLevel.text = "MAX";
				this.lbToLevel.gameObject.SetActive(false);
			}
			// The equipment must be stored before SetEquipmentSuccessRate, which reads it. The
			// label then shows the rate times 100, so 0.35 shows as 35.
			this.equipment = equipmentProduce;
			this.SetEquipmentSuccessRate();
			this.percentLabel.text = equipmentSuccessRate * 100f + string.Empty;
			// This takes the equipment's own rate, not the campaign rate just displayed, unless
			// OnSelectItemReBack later replaces it.
			this.successRate = equipmentProduce.successRate;
			// During the enhance tutorial step, the first rate-up item is preselected and
			// Initialize is skipped, so the center tap stays unhooked.
			if (TutorialController.TutorialSecond(TutorialSecondPageType.InventoryTop) && TutorialConst.isEquipmentGenerateEnhance)
			{
				List<BEEquipmentItem> allForgeSucceesRateUpItems = BEItemManager.GetAllForgeSucceesRateUpItems(true);
				if (allForgeSucceesRateUpItems.Count > 0)
				{
					BEEquipmentItem item = allForgeSucceesRateUpItems[0];
					this.OnSelectItemReBack(item);
				}
			}
			else
			{
				this.Initialize();
			}
			this.AddProduceMateial(equipmentProduce);
		}

		public void OnItemClickCallback(ListItem item)
		{
			// Opens the detail screen for the clicked item's equipment, with fromUnitCompose set.
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/equipmentDetail"));
			gameObject.name = "equipmentDetail";
			EquipmentDetail component = gameObject.GetComponent<EquipmentDetail>();
			component.fromUnitCompose = true;
			component.SetEquipment(item.itemObject as BEEquipment, null);
			SceneController.GetInstance().PushPrefabWithName(gameObject, LanguageJP.EquipmentDetail_Title, false);
		}

		public void OnBtnEnhanceClicked()
		{
			if (this.isRequestEnahnce || base.gameObject.GetComponent<BELEquipmentForgeLogic>() != null)
			{
				return;
			}
			this.isRequestEnahnce = true;
			// A new forge logic component is added on every accepted tap. The reply removes it
			// again with GetComponent.
			BELEquipmentForgeLogic forgeLogic = base.gameObject.AddComponent<BELEquipmentForgeLogic>();
			forgeLogic.equip = this.equipment;
			forgeLogic.item = this.upItem;
			forgeLogic.functionDel = new BELGeneralAPILogic.FunctionDel(this.OnEnhanceCallback);
			// The tutorial error callback is attached only while the item tutorial is unfinished.
			// The += below adds this screen's handler after it, so both run in that order.
			if (!GlobalData.PlayerData.playerSignInResponseData.play_tutorials.item_clear)
			{
				forgeLogic.errorCallBack = new BELGeneralAPILogic.ErrorPopupCallBackFunc(TutorialInventory.ErrorPopupCallBack);
			}
			forgeLogic.errorCallBack += new BELGeneralAPILogic.ErrorPopupCallBackFunc(this.OnEnhanceErrorClosed);
			forgeLogic.launch = true;
			// The flag blocks repeat taps for 0.3 seconds. A pending forge logic component blocks
			// them until the server replies or its error popup closes without sending again.
			base.Invoke("ResetRequestStatus", 0.3f);
		}

		/// <summary>
		/// Called by name through Invoke, so renaming it would silently stop the delayed reset.
		/// </summary>
		private void ResetRequestStatus()
		{
			this.isRequestEnahnce = false;
		}

		private void OnEnhanceErrorClosed()
		{
			// Removes the pending component only when its launch flag is false. A component that
			// is still launched stays, and it keeps blocking the button.
			BELEquipmentForgeLogic component = base.gameObject.GetComponent<BELEquipmentForgeLogic>();
			if (component != null && !component.launch)
			{
				UnityEngine.Object.DestroyObject(component);
			}
		}

		public void OnBtnCancelClicked()
		{
			SceneController.GetInstance().PopPrefab(1);
		}

		public void OnEnhanceCallback(bool succeed, object obj)
		{
			// Removing the component first lets OnBtnEnhanceClicked accept a later tap.
			BELEquipmentForgeLogic component = base.gameObject.GetComponent<BELEquipmentForgeLogic>();
			if (component != null)
			{
				UnityEngine.Object.DestroyObject(component);
			}
			if (succeed)
			{
				// The collider is switched off after a reply, so no further request can start from
				// this screen.
				this.btnEnhance.gameObject.GetComponent<BoxCollider>().enabled = false;
				// Records the id so ViewMoveInComplete reloads the favorite flag when this screen
				// shows again.
				PlayerSceneData.GetInstance().playerChangedItemId = this.equipment.id;
				string title = string.Empty;
				bool isSuccess = true;
				BEEquipment equipment;
				// A non-null obj is the leveled-up equipment. Null means the attempt failed, so
				// the unchanged equipment serves as the result.
				if (obj != null)
				{
					isSuccess = true;
					title = LanguageJP.EquipmentSucceed_Title;
					equipment = (obj as BEEquipment);
				}
				else
				{
					isSuccess = false;
					title = LanguageJP.EquipmentFailed_Title;
					equipment = this.equipment;
				}
				GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/EquipmentEnhanceAnimation"));
				gameObject.name = "animationView";
				EquipmentEnhanceAnimation animation = gameObject.GetComponent<EquipmentEnhanceAnimation>();
				// The animation gets the old equipment, the result, the outcome and the rate that
				// was displayed.
				animation.SetResultEquipment(this.equipment, equipment, true, isSuccess, this.successRate);
				SceneController.GetInstance().PushPrefabWithName(gameObject, string.Empty, false);
				SceneController.GetInstance().UpdatePlayerData();
			}
		}

		public void RequestSuccessful(PopupButtonType buttonType)
		{
			SceneController.GetInstance().PopPrefab(1);
		}

		private void SetEquipmentSuccessRate()
		{
			// The campaign applies only after the item tutorial is cleared and within an inclusive
			// window of server seconds. With start 1000 and end 2000, a time of 2000 still gets
			// the campaign rate by type and level.
			if (GlobalData.PlayerData.playerSignInResponseData.m_equipment_level_up_success_campaign_info != null && GlobalData.PlayerData.playerSignInResponseData.play_tutorials.item_clear)
			{
				int serverNowTime = TimeStampController.getServerNowTime();
				int startTime = (int)GlobalData.PlayerData.playerSignInResponseData.m_equipment_level_up_success_campaign_info.start_second;
				int endTime = (int)GlobalData.PlayerData.playerSignInResponseData.m_equipment_level_up_success_campaign_info.end_second;
				if (startTime <= serverNowTime && endTime >= serverNowTime)
				{
					this.equipmentSuccessRate = BEEquipment.getEquipmentLevelUpSuccessCampaignRate(this.equipment.type, this.equipment.lv).equip_levelup_rate;
				}
				else
				{
					this.equipmentSuccessRate = this.equipment.successRate;
				}
			}
			else
			{
				this.equipmentSuccessRate = this.equipment.successRate;
			}
		}

		public void OnSelectItemReBack(BEEquipmentItem item)
		{
			// Any earlier cell is destroyed first, so at most one rate-up item is shown. The base
			// rate is recomputed each time.
			this.CleanSelectGemItem();
			this.upItem = item;
			this.SetEquipmentSuccessRate();
			if (item != null)
			{
				this.gemItem = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/QualityUpItemCell"));
				this.gemItem.name = "gemItem";
				this.gemItem.transform.parent = this.itemCon;
				this.gemItem.transform.localScale = Vector3.one;
				this.gemItem.transform.localPosition = new Vector3(-2f, 0f, 0f);
				QualityUpItemCellScript component = this.gemItem.GetComponent<QualityUpItemCellScript>();
				component.SetItem(item);
				component.number.SetActive(false);
				this.gemItem.GetComponent<BoxCollider>().enabled = false;
				this.remarklabel.gameObject.SetActive(false);
				this.successRateLabel.gameObject.SetActive(true);
				// Shows the item's rate first and the base rate second, both as percentages.
				this.successRateLabel.text = string.Format("{0}% + [c30175]{1}%[-]", item.successRate * 100f, this.equipmentSuccessRate * 100f);
				// The sum is capped. An item at 0.3 plus a base of 0.8 gives 1.1, so the label
				// shows 100 and successRate becomes 1.
				if (item.successRate + this.equipmentSuccessRate > 1f)
				{
					this.percentLabel.text = string.Format("[c30175]{0}[-]", 100);
					this.successRate = 1f;
					this.percentLabel2.text = "[c30175]%[-]";
				}
				else
				{
					this.percentLabel.text = string.Format("[c30175]{0}[-]", (item.successRate + this.equipmentSuccessRate) * 100f);
					this.successRate = item.successRate + this.equipmentSuccessRate;
					this.percentLabel2.text = "[c30175]%[-]";
				}
			}
			else
			{
				// A null item means the item was removed, so the remark label and the plain base
				// rate come back.
				this.remarklabel.gameObject.SetActive(true);
				this.successRateLabel.gameObject.SetActive(false);
				this.percentLabel.text = this.equipmentSuccessRate * 100f + string.Empty;
				this.successRate = this.equipmentSuccessRate;
				this.percentLabel2.text = "%";
			}
		}

		private void CleanSelectGemItem()
		{
			// upItem is always cleared, but the labels are reset only when a cell was actually
			// destroyed.
			this.upItem = null;
			if (this.gemItem != null)
			{
				UnityEngine.Object.Destroy(this.gemItem);
				this.gemItem = null;
				this.remarklabel.gameObject.SetActive(true);
				this.successRateLabel.gameObject.SetActive(false);
			}
		}

		public void AddProduceMateial(BEEquipment equipmentProduce)
		{
			// The grid is found by name in the whole scene and must exist before rows are parented
			// to it.
			GameObject gameObject = GameObject.Find("equipMentEnhanceGrid");
			List<BEEquipmentMaterial> materials = equipmentProduce.materials;
			this.CleanList();
			if (materials != null && materials.Count > 0)
			{
				for (int i = 0; i < materials.Count; i++)
				{
					BEEquipmentMaterial material = materials[i];
					// In the enhance tutorial step, tutorial data replaces each material's gained
					// number before the row is built.
					if (TutorialController.TutorialSecond(TutorialSecondPageType.InventoryTop) && TutorialConst.isEquipmentGenerateEnhance)
					{
						material.gainedNumber = TutorialDataLoader.getProduceMaterialsGainedNumber(material);
					}
					GameObject itemObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/EnhanceItem"));
					itemObject.name = "enhanceItem" + i;
					itemObject.transform.parent = gameObject.transform;
					itemObject.transform.localScale = Vector3.one;
					itemObject.transform.localPosition = Vector3.zero;
					EnhanceItem component = itemObject.GetComponent<EnhanceItem>();
					component.parent = itemObject.transform;
					component.SetItemData(material);
					this.enhanceItemList.Add(component);
				}
				// The grid is laid out once, after all rows are added.
				gameObject.GetComponent<UIGrid>().repositionNow = true;
			}
			MyDebug.Log("---------------------id = " + this.equipment.masterId + ",   " + this.equipment.checkIngredientsEnough());
			// Missing materials swap in the unable button. Enough materials but too few coins dims
			// the button and turns off its collider. Otherwise the collider is turned on.
			if (!this.equipment.checkIngredientsEnough())
			{
				this.btnEnhance.gameObject.SetActive(false);
				this.btnEnhanceUnable.gameObject.SetActive(true);
			}
			else if (equipmentProduce.productionOrForgePrice > GlobalData.PlayerData.playerSignInResponseData.player.money)
			{
				this.btnEnhance.spriteName = "commonBtnsmall_left_disabled";
				this.btnEnhance.gameObject.GetComponent<BoxCollider>().enabled = false;
				this.btnEnhance.color = new Color(1f, 1f, 1f, 0.6f);
			}
			else
			{
				this.btnEnhance.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
			// The tutorial flag is cleared after the first build, so later rebuilds neither
			// preselect an item nor override material counts.
			if (TutorialController.TutorialSecond(TutorialSecondPageType.InventoryTop))
			{
				TutorialConst.isEquipmentGenerateEnhance = false;
			}
		}

		public void OnDestroy()
		{
			// Releases spawned rows and the gem cell, then unhooks the tap and the scene
			// controller events registered by Initialize and Start.
			this.CleanList();
			this.CleanSelectGemItem();
			if (this.centerUnder != null)
			{
				this.centerUnder.GetComponent<UIEventListener>().onClick -= new UIEventListener.VoidDelegate(this.OnCenterUnderClick);
			}
			if (SceneController.sharedInstance != null)
			{
				SceneController.GetInstance().onMoveInStart -= new SceneController.OnMoveInStart(this.ViewMoveInStart);
				SceneController.GetInstance().onMoveInComplete -= new SceneController.OnMoveInComplete(this.ViewMoveInComplete);
			}
		}

		public void RefreshBaseEquipment(BEEquipment equipmentProduce)
		{
			// At max level this screen is popped, and the object PopPrefab returns must carry
			// EquipmentEnhanceList to show the max-level popup. No rebuild follows.
			if (equipmentProduce.lv == equipmentProduce.maxLv)
			{
				GameObject gameObject = SceneController.GetInstance().PopPrefab(1);
				gameObject.GetComponent<EquipmentEnhanceList>().ShowLevelMaxPopup();
				return;
			}
			if (this.baseItem != null)
			{
				// The old display is destroyed before SetProduceEquipment spawns a new one, so two
				// displays never overlap.
				UnityEngine.Object.Destroy(this.baseItem);
				this.baseItem = null;
			}
			if (this.centerUnder != null)
			{
				// Unhooked because SetProduceEquipment may hook the tap again through Initialize.
				this.centerUnder.GetComponent<UIEventListener>().onClick -= new UIEventListener.VoidDelegate(this.OnCenterUnderClick);
			}
			this.CleanSelectGemItem();
			this.SetProduceEquipment(equipmentProduce);
		}
	}
}
