/*
 * Sets the stash background sprite by code: 1 is item, 2 is material, 3 is character, and any
 * other value falls back to the item box.
 */
using UnityEngine;
using Game.Api.Model.BattleResponse;

public class QuestResultItemBgScript : MonoBehaviour
{

    public UISprite itemBg;

    void Start()
    {
    }

    void Update()
    {

    }

    public void setData(int value)
    {
        switch (value)
        {
            case 1:
                itemBg.spriteName = "stashBox_item";
                break;
            case 2:
                itemBg.spriteName = "stashBox_material";
                break;
            case 3:
                itemBg.spriteName = "stashBox_chara";
                break;
            default:
                itemBg.spriteName = "stashBox_item";
                break;
        }
    }
}
