using UnityEngine;
using Game.Api.Model.BattleResponse.Param;

public class UnitSkillListItem : MonoBehaviour {

	public UILabel idText;
	public UILabel desText;
	public BattleMAttachedEffectDetail bmed;
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Null marks the clear row, shown with id "0".
	/// </summary>
	public void setData(BattleMAttachedEffectDetail _bmed)
	{
		bmed = _bmed;
		if(bmed!= null)
		{
			idText.text = bmed.ID + "";
			desText.text = bmed.name;
		}else{
			idText.text = "0";
			desText.text = "Delete Skill";
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
