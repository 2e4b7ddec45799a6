/*
 * Configures one reward or target icon from a HunterQuestHuntInfo, choosing which of several
 * stacked sprites are visible by the info's required_type. Types 9 and 0 share the boss frame and
 * element badge but draw the picture differently; every other type shows a plain frame with a box
 * background.
 */
using UnityEngine;
using Holoville.HOTween;
using Game.BusinessEntities;
using Game.Scene;

public class CrusadeIconItemScript : MonoBehaviour
{
	public UISprite elementImage;
	public UISprite framImage;
	public UISprite sourceImage;
	public UISprite bgImage;
	public UISprite framBossImage;
	public UI2DSprite monsterImage;
	public UISprite monsterBg;
	
	private HunterQuestHuntInfo data;
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	public void setData (HunterQuestHuntInfo value)
	{
		// A null value leaves the previous sprites and data unchanged.
		if (value != null) {
			data = value;
			if(data.required_type == 9) {
				framImage.enabled = false;
				framBossImage.enabled = true;
				bgImage.enabled = false;
				elementImage.enabled = true;
				sourceImage.enabled = true;
				monsterImage.enabled = false;
				monsterBg.enabled = false;
				
				// Type 9 takes a thumbnail from the character atlas, named by appending "_thum" to
				// the resource name.
				sourceImage.atlas = SceneCommon.CHARACTER_IMAGE_ATLAS;
				sourceImage.spriteName = data.image_resource_name + "_thum";
				elementImage.spriteName = "icon_element_" + data.m_elemental_id;
			}else if(data.required_type == 0){
				//boss
				framImage.enabled = false;
				framBossImage.enabled = true;
				bgImage.enabled = false;
				elementImage.enabled = true;
				monsterImage.enabled = true;
				sourceImage.enabled = false;
				monsterBg.enabled = true;
				
				elementImage.spriteName = "icon_element_" + data.m_elemental_id;
				// The picture is loaded asynchronously by an AssetSprite added to the monster
				// image and run as a coroutine on this component.
				StartCoroutine(monsterImage.gameObject.AddComponent<AssetSprite>().Create(data.image_resource_name, AssetResourceType.order.ToString(), ResourceType.character, AssetResourceType.order, monsterImage));
			}else{
				sourceImage.enabled = true;
				monsterImage.enabled = false;
				monsterBg.enabled = false;
				framImage.enabled = true;
				framBossImage.enabled = false;
				bgImage.enabled = true;
				elementImage.enabled = false;
				sourceImage.atlas = SceneCommon.CONTENTS_ATLAS;
				sourceImage.spriteName = data.image_resource_name;
				if(data.required_type == 1 || data.required_type == 10){
					bgImage.spriteName = "materialBoxBg";
				}else{
					bgImage.spriteName = "itemBoxBg";
				}
			}
		}
		
	}
	
	
	
	
}	
