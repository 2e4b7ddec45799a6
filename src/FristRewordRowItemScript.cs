/*
 * Shows one reward entry. setData stores the entity and fills in the sprite names, and Start later
 * picks the atlas from that same entity, so setData must run before Start. A reward of type 9 also
 * gets a thumbnail suffix, resized sprites, an element frame, a level label and a rarity icon.
 */
using UnityEngine;
using Game.Scene;
using Game.GlobalData;

public class FristRewordRowItemScript : MonoBehaviour {
	public UISprite image;
	private LoginRewardListEntity entity;
	public UILabel labelLv;
	public UISprite rarityIcon;
	public UISprite bg;

	// Use this for initialization
	void Start () {
		// Reads the entity stored by setData. Type 9 takes its sprite from the character atlas,
		// and every other type takes it from the contents atlas.
		if (entity.reward_type == 9)
		{
			image.atlas = SceneCommon.CHARACTER_IMAGE_ATLAS;
		}
		else
		{
			image.atlas = SceneCommon.CONTENTS_ATLAS;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void setData(LoginRewardListEntity value)
	{
		entity = value;
		image.spriteName = value.image_resource_name;
		if(value.reward_type==9){
			//コンプリートと花のサイズの修正
			image.spriteName+="_thum";
			bg.spriteName = "characte_bg";
			bg.SetDimensions(92, 96);
			image.SetDimensions(96, 100);

			transform.FindChild( "frontImage").GetComponent<UISprite>().spriteName = string.Format( "frame_element_{0}", value.elemental_id );
			if( value.is_lv_max )
			{
				labelLv.text = Game.Language.LanguageJP.EquipmentSort_Display_LvMax;
			}
			else
			{
				labelLv.text = string.Format( Game.Language.LanguageJP.EquipmentSort_Display_Lv, value.lv );
			}
			
			rarityIcon.spriteName = string.Format( "icon_rarity_{0}", value.rarity_num );
		}
		
	}
}
