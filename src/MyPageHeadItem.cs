/*
 * Displays a character avatar slot. setData is a coroutine: for null it clears the slot, otherwise
 * it loads the medium avatar into headImage through an added AssetSprite component and waits for
 * it. It then sizes and layers the image and picks the background and element icon from the
 * elemental ID. It only runs when started with StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using Game.BusinessEntities;

public class MyPageHeadItem : MonoBehaviour
{
	public UILabel emptyLabel;
	public UI2DSprite headImage;
	public UISprite headBg;
	public UISprite icon;
	public BEPlayerCharacterInfo playerInfo;

	public MyPageHeadItem()
	{

	}
	public IEnumerator setData(BEPlayerCharacterInfo value)
	{
		playerInfo = value;
		if (value == null)
		{
			cleanImage();
		}
		else
		{
			// The yield waits for the AssetSprite loading coroutine to finish before the label,
			// size, depth and sprites are set.
			yield return StartCoroutine(gameObject.AddComponent<AssetSprite>().Create(value.avatar_resource_name, AssetResourceType.medium.ToString(),
			                                                               ResourceType.character, AssetResourceType.medium, headImage));
			emptyLabel.text = string.Empty;
			headImage.SetDimensions(190,152);
			headImage.depth = 400;
			
			headBg.spriteName = getAttaribeBg(value.elemental.ID);
			icon.spriteName = getAttaribeIcon(value.elemental.ID);
		}
	} 
	/// <summary>
	/// IDs 1, 2 and 3 map to named backgrounds, and every other ID falls back to "emptyBg".
	/// </summary>
	private string getAttaribeBg(int index)
	{
		string res = string.Empty;
		switch(index)
		{
		case 1:
			res = "fireBg";
			break;
		case 2:
			res = "wingBg";
			break;
		case 3:
			res = "waterBg";
			break;
		default:
			res = "emptyBg";
			break;
		}
		return res;
	}
	private string getAttaribeIcon(int index)
	{
		// The icon name is the ID appended to a prefix, so ID 2 gives "icon_element_2".
		string res = "icon_element_"+index;
		return  res;
	}
	private void cleanImage()
	{
		headImage.sprite2D = null;
		headBg.spriteName = "emptyBg";
		emptyLabel.text = string.Empty; 
		icon.spriteName = string.Empty;
	}
}
