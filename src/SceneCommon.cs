using System;
using Game.BusinessEntities;
using Game.Scene;

/// <summary>
/// What the screens share: the UI atlases loaded at start (GameObjectDataLoader sets them), the
/// item thumbnails drawn from them, the limit-break switch of the unit menu and date texts.
/// </summary>
public class SceneCommon
{
	public static UIAtlas CHARACTER_IMAGE_ATLAS;
	public static UIAtlas CONTENTS_ATLAS;
	public static UIAtlas BOSS_BATTLE_ATLAS;

	/// <summary>
	/// Whether the unit menu offers the limit break.
	/// </summary>
	public static bool limitBreakShow = true;

	/// <summary>
	/// Sets the sprite to the thumbnail of the item: a character's "_thum" avatar from the
	/// character atlas, anything else its image from the contents atlas.
	/// </summary>
	public static void GetItemImage(ItemType itemType, BEBusinessEntity itemObject, ref UISprite itemImage)
	{
		if (itemImage == null || itemObject == null)
		{
			return;
		}
		string spriteName = null;
		UIAtlas atlas = CONTENTS_ATLAS;
		if (itemType == ItemType.Character)
		{
			BEPlayerCharacterInfo character = itemObject as BEPlayerCharacterInfo;
			if (character != null)
			{
				spriteName = character.avatar_resource_name + "_thum";
				atlas = CHARACTER_IMAGE_ATLAS;
			}
		}
		else if (itemObject is BEEquipment)
		{
			spriteName = (itemObject as BEEquipment).image;
		}
		else if (itemObject is BEEquipmentItemOrMaterial)
		{
			spriteName = (itemObject as BEEquipmentItemOrMaterial).image;
		}
		else if (itemObject is BEDishedProducingIngredient)
		{
			spriteName = (itemObject as BEDishedProducingIngredient).ingredientImage;
		}
		if (spriteName != null)
		{
			itemImage.atlas = atlas;
			itemImage.spriteName = spriteName;
		}
	}

	/// <summary>
	/// Sets the sprite to a material's image from the contents atlas.
	/// </summary>
	public static void GetImageforMasterial(ref UISprite materialImage, string imageResourceName)
	{
		materialImage.atlas = CONTENTS_ATLAS;
		materialImage.spriteName = imageResourceName;
	}

	/// <summary>
	/// A date text such as "2015/01/01 00:00:00" as a timestamp (see TimeStampController); a
	/// text that is no date gives 0.
	/// </summary>
	public static int ConvertDateStringToInt(string dateString)
	{
		DateTime time;
		if (string.IsNullOrEmpty(dateString) || !DateTime.TryParse(dateString, out time))
		{
			return 0;
		}
		return Game.Util.TimeStampController.ConvertDateTimeInt(time);
	}
}
