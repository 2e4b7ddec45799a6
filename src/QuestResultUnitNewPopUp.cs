/*
 * Fills a popup with a newly obtained NPC character's master data and returns control through a
 * callback when the player continues. The scene's shared popup background is hidden while it shows
 * and turned back on by OnNextBtnClick before calling back.
 */
using UnityEngine;

using Game.BusinessEntities;
using Game.GlobalData;
using Game.MasterEntities;
using GlobalData = Game.GlobalData;


public class QuestResultUnitNewPopUp : MonoBehaviour
{

    public UISprite ElementIcon;
    public UISprite WeaponIcon;
    public UILabel NameText;
    public UILabel HpText;
    public UILabel StrText;
    public UILabel IntText;
    public UILabel VitText;
    public UILabel MenText;
    public SpriteRenderer roleImage;

    /// <summary>
    /// Called with (true, this component) rather than the game object.
    /// </summary>
    public BELGeneralAPILogic.FunctionDel callBackFun;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setData(BELBattleFinishDropEntity _data)
    {
        if (Game.Scene.Common.SceneController.GetInstance().popupBg != null)
        {
            Game.Scene.Common.SceneController.GetInstance().popupBg.SetActive(false);
        }
        // The NPC is looked up by the drop's master_id. If none is found, the name reads "not
        // found" and the other labels keep their previous text.
        MNpcCharacter mNpcCharacter = GlobalData.MasterData.GetMNpcCharacter(_data.master_id);
        if (mNpcCharacter != null)
        {
            // The name joins head_name and name from the same character kind entry.
            NameText.text = (GlobalData.MasterData.characterKindHb[mNpcCharacter.m_character_kind_id]
                as MCharacterKind).head_name + (GlobalData.MasterData.characterKindHb[mNpcCharacter.m_character_kind_id] as MCharacterKind).name;
            // The popup shows the character's maximum stats.
            HpText.text = mNpcCharacter.hp_max + "";
            StrText.text = mNpcCharacter.str_max + "";
            IntText.text = mNpcCharacter.int_max + "";
            VitText.text = mNpcCharacter.vit_max + "";
            MenText.text = mNpcCharacter.men_max + "";

            ElementIcon.spriteName = "icon_element_" + mNpcCharacter.m_elemental_id;
            // Ids below 10 are zero-padded, so 7 becomes skill_compose_07.
            if (mNpcCharacter.m_weapon_category_id < 10)
            {
                WeaponIcon.spriteName = "skill_compose_0" + mNpcCharacter.m_weapon_category_id;
            }
            else
            {
                WeaponIcon.spriteName = "skill_compose_" + mNpcCharacter.m_weapon_category_id;
            }
        }
        else
        {
            NameText.text = "not found";
        }
    }

    public void OnNextBtnClick()
    {        
        if (Game.Scene.Common.SceneController.GetInstance().popupBg != null)
        {
            Game.Scene.Common.SceneController.GetInstance().popupBg.SetActive(true);
        }
        if (callBackFun != null)
        {
            callBackFun(true, this);
        }
    }
}
