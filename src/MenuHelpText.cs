/*
 * Shows the help text of the small help category whose id is set in SmallCategoryId before Start
 * runs.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.MasterEntities;

public class MenuHelpText : MonoBehaviour 
{
	public UITextList textList;
	
    /// <summary>
    /// 小カテゴリＩＤ
    /// </summary>
    [HideInInspector]   
    public int SmallCategoryId;
	
	
	void Start () {
        MHelpSmallCategory info = Game.GlobalData.MasterData.helpSmallCategoryHb[SmallCategoryId] as MHelpSmallCategory;
        // The as-cast yields null when the entry is not an MHelpSmallCategory, and then no text is
        // added.
        if (info!=null)    
        {
            textList.Add(info.help_text);
        }
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
