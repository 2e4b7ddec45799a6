/*
 * Turns master effect transition rows into per-effect groups of states, keyed first by effect
 * resource name and then by the raw trigger_names string. Each state also keeps its triggers split
 * on '_' and a sound parameter. Lookups match either the exact trigger string or, through
 * IsCombinated, the same set of triggers in any order.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Game.MasterEntities;


public class EffectTransitionData
{
	public string effect_resource_name;
	public Dictionary<string, EffectTransitionState> effectTransitionStates;


	/// <summary>
	/// The group is seeded with the row that created it; later rows for the same effect arrive
	/// through AddEffectTransitionState.
	/// </summary>
	public EffectTransitionData(MEffectTransitionState mEffectTransitionState) {
		this.effect_resource_name = mEffectTransitionState.effect_resource_name;
		this.effectTransitionStates = new Dictionary<string, EffectTransitionState>();
		EffectTransitionState effectTransitionState = new EffectTransitionState(mEffectTransitionState);
		this.effectTransitionStates.Add(mEffectTransitionState.trigger_names, effectTransitionState);
	}

	/// <summary>
	/// A repeated trigger string is ignored, so the first row loaded for it wins.
	/// </summary>
	public void AddEffectTransitionState(EffectTransitionState effectTransitionState) {
		if(!this.effectTransitionStates.ContainsKey(effectTransitionState.trigger_names)) {
			this.effectTransitionStates.Add(effectTransitionState.trigger_names, effectTransitionState);
		}
	}




}

public class EffectTransitionState
{
	public string trigger_names;
	public List<string> triggernamelist;
	public EffectTransitionParameters parameter;

	public EffectTransitionState(MEffectTransitionState mEffectTransitionState) {
		this.trigger_names = mEffectTransitionState.trigger_names;
		// For example, "attack_hit" becomes ["attack","hit"].
		this.triggernamelist = this.trigger_names.Split('_').ToList();
		this.parameter = new EffectTransitionParameters(mEffectTransitionState);
	}

	/// <summary>
	/// Order is ignored, so "hit_attack" matches a state built from "attack_hit".
	/// </summary>
	public bool IdTriggerIdentical(string triggernames) {
		List<string> triggerList = triggernames.Split('_').ToList();
		return this.triggernamelist.IsCombinated(triggerList);
	}
	public bool IdTriggerIdentical(List<string> triggernames) {
		return this.triggernamelist.IsCombinated(triggernames);
	}
}

public class EffectTransitionParameters
{
	public string sound_resource_name;

	public EffectTransitionParameters(MEffectTransitionState mEffectTransitionState) {
		this.sound_resource_name = mEffectTransitionState.sound_resource_name;
	}
}

public class EffectTransitionStateData
{
	public Dictionary<string, EffectTransitionData> effectTransitionDatas = new Dictionary<string, EffectTransitionData>();

	public EffectTransitionStateData() {
		
	}

	public void LoadEffectTransitionState() {
			
		Hashtable effectTransitionStateHb = Game.GlobalData.MasterData.effectTransitionStateHb;
		// Row ids are read as the integers 1 through Count. A missing id yields null from the
		// Hashtable, and the name read on the next line then fails.
		for(int id = 1; id < effectTransitionStateHb.Count + 1; id ++) {
			MEffectTransitionState mEffectTransitionState = effectTransitionStateHb[id] as MEffectTransitionState;
			if(!this.effectTransitionDatas.ContainsKey(mEffectTransitionState.effect_resource_name)) {
				EffectTransitionData effectTransitionData = new EffectTransitionData(mEffectTransitionState);
				this.effectTransitionDatas.Add(mEffectTransitionState.effect_resource_name, effectTransitionData);
			}
			else {
				EffectTransitionState effectTransitionState = new EffectTransitionState(mEffectTransitionState);
				this.effectTransitionDatas[mEffectTransitionState.effect_resource_name].AddEffectTransitionState(effectTransitionState);
			}


		}
	}


	/// <summary>
	/// Needs the exact trigger string as it appears in master data.
	/// </summary>
	public EffectTransitionState GetEffectTransitionState(string effectname, string triggername) {
		if(this.effectTransitionDatas.ContainsKey(effectname) && this.effectTransitionDatas[effectname].effectTransitionStates.ContainsKey(triggername)) {
			return this.effectTransitionDatas[effectname].effectTransitionStates[triggername];
		}
		return null;
	}

	/// <summary>
	/// Returns the first state, in dictionary order, whose triggers equal the given list as a set,
	/// or null when none does.
	/// </summary>
	public EffectTransitionState GetEffectTransitionState(string effectname, List<string> triggernames) {
		if(this.effectTransitionDatas.ContainsKey(effectname)) {
			return this.effectTransitionDatas[effectname].effectTransitionStates.Values.Where(v => v.triggernamelist.IsCombinated(triggernames)).FirstOrDefault();
		}
		return null;

	}

	public EffectTransitionData GetEffectTransitionData(string effectname)
	{
		if(this.effectTransitionDatas.ContainsKey(effectname)) {
			return this.effectTransitionDatas[effectname];
		}
		return null;
	}
}
