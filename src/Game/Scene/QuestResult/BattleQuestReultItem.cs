/*
 * Fills one drop slot on the quest result screen from a battle drop. Drop type 9 is drawn as a
 * character thumbnail with an element frame and a rarity star, and its count background is hidden.
 * Every other type uses the contents atlas, and its background sprite depends on the type.
 */
using System;
using UnityEngine;
using Game.MasterEntities;
using Game.BusinessEntities;
using Game.Api;
using Game.Scenario;
using Game.GlobalData;
using Game.Api.Model;
using BattleResponse = Game.Api.Model.BattleResponse;

namespace Game.Scene.QuestResult
{
	public class BattleQuestReultItem : MonoBehaviour {
		public GameObject newIcon;
		public UISprite BgImage;
		public UISprite BoderImage;
		public UISprite itemImage;
		private BELBattleFinishDropEntity dropItem;
        public UILabel itemName;
        public UILabel itemNumber;
        public UISprite starIcon;
        public GameObject numBg;
        public UILabel itemTitle;
        public UILabel itemDesc;

		// Use this for initialization
		void Start () {

		}

        public void SetDropItem(  BattleResponse.Battle.BattleQuestBattleMonsterDrop item )
        {
            if(item.quest_drop_item_type == 9){
                numBg.SetActive(false);
                itemImage.atlas = SceneCommon.CHARACTER_IMAGE_ATLAS;
                itemImage.spriteName = item.image_resource_name + "_thum";
				BoderImage.spriteName = "frame_element_" + item.elemental_id;
				BgImage.spriteName = "characte_bg";
				BgImage.transform.localPosition = new Vector3( 2, 0, 0 );
				itemImage.transform.localPosition = new Vector3( 0, -0.5f, 0);
                itemImage.SetDimensions( 100, 100);
                starIcon.gameObject.SetActive( true );
                starIcon.spriteName = "icon_rarity_" + item.rarity_num;
                itemTitle.text = item.name;
            }else{
                itemImage.atlas = SceneCommon.CONTENTS_ATLAS;
                itemImage.spriteName = item.image_resource_name;
                itemImage.SetDimensions( 110, 110);
                newIcon.SetActive(item.is_new);
                // Types 2 to 7, 11 and 14 use the item background, and all remaining types use the
                // material box background.
                if( item.quest_drop_item_type == 5 || item.quest_drop_item_type == 6 || item.quest_drop_item_type == 7 
				   	|| item.quest_drop_item_type == 2 || item.quest_drop_item_type == 3 || item.quest_drop_item_type == 4 
					|| item.quest_drop_item_type == 11 || item.quest_drop_item_type == 14 ){
                    BgImage.spriteName = "itemBg";
                }else{
                    BgImage.spriteName = "materialBoxBg";
                }
                BgImage.SetDimensions(106, 106);
                starIcon.gameObject.SetActive( false );
                itemTitle.text = item.name;
                // Only non-type-9 drops set the description; for type 9, itemDesc keeps whatever
                // text it already had.
                itemDesc.text = item.description;
            }
          

			// Applies to both branches, so the new icon always follows is_new, type 9 included.
			newIcon.SetActive(item.is_new);
        }

		/// <summary>
		/// Destroys the new icon, the name label's object and the image's object, but not this
		/// component or its own GameObject.
		/// </summary>
		public void Destroy()
		{
			UnityEngine.Object.Destroy(newIcon);
			UnityEngine.Object.Destroy(itemName.gameObject);
			UnityEngine.Object.Destroy(itemImage.gameObject);
		}
	}
}
