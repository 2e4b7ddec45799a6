using UnityEngine;
using Game.Scene.Common;
using Game.Language;
using Game.BusinessEntities;


/// <summary>
/// Class Description : This class is used for unit limit
/// </summary>
public class UnitLimitBeakMaterial : MonoBehaviour 
{
	public UISprite unknownBg;
	public ListItem listItem;
	public UILabel labelCount;
}
