/*
 * Builds and drives one row of the equipment change list: a character card plus three slot objects
 * for weapon, armor and accessory, each filled with a ListItem instantiated from a prefab. The
 * owning list calls SetItemInfo to fill the row. When it reuses a row, it calls DestroyChild
 * first, which removes the previous children by the names SetItemInfo and SetInfo gave them and
 * can mark slots whose equipment differs from the row's previous character. Taps on the card or a
 * slot open a detail or selection screen. All four tap handlers share the allowClick flag, which
 * Update restores after half a second, and the isFirstLaunch flag, which blocks them entirely.
 */
using System.Collections.Generic;

using Game.BusinessEntities;
using Game.Language;
using Game.Scene.Common;
using Game.Scene.Equipment;
using Game.Scene.Tutorial;

using UnityEngine;

namespace Game.Scene.Unit {
    /// <summary>
    /// ユーザ一覧アイテム
    /// </summary>
    public class UnitEquipmentChangeItem : MonoBehaviour
    {
        //装備枠オブジェクト
        public GameObject weapon;
        public GameObject armor;
        public GameObject accessory;
        
        //アイテムに特に渡す情報オブジェクト
        public BEPlayerCharacterInfo currentCharacter;
        //一時的なキャラクターリスト
        public List<BEPlayerCharacterInfo> playerList = new List<BEPlayerCharacterInfo>();

        //アイテムViewコンポネント
        private ListItem characterScript, armorScript, weaponScript, accessoryScript;
        
        /// <summary>
        /// Default leaves the card clickable. Any other value disables the colliders of the card
        /// and all three slot objects in SetItemInfo, and makes SetInfo mark as selected each slot
        /// whose item type does not match this value.
        /// </summary>
        public EquipmentType equipmentType;

        /// <summary>
        /// 初回起動かどうか
        /// </summary>
        [HideInInspector]
        public bool isFirstLaunch;

        /// <summary>
        /// 連打防止有効かどうか
        /// </summary>
        public bool allowClick;
        
        // 連打防止のための経過時間
        private float delteTime;

        // Use this for initialization
        void Start ()
        {
            SceneController.GetInstance().SetHeaderStyle( HeaderStyle.NormalStyle );
            // Start overrides any allowClick value set in the Inspector, so every row begins by
            // accepting taps.
            allowClick = true;
            delteTime = 0;
        }

        // Update is called once per frame
        void Update ()
        {
            // Cooldown: once a handler sets allowClick to false, frame times add up until they
            // pass 0.5 seconds, then the counter resets and taps are accepted again; at 60 fps
            // that is about 31 frames.
            if( allowClick == false ) {
                delteTime += Time.deltaTime;
                if( delteTime > 0.5f ) {
                    delteTime = 0;
                    allowClick = true;
                }
            }
        }
        
        /// <summary> targetを表示しなくする</summary>
        public void CleanChangedTarget() {
            // The list calls this before rebinding a row, so markers from an earlier change do not
            // stay visible on the new data.
            weapon.transform.FindChild("Target").GetComponent<UISprite>().enabled = false;
            armor.transform.FindChild("Target").GetComponent<UISprite>().enabled = false;
            accessory.transform.FindChild("Target").GetComponent<UISprite>().enabled = false;
        }
        
        /// <summary>item子オブジェクトを消す</summary>
        /// <param name="changedCharacter">差し替え用キャラクター</param>
        /// <param name="showTarget">targetを表示するかどうか</param>
        public void DestroyChild(BEPlayerCharacterInfo changedCharacter, bool showTarget) {
            // Children are found by the exact names SetItemInfo and SetInfo assign, so renaming
            // them there would leave old children in place.
            if( gameObject.transform.FindChild( "character" ) != null ) {
                Destroy( gameObject.transform.FindChild( "character" ).gameObject );
            }
            if( armor.transform.FindChild( "CharacterArmor" ) != null ) {
                Destroy( armor.transform.FindChild( "CharacterArmor" ).gameObject );
            }
            if( accessory.transform.FindChild( "CharacterAccessory" ) != null ) {
                Destroy( accessory.transform.FindChild( "CharacterAccessory" ).gameObject );
            }
            if( weapon.transform.FindChild( "CharacterWeapon" ) != null ) {
                Destroy( weapon.transform.FindChild( "CharacterWeapon" ).gameObject );
            }
            
            // currentCharacter still holds the row's previous data here because SetItemInfo has
            // not yet replaced it, so each slot compares new against old; changedCharacter must be
            // non-null on this path. A slot's Target sprite is hidden when both ids match or both
            // slots are empty, and shown otherwise: old weapon id 7 with new id 5 shows it, and an
            // old empty slot with a new item shows it too.
            if( showTarget == true ) {
                if( ( changedCharacter.weapon != null && currentCharacter.weapon != null
                        && changedCharacter.weapon.id == currentCharacter.weapon.id )
                    || ( changedCharacter.weapon == null && currentCharacter.weapon == null ) ) {
                    // IDは一緒のとき
                    weapon.transform.FindChild("Target").GetComponent<UISprite>().enabled = false;
                }
                else {
                    weapon.transform.FindChild("Target").GetComponent<UISprite>().enabled = true;
                }
                if( ( changedCharacter.armor != null && currentCharacter.armor != null
                        && changedCharacter.armor.id == currentCharacter.armor.id )
                    || ( changedCharacter.armor == null && currentCharacter.armor == null ) ) {
                    // IDは一緒のとき
                    armor.transform.FindChild("Target").GetComponent<UISprite>().enabled = false;
                }
                else {
                    armor.transform.FindChild("Target").GetComponent<UISprite>().enabled = true;
                }
                if( ( changedCharacter.accessory != null && currentCharacter.accessory != null
                        && changedCharacter.accessory.id == currentCharacter.accessory.id )
                    || ( changedCharacter.accessory == null && currentCharacter.accessory == null ) ) {
                    // IDは一緒のとき
                    accessory.transform.FindChild("Target").GetComponent<UISprite>().enabled = false;
                }
                else {
                    accessory.transform.FindChild("Target").GetComponent<UISprite>().enabled = true;
                }
            }
         }

        /// <summary>アイテムの情報を入れる</summary>
        /// <param name="playerCharacter">操作したキャラクター</param>
        /// <param name="sortType">ソートタイプ</param>
        /// <param name="currentPartyCharacters">現在のパーティーに存在キャラクター</param>
        public void SetItemInfo(BEPlayerCharacterInfo playerCharacter, SortType sortType, List<BEPlayerCharacterInfo> currentPartyCharacters) {
            // DestroyChild reads the previous value of currentCharacter, so when a row is reused
            // it must run before this assignment.
            currentCharacter = playerCharacter;
            
            // The card must keep the name "character" for DestroyChild to find it, and it sits at
            // a fixed offset to the left of the three slots.
            GameObject itemContent = (GameObject)GameObject.Instantiate(Resources.Load( "prefab/ListItem" ) );
            itemContent.name = "character";
            itemContent.transform.parent = this.transform;
            itemContent.transform.localScale = new Vector3( 1, 1, 1 );
            itemContent.transform.localPosition = new Vector3( -214, -8, 0 );
            characterScript = itemContent.GetComponent<ListItem>();
            characterScript.SetCurrentPartyCharacters( currentPartyCharacters );
            characterScript.SetItemData( playerCharacter, ItemType.Character, sortType );
            characterScript.isSelected = false;
            // Only in Default mode does a tap on the card open the detail screen; in any other
            // mode the card and all three slot objects stop receiving taps through their
            // colliders.
            if( equipmentType == EquipmentType.Default ) {
                characterScript.itemClickFunc = OnItemClickCallback;
            }
            else {
                characterScript.allowClick = false;
                characterScript.GetComponent<BoxCollider>().enabled = false;
                weapon.GetComponent<BoxCollider>().enabled = false;
                armor.GetComponent<BoxCollider>().enabled = false;
                accessory.GetComponent<BoxCollider>().enabled = false;
            }
            // Empty slots get no ListItem child, so an unequipped slot shows only the slot object
            // itself.
            if( playerCharacter.accessory != null ) {
                SetInfo( playerCharacter.accessory, ItemType.Accessory, SortType.Default, accessoryScript );
            }
            
            if( playerCharacter.weapon != null ) {
                SetInfo( playerCharacter.weapon, ItemType.Weapon, SortType.Default, weaponScript );
            }

            if( playerCharacter.armor != null ) {
                SetInfo( playerCharacter.armor, ItemType.Armor, SortType.Default, armorScript );
            }
        }
        
        /// <summary>アイテムの情報を入れる</summary>
        /// <param name="Item">対象物</param>
        /// <param name="itemType">対象物のタイプ</param>
        /// <param name="sortType">ソートタイプ</param>
        /// <param name="itemScript">対象物のスクリプト</param>
        private void SetInfo( BEBusinessEntity Item, ItemType itemType, SortType sortType, ListItem itemScript ) {
            // Builds one slot child; the name chosen below is what DestroyChild later searches
            // for.
            GameObject itemContent = (GameObject)GameObject.Instantiate(Resources.Load( "prefab/ListItem" ) );
            switch( itemType ) {
                case ItemType.Armor:
                    itemContent.name = "CharacterArmor";
                    itemContent.transform.parent = armor.transform;
                    break;
                case ItemType.Accessory:
                    itemContent.name = "CharacterAccessory";
                    itemContent.transform.parent = accessory.transform;
                    break;
                // Any item type other than Armor or Accessory lands in the weapon slot under the
                // weapon name.
                default:
                    itemContent.name = "CharacterWeapon";
                    itemContent.transform.parent = weapon.transform;
                    break;
            }
            itemContent.transform.localScale = new Vector3( 1, 1, 1 );
            // All slot children share one local offset inside their slot object.
            itemContent.transform.localPosition = new Vector3( 2.7f, -6.6f, 0 );
            itemScript = itemContent.GetComponent<ListItem>();
            itemScript.SetItemData( Item, itemType, sortType );
            // Casting ItemType to EquipmentType compares the two enums by numeric value, so this
            // works only while their values for the same slot match; in Default mode no slot is
            // marked selected.
            itemScript.isSelected = equipmentType != EquipmentType.Default && equipmentType != (EquipmentType)itemType;
            // The slot child works as a display only: its selection icon, equipped label, click
            // flag and collider are all turned off.
            itemScript.selectedIcon.gameObject.SetActive( false );
            itemScript.allowClick = false;
            itemScript.GetComponent<BoxCollider>().enabled = false;
            itemScript.lblEquiped.gameObject.SetActive( false );
        }

        /// <summary>
        /// ListItemClickのCallback
        /// </summary>
        /// <param name="item">ListItemのscript</param>
        public void OnItemClickCallback( ListItem item ) {
            // 初回起動かどうか
            if( isFirstLaunch == true ) {
                // While isFirstLaunch is set, taps on this row are ignored and the cooldown does
                // not start.
                return;
            }

            //連打防止有効かどうか
            if( allowClick == false ) {
                return;
            }
            // Closing the gate here also blocks the other three handlers of this row until Update
            // reopens it.
            allowClick = false;

            // パーティーのユーザの詳細を表示する
            GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load( "prefab/UnitDetail" ) );
            obj.name = "UnitDetail";
            UnitDetail detailScript = obj.GetComponent<UnitDetail>();
            detailScript.isSort = true;
            // roleList is emptied and refilled element by element from playerList, which the
            // equipment change list sets to the characters shown below the player row, in display
            // order.
            detailScript.roleList.Clear();
            foreach( BEPlayerCharacterInfo character in playerList ) {
                detailScript.roleList.Add( character );
            }
            // The character is taken from the card's bound object, not from currentCharacter.
            detailScript.SetCharacter( characterScript.itemObject as BEPlayerCharacterInfo, false );
            SceneController.GetInstance().PushPrefabWithName( obj, LanguageJP.UnitDetail_Tile, false );
        }

        /// <summary>
        /// 武器ボタンのCallback
        /// </summary>
        public void OnWeaponClick() {
            // 初回起動かどうか
            if( isFirstLaunch == true ) {
                return;
            }
            
            //連打防止有効かどうか
            if( allowClick == false ) {
                return;
            }
            allowClick = false;
            
            CriAtomSourceCreator soundCreator = new CriAtomSourceCreator();
            // Each slot handler plays the same sound effect before it builds its selection screen.
            soundCreator.CreateSE("SE_010001");
            
            // 武器変更へ移動
            GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitListNew"));
            obj.name = "weaponSelect";
            // The selection screen is a UnitEquipmentSelect added at runtime to the shared list
            // prefab, and it is configured before Initialize and StartInitializeList run.
            UnitEquipmentSelect weaponChangeList = obj.AddComponent<UnitEquipmentSelect>();
            // The remove option is offered only when the character already has a weapon equipped.
            weaponChangeList.showDeleteCell = currentCharacter.weapon != null;
            weaponChangeList.itemType = ItemType.Weapon;
            weaponChangeList.currentCharacter = currentCharacter;
            // 同期処理でロード
            weaponChangeList.Initialize();
            weaponChangeList.StartInitializeList();
            SceneController.GetInstance().PushPrefabWithName( obj, LanguageJP.UnitWeaponSelect_Title, false );
        }

        /// <summary>
        /// 防具ボタンのCallback
        /// </summary>
        public void OnArmorClick() {
            // 初回起動かどうか
            if( isFirstLaunch == true ) {
                return;
            }

            //連打防止有効かどうか
            if( allowClick == false ) {
                return;
            }
            allowClick = false;
            
            CriAtomSourceCreator soundCreator = new CriAtomSourceCreator();
            soundCreator.CreateSE("SE_010001");

            // 防具変更へ移動
            GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitListNew"));
            obj.name = "armorSelect";
            UnitEquipmentSelect armorChangeList = obj.AddComponent<UnitEquipmentSelect>();
            armorChangeList.showDeleteCell = currentCharacter.armor != null;
            armorChangeList.itemType = ItemType.Armor;
            armorChangeList.currentCharacter = currentCharacter;
            // Only the armor and accessory screens set isWeaponClicked to false; the weapon screen
            // leaves it at its default.
            armorChangeList.isWeaponClicked = false;
            // 同期処理でロード
            armorChangeList.Initialize();
            // Only the armor path calls StoreUpDefault, and it does so between Initialize and
            // StartInitializeList.
            armorChangeList.StoreUpDefault();
            armorChangeList.StartInitializeList();
            SceneController.GetInstance().PushPrefabWithName( obj, LanguageJP.UnitArmorSelect_Title, false );
        }

        /// <summary>
        /// アクセサリーボタンのCallback
        /// </summary>
        public void OnAaccessoryClick() {
            // 初回起動かどうか
            if( isFirstLaunch == true ) {
                return;
            }

            //連打防止有効かどうか
            if( allowClick == false ) {
                return;
            }
            allowClick = false;
			
            CriAtomSourceCreator soundCreator = new CriAtomSourceCreator();
            soundCreator.CreateSE("SE_010001");

            // アクセサリー変更へ移動
            GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitListNew"));
            obj.name = "accessorySelect";
            UnitEquipmentSelect accessoryChangeList = obj.AddComponent<UnitEquipmentSelect>();
            // Follows the armor path except that StoreUpDefault is not called.
            accessoryChangeList.showDeleteCell = currentCharacter.accessory != null;
            accessoryChangeList.itemType = ItemType.Accessory;
            accessoryChangeList.currentCharacter = currentCharacter;
            accessoryChangeList.isWeaponClicked = false;
            // 同期処理でロード
            accessoryChangeList.Initialize();
            accessoryChangeList.StartInitializeList();
            SceneController.GetInstance().PushPrefabWithName( obj, LanguageJP.UnitAccessorySelect_Title, false );
        }
    }
}
