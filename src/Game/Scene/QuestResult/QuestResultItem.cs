/*
 * Fills one reward tile on the quest result screen from one of three sources: a battle-finish drop
 * entry, a gacha character, or a battle monster drop. Each setter first decides whether the entry
 * is a character. Characters use the character atlas with a "_thum" thumbnail, an element frame
 * and a rarity star. Other entries use the contents atlas and a background picked by material
 * type. Each call changes only the widgets it touches, so a reused tile keeps any setting a later
 * call does not overwrite.
 */
using UnityEngine;
using Game.Api.Model.BattleResponse;
using Game.Api.Model;
using Game.Scene.Common;
using Game.BusinessEntities;
using Holoville.HOTween;

namespace Game.Scene.QuestResult
{
			public class QuestResultItem : MonoBehaviour
			{
					public GameObject newIcon;
					public UISprite BgImage;
					public UISprite BoderImage;
					
					
					public UISprite itemImage;
					/// <summary>
					/// Last entry given to SetDropItem_new; only stored here.
					/// </summary>
					BELBattleFinishDropEntity dropItem;
					
					public UILabel itemName;
					
					public UILabel itemNumber;
					
					public UISprite starIcon;
					
					public GameObject numBg;
					
					
					void Start ()
					{
	
					}
	
					public void SetDropItem_new (BELBattleFinishDropEntity item)
					{
							dropItem = item;
							MyDebug.Log ("image_resource_name  =  " + item.image_resource_name);
							// Both sides are cast to int before comparing, so the entry's type
							// field and QuestDropItemType only need matching numeric values.
							// Character tiles hide the count background.
							if ((int)item.quest_drop_item_type == (int)QuestDropItemType.CHARACTER) {
									numBg.SetActive (false);
									itemImage.atlas = SceneCommon.CHARACTER_IMAGE_ATLAS;
									
									itemImage.spriteName = (string)(item.image_resource_name + "_thum");
									// Frame sprite follows the element, e.g. elemental_id 3 gives
									// "frame_element_3".
									BoderImage.spriteName = (string)("frame_element_" + item.elemental_id);
									BgImage.spriteName = "characte_bg";
									BgImage.SetDimensions (105, 105);
									BgImage.gameObject.transform.localPosition = new Vector3 (-2, 0, 0);
										
									// The star sprite name follows rarity, e.g. rarity_num 5 gives
									// "icon_rarity_5".
									starIcon.spriteName = (string)("icon_rarity_" + item.rarity_num);
									
							} else {
									// Here the star is hidden by disabling the sprite, while
									// SetDropItem deactivates its GameObject instead.
									starIcon.enabled = false;
									BoderImage.spriteName = "itemBoxFrame";
									
									itemImage.atlas = SceneCommon.CONTENTS_ATLAS;
									itemImage.spriteName = (string)(item.image_resource_name);
									
									// Both material kinds share the material background, and every
									// other non-character type uses "itemBoxBg".
									if ((int)item.quest_drop_item_type == (int)QuestDropItemType.MATERIAL
											|| (int)item.quest_drop_item_type == (int)QuestDropItemType.EVOLUTION_MATERIAL) {
											BgImage.spriteName = "materialBoxBg";
									} else {
											BgImage.spriteName = "itemBoxBg";
									}
									
							}
							newIcon.SetActive (item.is_new);
							// The amount is written for every kind, including characters whose
							// count background was hidden above.
							itemNumber.text = (string)(item.amount + "");
							
					}
					
					public void SetFristRewark_Item ()
					{
					}
					
					/// <summary>
					/// Gacha results are always drawn as character tiles. The kind id is used as
					/// the image name, the element comes from elemental.ID, and the count is fixed
					/// at 1.
					/// </summary>
					public void SetDropItem_gachaResult (BEPlayerCharacterInfo item)
					{
							
							MyDebug.Log ("image_resource_name  =  " + item.characterKindId);
							
							
							numBg.SetActive (false);
                            itemImage.atlas = SceneCommon.CHARACTER_IMAGE_ATLAS;
                          
							
							itemImage.spriteName = (string)(item.characterKindId + "_thum");
							BoderImage.spriteName = (string)("frame_element_" + item.elemental.ID);
							BgImage.spriteName = "characte_bg";
							BgImage.SetDimensions (105, 105);
							BgImage.gameObject.transform.localPosition = new Vector3 (-2, 0, 0);
									
							starIcon.spriteName = (string)("icon_rarity_" + item.rarity);
							newIcon.SetActive (item.is_new);
							itemNumber.text = (string)(1 + "");

					}
	
					/// <summary>
					/// Unlike SetDropItem_new, this sizes and moves the image itself and switches
					/// the star's GameObject on or off. It never writes itemNumber or numBg. Its
					/// non-material background is "itemBg".
					/// </summary>
					public void SetDropItem (Game.Api.Model.BattleResponse.Battle.BattleQuestBattleMonsterDrop item)
					{
							if ((int)item.quest_drop_item_type == (int)QuestDropItemType.CHARACTER) {
									numBg.SetActive (false);
									itemImage.atlas = SceneCommon.CHARACTER_IMAGE_ATLAS;
									
									
									itemImage.spriteName = (string)(item.image_resource_name + "_thum");
									BoderImage.spriteName = (string)("frame_element_" + item.elemental_id);
									BgImage.spriteName = "characte_bg";
									BgImage.gameObject.transform.localPosition = new Vector3 (2, 0, 0);
									itemImage.gameObject.transform.localPosition = new Vector3 (0, -0.5f, 0);
									itemImage.SetDimensions (100, 100);
									starIcon.gameObject.SetActive (true);
									starIcon.spriteName = (string)("icon_rarity_" + item.rarity_num);
									
								
							} else {
									itemImage.atlas = SceneCommon.CONTENTS_ATLAS;
									itemImage.spriteName = (string)(item.image_resource_name);
									itemImage.SetDimensions (110, 110);
									newIcon.SetActive (item.is_new);
							
									if ((int)item.quest_drop_item_type == (int)QuestDropItemType.MATERIAL
											|| (int)item.quest_drop_item_type == (int)QuestDropItemType.EVOLUTION_MATERIAL) {
											BgImage.spriteName = "materialBoxBg";
									} else {
											BgImage.spriteName = "itemBg";
									}
									BgImage.SetDimensions (106, 106);
										
									starIcon.gameObject.SetActive (false);
									
							}
							newIcon.SetActive (item.is_new);
							

					}
					
					/// <summary>
					/// Destroys the new icon, the name label's object and the image's object when
					/// this tile is destroyed.
					/// </summary>
					public void OnDestroy ()
					{
							Destroy (newIcon);
							Destroy (itemName.gameObject);
							Destroy (itemImage.gameObject);
					}
			}
}
