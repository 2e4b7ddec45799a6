/*
 * Drives one cell of an item or character list: it fills the cell's sprites and labels from an
 * entity, turns touches into clicks or long presses, and shows status overlays. SetItemData is the
 * main entry point. It stores the entity, type and sort type, sets the image, runs SetItemType for
 * per-type icons, and then runs SetSortType to build two label strings, display1 and display2.
 * FadeOutComplete can swap the label between those two strings. SetMailItemData and
 * SetMedalItemData are separate entry points for reward rows and set their sprites straight from a
 * mail record. The new icon and the awakening effect are switched on by delayed coroutines each
 * time the object is enabled, and hidden again on disable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Api;
using Game.BusinessEntities;
using Game.Language;
using Game.MasterEntities;
using Holoville.HOTween;
using UnityEngine;

namespace Game.Scene.Common
{
    public class ListItem : MonoBehaviour
    {
        /// <summary>
        /// Transform of the awakening effect that SetItemType instantiates as a child for
        /// characters. It is destroyed and rebuilt on each SetItemType call, activated 0.5 s after
        /// enable, and hidden on disable.
        /// </summary>
        private Transform fireTf;

        //自己的生成管理器
        private static ListItemSwitchManager manager;

        /// <summary>
        /// Only ever written, set to false together with the shared manager's flag at the end of
        /// SetSortType.
        /// </summary>
        private bool switchCase;

        public UILabel lblSortField;//转换字段
        public UILabel lblShadow;//影
        public UISprite lblEquiped;   //已装备显表示
        public UISprite itemBackground; //背景图
        public UISprite itemFrame;     //背景框
        public UISprite itemImage;    //装备图片

        public UISprite partyIcon;  //队伍图标
        public UISprite weaponType; //武器种类图标
        public UISprite rarityIcon;  //稀有度

        /// <summary>
        /// Used only when sortType is EquipmentQualityUpLv. In that case SetSortDisplayText hides
        /// both labels and shows this sprite, named by display1, instead.
        /// </summary>
        public UISprite categoryName;  //画质名称


        public UISprite newIcon;     //new图标
        public UISprite costOverIcon;  // 费用已超出Icon
        public UISprite selectedIcon;    // 别Select 

        public UISprite favoriteIcon;  //极藏图标


        #region 需要重写的过程 排序的种类
        /// <summary>
        /// Chooses which value SetSortType writes into display1, and which branch
        /// SetSortDisplayText takes. SetMailItemData overwrites it with Level.
        /// </summary>
        private SortType sortType;
        #endregion

        public ItemType itemType;       //道具Type
        [HideInInspector]
        public BEBusinessEntity itemObject = null;  //道具对象

        /// <summary>
        /// Party list that ShowPartyIcon compares against. While it is null, character cells never
        /// show a party icon, so it must be set before SetItemData for the icon to appear.
        /// </summary>
        private List<BEPlayerCharacterInfo> currentPartyCharacters;

        /// <summary>
        /// When false, ItemOnClicked returns before the click callback. ShowItemSimpleInfo clears
        /// it.
        /// </summary>
        [HideInInspector]
        public bool allowClick = true;
        [HideInInspector]
        public ItemClickCallback itemClickFunc = null;
        [HideInInspector]
        public ItemPressCallback itemPressFunc = null;

        /// <summary>
        /// 点击触发的回调函数
        /// </summary>
        /// <param name="item">触发回调函数的对象.</param>
        public delegate void ItemClickCallback(ListItem item);
        /// <summary>
        /// Long-press counterpart of ItemClickCallback. Update invokes it once a press has been
        /// held in place for 0.4 s.
        /// </summary>
        public delegate void ItemPressCallback(ListItem item);

        public bool displayFavor = true;

        /// <summary>
        /// Backing flag for isNew. It is read by EnableNew after its delay, so the icon follows the
        /// value current at that moment.
        /// </summary>
        private bool _isNew = false;

        /// <summary>
        /// True from ItemOnPressed until release, or until Update fires the long press. While it is
        /// true, clicks are ignored.
        /// </summary>
        private bool isPressing = false;

        /// <summary>
        /// Set when a long press fires, so that the click arriving on release is swallowed.
        /// ResetPressStatus clears it 0.5 s later if no click consumed it.
        /// </summary>
        private bool isPressed;

        /// <summary>
        /// Time.time at the press, compared in Update against the 0.4 s long-press threshold.
        /// </summary>
        private float beginTime;

        /// <summary>
        /// Pointer position at the press. Update cancels nothing, but fires the long press only
        /// while the pointer stays within 5 units of it on each axis.
        /// </summary>
        private Vector3 mousePosition = Vector3.zero;

        /// <summary>
        /// Primary sort label, shown first by SetSortType, and also used as the sprite name in the
        /// quality branch of SetSortDisplayText.
        /// </summary>
        private string display1 = string.Empty;

        /// <summary>
        /// Alternate label that FadeOutComplete switches to. For most cases it holds the level
        /// text.
        /// </summary>
        private string display2 = string.Empty;

        /// <summary>
        /// Lazily adds the switch manager to whichever instance calls first. Because the field is
        /// static, every ListItem then shares that single component until some instance's OnDestroy
        /// nulls it.
        /// </summary>
        private ListItemSwitchManager GetManager()
        {
            if (manager == null)
            {

                manager = gameObject.AddComponent<ListItemSwitchManager>();
            }
            return manager;
        }
        /// <summary>
        /// Keeps the reference, not a copy, so later changes to the list are seen by the next
        /// ShowPartyIcon call.
        /// </summary>
        public void SetCurrentPartyCharacters(List<BEPlayerCharacterInfo> characters)
        {
            currentPartyCharacters = characters;
        }

        /// <summary>
        /// 设置道具需要显示的数据
        /// </summary>
        /// <param name="itemObject">道具数据.</param>
        /// <param name="itemType">道具的类型.</param>
        /// <param name="sortType">条件的种类.</param>
        public void SetItemData(BEBusinessEntity itemObject, ItemType itemType, SortType sortType)
        {
            // The three fields must be stored before the calls below, because SetItemType and
            // SetSortType read them rather than taking parameters.
            this.itemObject = itemObject;
            this.sortType = sortType;
            this.itemType = itemType;

            // Resets a reused cell: the selection icon is hidden, and every other child sprite
            // goes back to white.
            isSelected = false;


            // Passed by ref so that SceneCommon can set the image sprite for this type and entity.
            // MakePixelPerfect then resizes it to the chosen sprite.
            SceneCommon.GetItemImage(itemType, itemObject, ref itemImage);
            itemImage.MakePixelPerfect();
            // Runs before SetSortType. Both cast itemObject to the class implied by itemType, so a
            // mismatched pair fails in both.
            SetItemType();

            //根据排序的种类的不同，影相应文字的变化
            SetSortType();
        }

        /// <summary>
        /// Same hiding list as setGameObjectDiasbleActive, except that itemFrame stays active,
        /// because the medal path gives it a frame sprite.
        /// </summary>
        private void setMedalObjectDiasbleActive()
        {
            lblEquiped.gameObject.SetActive(false);
            lblSortField.gameObject.SetActive(false);
            lblShadow.gameObject.SetActive(false);
            lblEquiped.gameObject.SetActive(false);
            selectedIcon.gameObject.SetActive(false);
            weaponType.gameObject.SetActive(false);
            rarityIcon.gameObject.SetActive(false);
            partyIcon.gameObject.SetActive(false);
            newIcon.gameObject.SetActive(false);
            costOverIcon.gameObject.SetActive(false);
        }
        

        /// <summary>
        /// Hides every overlay, plus the frame, so that a reward cell shows only its background and
        /// image.
        /// </summary>
        private void setGameObjectDiasbleActive()
        {
            lblEquiped.gameObject.SetActive(false);
            lblSortField.gameObject.SetActive(false);
            lblShadow.gameObject.SetActive(false);
            lblEquiped.gameObject.SetActive(false);
            itemFrame.gameObject.SetActive(false);
            selectedIcon.gameObject.SetActive(false);
            weaponType.gameObject.SetActive(false);
            rarityIcon.gameObject.SetActive(false);
            partyIcon.gameObject.SetActive(false);
            newIcon.gameObject.SetActive(false);
            costOverIcon.gameObject.SetActive(false);
        }

        /// <summary>
        /// Assigns the atlas before the sprite name, so the name is looked up in the new atlas.
        /// Both are written to this component's itemImage field.
        /// </summary>
        private void setItemAtlas(UISprite itemImage, string imageResourceName, UIAtlas imageAtlas)
        {
            this.itemImage.atlas = imageAtlas;
            this.itemImage.spriteName = imageResourceName;
        }

        /// <summary>
        /// Builds a mail reward cell without an entity. GoldCredit and the fallback case show a
        /// plain gift thumbnail, while Character imitates a character cell using fields taken from
        /// the mail record.
        /// </summary>
        public void SetMailItemData(ItemType itemType, Game.Api.Model.PlayerSignIn.PlayerMail playerMail, string image_resource_name)
        {
            itemBackground.gameObject.SetActive(true);
            itemImage.gameObject.SetActive(true);
            

            
            // GoldCredit and the final else differ only in the background sprite name.
            if (itemType == ItemType.GoldCredit)
            {
                setGameObjectDiasbleActive();
                setItemAtlas(itemImage, image_resource_name, SceneCommon.CONTENTS_ATLAS);
                itemBackground.spriteName = "giftThumbBg001";
            }
            else if (itemType == ItemType.Character)
            {
                weaponType.gameObject.SetActive(false);
                // Character thumbnails come from the character atlas, under the resource name plus
                // "_thum".
                setItemAtlas(itemImage, image_resource_name + "_thum", SceneCommon.CHARACTER_IMAGE_ATLAS);
                display1 = string.Format(LanguageJP.EquipmentSort_Display_Lv, playerMail.reward_level);
                // Forcing Level makes SetSortDisplayText use its default label branch, so the
                // level text is styled like other character cells.
                sortType = SortType.Level;
                SetSortDisplayText(display1);
                rarityIcon.gameObject.SetActive(true);
                // The sprite name is built from the rarity number; for example, rarity_num 4 gives
                // "icon_rarity_4". The same pattern is used in SetItemType.
                rarityIcon.spriteName = string.Format("icon_rarity_{0}", playerMail.rarity_num);
                rarityIcon.MakePixelPerfect();

                itemFrame.gameObject.SetActive(true);
                itemFrame.spriteName = string.Format("frame_element_{0}", playerMail.m_elemental_id);
                itemBackground.spriteName = "characte_bg";
                // Shifts the background for the character art. SetItemType uses (-3, 58, 0) for
                // the same background.
                itemBackground.transform.localPosition = new Vector3(-4, 58, 0);

            }
            else
            {
                setGameObjectDiasbleActive();           
                setItemAtlas(itemImage, image_resource_name, SceneCommon.CONTENTS_ATLAS);
                itemBackground.spriteName = "giftThumbBg002";
            }
        }


        /// <summary>
        /// Builds a medal reward cell. Overlays are hidden but the frame stays, and the background
        /// depends on reward_type.
        /// </summary>
        public void SetMedalItemData(ItemType itemType, Game.Api.Model.PlayerSignIn.PlayerMail playerMail, string image_resource_name)
        {
            setMedalObjectDiasbleActive();
            setItemAtlas(itemImage, image_resource_name, SceneCommon.CONTENTS_ATLAS);
            // reward_type 1 gets the material background; any other value gets the item
            // background.
            if (playerMail.reward_type == 1)
            {
                //材料
                itemBackground.spriteName = "materialBoxBg";
            }
            else
            {
                //称号
                itemBackground.spriteName = "itemBoxBg";
            }
            itemFrame.spriteName = "itemBoxFrame";
            itemBackground.transform.localPosition = new Vector3(-6, 58, 0);
        }

        #region 属性方法

        /// <summary>
        /// Write-only. True shows costOverIcon with the unabled sprite and greys every other direct
        /// child that has a UISprite. False only hides the icon and leaves the colours as they are.
        /// </summary>
        public bool isUnabled
        {
            set
            {
                costOverIcon.gameObject.SetActive(value);
                if (value)
                {
                    costOverIcon.spriteName = "equipText_unabled";
                    costOverIcon.MakePixelPerfect();
                    //把除equipText_unabled这个标识外所有图标变灰
                    for (int i = 0; i < gameObject.transform.childCount; i++)
                    {
                        GameObject child = gameObject.transform.GetChild(i).gameObject;
                        // Only direct children are visited, and only those carrying a UISprite.
                        // Labels and deeper descendants keep their colour.
                        if (child.GetComponent<UISprite>() != null && child != costOverIcon.gameObject)
                        {
                            child.GetComponent<UISprite>().color = value ? Color.gray : Color.white;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Write-only. Shows or hides selectedIcon and tints every other direct child sprite gray
        /// when true, white when false. This overwrites any tint left by isUnabled or isCostOver.
        /// </summary>
        public bool isSelected
        {
            set
            {
                selectedIcon.gameObject.SetActive(value);
                for (int i = 0; i < gameObject.transform.childCount; i++)
                {
                    GameObject child = gameObject.transform.GetChild(i).gameObject;
                    if (child.GetComponent<UISprite>() != null && child != selectedIcon.gameObject)
                    {
                        child.GetComponent<UISprite>().color = value ? Color.gray : Color.white;
                    }
                }
            }
        }
        /// <summary>
        /// Write-only. True clears the new flag through isNew, which hides the icon after its
        /// delay. False writes the current _isNew back through isNew. Then costOverIcon is toggled
        /// and the other direct child sprites are tinted.
        /// </summary>
        public bool isCostOver
        {
            set
            {
                if (value)
                {
                    isNew = false;
                }
                else
                {
                    isNew = _isNew;
                }
                costOverIcon.gameObject.SetActive(value);
                for (int i = 0; i < gameObject.transform.childCount; i++)
                {
                    GameObject child = gameObject.transform.GetChild(i).gameObject;
                    if (child.GetComponent<UISprite>() != null && child != costOverIcon.gameObject)
                    {
                        child.GetComponent<UISprite>().color = value ? Color.gray : Color.white;
                    }
                }
            }
        }

        /// <summary>
        /// Setting the flag schedules EnableNew only while the object is active. An inactive cell
        /// picks the value up through OnEnable instead.
        /// </summary>
        public bool isNew
        {
            get
            {
                return _isNew;
            }
            set
            {
                _isNew = value;
                if (gameObject.activeSelf)
                {
                    StartCoroutine(EnableNew());
                }
            }
        }
        #endregion

        #region 控件触发事件

        public void Start()
        {
        }

        /// <summary>
        /// Long-press detection, polled every frame while a press is held. It fires once and then
        /// clears isPressing, so holding longer does not repeat it.
        /// </summary>
        void Update()
        {
            if (isPressing)
            {
                var currentPosition = Input.mousePosition;

                // For example, pressed at (100, 200) and now at (103, 197): both differences are
                // under 5, so the hold timer still counts. A 5-unit move on either axis stops it
                // from firing, though isPressing stays set until release.
                if (Mathf.Abs(currentPosition.y - mousePosition.y) < 5 && Mathf.Abs(currentPosition.x - mousePosition.x) < 5)
                {
                    if (Time.time - beginTime >= 0.4f)
                    {
                        isPressing = false;
                        // With no press callback, isPressed stays false, so the click on release
                        // still reaches itemClickFunc.
                        if (itemPressFunc != null)
                        {
                            isPressed = true;
                            itemPressFunc(this);
                            // Invoke is string-based, so renaming ResetPressStatus breaks this
                            // call silently.
                            Invoke("ResetPressStatus", 0.5f);
                        }
                    }
                }
            }
        }

        private void ResetPressStatus()
        {
            isPressed = false;
        }

        /// <summary>
        /// 物品被点击时触发
        /// </summary>
        public void ItemOnClicked()
        {
            // A press still being held, or a disabled cell, produces no click.
            if (isPressing || !allowClick)
            {
                return;
            }

            // Consumes the release click that follows a fired long press, so one gesture triggers
            // only the press callback.
            if (isPressed)
            {
                isPressed = false;
                return;
            }

            if (itemClickFunc != null)
            {
                // The sound effect plays only when a click callback exists, and always before the
                // callback runs.
                new CriAtomSourceCreator().CreateSE("SE_010001");

                itemClickFunc(this);
            }
        }

        /// <summary>
        /// Must pair with ItemOnReleased. Update relies on isPressing being cleared at release.
        /// </summary>
        public void ItemOnPressed()
        {
            mousePosition = Input.mousePosition;
            beginTime = Time.time;
            isPressing = true;
        }

        public void ItemOnReleased()
        {
            mousePosition = Input.mousePosition;
            isPressing = false;
        }

        /// <summary>
        /// 在列表里的道具设置成简易的UI
        /// </summary>
        public void ShowItemSimpleInfo()
        {
            // Also blocks clicks. Long presses are still handled by Update.
            lblEquiped.gameObject.SetActive(false);
            allowClick = false;
        }

        //根据物品的类别，设置不用的inspector
        private void SetItemType()
        {
            // Sets the icons for each entity type. Equipment and characters get rarity icons; all
            // other types hide the weapon-type and rarity icons.
            switch (itemType)
            {
                case ItemType.Weapon:
                    {
                        BEEquipment mWeapon = itemObject as BEEquipment;
                        // Category ids are padded to two digits. For example, id 7 gives
                        // "skill_compose_07" and id 12 gives "skill_compose_12".
                        if (mWeapon.weaponCategoryId > 9)
                        {
                            weaponType.spriteName = string.Format("skill_compose_{0}", mWeapon.weaponCategoryId);
                        }
                        else
                        {
                            weaponType.spriteName = string.Format("skill_compose_0{0}", mWeapon.weaponCategoryId);
                        }
                        // The equipped mark is shown when the equipment has a holder.
                        lblEquiped.gameObject.SetActive(!mWeapon.noHolder);
                        itemImage.MakePixelPerfect();
                        rarityIcon.gameObject.SetActive(true);
                        rarityIcon.spriteName = string.Format("icon_rarity_{0}", mWeapon.rarity);
                        rarityIcon.MakePixelPerfect();
                        favoriteIcon.gameObject.SetActive(mWeapon.is_favorite);
                    }
                    break;
                case ItemType.Armor:
                    {
                        weaponType.gameObject.SetActive(false);
                        // A direct cast throws InvalidCastException if itemObject is not a
                        // BEEquipment. The `as` used for weapons yields null instead, which fails
                        // on the next member access.
                        BEEquipment armor = (BEEquipment)itemObject;
                        lblEquiped.gameObject.SetActive(!armor.noHolder);
                        itemImage.MakePixelPerfect();
                        rarityIcon.gameObject.SetActive(true);
                        rarityIcon.spriteName = string.Format("icon_rarity_{0}", armor.rarity);
                        rarityIcon.MakePixelPerfect();
                        favoriteIcon.gameObject.SetActive(false);
                    }
                    break;
                case ItemType.Accessory:
                    {
                        this.weaponType.gameObject.SetActive(false);
                        BEEquipment accessory = (BEEquipment)itemObject;
                        lblEquiped.gameObject.SetActive(!accessory.noHolder);
                        itemImage.MakePixelPerfect();
                        rarityIcon.gameObject.SetActive(true);
                        rarityIcon.spriteName = string.Format("icon_rarity_{0}", accessory.rarity);
                        rarityIcon.MakePixelPerfect();
                        favoriteIcon.gameObject.SetActive(false);
                    }
                    break;
                case ItemType.Character:
                    {
                       
                        weaponType.gameObject.SetActive(false);
                        //设置级别，稀有度，title和属性
                        BEPlayerCharacterInfo characterInfo = itemObject as BEPlayerCharacterInfo;
                        rarityIcon.gameObject.SetActive(true);
                        rarityIcon.spriteName = string.Format("icon_rarity_{0}", characterInfo.rarity);
                        rarityIcon.MakePixelPerfect();
                        // The frame sprite is chosen by the element id; for example, element 2
                        // gives "frame_element_2".
                        itemFrame.spriteName = string.Format("frame_element_{0}", characterInfo.elemental.ID);
                        itemFrame.MakePixelPerfect();
                        itemBackground.spriteName = "characte_bg";
                        itemBackground.MakePixelPerfect();
                        itemBackground.transform.localPosition = new Vector3(-3, 58, 0);
                        itemImage.transform.localPosition = new Vector3(-3, 6, 0);
                        // When displayFavor is false, the icon is hidden regardless of
                        // is_favorite.
                        if (displayFavor)
                        {
                            favoriteIcon.gameObject.SetActive(characterInfo.is_favorite);
                        }
                        else
                        {
                            favoriteIcon.gameObject.SetActive(displayFavor);
                        }
                        ShowPartyIcon(characterInfo);

                        // Removes the previous effect, so a reused cell never stacks several
                        // effects.
                        if (fireTf != null)
                        {
                            var fireObject = fireTf.gameObject;
                            Destroy(fireObject);
                        }
                        // A new effect is made only for awaked_num above 0 and cost other than
                        // 999. For example, awaked_num 2 loads "prefab/Fire2". It starts inactive
                        // and is shown by EnableFire on the next enable.
                        if (characterInfo.awaked_num > 0 && characterInfo.cost!= 999)
                        {
                            GameObject fireObject = InstantiateUtil.InstantiateObject("fire", "prefab/Fire" + characterInfo.awaked_num, new Vector3(-4.5f, 28.6f, 0), Vector3.one, transform, false);
                            fireTf = fireObject.transform;
                            fireTf.gameObject.SetActive(false);
                        }
                    }
                    break;
                // Materials also get the material background sprite and a resized image.
                case ItemType.EquipmentMaterial:
                    weaponType.gameObject.SetActive(false);
                    rarityIcon.gameObject.SetActive(false);
                    itemBackground.spriteName = "materialBoxBg";
                    itemImage.MakePixelPerfect();
                    break;
                case ItemType.Items:
                    weaponType.gameObject.SetActive(false);
                    rarityIcon.gameObject.SetActive(false);
                    break;
                case ItemType.Dish:
                    weaponType.gameObject.SetActive(false);
                    rarityIcon.gameObject.SetActive(false);
                    break;
                case ItemType.Ingredient:
                    weaponType.gameObject.SetActive(false);
                    rarityIcon.gameObject.SetActive(false);
                    break;
                default:
                    weaponType.gameObject.SetActive(false);
                    rarityIcon.gameObject.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Checks run in order. Membership in currentPartyCharacters gives the current-party
        /// sprite, and a partyPosition other than -1 gives the sub sprite. Otherwise, or with no
        /// list, the icon is hidden.
        /// </summary>
        private void ShowPartyIcon(BEPlayerCharacterInfo characterInfo)
        {
            if (currentPartyCharacters == null)
            {
                partyIcon.gameObject.SetActive(false);
                return;
            }
            if (BEPlayerInfoManager.CharaterPartyPostionInPartyList(currentPartyCharacters, characterInfo.id) != -1)
            {
                partyIcon.gameObject.SetActive(true);
                partyIcon.spriteName = "partyText_current";
            }
            else if (characterInfo.partyPosition != -1)
            {
                partyIcon.gameObject.SetActive(true);
                partyIcon.spriteName = "partyText_sub";
            }
            else
            {
                partyIcon.gameObject.SetActive(false);
            }
        }

        public void HidePartyIcon()
        {
            partyIcon.gameObject.SetActive(false);
        }


        /// <summary>
        /// 工具右上角关键字，和影部分(主要根据默认的装备名显示的字段来变化)的设置
        /// </summary>
        private void SetSortType()
        {
            // Equipment branch. display1 depends on sortType, while display2 is the level text for
            // non-accessories. For accessories, display2 copies display1.
            if (itemType == ItemType.Accessory || itemType == ItemType.Weapon || itemType == ItemType.Armor)
            {
                BEEquipment currentEquipment = itemObject as BEEquipment;
                switch (sortType)
                {
                    // The quality id is appended to make a sprite name; for example, id 3 gives
                    // "sharpText003". display2 equals display1, so a swap changes nothing.
                    case SortType.EquipmentQualityUpLv:
                        display1 = "sharpText00" + currentEquipment.quality.ID;
                        display2 = display1;
                        break;
                    case SortType.Rarity:
                        //rarity  珍稀度
                        if (itemType == ItemType.Accessory)
                        {
                            // Accessories show no level here.
                            display1 = string.Empty;

                        }
                        else
                        {
                            // Below max level the label is the formatted level. At or above max,
                            // the fixed max-level text is used.
                            if (currentEquipment.lv < currentEquipment.maxLv)
                            {
                                display1 = string.Format(LanguageJP.EquipmentSort_Display_Lv, currentEquipment.lv);
                            }
                            else
                            {
                                display1 = LanguageJP.EquipmentSort_Display_LvMax;
                            }
                        }
                        break;
                    case SortType.Attack:
                        display1 = string.Format(LanguageJP.EquipmentSort_Display_Str, currentEquipment.str);
                        break;
                    case SortType.Defense:
                        display1 = string.Format(LanguageJP.EquipmentSort_Display_VIT, currentEquipment.vit);
                        break;
                    case SortType.Int:
                        display1 = string.Format(LanguageJP.EquipmentSort_Display_INT, currentEquipment.intl);
                        break;
                    case SortType.Men:
                        display1 = string.Format(LanguageJP.EquipmentSort_Display_MEN, currentEquipment.men);
                        break;
                    // The lv == 0 blank is always overwritten by the accessory or level check that
                    // follows. Effective result: blank for accessories, the level label otherwise.
                    case SortType.GetTime:
                        //获得时间
                        if (currentEquipment.lv == 0)
                        {
                            display1 = string.Empty;
                        }
                        if (itemType == ItemType.Accessory)
                        {
                            display1 = string.Empty;
                        }
                        else
                        {
                            if (currentEquipment.lv < currentEquipment.maxLv)
                            {
                                display1 = string.Format(LanguageJP.EquipmentSort_Display_Lv, currentEquipment.lv);
                            }
                            else
                            {
                                display1 = LanguageJP.EquipmentSort_Display_LvMax;
                            }
                        }
                        break;
                    case SortType.ForProduce:
                        //用于精炼
                        display1 = string.Empty;
                        break;
                    // Same outcome as GetTime: blank for accessories, the level or max-level text
                    // otherwise.
                    default:
                        //默认
                        if (currentEquipment.lv == 0)
                        {
                            display1 = string.Empty;
                        }
                        if (itemType == ItemType.Accessory)
                        {
                            display1 = string.Empty;

                        }
                        else
                        {
                            if (currentEquipment.lv < currentEquipment.maxLv)
                            {
                                display1 = string.Format(LanguageJP.EquipmentSort_Display_Lv, currentEquipment.lv);
                            }
                            else
                            {
                                display1 = LanguageJP.EquipmentSort_Display_LvMax;
                            }
                        }

                        break;
                }

                // The test uses the entity's own equipment type, not itemType.
                if (currentEquipment.type != EquipmentType.EquipmentAccessory)
                {
                    if (currentEquipment.lv < currentEquipment.maxLv)
                    {
                        display2 = string.Format(LanguageJP.EquipmentSort_Display_Lv, currentEquipment.lv);
                    }
                    else
                    {
                        display2 = LanguageJP.EquipmentSort_Display_LvMax;
                    }
                }
                else
                {
                    display2 = display1;
                }
            }
            else if (itemType == ItemType.Character)
            {
                // Character branch. display1 follows sortType, and display2 is always the level or
                // max-level text.
                BEPlayerCharacterInfo currentCharacter = itemObject as BEPlayerCharacterInfo;
                switch (sortType)
                {
                    case SortType.Rarity:
                        //稀有度
                        if (currentCharacter.currentLv < currentCharacter.maxLv)
                        {
                            display1 = string.Format(LanguageJP.EquipmentSort_Display_Lv, currentCharacter.currentLv);
                        }
                        else
                        {
                            display1 = LanguageJP.EquipmentSort_Display_LvMax;
                        }
                        break;
                    case SortType.Level:
                        if (currentCharacter.currentLv < currentCharacter.maxLv)
                        {
                            display1 = string.Format(LanguageJP.EquipmentSort_Display_Lv, currentCharacter.currentLv);
                        }
                        else
                        {
                            display1 = LanguageJP.EquipmentSort_Display_LvMax;
                        }

                        break;
                    case SortType.HP:
                        //hp
                        display1 = string.Format(LanguageJP.UnitSort_Display_HP, currentCharacter.GetHp());

                        break;
                    case SortType.Worldview:
                        //世界观
                        if (currentCharacter.npcCharacterId.ToString().StartsWith("1"))
                        {
                            display1 = LanguageJP.UnitSort_Display_WorldViewSAO;
                        }
                        else if (currentCharacter.npcCharacterId.ToString().StartsWith("2"))
                        {
                            display1 = LanguageJP.UnitSort_Display_WorldViewALO;
                        }
                        else if (currentCharacter.npcCharacterId.ToString().StartsWith("3"))
                        {
                            display1 = LanguageJP.UnitSort_Display_WorldViewGGO;
                        }
                        else
                        {
                            if (currentCharacter.npcCharacterId != 0)
                            {
                                display1 = LanguageJP.UnitSort_Display_WorldViewSP;
                            }
                            else
                            {
                                // An id of 0 falls back to the player's hero character. Its avatar
                                // type name is looked up in master data and tested the same way,
                                // so a missing entry there fails at the name access.
                                Game.Api.Model.PlayerSignIn.HeroCharacter mHeroCharacter = GlobalData.PlayerData.playerSignInResponseData.hero_character;
                                MHeroAvatarType heroAvatarType = GlobalData.MasterData.heroAvatarTypeHb[mHeroCharacter.m_avatar_type_id] as MHeroAvatarType;

                                if (heroAvatarType.name.ToString().StartsWith("1"))
                                {
                                    display1 = LanguageJP.UnitSort_Display_WorldViewSAO;
                                }
                                else if (heroAvatarType.name.ToString().StartsWith("2"))
                                {
                                    display1 = LanguageJP.UnitSort_Display_WorldViewALO;
                                }
                                else if (heroAvatarType.name.ToString().StartsWith("3"))
                                {
                                    display1 = LanguageJP.UnitSort_Display_WorldViewGGO;
                                }
                                else
                                {
                                    display1 = LanguageJP.UnitSort_Display_WorldViewSP;
                                }
                            }

                        }
                        break;
                    case SortType.Attack:
                        //攻击
                        display1 = string.Format(LanguageJP.EquipmentSort_Display_Str, currentCharacter.GetSTR());

                        break;
                    case SortType.Defense:
                        //防御
                        display1 = string.Format(LanguageJP.EquipmentSort_Display_VIT, currentCharacter.GetVIT());
                        break;
                    case SortType.Int:
                        //int值
                        display1 = string.Format(LanguageJP.EquipmentSort_Display_INT, currentCharacter.GetINT());
                        break;
                    case SortType.Men:
                        //men值
                        display1 = string.Format(LanguageJP.EquipmentSort_Display_MEN, currentCharacter.GetMEN());
                        break;
                    case SortType.Property:
                        if (currentCharacter.currentLv < currentCharacter.maxLv)
                        {
                            display1 = string.Format(LanguageJP.EquipmentSort_Display_Lv, currentCharacter.currentLv);
                        }
                        else
                        {
                            display1 = LanguageJP.EquipmentSort_Display_LvMax;
                        }
                        break;
                    case SortType.WeaponCategory:
                        //武器种类
                        display1 = string.Format(LanguageJP.UnitSort_Display_WeaponCate, currentCharacter.weaponCategoryName);
                        break;
                    case SortType.WeaponLevel:
                        //武器等级
                        if (currentCharacter.weaponCategoryLevel < currentCharacter.maxWeaponCategoryLevel)
                        {
                            // Weapon level is compared to its own maximum, with separate max text.
                            display1 = string.Format(LanguageJP.UnitSort_Display_WeaponLv, currentCharacter.weaponCategoryLevel);
                        }
                        else
                        {
                            display1 = LanguageJP.UnitSort_Display_WeaponLvMax;
                        }
                        break;
                    case SortType.Cost:
                        //cost值
                        display1 = string.Format(LanguageJP.UnitSort_Display_Cost, currentCharacter.cost);
                        break;
                    case SortType.GetTime:
                        if (currentCharacter.currentLv < currentCharacter.maxLv)
                        {
                            display1 = string.Format(LanguageJP.EquipmentSort_Display_Lv, currentCharacter.currentLv);
                        }
                        else
                        {
                            display1 = LanguageJP.EquipmentSort_Display_LvMax;
                        }
                        break;
                    default:
                        //默认
                        if (currentCharacter.currentLv < currentCharacter.maxLv)
                        {
                            display1 = string.Format(LanguageJP.EquipmentSort_Display_Lv, currentCharacter.currentLv);
                        }
                        else
                        {
                            display1 = LanguageJP.EquipmentSort_Display_LvMax;
                        }
                        break;
                }

                //根据是否满级显示
                if (currentCharacter.currentLv < currentCharacter.maxLv)
                {
                    display2 = string.Format(LanguageJP.EquipmentSort_Display_Lv, currentCharacter.currentLv);
                }
                else
                {
                    display2 = LanguageJP.EquipmentSort_Display_LvMax;
                }
            }
            // display1 is always shown first. The flags below are reset afterwards, and GetManager
            // may add the manager component at this point.
            SetSortDisplayText(display1);

            GetManager().switchCase = false;
            switchCase = false;
        }

        //根据不同的内容，设置是否需要转换
        private void SetSortDisplayText(string text)
        {
            // In the quality branch the text parameter is only put on the hidden labels. The
            // sprite always takes display1.
            if (sortType == SortType.EquipmentQualityUpLv)
            {
                lblSortField.gameObject.SetActive(false);
                lblShadow.gameObject.SetActive(false);
                categoryName.gameObject.SetActive(true);
                categoryName.spriteName = display1;
            }
            else if (sortType == SortType.WeaponCategory)
            {
                lblSortField.gameObject.SetActive(true);
                lblShadow.gameObject.SetActive(true);
                categoryName.gameObject.SetActive(false);
                // The font is loaded from Resources on every call. The weapon-category branch uses
                // a different font and size 24 instead of 30.
                lblSortField.trueTypeFont = Resources.Load<Font>("Font/RodinNTLGPro-B");
                lblSortField.fontSize =24;
                lblSortField.effectDistance = new Vector2(2, 2);

                lblShadow.trueTypeFont = Resources.Load<Font>("Font/RodinNTLGPro-B");
                lblShadow.fontSize = 24;
                lblShadow.effectDistance = new Vector2(3, 3);
            }
            else
            {
                lblSortField.gameObject.SetActive(true);
                lblShadow.gameObject.SetActive(true);
                categoryName.gameObject.SetActive(false);
                lblSortField.trueTypeFont = Resources.Load<Font>("Font/saofontmediumv1");
                lblSortField.fontSize = 30;
                lblSortField.effectDistance = new Vector2(2, 2);

                lblShadow.trueTypeFont = Resources.Load<Font>("Font/saofontmediumv1");
                lblShadow.fontSize = 30;
                lblShadow.effectDistance = new Vector2(3, 3);
            }
            
            // Both labels receive the same string; only their effect distances differ.
            lblShadow.text = text;
            lblSortField.text = text;
        }

        /// <summary>
        /// Flips the label to whichever of display1 and display2 is not shown now, then fades
        /// lblSortField back to full alpha over 0.25 s. If the current text matches neither string,
        /// it switches to display1.
        /// </summary>
        private void FadeOutComplete()
        {
            if (lblSortField.text == display1)
            {
                SetSortDisplayText(display2);
            }
            else
            {
                SetSortDisplayText(display1);
            }

            HOTween.To(lblSortField, 0.25f, new TweenParms().Prop("alpha", 1));
        }

        /// <summary>
        /// Any instance being destroyed nulls the shared manager reference. The next GetManager
        /// call then adds a fresh component.
        /// </summary>
        private void OnDestroy()
        {
            manager = null;
            StopAllCoroutines();
        }

        /// <summary>
        /// Hides the effect and the new icon at once, so neither is visible during the 0.5 s delay
        /// of the next OnEnable.
        /// </summary>
        void OnDisable()
        {
            if (fireTf != null)
            {
                fireTf.gameObject.SetActive(false);
            }
            newIcon.gameObject.SetActive(false);
        }

        //OnDisable休眠后recover的时候，触发NGUI _isNewIcon 显示的动画
        void OnEnable()
        {
            // Both coroutines are stopped if the object is disabled before they finish, because
            // Unity halts coroutines on inactive objects.
            StartCoroutine(EnableFire());

            StartCoroutine(EnableNew());
        }

        //Concurrency OnEnable火的lazy load动画
        IEnumerator EnableFire()
        {
            // The effect appears after a fixed 0.5 s, and only if SetItemType created one.
            yield return new WaitForSeconds(0.5f);
            if (fireTf != null)
            {
                fireTf.gameObject.SetActive(true);
            }
        }

        //Concurrency OnEnable NEW图标显示
        IEnumerator EnableNew()
        {
            yield return new WaitForSeconds(0.5f);
            // Reads _isNew after the delay, so a value changed during the wait is honoured.
            newIcon.gameObject.SetActive(_isNew);
        }
        #endregion

    }
}
