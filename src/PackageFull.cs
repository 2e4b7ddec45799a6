/*
 * Runs the popup shown when a storage category is full and offers routes to free or add space.
 * setType stores a PackageType and calls init, which sets the title and text and binds three
 * option buttons to handlers for that type; Start only wires the Android back key. Each handler
 * builds a screen from a prefab, closes this popup through onBtnOkClick, pushes the screen with a
 * localized title, then hides the selected view and the footer. The OK button and the back key
 * only close the popup.
 */
using Game.Scene;
using Game.Scene.Common;
using Game.Scene.Equipment;
using Game.Scene.Inventry;
using Game.Scene.Materials;
using Game.Scene.Shop;
using Game.Scene.Unit;
using System;
using UnityEngine;

public class PackageFull : MonoBehaviour
{
	public UILabel Title;

	public UILabel Text;

	public UISprite BtnA;

	public UISprite BtnB;

	public UISprite BtnC;

	public UISprite BtnOk;

	private Game.Scene.PackageType popType;

	private void Start()
	{
		NGUITools.AddMissingComponent<AndroidPopupBackCheck>(base.gameObject).EventListenerDleCallback = new AndroidPopupBackCheck.EventListenerDle(this.onBtnOkClick);
	}

	/// <summary>
	/// setType is the only path that fills the labels and binds the buttons, so it has to be called
	/// after the popup is created. Calling it again re-runs init, and because onClick is assigned
	/// with = and not +=, the old handlers are replaced rather than added to.
	/// </summary>
	public void setType(Game.Scene.PackageType type)
	{
		this.popType = type;
		this.init();
	}

	private void init()
	{
		Game.Scene.PackageType packageType = this.popType;
		// Character layout: A opens enhance base selection, B opens storage extension, C opens the
		// unit sell list.
		if (packageType == Game.Scene.PackageType.Character)
		{
			this.Title.text = Game.Language.LanguageJP.PackageFull_Title_Character;
			this.Text.text = Game.Language.LanguageJP.PackageFull_Text_Character;
			this.BtnA.transform.FindChild("Label").GetComponent<UILabel>().text = Game.Language.LanguageJP.PackageFull_BtnA_Character;
			UIEventListener.Get(this.BtnA.gameObject).onClick = new UIEventListener.VoidDelegate(this.EnhanceBtnClicked);
			this.BtnB.transform.FindChild("Label").GetComponent<UILabel>().text = Game.Language.LanguageJP.PackageFull_BtnB_Character;
			UIEventListener.Get(this.BtnB.gameObject).onClick = new UIEventListener.VoidDelegate(this.ExtensioneBtnClicked);
			this.BtnC.transform.FindChild("Label").GetComponent<UILabel>().text = Game.Language.LanguageJP.PackageFull_BtnC_Character;
			UIEventListener.Get(this.BtnC.gameObject).onClick = new UIEventListener.VoidDelegate(this.LeaveBtnClicked);
		}
		else if (packageType == Game.Scene.PackageType.Equipment)
		{
			this.Title.text = Game.Language.LanguageJP.PackageFull_Title_Equipment;
			this.Text.text = Game.Language.LanguageJP.PackageFull_Text_Equipment;
			this.BtnA.transform.FindChild("Label").GetComponent<UILabel>().text = Game.Language.LanguageJP.PackageFull_BtnA_Equipment;
			UIEventListener.Get(this.BtnA.gameObject).onClick = new UIEventListener.VoidDelegate(this.UnitComposeBtnClicked);
			this.BtnB.transform.FindChild("Label").GetComponent<UILabel>().text = Game.Language.LanguageJP.PackageFull_BtnB_Equipment;
			UIEventListener.Get(this.BtnB.gameObject).onClick = new UIEventListener.VoidDelegate(this.ExtensioneBtnClicked);
			this.BtnC.transform.FindChild("Label").GetComponent<UILabel>().text = Game.Language.LanguageJP.PackageFull_BtnC_Equipment;
			UIEventListener.Get(this.BtnC.gameObject).onClick = new UIEventListener.VoidDelegate(this.EquipmentTop_OnSellClicked);
		}
		else if (packageType != Game.Scene.PackageType.Meterial)
		{
			this.Title.text = Game.Language.LanguageJP.PackageFull_Title_Item;
			this.Text.text = Game.Language.LanguageJP.PackageFull_Text_Item;
			this.BtnA.gameObject.SetActive(false);
			this.BtnB.transform.FindChild("Label").GetComponent<UILabel>().text = Game.Language.LanguageJP.PackageFull_BtnB_Item;
			UIEventListener.Get(this.BtnB.gameObject).onClick = new UIEventListener.VoidDelegate(this.InventryTop_OnItemSellClicked);
			// Only y changes: B moves to y -80 and keeps its own x and z.
			this.BtnB.transform.localPosition = new Vector3(this.BtnB.transform.localPosition.x, -80f, this.BtnB.transform.localPosition.z);
			this.BtnC.transform.FindChild("Label").GetComponent<UILabel>().text = Game.Language.LanguageJP.PackageFull_BtnC_Item;
			UIEventListener.Get(this.BtnC.gameObject).onClick = new UIEventListener.VoidDelegate(this.ExtensioneBtnClicked);
			// C takes BtnB's x and moves to y 30, so the two buttons line up in one column with C
			// above B.
			this.BtnC.transform.localPosition = new Vector3(this.BtnB.transform.localPosition.x, 30f, this.BtnC.transform.localPosition.z);
		}
		else
		{
			this.Title.text = Game.Language.LanguageJP.PackageFull_Title_Meterial;
			this.Text.text = Game.Language.LanguageJP.PackageFull_Text_Meterial;
			this.BtnA.transform.FindChild("Label").GetComponent<UILabel>().text = Game.Language.LanguageJP.PackageFull_BtnA_Meterial;
			UIEventListener.Get(this.BtnA.gameObject).onClick = new UIEventListener.VoidDelegate(this.ProduceBtnClicked);
			this.BtnB.transform.FindChild("Label").GetComponent<UILabel>().text = Game.Language.LanguageJP.PackageFull_BtnB_Meterial;
			UIEventListener.Get(this.BtnB.gameObject).onClick = new UIEventListener.VoidDelegate(this.ExtensioneBtnClicked);
			this.BtnC.transform.FindChild("Label").GetComponent<UILabel>().text = Game.Language.LanguageJP.PackageFull_BtnC_Meterial;
			UIEventListener.Get(this.BtnC.gameObject).onClick = new UIEventListener.VoidDelegate(this.EquipmentTop_OnMaterialSellClicked);
		}
		// The OK button is bound in every layout and only closes the popup.
		UIEventListener.Get(this.BtnOk.gameObject).onClick = new UIEventListener.VoidDelegate(this.onBtnOkClick);
	}

	/// <summary>
	/// Builds a unit sell list from the shared UnitListNew prefab. Initialize, the scroll view
	/// reset and the Rarity sort are all applied before StartInitializeList builds the list. Like
	/// every handler here, it closes this popup before pushing the new screen.
	/// </summary>
	public void LeaveBtnClicked(GameObject go)
	{
		SceneController.GetInstance().SetHeaderStyle(HeaderStyle.OnlyReturnStyle);
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/UnitListNew"));
		gameObject.name = "unitSellList";
		UnitSellList unitSellList = gameObject.AddComponent<UnitSellList>();
		unitSellList.Initialize();
		unitSellList.ResetSrollViewForUnitSell();
		unitSellList.SortType = SortType.Rarity;
		unitSellList.StartInitializeList();
		this.onBtnOkClick(go);
		SceneController.GetInstance().PushPrefabWithName(gameObject, Game.Language.LanguageJP.UnitSell_Title, false);
		SceneController.GetInstance().SetSelectdViewVisible(false);
		SceneController.GetInstance().HideFooter(false);
	}

	/// <summary>
	/// Uses the same UnitListNew prefab with a UnitEnhanceBaseSelect component and a Rarity sort;
	/// unlike the sell list, no scroll view reset is done.
	/// </summary>
	public void EnhanceBtnClicked(GameObject go)
	{
		SceneController.GetInstance().SetHeaderStyle(HeaderStyle.OnlyReturnStyle);
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/UnitListNew"));
		gameObject.name = "unitEnhanceBaseSelect";
		UnitEnhanceBaseSelect unitEnhanceBaseSelect = gameObject.AddComponent<UnitEnhanceBaseSelect>();
		unitEnhanceBaseSelect.Initialize();
		unitEnhanceBaseSelect.SortType = SortType.Rarity;
		unitEnhanceBaseSelect.StartInitializeList();
		this.onBtnOkClick(go);
		SceneController.GetInstance().PushPrefabWithName(gameObject, Game.Language.LanguageJP.UnitEnhanceBaseSelect_Title, false);
		SceneController.GetInstance().SetSelectdViewVisible(false);
		SceneController.GetInstance().HideFooter(false);
	}

	/// <summary>
	/// Opens the inventory extension screen from its prefab with no further component setup.
	/// </summary>
	public void ExtensioneBtnClicked(GameObject go)
	{
		SceneController.GetInstance().SetHeaderStyle(HeaderStyle.OnlyReturnStyle);
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/inventryExtensionTop"));
		gameObject.name = "inventryExtensionTop";
		this.onBtnOkClick(go);
		SceneController.GetInstance().PushPrefabWithName(gameObject, Game.Language.LanguageJP.ShopTopMenu_Extension, false);
		SceneController.GetInstance().SetSelectdViewVisible(false);
		SceneController.GetInstance().HideFooter(false);
	}

	/// <summary>
	/// Opens compose base selection from UnitListNew, sorted by WeaponLevel instead of Rarity.
	/// </summary>
	public void UnitComposeBtnClicked(GameObject go)
	{
		SceneController.GetInstance().SetHeaderStyle(HeaderStyle.OnlyReturnStyle);
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/UnitListNew"));
		gameObject.name = "unitComposeBaseSelect";
		UnitComposeBaseSelect unitComposeBaseSelect = gameObject.AddComponent<UnitComposeBaseSelect>();
		unitComposeBaseSelect.Initialize();
		unitComposeBaseSelect.SortType = SortType.WeaponLevel;
		unitComposeBaseSelect.StartInitializeList();
		this.onBtnOkClick(go);
		SceneController.GetInstance().PushPrefabWithName(gameObject, Game.Language.LanguageJP.UnitComposeBaseSelect_Title, false);
		SceneController.GetInstance().SetSelectdViewVisible(false);
		SceneController.GetInstance().HideFooter(false);
	}

	/// <summary>
	/// The EquipmentDevelopment component already comes with the prefab, so it is fetched with
	/// GetComponent and filled with FillData, not added.
	/// </summary>
	public void ProduceBtnClicked(GameObject go)
	{
		SceneController.GetInstance().SetHeaderStyle(HeaderStyle.OnlyReturnStyle);
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/equipmentDevelopment"));
		gameObject.name = "equipmentDevelopment";
		gameObject.GetComponent<EquipmentDevelopment>().FillData();
		this.onBtnOkClick(go);
		SceneController.GetInstance().PushPrefabWithName(gameObject, Game.Language.LanguageJP.EquipmentDevelopment_Title, false);
		SceneController.GetInstance().SetSelectdViewVisible(false);
		SceneController.GetInstance().HideFooter(false);
	}

	/// <summary>
	/// Adds an EquipmentSellList to the equipmentListNew prefab and prepares it in the same order
	/// as the unit sell list: initialize, reset the scroll view, then build.
	/// </summary>
	public void EquipmentTop_OnSellClicked(GameObject go)
	{
		SceneController.GetInstance().SetHeaderStyle(HeaderStyle.OnlyReturnStyle);
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/equipmentListNew"));
		gameObject.name = "equipmentSellList";
		EquipmentSellList equipmentSellList = gameObject.AddComponent<EquipmentSellList>();
		equipmentSellList.Initialize();
		equipmentSellList.ResetSrollViewForEquipmentSell();
		equipmentSellList.StartInitializeList();
		this.onBtnOkClick(go);
		SceneController.GetInstance().PushPrefabWithName(gameObject, Game.Language.LanguageJP.EquipmentSell_Title, false);
		SceneController.GetInstance().SetSelectdViewVisible(false);
		SceneController.GetInstance().HideFooter(false);
	}

	/// <summary>
	/// Sets the prefab's MaterialsList to SellList mode before the screen is pushed, so the
	/// material list opens in selling mode.
	/// </summary>
	public void EquipmentTop_OnMaterialSellClicked(GameObject go)
	{
		SceneController.GetInstance().SetHeaderStyle(HeaderStyle.OnlyReturnStyle);
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/MaterialsList"));
		MaterialsList component = gameObject.GetComponent<MaterialsList>();
		component.listType = MaterialsList.Enum_ListType.SellList;
		gameObject.name = "materialSellList";
		this.onBtnOkClick(go);
		SceneController.GetInstance().PushPrefabWithName(gameObject, Game.Language.LanguageJP.MaterialSell_Tile, false);
		SceneController.GetInstance().SetSelectdViewVisible(false);
		SceneController.GetInstance().HideFooter(false);
	}

	/// <summary>
	/// Opens the equipment generation screen from its prefab with no component setup.
	/// </summary>
	public void EquipmentTop_OnProduceClicked(GameObject go)
	{
		SceneController.GetInstance().SetHeaderStyle(HeaderStyle.OnlyReturnStyle);
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/equipmentGenerate"));
		gameObject.name = "equipmentGenerateList";
		this.onBtnOkClick(go);
		SceneController.GetInstance().PushPrefabWithName(gameObject, Game.Language.LanguageJP.EquipmentGenerate_Title, false);
		SceneController.GetInstance().SetSelectdViewVisible(false);
		SceneController.GetInstance().HideFooter(false);
	}

	/// <summary>
	/// Sets isForSell on the prefab's ItemSellList so the item list opens in selling mode.
	/// </summary>
	public void InventryTop_OnItemSellClicked(GameObject go)
	{
		SceneController.GetInstance().SetHeaderStyle(HeaderStyle.OnlyReturnStyle);
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/itemSellListNew"));
		gameObject.name = "itemList";
		ItemSellList component = gameObject.GetComponent<ItemSellList>();
		component.isForSell = true;
		this.onBtnOkClick(go);
		SceneController.GetInstance().PushPrefabWithName(gameObject, Game.Language.LanguageJP.ItemSell_Tile, false);
		SceneController.GetInstance().SetSelectdViewVisible(false);
		SceneController.GetInstance().HideFooter(false);
	}

	/// <summary>
	/// Opens the cooking list; unlike the other handlers, it leaves the header style unchanged.
	/// </summary>
	public void InventryTop_OnCookingClicked(GameObject go)
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/CuisineList"));
		gameObject.name = "cookingList";
		this.onBtnOkClick(go);
		SceneController.GetInstance().PushPrefabWithName(gameObject, Game.Language.LanguageJP.CuisineTop_title, false);
		SceneController.GetInstance().SetSelectdViewVisible(false);
		SceneController.GetInstance().HideFooter(false);
	}

	/// <summary>
	/// Ignores go. The OK button, the Android back key and every navigation handler above all use
	/// it to close this popup.
	/// </summary>
	public void onBtnOkClick(GameObject go)
	{
		SceneController.GetInstance().ClosePopup(false);
	}
}
