/*
 * Draws one package slot for ItemCompose: SetItemData shows either an empty placeholder or a child
 * ListItem built from a prefab, with a count label capped at BEDish.STACK_LIMIT. Clicks reach
 * OnClicked by two routes, the child ListItem's click callback and a long press tracked by
 * OnPressItem, Update and OnReleaseItem, and OnClicked forwards the slot to itemClickCallBack when
 * one is set.
 */
using Game.BusinessEntities;
using Game.Language;
using Game.Scene.Common;
using UnityEngine;

namespace Game.Scene.Materials
{
  /// <summary>
  /// 复合物品项目列表
  /// </summary>
  public class ItemComposeItem : MonoBehaviour
  {
    /// <summary>
    /// ItemClick回调代理方法
    /// </summary>
    public delegate void ItemClickCallback(ItemComposeItem item);

    /// <summary>
    /// 回调Item
    /// </summary>
    /// <value>
    /// The item callback event.
    /// </value>
    [HideInInspector]
    public ItemClickCallback itemClickCallBack;

    /// <summary>
    /// 物品
    /// </summary>
    [HideInInspector]
    public ListItem packageItem;

    /// <summary>
    /// 物品数
    /// </summary>
    public UILabel txtItemCount;

    /// <summary>
    /// emptyItem is shown and bgOwnNum hidden for an empty slot, and the reverse for a filled one.
    /// </summary>
    public GameObject emptyItem;
    public GameObject bgOwnNum;

    private ComposeListType composeListType;
    
    /// <summary>
    /// Long-press state: OnPressItem sets isPress, and release or a fired press clears it.
    /// </summary>
    private bool isPress;
    
    private float timerCount;

    private Vector3 startPos;
    
    public ItemComposeItem() {
      isPress = false;
      timerCount = 0;
    }
    
    public void Start() {
      
    }
    
    /// <summary>
    /// 设置物品
    /// </summary>
    /// <param name='packageItem'>
    /// 包物品
    /// </param>
    /// <param name='packageItemType'>
    /// 物品类型
    /// </param>
    public void SetItemData(BEBusinessEntity packageItem, ComposeListType packageItemType)
    {
      this.composeListType = packageItemType;
      
      // 如果数据为空
      if (packageItem == null)
      {
        this.emptyItem.SetActive(true);
        this.bgOwnNum.SetActive(false);
        txtItemCount.text = string.Empty;
      }
      // 数据不为空
      else
      {
        this.bgOwnNum.SetActive(true);
        emptyItem.SetActive(false);
        
        // （项目的类型）
        ItemType itemType = ItemType.Default;
        // 物品库存数量
        string itemCount = string.Empty;
        // 名称前缀
        string namePrefix = string.Empty;
        // equipment only-如果是装备品类
        if (packageItem is BEEquipmentItem)
        {
          itemType = ItemType.Items;
          // A count above STACK_LIMIT is shown as STACK_LIMIT; the entity's own count is left as
          // it is.
          if (((BEEquipmentItem)packageItem).gainedNumber > (int)BEDish.STACK_LIMIT)
          {
            itemCount = ((int)BEDish.STACK_LIMIT).ToString();
          }
          else
          {
            itemCount = ((BEEquipmentItem)packageItem).gainedNumber.ToString();
          }
          namePrefix = "item_";
        }
        // dish only -Dish类别  
        else if (packageItem is BEDish)
        {
          itemType = ItemType.Dish;
          if (((BEDish)packageItem).gainedNumber > (int)BEDish.STACK_LIMIT)
          {
            itemCount = ((int)BEDish.STACK_LIMIT).ToString();
          }
          else
          {
            itemCount = ((BEDish)packageItem).gainedNumber.ToString();
          }
          namePrefix = "dish_";
        }
        // For an entity that is neither equipment nor dish, itemType stays Default and both the
        // label and the name prefix stay empty.
        txtItemCount.text = itemCount;
        
        GameObject item = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/ListItem"));
        item.name = string.Format("{0}{1}", namePrefix, packageItem.id);
        item.transform.parent = this.gameObject.transform;
        item.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
        item.transform.localPosition = new Vector3(0f, 0f, 0f);
        // 禁用滚动视图
        Destroy(item.GetComponent<UIDragScrollView>());
        // 禁用监听器
        Destroy(item.GetComponent<BoxCollider>());
        
        ListItem itemComposeScript = item.GetComponent<ListItem>();
        itemComposeScript.SetItemData(packageItem, itemType, SortType.Default);
        itemComposeScript.ShowItemSimpleInfo();
        itemComposeScript.isSelected = false;
        itemComposeScript.allowClick = true;
        itemComposeScript.itemClickFunc = new ListItem.ItemClickCallback(OnItemClick);
        // packageItem holds the child ListItem, not the entity, and is set only here, so an empty
        // slot leaves it unset, which ItemCompose uses to skip padding slots.
        this.packageItem = itemComposeScript;
      }
    }
    
    /// <summary>
    /// 设置背景可见性
    /// </summary>
    /// <param name='visible'>
    /// 可见性
    /// </param>
    public void SetBackgroundVisible(bool visible)
    {
    }

    // confirm情况下点击项目图标。
    public void OnClicked()
    {
      if (itemClickCallBack != null)
      {
        itemClickCallBack(this);
      }
    }

    public void OnItemClick(ListItem item) {
      OnClicked();
    }

    void Update() {
      if(isPress) {
        Vector3 pos = Input.mousePosition;
        // Fires once the press has lasted at least 0.4 s with the pointer within 5 pixels of its
        // start on both axes; straying further only delays it, since isPress stays set until
        // release.
        if(Mathf.Abs(pos.y - startPos.y) < 5 && Mathf.Abs(pos.x  - startPos.x) < 5 &&  Time.time - timerCount >= 0.4) {
          // 长按时触发点击事件
          timerCount = 0;
          isPress = false;
          OnClicked();
        }
      }
    }
    
    public void OnPressItem() {
      isPress = true;
      timerCount = Time.time;
      startPos = Input.mousePosition;
    }
    
    /// <summary>
    /// Releasing before 0.4 s cancels the pending long press.
    /// </summary>
    public void OnReleaseItem() {
      isPress = false;
      timerCount = 0;
    }
  }
}
