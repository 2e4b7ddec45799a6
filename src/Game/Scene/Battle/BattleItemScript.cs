/*
 * Button for one battle item. SetItemData fills its icon and count from a BattleItem, and clicks
 * reach itemClickFunc only while allowClick is true. OnPressItem records the press time and
 * pointer position. Update then calls itemLongPressFunc once after 0.4 seconds if the pointer is
 * within 5 pixels of that spot on each axis, and OnReleaseItem ends the watch.
 */
using UnityEngine;

namespace Game.Scene.Battle
{
	public class BattleItemScript : MonoBehaviour
	{
        public UILabel lblItemCount;
        public UISprite itemImage;

        [HideInInspector]
        public ItemType itemType;
        [HideInInspector]
        public Game.Api.Model.BattleResponse.Player.BattleItem battleItem = null;
        [HideInInspector]
        public bool allowClick = true;
        [HideInInspector]
        public ItemClickCallback itemClickFunc = null;
        [HideInInspector]
        public ItemLongPressCallback itemLongPressFunc = null;
                
        private float beginTime;
        private bool isPressed;
        private Vector3 mousePosition;

        public delegate void ItemClickCallback(BattleItemScript item);
        public delegate void ItemLongPressCallback(BattleItemScript item);

        public void Start()
        {
        }

        public void SetItemData(Game.Api.Model.BattleResponse.Player.BattleItem bItem){
            battleItem = bItem;
            // item_type 1 maps to Items; any other value maps to Dish.
            if (bItem.item_type == 1) {
                itemType = ItemType.Items;
            } else {
                itemType = ItemType.Dish;
            }

            itemImage.atlas = SceneCommon.CONTENTS_ATLAS;
            itemImage.spriteName = battleItem.image_resource_name;

            // Falls back to no_img when the name is empty or the atlas has no sprite by that name.
            if (string.IsNullOrEmpty(battleItem.image_resource_name) || !itemImage.isValid) {
                itemImage.spriteName = "no_img";
            }
            itemImage.MakePixelPerfect();
            // The count shown is capped, e.g. 150 is shown as 99.
            lblItemCount.text = string.Format("{0}", battleItem.count > 99 ? 99 : battleItem.count);
        }

        public void OnPressItem(){
            mousePosition = Input.mousePosition;
            beginTime = Time.time;
            isPressed = true;
        }

        public void OnReleaseItem() {
            mousePosition = Input.mousePosition;
            isPressed = false;
        }

        public void OnClickedItem(){
            if (!allowClick) {
                return;
            }

            if (itemClickFunc != null){
                itemClickFunc(this);
            }
        }

        private void OnLongPress() {
            if (itemLongPressFunc != null) {
                itemLongPressFunc(this);
            }
        }

        private void Update(){
            if (isPressed) {
                Vector3 now = Input.mousePosition;
                
                // Moving 5 pixels or more only delays the long press; it can still fire if the
                // pointer comes back near the start before release.
                if (Mathf.Abs(now.y - mousePosition.y) < 5 && Mathf.Abs(now.x - mousePosition.x) < 5) {
                    if (isPressed && Time.time - beginTime >= 0.4f) {
                        // Cleared first so the long press fires only once per press.
                        isPressed = false;
                        OnLongPress();
                    } 
                }
                
            } 
        }
    }
}
