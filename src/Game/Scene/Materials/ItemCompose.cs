/*
 * Runs a compose screen where the player moves dish stock between an inventory list and a package
 * of slots. It works on copies held in PlayerSceneData (tempInventoryDishList and tempPackageList)
 * rather than on the player's inventory. InitializeList must run first: it builds the copies, the
 * SpringPanel and the move-in handler. onViewMoveInStart then lays out the package slots and
 * starts the inventory coroutine, and RefreshData, on move-in complete, registers SubmitData for
 * move-out. Package slot clicks, Revert and Full change the copies and rebuild both views through
 * repositionInventoryItemList, and on move-out or destroy SubmitData hands a differing package
 * copy to a BELItemComposeLogic added to the header object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Language;
using Game.Scene.Common;
using UnityEngine;
using Game.Scene.Equipment;

namespace Game.Scene.Materials
{
  /// <summary>
  /// 物品合成
  /// </summary>
  public class ItemCompose : MoveAble
  {
    /// <summary>
    /// Delegate passed on as functionDel to the BELItemComposeLogic that SubmitData creates.
    /// </summary>
    [HideInInspector]
    public BELGeneralAPILogic.FunctionDel composeItemFunc;

    /// <summary>
    /// Parent for the inventory rows built by RefreshInventoryItemList; its cellHeight spaces the
    /// rows vertically.
    /// </summary>
    public UIGrid gridInventory;

    /// <summary>
    /// Parent for the package slots; its cellWidth spaces them side by side.
    /// </summary>
    public UIGrid gridPackge;

    // Revert
    public UISprite btnRevert;

    // Fill
    public UISprite btnFull;

    // 分割线
    public UISprite separater;
    
    /// <summary>
    /// Receives the SpringPanel that each inventory render uses to spring the list back to the top.
    /// </summary>
    public UnityEngine.GameObject view1;

    /// <summary>
    /// Shown, with Revert and Full disabled, when a render produces no inventory rows.
    /// </summary>
    public UnityEngine.GameObject noItem;

    public UnityEngine.GameObject uiScrollView;
    
    /// <summary>
    /// Kept in PlayerSceneData rather than in a field, so the selected slot index outlives this
    /// component; -1 means no selection and makes packageEquipedDetailCallBack return null.
    /// </summary>
    private int selectedIndex
    {
      get
      {
        return PlayerSceneData.GetInstance().itemComposeSelectIndex;
      }
      set
      {
        PlayerSceneData.GetInstance().itemComposeSelectIndex = value;
      }
    }

    // 选择箭头
    private GameObject pointer;

    // 回弹贴面
    private SpringPanel spring;
    
    // 包值项目清单
    private List<MonoBehaviour> packagedItemList = new List<MonoBehaviour>();

    // dishItemList 项目清单
    private List<GameObject> inventoryItemList = new List<GameObject>();
    
    // 是否有项目
    private bool hasItem ;

    // 项目的高度
    private float addPos;
    
    /// <summary>
    /// The package slot whose inventory counterpart is drawn as the first inventory row and which
    /// carries the pointer; matched across rebuilds by GameObject name.
    /// </summary>
    private ItemComposeItem selecetedItem;
    
    // 是否是初始化显示
    private bool isFirstLaunch;

    // 是否正在渲染
    private bool rendering;

    // 最新渲染的编号
    private int renderGeneration;

    // 每个项目离视点近的位置
    private float currentPos;
    
    // Use this for initialization
    private void Start()
    {
      // Setting isFirstLaunch makes the first onViewMoveInStart call DisableUserInterface(true);
      // RefreshData passes false again once the move-in completes.
      isFirstLaunch = true;
      rendering = false;
      SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
      SceneController.GetInstance().SetHeaderText(LanguageJP.ItemCompose_Tile);
      SceneController.GetInstance().DisableUserInterface(false);
    }
    
    /// <summary>
    /// Only the move-in handler is registered here; SubmitData joins onMoveOutStart later, in
    /// RefreshData.
    /// </summary>
    public override void AddMoveEventHandler()
    {
      SceneController.GetInstance().onMoveInComplete += this.RefreshData;
    }

    public override void RemoveMoveEventHandler()
    {    
      SceneController.GetInstance().onMoveInComplete -= this.RefreshData;
    }

    /// <summary>
    /// Ignores move-in events for other views. Package slots are built synchronously first, so the
    /// coroutine started afterwards can read packagedItemList when it filters out dishes already in
    /// the package.
    /// </summary>
    public void onViewMoveInStart (GameObject go)
    {
      if (go != this.gameObject)
        return;

      if (isFirstLaunch) {
        isFirstLaunch = false;
        SceneController.GetInstance ().DisableUserInterface (true);
      }
      RefreshPackageItemList ();
      MyDebug.Log("onViewMoveInStartonViewMoveInStartonViewMoveInStart");
      StartCoroutine(RefreshInventoryItemList());
    }
    
    /// <summary>
    /// 释放前的处理：更新数据
    /// </summary>
    private void OnDestroy()
    {
      // Submits before the null check because SubmitData itself does not use SceneController, so
      // pending package changes are handed over even when the controller is gone.
      SubmitData(this.gameObject);
      if (SceneController.sharedInstance == null)
        return;
      SceneController.GetInstance().onMoveInComplete -= this.RefreshData;
      SceneController.GetInstance().onMoveOutStart -= this.SubmitData;
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    /// <param name='gameObj'>
    public void SubmitData(GameObject gameObj)
    {
      // Reacts only to its own view leaving.
      if (gameObj != this.gameObject)
        return;

      // Nothing is submitted when the package copy matches the player inventory, or when no object
      // named header exists.
      if (this.ItemComposeChangedNew() == true)
      {
        GameObject headerView = GameObject.Find("header");
        if (headerView != null)
        {
          // The logic component receives a new list holding the same entries as tempPackageList,
          // so a later Clear of tempPackageList does not empty the submitted list.
          BELItemComposeLogic itemCompose = headerView.AddComponent<BELItemComposeLogic>();
          itemCompose.functionDel = this.composeItemFunc;
          BEInventory playerItemOrMaterial = BEInventory.GetPlayerInventory();
          List<BEEquipmentItemOrMaterial> packageItemList = new List<BEEquipmentItemOrMaterial>();
          foreach (BEEquipmentItemOrMaterial tempItemOrMaterial in PlayerSceneData.GetInstance().tempPackageList)
            packageItemList.Add(tempItemOrMaterial);
          itemCompose.dishes = packageItemList;
          itemCompose.launch = true;
        }
      }
    }
    
    /// <summary>
    /// 更新数据
    /// </summary>
    /// <param name='gameObj'>
    public void RefreshData(GameObject gameObject)
    {
      // Runs when a move-in completes; subscribing SubmitData here means leaving the screen after
      // it has been shown submits the package.
      if (this.gameObject != gameObject)
        return;
      SceneController.GetInstance().onMoveOutStart += this.SubmitData;
      // Clearing rendering lets the pass started below rebuild at once instead of waiting a frame
      // behind a running one.
      rendering = false;
      SceneController.GetInstance().DisableUserInterface(false);

      RefreshPackageItemList();

      // A stored index of -1 keeps the current selecetedItem; otherwise the slot at that index,
      // clamped to the last slot, is reselected from the rebuilt package list.
      if (selectedIndex >=0 )
      {
        selecetedItem = getItemByIndex(selectedIndex);
      }

      repositionInventoryItemList();
    }

    /// <summary>
    /// Must run before the view moves in: resets the shared selection, attaches the SpringPanel the
    /// render coroutine needs, sets the 70-unit offset used after the selected row and builds the
    /// working copies.
    /// </summary>
    public void InitializeList()
    {
      noItem.SetActive(false);
      selectedIndex = -1;
      spring = view1.AddComponent<SpringPanel>();
      hasItem = true;
      addPos = 70.0f;
      AddMoveEventHandler();
      InitializeData();

    }
    
    /// <summary>
    /// Builds both working copies, then adds a zero-count placeholder dish to the inventory copy
    /// for every package entry whose masterId it lacks, so the selected-first row can find a
    /// matching inventory entry.
    /// </summary>
    private void InitializeData()
    {
      // 库存初始化
      InitializeInventory();

      // 包初始化
      InitializePackage();

      for (int i = 0; i < PlayerSceneData.GetInstance().tempPackageList.Count; i++)
      {
        BEEquipmentItemOrMaterial packageItem = PlayerSceneData.GetInstance().tempPackageList[i];
        bool alreadyStored = false;
        for (int j = 0; j < PlayerSceneData.GetInstance().tempInventoryDishList.Count; j++)
        {
          BEEquipmentItemOrMaterial inventoryItem = PlayerSceneData.GetInstance().tempInventoryDishList[j];
          if (packageItem.masterId == inventoryItem.masterId)
          {
            alreadyStored = true;
            break;
          }
        }

        // 如果在package里的项目不存在inventory里，则添加到列表
        if (alreadyStored == false)
        {
          BEDish dish = new BEDish();
          dish.masterId = packageItem.masterId;
          dish.name = packageItem.name;
          dish.description = packageItem.description;
          dish.price = packageItem.price;
          dish.rarity = packageItem.rarity;
          dish.maximumInventoryNumber = packageItem.maximumInventoryNumber;
          dish.id = packageItem.id;
          dish.gainedNumber = 0;
          // The placeholder keeps gainedNumber 0, so RefreshInventoryItemList never gives it a row
          // of its own.
          BEDishDataManager.BindDataIntoDish(dish, dish.masterId);
          PlayerSceneData.GetInstance().tempInventoryDishList.Add(dish);
        }
      }
      // 排序
      PlayerSceneData.GetInstance().tempInventoryDishList.Sort(new SortDishList());
    }

    /// <summary>
    /// 要求库存数据
    /// </summary>
    private void InitializeInventory()
    {
      List<BEDish> dishesList = BEDishDataManager.GetAllDishesOfPlayer(false);
      if (PlayerSceneData.GetInstance().tempInventoryDishList == null)
        PlayerSceneData.GetInstance().tempInventoryDishList = new List<BEDish>();
      // Clearing keeps a repeated initialisation from appending duplicate entries.
      PlayerSceneData.GetInstance().tempInventoryDishList.Clear();
      foreach (BEDish dish in dishesList)
      {
        MyDebug.Log("tempDish:" + dish.masterId);
        // A dish holding more than STACK_LIMIT is clipped to STACK_LIMIT as it is copied, the same
        // cap Revert applies.
        dish.gainedNumber = Mathf.Min(dish.gainedNumber, BEDish.STACK_LIMIT);
        PlayerSceneData.GetInstance().tempInventoryDishList.Add(dish);
      }
    }
    

    /// <summary>
    /// 展开包里的项目清单
    /// </summary>
    private void InitializePackage()
    {
      // Fills the package copy from the player's inventory dishes, each cast to BEDish, then sorts
      // it with the comparer RefreshPackageItemList also uses.
      BEInventory playerItemOrMaterial = BEInventory.GetPlayerInventory();
      if (PlayerSceneData.GetInstance().tempPackageList == null)
        PlayerSceneData.GetInstance().tempPackageList = new List<BEEquipmentItemOrMaterial>();
      else
        PlayerSceneData.GetInstance().tempPackageList.Clear();
      foreach (BEDish tempItemOrMaterial in playerItemOrMaterial.dishes)
        PlayerSceneData.GetInstance().tempPackageList.Add(tempItemOrMaterial);
      // 排序
      PlayerSceneData.GetInstance().tempPackageList.Sort(new SortItemOrMateriaList());

    }

    /// <summary>
    /// 刷新DishItemList
    /// </summary>
    private IEnumerator RefreshInventoryItemList()
    {
      // If a render is already running, this yields once and then rebuilds; the older pass stops
      // at its next yield, so two passes never overlap.
      int generation = ++renderGeneration;
      if (rendering)
      {
        yield return true;
      }
      if (generation != renderGeneration) yield break;

      rendering = true;

      this.ClearInventoryItemList();
      int counter = 0;
      // Rows start at y 0; a selected-first row lowers every later row by addPos.
      currentPos = 0;
      // 如果有选中的包项目，则把它放在第一位
      if (selecetedItem != null && selecetedItem.packageItem != null)
      {
        // The selected slot's entity supplies the masterId; the row shows the inventory dish with
        // that masterId, the last one if several match, or null data if none does.
        BEBusinessEntity itemObject = selecetedItem.packageItem.itemObject;
        GameObject item = (GameObject)Instantiate(Resources.Load("prefab/itemComposeSingle"));
        item.name = string.Format("apackage_{0}", "selected");
        item.transform.parent = this.gridInventory.transform;
        item.transform.localScale = new Vector3(1f, 1f, 1f);
        item.transform.localPosition = new Vector3(0f, currentPos, 0f);

        BEBusinessEntity equipedItemPackge = null;
        int masterId = itemObject.masterId;
        for (int i = 0; i < PlayerSceneData.GetInstance().tempInventoryDishList.Count; i++)
        {
          BEDish dishItem = (BEDish)PlayerSceneData.GetInstance().tempInventoryDishList[i];
          if (dishItem != null && dishItem.masterId == masterId)
          {
            equipedItemPackge = dishItem;
          }
        }
        
        ItemComposeSingle itemComposeScript = item.GetComponent<ItemComposeSingle>();
        itemComposeScript.SetItemData(equipedItemPackge, ComposeListType.Inventry);
        
        // 附加水平线
        GameObject gameObject = new GameObject();
        UISprite separater = NGUITools.AddSprite(gameObject, this.separater.atlas, this.separater.spriteName);
        separater.transform.parent = item.transform;
        separater.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        // The separator sits 126 units below the row; currentPos then drops by addPos (70 after
        // InitializeList), which moves all later rows down.
        separater.transform.localPosition = new Vector3(0f, currentPos - 126f, this.separater.depth);
        currentPos -= this.addPos;

        itemComposeScript.itemClickCallBack = delegate(ItemComposeSingle single) {
          // Listen a callback event.
          OnItemClickCallback(single);
        }; 
        inventoryItemList.Add(item);
        Destroy(gameObject);


        counter++;
        // Yielding after each row spreads instantiation over frames; the generation check after it
        // abandons this pass once a newer one has started.
        yield return counter;
        if (generation != renderGeneration) yield break;
      }
      
      // Only real package slots are kept here; padding slots have no packageItem.
      List<ItemComposeItem> FullPackagedItemList = new List<ItemComposeItem>();
      foreach(ItemComposeItem temp in packagedItemList){
        if(temp.packageItem != null){
          FullPackagedItemList.Add(temp);
        }
      }
      //菜肴仓库添加到本机
      for(int i = 0;i<PlayerSceneData.GetInstance().tempInventoryDishList.Count;i++){
        BEDish dishItem = (BEDish)PlayerSceneData.GetInstance().tempInventoryDishList[i];
        // Dishes with count 0, placeholders included, and dishes already in a package slot get no
        // row, so a package dish appears only as the selected first row.
        if(dishItem != null && dishItem.gainedNumber > 0){
          bool isInPackage = false;
          foreach(ItemComposeItem temp in FullPackagedItemList){
            if(temp.packageItem.itemType == ItemType.Dish && temp.packageItem.itemObject.masterId == dishItem.masterId){
              isInPackage = true;
              break;
            }
          }
          if(!isInPackage){
            addInvertoryItem(ItemType.Dish, ComposeListType.Inventry, dishItem);
            
            counter++;
            yield return counter;
            if (generation != renderGeneration) yield break;
          }
        }
      }
      
      //更新底部按钮状态
      if (this.inventoryItemList.Count == 0)
      {
        // An empty list disables Revert and Full; the branch below re-enables them only when
        // noItem was showing, otherwise a non-empty render leaves the buttons as they are.
        this.noItem.SetActive(true);
        btnFull.spriteName = "commonBtnsmall_left_disabled";
        btnFull.gameObject.GetComponent<BoxCollider>().enabled = false;
        btnRevert.spriteName = "commonBtnsmall_left_disabled";
        btnRevert.gameObject.GetComponent<BoxCollider>().enabled = false;

      }
      else if (this.noItem.activeSelf)
      {
        this.noItem.SetActive(false);
        btnFull.spriteName = "commonBtnsmall_left";
        btnFull.gameObject.GetComponent<BoxCollider>().enabled = true;
        btnRevert.spriteName = "commonBtnsmall_left";
        btnRevert.gameObject.GetComponent<BoxCollider>().enabled = true;
      }
            
      // Grid values are set after the rows are placed, so cellHeight 170 affects addInvertoryItem
      // row spacing from the next pass on.
      this.gridInventory.maxPerLine = 1;
      this.gridInventory.cellWidth = 120;
      this.gridInventory.cellHeight = 170;
      this.gridInventory.arrangement = UIGrid.Arrangement.Horizontal;

      // Springs the scroll view back to the top after every rebuild.
      spring.target.y = 0;
      spring.enabled = true;
      // The pointer follows the selected slot; rendering is cleared last so the next pass need not
      // wait.
      showPointer(selecetedItem);
      rendering = false;
    }
    
    /// <summary>
    /// 添加InvertoryItem
    /// </summary>
    /// <param name='itemType'>
    /// 項目類型
    /// </param>
    /// <param name='ListType'>
    /// List類型
    /// </param>
    /// <param name='packageItem'>
    /// 包
    /// </param>
    private void addInvertoryItem(ItemType itemType, ComposeListType ListType, BEBusinessEntity packageItem)
    {
      GameObject item = (GameObject)Instantiate(Resources.Load("prefab/itemComposeSingle"));
      // The row is named dish_ or item_ plus the entity id, chosen by itemType.
      switch (itemType)
      {
        // dish only
      case ItemType.Dish:
        {
          BEDish dishItem = packageItem as BEDish;
          item.name = string.Format("dish_{0}", dishItem.id);
          break;
        }
        // for new store expansion item
      default:
        {
          item.name = string.Format("item_{0}", packageItem.id);
          break;
        } 
      }
      item.transform.parent = this.gridInventory.transform;
      item.transform.localScale = new Vector3(1f, 1f, 1f);
      MyDebug.Log(packageItem.masterId);
      // Row y is currentPos minus one cellHeight per row already listed: with a selected row and
      // cellHeight 170, the first dish lands at -70 - 170 = -240 and the next at -410; without
      // one, at 0 and -170.
      item.transform.localPosition = new Vector3(0f, currentPos - this.gridInventory.cellHeight * inventoryItemList.Count, 0f);

      ItemComposeSingle itemComposeScript = item.GetComponent<ItemComposeSingle>();
      itemComposeScript.SetItemData(packageItem, ListType);

      // Clicking a row opens its detail view through OnItemClickCallback.
      itemComposeScript.itemClickCallBack = delegate(ItemComposeSingle single) {
        // Listen a callback event.
        OnItemClickCallback(single);
      }; 
      inventoryItemList.Add(item);
    }
    
    // 展开包里的项目清单
    private void RefreshPackageItemList()
    {
      MyDebug.Log("RefreshPackageItemList");
      this.ClearPackagedItemList();
      int counter = 0;
      // Slots are built only for entries with gainedNumber above 0, and each entry's position is
      // rewritten to its index in the sorted list.
      PlayerSceneData.GetInstance().tempPackageList.Sort(new SortItemOrMateriaList());
      
      for (int i = 0; i < PlayerSceneData.GetInstance().tempPackageList.Count; i++)
      {
        PlayerSceneData.GetInstance().tempPackageList[i].position = i;
        BEEquipmentItemOrMaterial tempItemOrMaterial = PlayerSceneData.GetInstance().tempPackageList[i];
        if (tempItemOrMaterial != null && tempItemOrMaterial.gainedNumber > 0)
        {
          GameObject item = (GameObject)Instantiate(Resources.Load("prefab/itemComposeItem"));
          // The name carries the index in tempPackageList rather than the slot index, and is what
          // findIndexByItem matches on.
          item.name = string.Format("ipackage_{0}", i);
          item.transform.parent = this.gridPackge.transform;
          item.transform.localScale = new Vector3(1f, 1f, 1f);
          // x is the number of slots built so far times cellWidth, so slots line up in creation
          // order.
          item.transform.localPosition = new Vector3(this.packagedItemList.Count * this.gridPackge.cellWidth, 0f, 0f);
          
          ItemComposeItem itemComposeScript = item.GetComponent<ItemComposeItem>();
          itemComposeScript.SetItemData(tempItemOrMaterial, ComposeListType.Package);
          itemComposeScript.itemClickCallBack = delegate(ItemComposeItem itemSelf) {
            // Listen a callback event.
            onPackageItemCallBack(itemSelf);
          }; 
          packagedItemList.Add(itemComposeScript);
          counter ++;
        }
      }
      
      // 包项目数是5件以下时，用空项目填充
      if (counter < 5)
      {
        // Pads the package to five slots: with two filled slots, empty slots null_0 to null_2
        // follow at 2, 3 and 4 cell widths.
        for (int i = counter; i < 5; i++)
        {
          GameObject item = (GameObject)Instantiate(Resources.Load("prefab/ItemComposeItem"));
          item.name = string.Format("null_{0}", i - counter);
          item.transform.parent = this.gridPackge.transform;
          item.transform.localScale = new Vector3(1f, 1f, 1f);
          item.transform.localPosition = new Vector3(this.packagedItemList.Count * this.gridPackge.cellWidth, 0f, 0f);
          
          ItemComposeItem itemComposeScript = item.GetComponent<ItemComposeItem>();
          // Empty slots get null data, so their packageItem stays unset; clicking one still
          // selects it but yields no selected-first row.
          itemComposeScript.SetItemData(null, ComposeListType.Package);
          itemComposeScript.itemClickCallBack = delegate(ItemComposeItem itemSelf) {
            // Listen a callback event.
            onPackageItemCallBack(itemSelf);
          }; 
          packagedItemList.Add(itemComposeScript);
        }
      }
      
      // 包内信息列表的对准
      this.gridPackge.maxPerLine = 1;
      // Set after placement, so cellWidth 118 spaces slots from the next rebuild on.
      this.gridPackge.cellWidth = 118;
      this.gridPackge.cellHeight = 120;
      this.gridPackge.arrangement = UIGrid.Arrangement.Vertical;
    }
    
    // 包里的物品在物品清单中删除
    private void ClearPackagedItemList()
    {
      // Destroying each slot's GameObject removes its child ListItem too; Destroy acts at frame
      // end, but the list is emptied at once.
      for (int i = 0; i < packagedItemList.Count; i++)
      {
        MonoBehaviour item = packagedItemList[i];
        Destroy(item.gameObject);
      }
      packagedItemList.Clear();
    }

    // 库存物品清单删除
    private void ClearInventoryItemList()
    {
      for (int i = 0; i < inventoryItemList.Count; i++)
      {
        GameObject item = inventoryItemList[i];
        // Rows carry their separators as children, so destroying a row removes both.
        Destroy(item);
      }
      inventoryItemList.Clear();
    }

    // Revert
    private bool IsEmpty()
    {
      // True only when the package copy has no entries at all; entries with count 0 still count as
      // content.
      bool isEmpty = true;
      if (PlayerSceneData.GetInstance().tempPackageList.Count != 0)
      {
        isEmpty = false;
      }
      return isEmpty;
    }
    
    // full
    private bool IsFull()
    {
      // True when every entry's count equals its maximum, and also for an empty package.
      bool isFull = true;
      foreach (BEEquipmentItemOrMaterial tempItemOrMaterial in PlayerSceneData.GetInstance().tempPackageList)
      {
        if (tempItemOrMaterial.gainedNumber != tempItemOrMaterial.maximumInventoryNumber)
        {
          isFull = false;
          break;
        }
      }
      return isFull;
    }
    
    // 重置选中项目
    private void resetSelectItem()
    {
      // With the selection cleared, the next repositionInventoryItemList selects slot 0.
      selecetedItem = null;
      selectedIndex = -1;
    }
    
    // Revert 按钮处理
    public void OnBtnRevertClicked()
    {
      if(IsEmpty()) {
        return;
      }
      resetSelectItem();
      // Each package count is added to the first inventory entry with its masterId and capped at
      // STACK_LIMIT: 8 + 5 gives 13, lowered only if 13 exceeds STACK_LIMIT. An entry with no
      // match becomes a new dish holding the package count.
      for (int i = 0; i < PlayerSceneData.GetInstance().tempPackageList.Count; i++)
      {
        BEEquipmentItemOrMaterial packageItem = PlayerSceneData.GetInstance().tempPackageList[i];
        
        bool alreadyStored = false;
        for (int j = 0; j < PlayerSceneData.GetInstance().tempInventoryDishList.Count; j++)
        {
          if (PlayerSceneData.GetInstance().tempInventoryDishList[j].masterId == packageItem.masterId)
          {
            PlayerSceneData.GetInstance().tempInventoryDishList[j].gainedNumber += packageItem.gainedNumber;
            //超过库存，按照STACK——LIMIT处理
            if(PlayerSceneData.GetInstance().tempInventoryDishList[j].gainedNumber > BEDish.STACK_LIMIT){
              PlayerSceneData.GetInstance().tempInventoryDishList[j].gainedNumber = BEDish.STACK_LIMIT;
            }
            alreadyStored = true;
            break;
          }
        }
        
        // 如果在package里的项目不存在inventory里，则添加到列表
        if (alreadyStored == false)
        {
          BEDish dish = new BEDish();
          dish.masterId = packageItem.masterId;
          dish.name = packageItem.name;
          dish.description = packageItem.description;
          dish.price = packageItem.price;
          dish.rarity = packageItem.rarity;
          dish.maximumInventoryNumber = packageItem.maximumInventoryNumber;
          dish.id = packageItem.id;
          dish.gainedNumber = packageItem.gainedNumber;
          PlayerSceneData.GetInstance().tempInventoryDishList.Add(dish);
        }
      }
      // Emptying the package copy leaves only padding slots after the rebuild.
      PlayerSceneData.GetInstance().tempPackageList.Clear();


      RefreshPackageItemList();
      repositionInventoryItemList();

    }
    
    // Full 按钮处理
    public void OnBtnFullClicked() {

      // Does nothing when every package entry is already at its maximum.
      if(IsFull()) {
        return;
      }
      resetSelectItem();
      // 包项目数最大到数量（便当、汤分开处理）
      foreach (BEEquipmentItemOrMaterial tempItemOrMaterial in PlayerSceneData.GetInstance().tempPackageList)
      {
        // GainedNumber和maximumInventoryNumber不等于
        if (tempItemOrMaterial.gainedNumber != tempItemOrMaterial.maximumInventoryNumber) {
          // Each matching inventory dish tops the entry up: with maximum 10 and package 3,
          // inventory 9 leaves 2 and package becomes 10; inventory 5 makes package 8 and inventory
          // 0. The loop does not stop at the first match, so later matches can add more, and a
          // full entry draws 0.
          foreach (BEDish tempInventoryDish in PlayerSceneData.GetInstance().tempInventoryDishList)
          {
            // 是否在对应的物品库存
            if (tempInventoryDish.masterId == tempItemOrMaterial.masterId) {

              // 如果你能拿到库存达到完整，扣除短缺部分
              if (tempInventoryDish.gainedNumber + tempItemOrMaterial.gainedNumber > tempItemOrMaterial.maximumInventoryNumber)
              {
                tempInventoryDish.gainedNumber -= tempItemOrMaterial.maximumInventoryNumber - tempItemOrMaterial.gainedNumber;
                tempItemOrMaterial.gainedNumber = tempItemOrMaterial.maximumInventoryNumber;
              }
              else
              {
                tempItemOrMaterial.gainedNumber = tempInventoryDish.gainedNumber + tempItemOrMaterial.gainedNumber;
                tempInventoryDish.gainedNumber = 0;
              }
            }
          }
        } 
      }
      // Both views are rebuilt from the changed copies.
      RefreshPackageItemList();
      repositionInventoryItemList();
    }
    
    // 如果菜肴仓库发生了变化 返回true
    private bool ItemComposeChangedNew() {
      
      // Compares the player inventory and the package copy position by position, so the same
      // dishes in another order also count as a change.
      BEInventory playerItemOrMaterial = BEInventory.GetPlayerInventory();

      // 如果在包里的项目总数和在temp的总数不一样，就证明包里的改变过了
      if (playerItemOrMaterial.dishes.Count != PlayerSceneData.GetInstance().tempPackageList.Count)
      {
        return true;
      }
      
      // Counts are equal here, so indexing tempPackageList with i stays in range.
      for (int i = 0; i < playerItemOrMaterial.dishes.Count; i ++)
      {
        BEEquipmentItemOrMaterial tempItemOrMaterial = PlayerSceneData.GetInstance().tempPackageList[i];
        if (playerItemOrMaterial.dishes[i].masterId == tempItemOrMaterial.masterId) {
          // GainedNumber 不等于 数量
          if (playerItemOrMaterial.dishes[i].gainedNumber != tempItemOrMaterial.gainedNumber) {
            return true;
          }
        } else {
          return true;
        }
      }
      return false;
    }
    
    // 如果菜肴仓库发生了变化 返回true
    private bool ItemComposeChanged()
    {
      // Order-independent variant: each package entry is matched by masterId, any count mismatch
      // returns true, and the number of matched entries must equal the package size.
      BEInventory playerItemOrMaterial = BEInventory.GetPlayerInventory();
      // 如果在包里的项目总数和在temp的总数不一样，就证明包里的改变过了
      if (playerItemOrMaterial.dishes.Count != PlayerSceneData.GetInstance().tempPackageList.Count)
      {
        return true;
      }
      // 数量
      int count = 0;
      for (int i = 0; i < PlayerSceneData.GetInstance().tempPackageList.Count; i++)
      {
        // 包中
        BEEquipmentItemOrMaterial tempItemOrMaterial = PlayerSceneData.GetInstance().tempPackageList[i];
        // バッグの中のすべてのアイテムをcheckにし，thePackageListのmasterIdとplayerItemOrMaterialのmasterIdにmasterIdと同じitemがあれば
        for (int j = 0; j < playerItemOrMaterial.dishes.Count; j ++)
        {
          // バッグの中のアイテムと菜肴仓库的アイテムのmasterIdが同じとき
          if (playerItemOrMaterial.dishes[j].masterId == tempItemOrMaterial.masterId)
          {
            // count rises once per matched package entry, since the break ends the inner scan at
            // the first equal match.
            count ++;
            // 判断包和库存是否相同，不同的话 直接返回trun，说明修改过
            if (playerItemOrMaterial.dishes[j].gainedNumber != tempItemOrMaterial.gainedNumber)
            {
              return true;
            }
            else
            {
              break;
            }
          }
        }
      }
      // 如果roop指数和包的总项目数不一样，就证明项目数发生变化
      if (count != PlayerSceneData.GetInstance().tempPackageList.Count)
      {
        return true;
      }
      return false;
    }
    
    // 在物品列表中被调用的响应事件
    private void onPackageItemCallBack(ItemComposeItem item)
    {
      // The clicked slot becomes the selection; rendering is cleared so the rebuild starts at
      // once, while an older pass stops at its next generation check.
      selecetedItem = item;
      rendering = false;
      repositionInventoryItemList();
    }

    // 物品清单重新定位
    private void repositionInventoryItemList()
    {
      // With a selection, only the stored index is refreshed; with none, slot 0 is selected, or
      // null when no slots exist.
      if (selecetedItem != null)
      {
        selectedIndex = findIndexByItem(selecetedItem);
      }
      else
      {
        selectedIndex = 0;
        selecetedItem = getItemByIndex(selectedIndex);
      }
      MyDebug.Log("repositionInventoryItemListrepositionInventoryItemListrepositionInventoryItemList");
      StartCoroutine(this.RefreshInventoryItemList());
    }

    private int findIndexByItem(ItemComposeItem selecetedItem)
    {
      // Matches by GameObject name, so a slot from an earlier build finds its rebuilt counterpart;
      // an unmatched name falls back to the last slot, which is -1 for an empty list.
      int result = packagedItemList.Count - 1;
      string itemName = selecetedItem.name;
      for (int i = 0; i < packagedItemList.Count; i++)
      {
        ItemComposeItem item = packagedItemList[i] as ItemComposeItem;
        if (itemName == item.name)
        {
          result = i;
          break;
        }
      }
      return result;
    }

    private ItemComposeItem getItemByIndex(int index)
    {
      // Returns null for an empty list and clamps larger indexes to the last slot: index 7 with
      // five slots gives slot 4.
      if (packagedItemList.Count == 0)
      {
        return null;
      }
      index = Math.Min(packagedItemList.Count - 1, index);
      return packagedItemList[index] as ItemComposeItem ;
    }
    
    // 只显示物品清单中显示的光标
    private void showPointer(ItemComposeItem Item)
    {
      // The previous pointer is removed first, so only the latest call leaves one; a null item
      // leaves none.
      GameObject.Destroy(pointer);

      if (Item == null)
      {
        return;
      }
      pointer = (GameObject)Instantiate(Resources.Load("prefab/itemComposeItemPointer"));
      pointer.name = "itemComposeItemPointer";
      // Parented to the slot at zero offset, so it moves and is destroyed with that slot.
      pointer.transform.parent = Item.transform;
      pointer.transform.localPosition = Vector3.zero;
      pointer.transform.localScale = Vector3.one;
    }
    
    // 了解更多情况
    public void OnItemClickCallback(ItemComposeSingle single)
    {
      // Proceeds only when onMoveOutStart has subscribers; SubmitData is then removed, so a
      // move-out after the detail view is pushed does not submit the package.
      if (SceneController.GetInstance().onMoveOutStart == null)
      {
        return;
      }
      SceneController.GetInstance().onMoveOutStart -= this.SubmitData;
      
      GameObject view2_1 = (GameObject)Instantiate(Resources.Load("prefab/packageEquipedDetail"));
      view2_1.name = "packageEquipedDetail";
      view2_1.transform.localPosition = new Vector3(0f, 25f, 0f);
      PackageEquipDetail packageEquipDetail2_1Script = view2_1.GetComponent<PackageEquipDetail>();
      // Equipment opens the detail as ItemType.Items with the item compose title; any other entity
      // opens as a dish.
      if (single.packageItem is BEEquipmentItem)
      {
        packageEquipDetail2_1Script.SetInventryItemDetail(single.packageItem, ItemType.Items);
        // Add push.
        SceneController.GetInstance().PushPrefabWithName(view2_1, LanguageJP.ItemComposeSelect_Tile, false);
      }
      else
      {
        packageEquipDetail2_1Script.SetInventryItemDetail(single.packageItem, ItemType.Dish);
        // Add push.
        SceneController.GetInstance().PushPrefabWithName(view2_1, LanguageJP.CuisineComposeSelect_Tile, false);
      }
      // The detail view asks back for the selected package slot through
      // packageEquipedDetailCallBack.
      packageEquipDetail2_1Script.CallBack = delegate(PackageEquipDetail equipItem) {
        return packageEquipedDetailCallBack(equipItem);
      };
    }
    
    // packageEquipedDetail回调
    public ItemComposeItem packageEquipedDetailCallBack(PackageEquipDetail equipItem)
    {
      // Returns null when nothing is selected; a lost slot reference is recovered from the stored
      // index.
      if (selectedIndex < 0)
      {
        return null;
      }
      if (selecetedItem == null)
      {
        selecetedItem = getItemByIndex(selectedIndex);
      }
      return selecetedItem;
    }


    // Update is called once per frame
    void Update() {

    }
  }
}
