/*
 * Shows every character the player owns as a scrolling column of equipment rows: the player's own
 * character first, then the owned characters in the chosen sort order, skipping any whose cost is
 * 999. The scene controller's move-in events drive it. A completed move-in builds the rows in a
 * coroutine spread over several frames; non-tutorial players are unsubscribed after the first one,
 * so their later move-ins only re-sort and rebind the existing rows in place. Sorting goes through
 * a popup whose callback updates the label, saves the choice in PlayerPrefs and rebinds the rows.
 * RefreshList rebuilds only the rows whose ids another screen left in changedCharacterId,
 * needRefreshCharacterId or PlayerSceneData.
 */
using System.Collections;
using System.Collections.Generic;

using Game.BusinessEntities;
using Game.Language;
using Game.Scene;
using Game.Scene.Common;
using Game.Scene.Equipment;
using Game.Scene.Tutorial;

using UnityEngine;

namespace Game.Scene.Unit {
    public class UnitEquipmentChangeList : MoveAble
    {
        public UnityEngine.GameObject btnSort;
        public UILabel lblSortTitle;
        public GameObject mGrid;
        public GameObject mScroll;

        /// <summary>
        /// -1 means no change is pending; RefreshList rebuilds the row whose character id matches,
        /// shows markers on its changed slots, and then resets this to -1.
        /// </summary>
        [HideInInspector]
        public int changedCharacterId = -1;
        /// <summary>
        /// Works like changedCharacterId, but the matching row is rebuilt with all change markers
        /// hidden.
        /// </summary>
        [HideInInspector]
        public int needRefreshCharacterId = -1;
        
        /// <summary>
        /// Rows in display order: index 0 is the player row and index n is the nth shown character;
        /// SortEquipmentCallback indexes into the list on that basis.
        /// </summary>
        private List<GameObject> itemList;

        private SortType sortType;
        
        // 初回表示であるかどうか
        private bool isFirstLaunch = true;
        
        // リスト生成中であるかどうか
        private bool rendering;
        
        // リフレシュ中であるかどうか
        private bool needRefresh = true;
        
        /// <summary>現在のパーティーリスト</summary>
        private List<BEPlayerCharacterInfo> currentPartyCharacters;

        /// <summary>一時的な保存キャラクターリスト</summary>
        private List<BEPlayerCharacterInfo> tempCharacterList = new List<BEPlayerCharacterInfo>();

        /// <summary>
        /// Resolves the active party once, at construction, by taking the party at the player's
        /// partyIndex; every row card receives this list.
        /// </summary>
        public UnitEquipmentChangeList() {
            BEPlayerInfo playerInfo = BEPlayerInfoManager.GetPlayerInfo( true );
            List<List<BEPlayerCharacterInfo>> partys = BEPlayerInfoManager.GetAllPartyInfoForPlayer( playerInfo, false );
            currentPartyCharacters = partys[playerInfo.partyIndex];
        }
        
        // Use this for initialization
        void Start ()
        {
            // itemList is created only here, so ClearAllItems and OnDestroy depend on Start having
            // run.
            itemList = new List<GameObject>();
            
            //ソートアイテムを取得する
            this.SortType = SortType.Rarity;

            // 各ボタンにイベントハンドラー追加
            UIEventListener.Get( btnSort ).onClick = OnBtnSortClicked;
            
            AddMoveEventHandler();
        }

        /// <summary> 画面遷移完了のイベントハンドラー追加</summary>
        public override void AddMoveEventHandler() {
            // Both subscriptions are removed in OnDestroy; the move-in-complete one may also be
            // dropped earlier, in ViewMoveInComplete.
            SceneController.GetInstance().onMoveInStart += this.ViewMoveInStart;
            SceneController.GetInstance().onMoveInComplete += this.ViewMoveInComplete;
        }

        public override void RemoveMoveEventHandler() {
            SceneController.GetInstance().onMoveInStart -= this.ViewMoveInStart;
            SceneController.GetInstance().onMoveInComplete -= this.ViewMoveInComplete;
        }

        /// <summary>
        /// The controller raises these events for every screen, so each handler ignores objects
        /// other than this one.
        /// </summary>
        private void ViewMoveInStart(GameObject go) {
            if( go != this.gameObject ) {
                return;
            }
            
            // BGの生成
            SceneController.GetInstance().SetMainBackgroundImageType( MainBackGroundImageType.CommonBg, false );
            
            
            // The first move-in only shows the loading animation, which InitializeList hides when
            // it finishes; each later move-in re-sorts with the current sort type and rebinds the
            // existing rows with freshly fetched data.
            if( isFirstLaunch == true ) {
                isFirstLaunch = false;
                //初回生成のみエフェクトを出す
                SceneController.GetInstance().ShowCommunicationAnimation( true );
            }
            else {
                //キャラクターのソート
                SortEquipmentCallback( sortType, true );
            }
        }
        
        private void ViewMoveInComplete(GameObject go) {
            if( go != this.gameObject ) {
                return;
            }
            
            // Tutorial players stay subscribed, so every completed move-in rebuilds the list;
            // everyone else is unsubscribed after the first one, leaving later updates to
            // ViewMoveInStart.
            if(TutorialController.getInstance().isTutorialPlayer()) {
                TutorialController.isTutorialerMain( TutorialPageType.EquipmentChangeList );
            }
            else {
                SceneController.GetInstance().onMoveInComplete -= this.ViewMoveInComplete;
            }
            
            // needRefresh is cleared before the coroutine starts, so rows built by it get
            // isFirstLaunch set to false and accept taps.
            needRefresh = false;
            
            // スクロールを再許可
            mScroll.GetComponent<UIScrollView>().enabled = true;
            
            //プレハブのロード
            StartCoroutine( InitializeList() );
        }

        /// <summary> 作られたプレハブを削除する </summary>
        void ClearAllItems() {
            // Destroys all row objects and empties the list; it also re-enables the sort button,
            // which OnBtnSortClicked disables.
            for( int indx = 0; indx < itemList.Count; indx++ ) {
                GameObject obj = itemList [indx];
                Destroy( obj );
            }
            itemList.Clear();

            //sortボタンの連打防止を有効する
            btnSort.GetComponent<BoxCollider>().enabled = true;
        }

        /// <summary>
        /// キャラクターリストを初期化する
        /// </summary>
        public IEnumerator InitializeList() {
            // A sort type saved by SortEquipmentCallback overrides the Rarity default set in
            // Start.
            if (PlayerPrefs.HasKey("UnitEquipmentChangeList_key")) {
                this.SortType = (SortType)PlayerPrefs.GetInt("UnitEquipmentChangeList_key");
            }
            // 描画中の場合は1フレーム待つ
            if( rendering == true ) {
                // This waits exactly one frame, whether or not the earlier build has finished by
                // then.
                yield return true;
            }

            // tempCharacterList is the same list object that every row holds as playerList, so
            // clearing and refilling it updates the detail navigation of all rows at once.
            tempCharacterList.Clear();

            rendering = true;
            ClearAllItems();
            
            // PlayerCharacterの情報
            BEPlayerCharacterInfo playerCharacter = BEPlayerInfoManager.GetPlayerCharacterInfo();
            // With no player character, no row is created at y 0, and the character rows still
            // start at -170.
            if( playerCharacter != null ) {
                GameObject itemContent = (GameObject)GameObject.Instantiate(Resources.Load( "prefab/UnitEquipmentChangeItem" ) );
                itemContent.name = "playerCharacter";
                itemContent.transform.parent = mGrid.transform;
                itemContent.transform.localScale = new Vector3(1, 1, 1);
                itemContent.transform.localPosition = new Vector3(0, 0, 0);
                UnitEquipmentChangeItem itemScript = itemContent.GetComponent<UnitEquipmentChangeItem>();
                itemScript.equipmentType = EquipmentType.Default;
                itemScript.playerList = this.tempCharacterList;
                itemScript.SetItemInfo( playerCharacter, sortType, currentPartyCharacters );
                itemList.Add( itemContent );
                // Yields one frame after the player row before building the other rows.
                yield return 1;
            }

            // プレイヤが所持中のNPCキャラクター情報
            List<BEPlayerCharacterInfo> playerNpcCharacters = BEPlayerInfoManager.GetCharactersList();
            
            if( playerNpcCharacters != null && playerNpcCharacters.Count > 0 ) {
                playerNpcCharacters = SortUnitList.SortUnitListOf( playerNpcCharacters, sortType );

                // showIndex starts at 1 because position 0 belongs to the player row; each shown
                // row sits 170 units lower, so the first is at -170 and the third at -510.
                int showIndex = 1;
                int renderingIndex = 0;
                for( int indx = 0; indx < playerNpcCharacters.Count; indx++ ) {
                    BEPlayerCharacterInfo playerNpcCharacter = playerNpcCharacters [indx];
                    // Characters with cost 999 get no row and are left out of tempCharacterList;
                    // SortEquipmentCallback skips them the same way, so row indexes line up.
                    if( playerNpcCharacter.cost == 999 ) {
                        continue;
                    }
                    tempCharacterList.Add( playerNpcCharacter );
                    GameObject itemContent = (GameObject)GameObject.Instantiate(Resources.Load( "prefab/UnitEquipmentChangeItem" ) );
                    itemContent.name = string.Format( "playerNpcCharacter_{0}", indx );
                    itemContent.transform.parent = mGrid.transform;
                    itemContent.transform.localScale = new Vector3(1, 1, 1);
                    itemContent.transform.localPosition = new Vector3(0, -showIndex * 170, 0);
                    showIndex++;
                    UnitEquipmentChangeItem itemScript = itemContent.GetComponent<UnitEquipmentChangeItem>();
                    itemScript.isFirstLaunch = needRefresh;
                    itemScript.equipmentType = EquipmentType.Default;
                    itemScript.playerList = this.tempCharacterList;
                    itemScript.SetItemInfo( playerNpcCharacter, sortType, currentPartyCharacters );
                    itemList.Add( itemContent );
                    
                    renderingIndex++;
                    // The coroutine yields a frame after every 30 rows: renderingIndex reaches 30
                    // on the 30th row, exceeds 29 and resets to 0. With 65 rows it yields after
                    // rows 30 and 60.
                    if (renderingIndex > 29) {
                        renderingIndex = 0;
                        yield return 1;
                    }
                }
            }
            // The grid receives the same list object that ClearAllItems later empties and refills.
            mGrid.GetComponent<GALDETRAGrid>().MChildren = itemList;
            rendering = false;
            
            // Hides the loading animation started by the first ViewMoveInStart.
            SceneController.GetInstance().ShowCommunicationAnimation(false);
        }
        
        /// <summary>リストをリフレシュする</summary>
        public void RefreshList() {
            for( int indx = 0; indx < itemList.Count; indx++ ) {
                GameObject obj = itemList [indx];
                UnitEquipmentChangeItem itemScript = obj.GetComponent<UnitEquipmentChangeItem>();
                // targetを表示しなくする
                itemScript.CleanChangedTarget();
                // playerList対象を合わせる
                itemScript.playerList = this.tempCharacterList;
                // ユーザの情報をリフレシュする
                if( itemScript.currentCharacter.id == needRefreshCharacterId ) {
                    // 操作キャラクターを取得に再設定
                    BEPlayerCharacterInfo newCharacter = BEPlayerCharacterInfo.CharacterInfoFromID( needRefreshCharacterId, itemScript.currentCharacter.isNPC );
                    // The character is reloaded by id, and DestroyChild runs before SetItemInfo so
                    // it can remove the old children and compare against the old data.
                    itemScript.equipmentType = EquipmentType.Default;
                    // targetを表示しなくする
                    itemScript.DestroyChild( newCharacter, false );
                    itemScript.SetItemInfo( newCharacter, sortType, currentPartyCharacters );
                    // Because the id is reset after the first match, at most one row is rebuilt
                    // for this pending id.
                    needRefreshCharacterId = -1;
                }
                // This check reads currentCharacter after any rebuild above, and that rebuild
                // keeps the same id. The matching row's slots are compared with the freshly loaded
                // character, so each slot whose equipment changed shows its marker.
                if( itemScript.currentCharacter.id == PlayerSceneData.GetInstance().playerChangedItemId || itemScript.currentCharacter.id == changedCharacterId ) {
                    // 操作キャラクターをパーティメンバーの情報に再設定
                    BEPlayerCharacterInfo playerCharacter = BEPlayerCharacterInfo.CharacterInfoFromID( itemScript.currentCharacter.id, itemScript.currentCharacter.isNPC );
                    itemScript.equipmentType = EquipmentType.Default;
                    // targetを表示する
                    itemScript.DestroyChild( playerCharacter, true );
                    itemScript.SetItemInfo( playerCharacter, sortType, currentPartyCharacters );
                    // Both pending ids are cleared once a row matches either of them, so a single
                    // pass rebuilds at most one such row.
                    PlayerSceneData.GetInstance().playerChangedItemId = -1;
                    changedCharacterId = -1;
                }
            }
        }
        
        /// <summary>Sort項目名前をセット</summary>
        public SortType SortType {
            get {
                return sortType;
            }
            
            set {
                sortType = value;
                
                // Sort types not listed here leave the label text unchanged.
                switch( sortType ) {
                    case SortType.Level:
                        lblSortTitle.text = LanguageJP.EquipmentSort_Lv;
                        break;
                    case SortType.GetTime:
                        lblSortTitle.text = LanguageJP.EquipmentSort_GetTime;
                        break;
                    case SortType.Property:
                        lblSortTitle.text = LanguageJP.EquipmentSort_Property;
                        break;
                    case SortType.Rarity:
                        lblSortTitle.text = LanguageJP.EquipmentSort_Rarity;
                        break;
                    case SortType.Attack:
                        lblSortTitle.text = LanguageJP.EquipmentSort_Attack;
                        break;
                    case SortType.Defense:
                        lblSortTitle.text = LanguageJP.EquipmentSort_Defense;
                        break;
                    case SortType.Category:
                        lblSortTitle.text = LanguageJP.EquipmentSort_Category;
                        break;
                    case SortType.GetExperience:
                        lblSortTitle.text = LanguageJP.EquipmentSort_GetExperience;
                        break;
                    case SortType.SellPrice:
                        lblSortTitle.text = LanguageJP.EquipmentSort_SellPrice;
                        break;
                    case SortType.Men:
                        lblSortTitle.text = LanguageJP.EquipmentSort_Men;
                        break;
                    case SortType.Int:
                        lblSortTitle.text = LanguageJP.EquipmentSort_Int;
                        break;
                    case SortType.WeaponCategory:
                        lblSortTitle.text = LanguageJP.EquipmentSort_WeaponCate;
                        break;
                    case SortType.HP:
                        lblSortTitle.text = LanguageJP.EquipmentSort_HP;
                        break;
                    case SortType.WeaponLevel:
                        lblSortTitle.text = LanguageJP.EquipmentSort_WeaponLv;
                        break;
                    case SortType.Cost:
                        lblSortTitle.text = LanguageJP.EquipmentSort_Cost;
                        break;
                    case SortType.Worldview:
                        lblSortTitle.text = LanguageJP.EquipmentSort_Worldview;
                        break;
                }
            }
        }
        
        /// <summary>
        /// そうソートボタンをクリックする
        /// </summary>
        public void OnBtnSortClicked( GameObject button ) {
            //そうソートボタンの連打防止を無効する
            button.GetComponent<BoxCollider>().enabled = false;
            
            // The sort button stays disabled until SortEquipmentCallback or ClearAllItems
            // re-enables it, which blocks repeated taps while the popup is open.
            GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("prefab/equipmentSort"));
            obj.name = "equipmentSort";
            obj.transform.localPosition = new Vector3(0,0,0);
            obj.transform.localScale = new Vector3(1,1,1);
            EquipmentSort equipmentSort = obj.GetComponent<EquipmentSort>();
            equipmentSort.sortType = sortType;
            equipmentSort.SetEquipmentSortType(ItemType.Character);
            equipmentSort.sortCallback = SortEquipmentCallback;
            SceneController.GetInstance().PushInWindowPopup(obj, new Vector3(0,0,0), new Vector3(1,1,1));
        }
        
        /// <summary>
        /// ソート選択のCallback
        /// </summary>
        public void SortEquipmentCallback( SortType type, bool needRefresh ) {
            // The label always updates. The parameter needRefresh hides the field of the same
            // name, so the early return depends only on the argument, and in that case the rows
            // are not re-sorted and the choice is not saved.
            this.SortType = type;
            // ソートボタンの使用禁止を解除
            btnSort.GetComponent<BoxCollider>().enabled = true;
            if (!needRefresh) {
                return;
            }
            
            tempCharacterList.Clear();
            // playerBasicInfoCharacter部分
            BEPlayerCharacterInfo playerCharacter = BEPlayerInfoManager.GetPlayerCharacterInfo();

            // Rebinds the existing rows in place instead of rebuilding them. This requires
            // itemList to have been built by InitializeList for the same set of characters, with
            // the player row at index 0.
            UnitEquipmentChangeItem itemScript = itemList [0].GetComponent<UnitEquipmentChangeItem>();
            // targetを表示しなくする
            itemScript.CleanChangedTarget();
            itemScript.equipmentType = EquipmentType.Default;
            itemScript.DestroyChild( playerCharacter, false );
            itemScript.SetItemInfo( playerCharacter, sortType, currentPartyCharacters );
            itemScript.playerList = this.tempCharacterList;
            
            List <BEPlayerCharacterInfo> playerNpcCharacters = BEPlayerInfoManager.GetCharactersList();
            
            if( playerNpcCharacters != null && playerNpcCharacters.Count > 0 ) {
                playerNpcCharacters = SortUnitList.SortUnitListOf( playerNpcCharacters, sortType );
                // The choice is saved only when at least one owned character exists, and
                // InitializeList reads it back at its start.
                PlayerPrefs.SetInt( "UnitEquipmentChangeList_key", ( int )sortType );
                int showIndex = 1;
                for( int indx = 0; indx < playerNpcCharacters.Count; indx++ ) {
                    BEPlayerCharacterInfo playerNpcCharacter = playerNpcCharacters [indx];
                    // This uses the same cost skip as InitializeList, so showIndex steps through
                    // the rows in the same order.
                    if( playerNpcCharacter.cost == 999 ) {
                        continue;
                    }
                    tempCharacterList.Add( playerNpcCharacter );

                    UnitEquipmentChangeItem itemScript_1 = itemList [showIndex].GetComponent<UnitEquipmentChangeItem>();
                    showIndex++;
                    // targetを表示しなくする
                    itemScript_1.CleanChangedTarget();
                    itemScript_1.equipmentType = EquipmentType.Default;
                    // DestroyChild runs with markers off before SetItemInfo replaces the row's
                    // character.
                    itemScript_1.DestroyChild( playerNpcCharacter, false );
                    itemScript_1.SetItemInfo( playerNpcCharacter, sortType, currentPartyCharacters );
                }
            }
        }
        
        /// <summary> 作られたアイテムを削除する </summary>
        void OnDestroy()
        {
            for( int indx = 0; indx < itemList.Count; indx++ ) {
                GameObject obj = itemList [indx];
                Destroy( obj.gameObject );
            }
            itemList.Clear();

            // Unsubscribing goes through SceneController.GetInstance, so it is skipped when
            // sharedInstance is null.
            if(SceneController.sharedInstance == null) {
                return;
            }

            RemoveMoveEventHandler();
        }
    }
}
