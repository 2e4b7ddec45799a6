/*
 * Fills one exchange-list row from a BEExchangeItem and opens the exchange popup when the row is
 * clicked. LoadData must run first: it stores the entry that OnClick later reads and sets the
 * labels and availability state. It then hands the reward to the shared ListItem icon, either as a
 * character or wrapped in a temporary PlayerMail. Last, DealEquipment adds rarity and
 * weapon-category sprites for equipment rewards.
 */
using static Constants;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Language;
using Game.MasterEntities;
using Game.Scene;
using Game.Scene.Common;
using UnityEngine;

public class ExchangeItem : MonoBehaviour
{
    public Game.Scene.Common.ListItem listItem;
    public UILabel itemName;
    public UILabel itemDesc;
    public UILabel weaponType;
    public UILabel timeText;

    public UILabel canChangeNum;
    public UILabel canChangeNumText;
    public UILabel price;
    public GameObject isNew;
    public GameObject blackBg;
    /// <summary>
    /// Entry shown by this row; LoadData sets it, and DealEquipment and OnClick read it, so both
    /// need LoadData to have run.
    /// </summary>
    private BEExchangeItem dataItem;
    
    public void LoadData(BEExchangeItem dataItem)
    {
        this.dataItem = dataItem;
        itemName.text = dataItem.reward_name;
        itemDesc.text = dataItem.reward_description;
        timeText.text = dataItem.end_at_text;
        // can_exchange_num picks one of three display states: 0 shows a colored 0 with the dark
        // overlay, a negative value hides the count and its caption, and a positive value shows
        // the count with a color tag in front.
        if (dataItem.can_exchange_num == 0) {
            canChangeNum.text = "[e60012]0";
            blackBg.SetActive(true);
            canChangeNumText.gameObject.SetActive(true);
        } else {
            if (dataItem.can_exchange_num < 0) {
                blackBg.SetActive(false);
                canChangeNumText.gameObject.SetActive(false);
                canChangeNum.text = string.Empty;
            } else {
                blackBg.SetActive(false);
                canChangeNumText.gameObject.SetActive(true);
                canChangeNum.text = "[ffdc2a]" + dataItem.can_exchange_num;
            }
        }
        // N0 adds group separators and no decimals, so 12345 shows as 12,345 under a culture that
        // groups with commas.
        price.text = dataItem.required_amount.ToString("N0");
        isNew.SetActive(dataItem.is_new);
        RewardType typeEnum = (RewardType)dataItem.reward_type;
        // For character rewards, the character that is looked up gets its currentLv set to the
        // reward level before it is shown, and the weapon-category line is filled from the master
        // table keyed by weaponCategoryId.
        if (typeEnum == RewardType.NPCCharacter) {
            BEPlayerCharacterInfo player = BusinessEntityUtil.GetCharacter(dataItem.reward_id);
            player.currentLv = dataItem.reward_level;
            this.listItem.SetItemData(player, ItemType.Character, SortType.Default);
            weaponType.text = LanguageJP.EquipmentSort_WeaponCate + "："+ ((MWeaponCategory)MasterData.weaponCategoryHb[player.weaponCategoryId]).name;
            itemName.transform.localPosition = new Vector3(-139,53,0);
        } else {
            itemName.transform.localPosition = new Vector3(-130,53,0);
            weaponType.text = string.Empty;
            // Other rewards are packed into a temporary PlayerMail that carries only type, image
            // name and id, which is the form SetMedalItemData takes.
            Game.Api.Model.PlayerSignIn.PlayerMail tempSystemMessage = new Game.Api.Model.PlayerSignIn.PlayerMail ();
            tempSystemMessage.reward_type = dataItem.reward_type;
            tempSystemMessage.image_resource_name = dataItem.reward_image_resource_name;
            tempSystemMessage.id = dataItem.reward_id;
            this.listItem.SetMedalItemData (ItemType.Default, tempSystemMessage, tempSystemMessage.image_resource_name);
        }

        // Runs after the icon is set, so its rarity and category sprites are assigned after
        // SetItemData or SetMedalItemData.
        DealEquipment();
    }

    /// <summary>
    /// 特殊处理装备
    /// </summary>
    private void DealEquipment()
    {
        // Only ArmourType rewards (looked up as weapons), Armor and Accessory change the icon; for
        // any other type the rarity icon is left as the list item set it. Weapon rarity is reached
        // through the weapon's generate group.
        if (dataItem.reward_type == (int)RewardType.ArmourType)
        {
            
            MWeapon weapon = MasterData.GetMWeapon(dataItem.reward_id);
            MWeaponGenerateGroup weaponGenerateGroup = (MWeaponGenerateGroup)MasterData.weaponGenerateGroupHb[weapon.m_weapon_generate_group_id];
            MWeaponRarity weaponRarity = (MWeaponRarity)MasterData.weaponRarityHb[weaponGenerateGroup.m_weapon_rarity_id];
            listItem.rarityIcon.gameObject.SetActive(true);
            listItem.rarityIcon.spriteName = string.Format("icon_rarity_{0}", weaponRarity.rarity_num);
            this.listItem.weaponType.gameObject.SetActive(true);
            // Category ids up to 9 are zero-padded to two digits: 7 gives skill_compose_07, 12
            // gives skill_compose_12.
            if (weaponGenerateGroup.m_weapon_category_id > 9)
            {
                this.listItem.weaponType.spriteName = string.Format("skill_compose_{0}", weaponGenerateGroup.m_weapon_category_id);     
            }
            else
            {
                this.listItem.weaponType.spriteName = string.Format("skill_compose_0{0}", weaponGenerateGroup.m_weapon_category_id);   
            }
        }
        else if (dataItem.reward_type == (int)RewardType.Armor)
        {
            MArmor armor = MasterData.GetMArmor(dataItem.reward_id);
            MRarity armorRarity = (MRarity)MasterData.armorRarityHb[armor.m_armor_rarity_id];
            listItem.rarityIcon.gameObject.SetActive(true);
            listItem.rarityIcon.spriteName = string.Format("icon_rarity_{0}", armorRarity.rarity_num);
        }
        else if(dataItem.reward_type == (int)RewardType.Accessory)
        {
            MAccessory accessory = MasterData.GetMAccessory(dataItem.reward_id);
            MRarity armorRarity = (MRarity)MasterData.accessoryRarityHb[accessory.m_accessory_rarity_id];
            listItem.rarityIcon.gameObject.SetActive(true);
            listItem.rarityIcon.spriteName = string.Format("icon_rarity_{0}", armorRarity.rarity_num);
        }
    }

    private void OnClick()
    {
        // Rows with no exchanges left ignore clicks; any other count, including a negative one,
        // opens the popup.
        if (dataItem.can_exchange_num == 0) {
            return;
        }

        // The popup is pushed into the window before Init fills it with this row's entry.
        GameObject exchangePopup = (GameObject)Instantiate(Resources.Load("prefab/exchangePopup"));
        SceneController.GetInstance().PushInWindowPopup(exchangePopup, Vector3.zero, Vector3.one);
        exchangePopup.GetComponent<MedalExchangePopup>().Init(dataItem);
    }


   
}
