/*
 * Shows the head image of one stage requirement. SetMonsterHeadData stores the record and sets the
 * element icon for monster requirements. SetMasterialHeadData sets a material image and a
 * background picked by type. Start loads the monster's character image from the stored record.
 */
using UnityEngine;
using Game.Api.Model;
using Game.BusinessEntities;
using Game.Language;
using Game.Scene;
using Game.Scene.Common;
using Game.Util;
using Game.Scene.Quest;
using Game.MasterEntities;
using PlayerSignIn = Game.Api.Model.PlayerSignIn;

public class MonsterHead : MonoBehaviour
{
    public UISprite maierial;
    public UI2DSprite monster;
    public UISprite speciesicon;
    private PlayerSignIn.StageProgress stagePro;
    public UISprite itemBg;
    public void SetMonsterHeadData(PlayerSignIn.StageProgress data)
    {
        this.stagePro = data;
        if (data.required_type == 0)
        {
            if (speciesicon != null)
            {
                // Element ids 1 to 4 map to their own icon, and anything else maps to
                // "icon_element_all".
                this.speciesicon.spriteName = data.m_elemental_id > 0 && data.m_elemental_id <= 4 ? "icon_element_" + data.m_elemental_id : "icon_element_all";
            }
        }
    }

    public void SetMasterialHeadData(PlayerSignIn.StageProgress data)
    {
        if (maierial != null)
        {
            SceneCommon.GetImageforMasterial(ref maierial, data.image_resource_name);
            maierial.MakePixelPerfect();
        }
        // Type 1 gets the material box background, and every other type gets the item box
        // background.
        if (data.required_type == 1)
        {
            itemBg.spriteName = "materialBoxBg";
        }
        else
        {
            itemBg.spriteName = "itemBoxBg";
        }
    }
    // Use this for initialization
    void Start()
    {
        // Start runs after the setup call made right after instantiation, so stagePro is filled by
        // then.
        if (monster != null)
        {
            StartCoroutine(monster.gameObject.AddComponent<AssetSprite>().Create(stagePro.image_resource_name, AssetResourceType.order.ToString(), ResourceType.character, AssetResourceType.order, monster));
        }
    }
}
