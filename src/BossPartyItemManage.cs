/*
 * Fills one boss stage requirement row from a stage progress record, for a parent screen that
 * creates one row per requirement. SetData first writes the name, points and progress text, then
 * adds a monster or material head picked by the requirement type. It calls the parent's callback
 * when the requirement is not yet cleared.
 */
using UnityEngine;
using Game.Api.Model;
using Game.Language;
using Game.MasterEntities;
using Game.Scene;
using Game.Scene.Common;
using PlayerSignIn = Game.Api.Model.PlayerSignIn;

public class BossPartyItemManage : MonoBehaviour
{
    public GameObject monsterhead;
    public GameObject materialhead;
    public UILabel itemname;
    public UILabel specialweaponLable;
	public UISprite clear;
	public UILabel nowprogress;
    public UILabel pt;
    public UILabel specialweapon;
    public UILabel desp;

    /// <summary>
    /// Callback from the parent screen, called once by SetData for each requirement that is not
    /// cleared.
    /// </summary>
    public delegate void AllClearVisibleDel();
	/// <summary>
	/// Type 0 builds a monster head and shows the special weapon line. Types 1 to 3 build a smaller
	/// material head and hide that line. Any other type gets no head at all.
	/// </summary>
	public void SetData(PlayerSignIn.StageProgress data,AllClearVisibleDel callback)
	{ 
		SetStageProgress(data);
		if(data.required_type == 0)
		{
			specialweapon.gameObject.SetActive(true);
			// An empty or null description shows "---" so the label is never left blank.
			if(data.sp_attack_weapon_description != null && data.sp_attack_weapon_description != string.Empty)
			{
				specialweaponLable.text = data.sp_attack_weapon_description.ToString();
			}
			else
			{
				specialweaponLable.text = "---";
			}
			var go = Instantiate(monsterhead) as GameObject;
			go.name = "monsterlitem";
			// Setting parent keeps the world transform, so scale and local position are set again
			// right after it.
			go.transform.parent = transform;
			go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			go.transform.localPosition = new Vector3(-23.0f, 7f, 0);
			go.gameObject.SetActive (true);
			var item =	go.GetComponent<MonsterHead>();
			item.SetMonsterHeadData(data);

		}
		else if(data.required_type == 1 || data.required_type == 2 || data.required_type == 3)
		{
			specialweapon.gameObject.SetActive(false);
            this.desp.text = LanguageJP.BossPartyItemDesp;
            var go = Instantiate(materialhead) as GameObject;
			go.name = "materialitem";
			go.transform.parent = transform;
			// Material heads are scaled to 0.8 and placed at the same spot as monster heads.
			go.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
			go.transform.localPosition = new Vector3(-23.0f, 7f, 0);
			go.gameObject.SetActive(true);
			// Both head prefabs are expected to carry a MonsterHead component.
			var item =	go.GetComponent<MonsterHead>();
			item.SetMasterialHeadData(data);
		}
		if(!data.is_clear)
		{
			callback();
		}

	}


	void SetStageProgress(PlayerSignIn.StageProgress data)
	{
		itemname.text = data.required_name;
        pt.text = data.hunt_point.ToString ();
	    // Hidden first, so a reused row does not keep an old clear mark.
	    clear.gameObject.SetActive(false);
		if(data.is_clear)
		{
			clear.gameObject.SetActive(true);
			nowprogress.text = data.current_num.ToString() +"/" + data.required_hunt_num.ToString();
			nowprogress.color = new Color(0.0f,1f,0.9882353f,1f);
		}
		else
		{
			if(!data.is_clear)
			{
                // Uncleared progress uses NGUI inline color tags: the current count and the
                // required count each get their own color and are written with comma separators.
                nowprogress.text = string.Format("[ff0060]{0}[-]/[ffffff]{1}[-]",TextFormatter.CommaSeperatedNumberFromInt(data.current_num),TextFormatter.CommaSeperatedNumberFromInt(data.required_hunt_num));
			}
		}

	}
}
