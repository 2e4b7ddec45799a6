/*
 * Edits one battle unit skill through UI labels. setData writes a BattleUnitSkill into the labels,
 * or zeros and blanks for null. UnitIdChange loads a master skill by the ID typed into unitID, and
 * onCloseBtnClick parses the labels back into battleUnitSkill before invoking callBackFun with
 * this component. A UnitSkillList popup swaps the attached effect detail, and its callback fills
 * the effect labels. The labels are the state shared by these steps, so each numeric label must
 * hold number text when closing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Game.BusinessEntities;
using Game.Api.Model.BattleResponse.Player;
using Game.Api.Model.BattleResponse.Param;
using Game.GlobalData;
using Game.MasterEntities;

public class UnitSkillDetal : MonoBehaviour {
	public UILabel power;
	public UILabel unit_skill_level;
	public UILabel hit_num;
	public UILabel m_effect_id;
	/// <summary>
	/// One label per category id slot; the number of labels caps how many category ids are shown
	/// and saved.
	/// </summary>
	public List<UILabel> m_attached_effect_category_id;
	public UILabel elemental_limit;
	public UILabel effect_range;
	public UILabel m_motion_id;
	/// <summary>
	/// Only index 0 is written from a skill or a popup selection and read on close; the other
	/// entries are only zeroed by setData(null).
	/// </summary>
	public List<UILabel> m_attached_effect_detail_id;
	public UILabel unit_skill_type;
	public UILabel Mcutin_id;
	public UILabel heal_rate;
	
	public UILabel name;
	public UILabel description;
	public UILabel whole_effect_resource_name;
	public UILabel single_effect_resource_name;
	public UILabel unitID;
	
	/////////////////
	//For Effect
	public UILabel attached_effect_value;
	public UILabel effectname;
	public UILabel attached_effect_incidence_rate;
	public UILabel effectElemental_limit;
	public UILabel effectM_attached_effect_category_id;
	public UILabel attached_effect_turn;
	public UILabel value_type;
	public UILabel is_turn_random;
	public UILabel ID;
	////////////////////

	public BattleUnitSkill battleUnitSkill;

	/// <summary>
	/// Invoked by onCloseBtnClick with (true, this) so the caller can read battleUnitSkill.
	/// </summary>
	public BELGeneralAPILogic.FunctionDel callBackFun;

	public void setData(BattleUnitSkill value) {
		battleUnitSkill = value;
		if (value != null) {
			power.text = value.power + "";
			unit_skill_level.text = value.unit_skill_level + "";
			hit_num.text = value.hit_num + "";
			m_effect_id.text = value.m_effect_id + "";
			// Zeroing every slot first is what the comment below relies on; e.g. ids [5] over
			// three labels shows 5, 0, 0.
			for (int i=0; i< m_attached_effect_category_id.Count; i++) {
				m_attached_effect_category_id[i].text = "0";
			}
			if (value.m_attached_effect_category_id != null) {
				for (int i=0; i< value.m_attached_effect_category_id.Count; i++) {
					// Extra ids beyond the available labels are dropped; labels past the value's
					// count are reset to "0".
					if (i < m_attached_effect_category_id.Count) {
						m_attached_effect_category_id[i].text = value.m_attached_effect_category_id[i] + "";
					}
				}
			}
			elemental_limit.text = value.elemental_limit + "";
			effect_range.text = value.effect_range + "";
			m_motion_id.text = value.m_motion_id + "";
			m_attached_effect_detail_id[0].text = value.m_attached_effect_detail_id + "";
			unit_skill_type.text = value.unit_skill_type + "";
			Mcutin_id.text = value.m_cutin_id + "";
			heal_rate.text = value.heal_rate + "";
			
			
			
			

			
			name.text = value.name;
			description.text = value.description;
			whole_effect_resource_name.text = value.whole_effect_resource_name;
			single_effect_resource_name.text = value.single_effect_resource_name;
			unitID.text = value.ID + "";

			// With no attached detail the effect panel is cleared to zeros instead of keeping the
			// previous skill's effect.
			if(value.GetAddAttachedEffectDetail() != null)
			{
				setEffectData(value.GetAddAttachedEffectDetail());
			}
			else
			{
				setEffectData(null);
			}
		}else{
			power.text = "0";
			unit_skill_level.text = "0";
			hit_num.text = "0";
			m_effect_id.text = "0";
			
			for (int i=0; i< m_attached_effect_category_id.Count; i++) {
				m_attached_effect_category_id[i].text = "0";
			}
			
			elemental_limit.text = "0";
			effect_range.text = "0";
			m_motion_id.text = "0";
			
			for (int i=0; i< m_attached_effect_detail_id.Count; i++) {
				m_attached_effect_detail_id[i].text = "0";
			}
			unit_skill_type.text = "0";
			Mcutin_id.text = "0";
			heal_rate.text = "0";
			unitID.text = "0";
			
			name.text = string.Empty;
			description.text = string.Empty;
			whole_effect_resource_name.text = string.Empty;
			single_effect_resource_name.text = string.Empty;

			setEffectData(null);

		}
	}
	/// <summary>
	/// Handles edits to the unitID label. A nonzero ID is looked up in MasterData.unitSkillHb and
	/// shown through setData, while empty or "0" text resets the whole form. Non-numeric text makes
	/// Int32.Parse throw.
	/// </summary>
	public void UnitIdChange()
	{
		if(unitID.text != string.Empty && unitID.text != string.Empty && unitID.text != "0" && unitID.text != null)
		{
			int ID = Int32.Parse(unitID.text);
			if(ID != 0)
			{
				// The as cast gives null for a null or differently typed entry, which
				// MunitToBattleUnit turns into null and setData into a cleared form.
				MUnitSkill unitskill = MasterData.unitSkillHb[ID] as MUnitSkill;
				setData( MunitToBattleUnit(unitskill));
			}

		}
		else
		{
			unitID.text = "0";
			setData( null);
		}
	}
	/// <summary>
	/// Copies the listed master fields into a new BattleUnitSkill; fields not assigned here keep
	/// the new object's defaults, which setData then displays.
	/// </summary>
	private BattleUnitSkill MunitToBattleUnit(MUnitSkill value)
	{
		BattleUnitSkill bus = null;
		if(value != null)
		{
			bus = new BattleUnitSkill();
			bus.ID = value.ID;
			bus.description = value.description;
			bus.image_resource_name = value.image_resource_name;
			bus.effect_range = value.effect_range;
			bus.heal_rate = value.heal_rate;
			bus.hit_num = value.hit_num;
			bus.m_attached_effect_category_id = value.m_attached_effect_category_id_List;
			bus.m_attached_effect_detail_id = value.m_attached_effect_detail_id;
			bus.name = value.name;
			bus.power = value.power;
			bus.single_effect_resource_name = value.single_effect_resource_name;
			bus.unit_skill_type = value.unit_skill_type;
			bus.whole_effect_resource_name = value.whole_effect_resource_name;
		}

		return bus;

	}

	#region
	/// <summary>
	/// Null writes "0" to each numeric effect label and clears the effect name.
	/// </summary>
	private void setEffectData(BattleMAttachedEffectDetail bmed)
	{
		if(bmed != null)
		{
			attached_effect_value.text = bmed.attached_effect_value + "";
			effectname.text = bmed.name;
			attached_effect_incidence_rate.text = bmed.attached_effect_incidence_rate + "";
			effectElemental_limit.text = bmed.elemental_limit + "";
			effectM_attached_effect_category_id.text = bmed.m_attached_effect_category_id + "";
			attached_effect_turn.text = bmed.attached_effect_turn + "";
			value_type.text = bmed.value_type + "";
			is_turn_random.text = bmed.is_turn_random + string.Empty;
			ID.text = bmed.ID + string.Empty ;
		}else{
			attached_effect_value.text  = "0";
			effectname.text = string.Empty;
			attached_effect_incidence_rate.text = "0";
			effectElemental_limit.text = "0";
			effectM_attached_effect_category_id.text = "0";
			attached_effect_turn.text = "0";
			value_type.text = "0";
			is_turn_random.text = "0";
			ID.text = "0";
		}
	}

	#endregion
	
	/// <summary>
	/// Opens the effect detail picker under the battlePanel object, 145 units above its origin, and
	/// registers skillListBack for its close callback.
	/// </summary>
	public void unitSkillClick()
	{
		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitSkillList", typeof(GameObject)));
		go.transform.parent = GameObject.Find("battlePanel").transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(0, 145, 0);
		go.GetComponent<UnitSkillList>().initSkillList();
		go.GetComponent<UnitSkillList>().callBackFun = skillListBack;
	}
	
	/// <summary>
	/// obj is the UnitSkillList that raised the callback. A chosen row copies its detail into the
	/// effect labels and its ID into the first detail-id label. No selection, including the Delete
	/// row, which leaves curSelect null, clears both. The popup is destroyed either way.
	/// </summary>
	private void skillListBack(bool success, System.Object obj)
	{
		UnitSkillList uskillList= obj as UnitSkillList;
		if(uskillList.GetComponent<UnitSkillList>().curSelect!=null)
		{
			setEffectData(uskillList.GetComponent<UnitSkillList>().curSelect.GetComponent<UnitSkillListItem>().bmed);
			m_attached_effect_detail_id[0].text = uskillList.GetComponent<UnitSkillList>().curSelect.GetComponent<UnitSkillListItem>().bmed.ID + "";

		}else{
			setEffectData(null);
			m_attached_effect_detail_id[0].text = "0";
		}
		
		GameObject.Destroy(uskillList.gameObject);
		
	}
	
	
	
	/// <summary>
	/// Rebuilds battleUnitSkill from the labels, creating it if setData was given null, then hands
	/// it back through callBackFun. Each numeric label is parsed, so text that is not a number
	/// throws before the callback runs.
	/// </summary>
	public void onCloseBtnClick()
	{
		if(battleUnitSkill == null)
		{
			battleUnitSkill = new BattleUnitSkill();
		}
		battleUnitSkill.description = description.text;
		battleUnitSkill.effect_range = Int32.Parse(effect_range.text);
		battleUnitSkill.elemental_limit = Int32.Parse(elemental_limit.text);
		battleUnitSkill.heal_rate = double.Parse(heal_rate.text);
		battleUnitSkill.hit_num = Int32.Parse(hit_num.text);
		// A fresh list replaces the old one, and non-positive ids are skipped, so the "0"
		// placeholders are not saved: labels 4, 0, 7 give [4, 7].
		battleUnitSkill.m_attached_effect_category_id = new List<int>();
		for (int i=0; i< m_attached_effect_category_id.Count; i++) {
			int id = Int32.Parse(m_attached_effect_category_id[i].text);
			if(id > 0)
			{
				battleUnitSkill.m_attached_effect_category_id.Add(id);
			}
		}
		battleUnitSkill.m_attached_effect_detail_id = Int32.Parse(m_attached_effect_detail_id[0].text);
		battleUnitSkill.m_cutin_id = Int32.Parse(Mcutin_id.text);
		battleUnitSkill.m_effect_id = Int32.Parse(m_effect_id.text);
		battleUnitSkill.m_motion_id = Int32.Parse(m_motion_id.text);
		battleUnitSkill.name = name.text;
		battleUnitSkill.power = Int32.Parse(power.text);
		battleUnitSkill.single_effect_resource_name = single_effect_resource_name.text;
		battleUnitSkill.unit_skill_level = Int32.Parse(unit_skill_level.text);
		battleUnitSkill.unit_skill_type = Int32.Parse(unit_skill_type.text);
		battleUnitSkill.whole_effect_resource_name = whole_effect_resource_name.text;
		battleUnitSkill.ID = Int32.Parse(unitID.text);
		
		
		if(callBackFun!=null)
		{
			callBackFun(true,this);
		}

	}
}
