/*
 * Shows one weapon-category unlock. setData writes the character name and loads the character's
 * large image into roleImage through an AssetSprite coroutine. It then picks the category's icon
 * and its name from master data. OnCloseClickHander reports the close through callBack, if one is
 * set, passing this GameObject.
 */
using UnityEngine;

using Game.BusinessEntities;
using Game.MasterEntities;
using Game;
using Game.Api.Model.PlayerSignIn;
using GlobalData = Game.GlobalData;

public class QuestResultUnitGrowthArmsUnlock : MonoBehaviour
{
	public UILabel wopeanName;
	
	public SpriteRenderer roleImage;

    public UISprite wopeanIcon;

    public UILabel roleName;
	
	public BELGeneralAPILogic.FunctionDel callBack = null;

	public void OnCloseClickHander()
    {
        if (callBack != null)
        {
            callBack(true, gameObject);
        }
	}
	
	public void setData(PlayerCharacterProficiency value, string _roleName,int characterId)
    {
        roleName.text = _roleName;
		 StartCoroutine(gameObject.AddComponent<AssetSprite>().Create(characterId.ToString(), AssetResourceType.large.ToString(), ResourceType.character, AssetResourceType.large, roleImage));

		 // Ids below 10 get a leading zero, so 7 gives "skill_compose_07" and 12 gives
		 // "skill_compose_12".
		 if (value.m_weapon_category_id < 10)
		 {
		     wopeanIcon.spriteName = "skill_compose_0" + value.m_weapon_category_id;
		 }else
		 {
		     wopeanIcon.spriteName = "skill_compose_" + value.m_weapon_category_id;
		 }
        
		 MWeaponCategory temp = GlobalData.MasterData.weaponCategoryHb[value.m_weapon_category_id] as MWeaponCategory;
		 wopeanName.text = temp.name;
    }
	
	private void clean()
	{
	}
}
