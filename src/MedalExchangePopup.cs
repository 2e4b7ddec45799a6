/*
 * Shows one medal-exchange offer from a BEExchangeItem. Init fills the labels and then shows
 * either character details or a generic reward icon. It picks the exchange button or the upgrade
 * button by comparing stone_num with required_amount, and resizes and shifts the layout to match.
 * DealEquipment then adds rarity and weapon-type icons for reward types 5 to 7. OnExchange
 * launches a logic component whose callback closes this popup, opens the result popup and starts a
 * mail update on the MedalExchange scene. OnSell and OnUpgrade close it and push unit-list scenes.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.BusinessEntities;
using Game.Scene.Unit;
using Game.Scene;
using Game.Language;
using Game.Api;
using Game.MasterEntities;

public class MedalExchangePopup : MonoBehaviour 
{
	public ListItem item;
	public UILabel itemName;
	public UILabel itemDesc;
	public UISprite itemWeapon;
	public UILabel itemWeaponName;
	public UILabel itemCostText;
	public UILabel itemCost;
	public GameObject unitSkill;
	public UILabel exchangeText;
	public UILabel hasNum;
	public GameObject medalNotEnough;
	public GameObject btnUpGrade;
	public GameObject btnExchange;
	public UISprite bg;

	private BEExchangeItem itemData;

	public void Init(BEExchangeItem itemdata)
	{
		AndroidPopupBackCheck androidCheck = gameObject.AddMissingComponent<AndroidPopupBackCheck>();
		androidCheck.EventTriggerDleCallback = new AndroidPopupBackCheck.EventTriggerDle(CancelBtnClicked);
		// bgModify collects how much shorter the background gets. A non-character reward with
		// enough medals gives 855 - 184 - 40 = 631. A character reward without enough stays at
		// 855.
		int bgModify = 0;
		itemData = itemdata;
		itemName.text = itemData.reward_name;
		itemDesc.text = itemData.reward_description;
		exchangeText.text = string.Format(LanguageJP.ExchangeText, itemdata.required_amount);
		// N0 inserts group separators and no decimals, for example 12345 becomes 12,345 in an
		// English culture.
		hasNum.text = Game.GlobalData.PlayerData.playerSignInResponseData.player.stone_num.ToString("N0");
		
		// キャラクタだったら
		if((Constants.RewardType)itemData.reward_type == Constants.RewardType.NPCCharacter)
		{
			// The character's level is replaced with the reward level, so the card shows the level
			// being granted.
			BEPlayerCharacterInfo character = BusinessEntityUtil.GetCharacter(itemData.reward_id);
			character.currentLv = itemData.reward_level;
			item.SetItemData(character, ItemType.Character, SortType.Default);
			itemWeaponName.text = (((MWeaponCategory)Game.GlobalData.MasterData.weaponCategoryHb[character.weaponCategoryId])).name;
			// Sprite names are zero-padded to two digits: category 3 gives skill_compose_03 and
			// category 12 gives skill_compose_12.
			if(character.weaponCategoryId >9)
			{
				itemWeapon.spriteName = string.Format("skill_compose_{0}", character.weaponCategoryId);
			}
			else
			{
				itemWeapon.spriteName = string.Format("skill_compose_0{0}", character.weaponCategoryId);
			}
			itemCost.text = character.cost.ToString("N0");
			// There are always three skill slots, skill1 to skill3. Slots beyond the character's
			// skill count show "---", with name and description moved 61 units left.
			for(int i =0; i<3;i++)
			{
				Transform unitskill = unitSkill.transform.FindChild("skill" + (i+1));
				if(character.unitSkills != null && i<character.unitSkills.Count)
				{
					MUnitSkill skill = character.unitSkills[i];
					unitskill.FindChild("name").GetComponent<UILabel>().text = skill.name;
					unitskill.FindChild("description").GetComponent<UILabel>().text = skill.description;
					unitskill.FindChild("type").GetComponent<UISprite>().spriteName = skill.image_resource_name;
				}
				else
				{
					unitskill.FindChild("name").GetComponent<UILabel>().text = "---";
					unitskill.FindChild("description").GetComponent<UILabel>().text = "---";
					unitskill.FindChild("name").localPosition += new Vector3(-61f, 0f, 0f);
					unitskill.FindChild("description").localPosition += new Vector3(-61f, 0f, 0f);
				}
			}
		}
		else
		{
			itemWeaponName.text = string.Empty;
			itemCostText.text = string.Empty;
			itemCost.text = string.Empty;
			unitSkill.SetActive(false);
			itemWeapon.gameObject.SetActive(false);
			
			// A PlayerMail is built only to carry the reward fields into SetMedalItemData.
			Game.Api.Model.PlayerSignIn.PlayerMail api = new Game.Api.Model.PlayerSignIn.PlayerMail();
				api.reward_type = itemData.reward_type;
				api.image_resource_name = itemData.reward_image_resource_name;
				api.id = itemData.reward_id;
			
			item.SetMedalItemData(ItemType.Default, api ,api.image_resource_name);
			// The skill and weapon area is hidden for non-character rewards, so the background is
			// 184 shorter.
			bgModify -= 184;
		}
	
		
		
		// Without enough medals, the upgrade button and the not-enough notice replace the exchange
		// button.
		if(Game.GlobalData.PlayerData.playerSignInResponseData.player.stone_num < itemdata.required_amount)
		{
			btnUpGrade.SetActive(true);
			btnExchange.SetActive(false);
			medalNotEnough.SetActive(true);
		}
		else
		{
			bgModify -= 40;
			btnUpGrade.SetActive(false);
			btnExchange.SetActive(true);
			medalNotEnough.SetActive(false);
			
			// Anchors on every widget under content are cleared so the manual position shift below
			// is not undone by anchoring.
			UIWidget[] widgets = transform.FindChild("content").GetComponentsInChildren<UIWidget>();
			for(int i =0;i <widgets.Length;i++)
			{
				widgets[i].SetAnchor(null,0,0,0,0);
			}
			if((Constants.RewardType)itemData.reward_type == Constants.RewardType.NPCCharacter)
			{
				transform.FindChild("content").localPosition += new Vector3(0,-40,0);
			}
			else
			{
				transform.FindChild("content").localPosition += new Vector3(0 ,147,0);	
			}
		}
		
		// The width stays at 620 and only the height changes with bgModify.
		bg.SetDimensions(620,855+bgModify);
		DealEquipment();
	}
	
	private void CancelBtnClicked()
	{
		OnClose();
	}
	
	/// <summary>
	/// Following the existing comments, reward types 5, 6 and 7 are weapon, armor and accessory;
	/// any other type gets no extra icons.
	/// </summary>
	private void DealEquipment()
	{
		// 武器 
		if(itemData.reward_type == 5 )
		{
			MWeapon weaponMaster = Game.GlobalData.MasterData.GetMWeapon(itemData.reward_id);
            // Weapon rarity takes two lookups, weapon to generate group to rarity. The category
            // sprite uses the same two-digit padding as in Init.
            MWeaponGenerateGroup weaponGenerateGroupMaster = (MWeaponGenerateGroup)Game.GlobalData.MasterData.weaponGenerateGroupHb[weaponMaster.m_weapon_generate_group_id];
            MWeaponRarity weaponRarity = (MWeaponRarity)Game.GlobalData.MasterData.weaponRarityHb[weaponGenerateGroupMaster.m_weapon_rarity_id];
			item.rarityIcon.gameObject.SetActive(true);
            item.rarityIcon.spriteName = string.Format("icon_rarity_{0}",weaponRarity.rarity_num);
			item.weaponType.gameObject.SetActive(true);
			
			if(weaponGenerateGroupMaster.m_weapon_category_id >9)
			{
				item.weaponType.spriteName = string.Format("skill_compose_{0}", weaponGenerateGroupMaster.m_weapon_category_id);
			}
			else
			{
				item.weaponType.spriteName = string.Format("skill_compose_0{0}", weaponGenerateGroupMaster.m_weapon_category_id);
			}
		}
		// 防具
		else if(itemData.reward_type == 6)
		{
			MArmor armorMaster = Game.GlobalData.MasterData.GetMArmor(itemData.reward_id);
            MRarity armorRarity = (MRarity)Game.GlobalData.MasterData.armorRarityHb[armorMaster.m_armor_rarity_id];
			item.rarityIcon.gameObject.SetActive(true);
            item.rarityIcon.spriteName = string.Format("icon_rarity_{0}",armorRarity.rarity_num);
		}
		// アクセサリー
		else if(itemData.reward_type == 7)
		{
			MAccessory accessoryMaster = Game.GlobalData.MasterData.GetMAccessory(itemData.reward_id);
            MRarity accessoryRarity = (MRarity)Game.GlobalData.MasterData.accessoryRarityHb[accessoryMaster.m_accessory_rarity_id];
			item.rarityIcon.gameObject.SetActive(true);
            item.rarityIcon.spriteName = string.Format("icon_rarity_{0}",accessoryRarity.rarity_num);
		}
	}
	
	public void OnSell()
	{
		// The popup closes without animation before the new scene is pushed.
		SceneController.GetInstance().ClosePopupWithoutAnimation();
		GameObject scene = (GameObject)Instantiate(Resources.Load("prefab/UnitListNew"));			
        scene.name = "unitSellList";
        UnitSellList sellScene = (UnitSellList)scene.AddComponent<UnitSellList>();
        sellScene.Initialize();
        sellScene.ResetSrollViewForUnitSell();       
        // The sort type is set before StartInitializeList, so the first list build already uses
        // it.
        sellScene.SortType = SortType.Rarity;
        sellScene.StartInitializeList();
        SceneController.GetInstance().PushPrefabWithName(scene,LanguageJP.UnitSell_Title,false);
		SceneController.GetInstance().HideFooter(false);
	}
	
	public void OnUpgrade()
	{
		SceneController.GetInstance().ClosePopupWithoutAnimation();
		GameObject scene = (GameObject)Instantiate(Resources.Load("prefab/UnitListNew"));			
        scene.name = "unitEnhanceBaseSelect";
        UnitEnhanceBaseSelect unitListScene = (UnitEnhanceBaseSelect)scene.AddComponent<UnitEnhanceBaseSelect>();
        unitListScene.Initialize();       
        unitListScene.SortType = SortType.Rarity;
        unitListScene.StartInitializeList();
        SceneController.GetInstance().PushPrefabWithName(scene,LanguageJP.UnitEnhanceBaseSelect_Title,false);
		SceneController.GetInstance().HideFooter(false);
	}
	
	public void OnExchange()
	{
		// Each press requests exactly one exchange of this item; setting launch starts the
		// request.
		BEMedalExchangeLogic logic = gameObject.AddComponent<BEMedalExchangeLogic>();
		logic.id = itemData.id;
		logic.exchange_num = 1;
		logic.functionDel = new BELGeneralAPILogic.FunctionDel(OnExchengeResponse);
		logic.launch = true;
	}
	
	public void OnExchengeResponse(bool isSucess, object res)
	{
		// The popup closes whatever the outcome; on failure nothing else is shown.
		OnClose();
		if(isSucess)
		{
			BELMedalExchangeResponse res1 = (BELMedalExchangeResponse)res;
			GameObject scene = (GameObject)Instantiate(Resources.Load("prefab/exchangeResultPopup"));
			SceneController.GetInstance().PushInWindowPopup(scene, Vector3.zero, Vector3.one);
			// Init runs here, in the same call, before the result popup's Start reads the stored
			// response.
			scene.GetComponent<MedalExchangeResult>().Init(res1);
			
			
			MedalExchange exchangescene = FindObjectOfType(typeof(MedalExchange)) as MedalExchange;
			// AddMissingComponent reuses a BELUpdateMailLogic already on the scene instead of
			// adding a second one.
			BELUpdateMailLogic logic  = exchangescene.gameObject.AddMissingComponent<BELUpdateMailLogic>();
				logic.launch = true;
		}
	}
	
	public void OnClose()
	{
		// AddMissingComponent returns the existing back-key handler, or adds one, and Destroy then
		// removes it, so the back key stops calling CancelBtnClicked.
		Destroy(gameObject.AddMissingComponent<AndroidPopupBackCheck>());
		SceneController.GetInstance().ClosePopupWithoutAnimation();
		
	}

}
