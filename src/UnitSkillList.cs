/*
 * Shows a picker of attached effect details. initSkillList adds a leading row with no detail,
 * shown as delete, then one row per entry of the global battle parameter table, each wired to
 * listItemClickHandler. The current choice lives in curSelect, set by clicking or by typing an ID
 * into curSelectText. onCloseBtnClick hands this component to callBackFun so the owner can read
 * curSelect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.BusinessEntities;
using Game.Api.Model.BattleResponse.Param;
using Game.GlobalData;


public class UnitSkillList : MonoBehaviour {
	public GameObject gridCon;
	public BELGeneralAPILogic.FunctionDel callBackFun;
	public GameObject curSelect;

	public UILabel curSelectText;

	public List<GameObject> itemList;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void initSkillList()
	{
		itemList = new List<GameObject>();
		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitSkillListItem", typeof(GameObject)));
		go.transform.parent = gridCon.transform;
		go.transform.localScale = Vector3.one;
		// The delete row sits above the others and is not added to itemList, so ID lookups never
		// return it.
		go.transform.localPosition = new Vector3(0, 391, 0);
		go.GetComponent<UnitSkillListItem>().setData(null);
		go.GetComponent<UIEventListener>().onClick += listItemClickHandler;
		gridCon.GetComponent<UIGrid>().repositionNow = true;

		int index = 0;
		IDictionaryEnumerator enumerator = BattleParamData.GlobalBattleParamData().m_attachedeffectdetail_hb.GetEnumerator();
		while (enumerator.MoveNext())
		{
			BattleMAttachedEffectDetail bmed = enumerator.Value as BattleMAttachedEffectDetail;

			GameObject go1 = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitSkillListItem", typeof(GameObject)));
			go1.transform.parent = gridCon.transform;
			go1.transform.localScale = Vector3.one;
			// Rows step down by 200 in the table's enumeration order: the first at 191, the second
			// at -9, the third at -209.
			go1.transform.localPosition = new Vector3(0, 191 - index * 200, 0);
			index ++;
			go1.GetComponent<UnitSkillListItem>().setData(bmed);
			go1.GetComponent<UIEventListener>().onClick += listItemClickHandler;
			gridCon.GetComponent<UIGrid>().repositionNow = true;
			itemList.Add(go1);
		}
	}

	void listItemClickHandler(GameObject go)
	{
		curSelect = go;
		if(go.GetComponent<UnitSkillListItem>().bmed != null)
		{
			curSelectText.text = go.GetComponent<UnitSkillListItem>().bmed.ID + "";

		}else{
			// Choosing the delete row leaves no selection, so the owner clears the effect.
			curSelectText.text = "Delete";
			curSelect = null;

		}
	}


	/// <summary>
	/// Typed text other than "Delete" is parsed as an ID; an ID with no matching row sets curSelect
	/// to null.
	/// </summary>
	public void textChange()
	{
		if(curSelectText.text != string.Empty && curSelectText.text != "Delete" && curSelectText.text != string.Empty)
		{

			curSelect = getGameObjectById(Int32.Parse(curSelectText.text));

		}

	}

	private GameObject getGameObjectById(int id)
	{
		for (int i=0; i< itemList.Count; i++) {
			if(itemList[i].GetComponent<UnitSkillListItem>().bmed.ID == id)
			{
				return itemList[i];
			}
		}

		return null;
	}

	public void onCloseBtnClick()
	{
		if(callBackFun!=null)
		{
			callBackFun(true,this);
		}
	}
}
