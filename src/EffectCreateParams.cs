/*
 * Holds the settings for spawning one effect and fills them from several sources: a packed name
 * string, offset and scale strings, an enum option, or a master-data record looked up by id. A
 * packed name has the form name*trigger1_trigger2*x_y_z. SetNameAndOptions splits it into name,
 * trigger list and offset, and GetFullName joins those parts back into the same form. Offset and
 * scale strings given to SetOffset and SetScale are three underscore-separated integers in
 * hundredths. Clone gives a copy with its own trigger list, so a later change to either list
 * leaves the other alone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Game.MasterEntities;
using Game;
using GlobalData = Game.GlobalData;

public class EffectCreateParams
{
	public string name;
	public Vector3 position;
	public Vector3 rotation = Vector3.zero;
	public Vector3 scale = Vector3.one;
	public bool isEnabled;
	public Transform parent;
	public Vector3 offset = Vector3.zero;

	public string sound_resource_name;
	/// <summary>
	/// Raw offset text from a packed name, kept so GetFullName can rebuild the string.
	/// </summary>
	public string str_offset;
	/// <summary>
	/// Trigger names in the order they were added. SetTriggerName, AddOption and
	/// SetEffectParameters all append to this list, and none of them clear it.
	/// </summary>
	public List<string> triggerNames = new List<string>();
	public Action<GameObject> onCreateComplete;
	public float delay;
	public MaterialProperty materialProperty;
	public bool is_combination;
	

	public void SetTriggerName(string triggers)
	{
		// Splits on underscore, so "Damage_Hit" adds two entries. Unlike AddOption, this method
		// does not check for duplicates.
		string[] triggerArr = triggers.Split('_');
		foreach(string trigger in triggerArr)
		{
			triggerNames.Add(trigger);
		}
	}

	public void SetNameAndOptions(string effectname)
	{
		// Without an asterisk the whole string is the name. With one, "fx*Damage_Hit*10_20_0"
		// gives name fx, triggers Damage and Hit, and offset (10,20,0). With four or more parts
		// only the name is set.
		if( !effectname.Contains("*") )
		{
			name = effectname;
			offset = Vector3.zero;
		}
		else
		{
			string[] nameArr = effectname.Split('*');
			name = nameArr[0];
			if( nameArr.Length == 2 )
			{
				SetTriggerName(nameArr[1]);
				offset = Vector3.zero;
			}
			else if( nameArr.Length == 3 )
			{
				SetTriggerName(nameArr[1]);
				str_offset = nameArr[2];
				offset = CalculateEffectOffset(nameArr[2]);
			}
		}
	}

	public void SetMaterialProperty(string shaderStr,string colStr,int colorMixRate)
	{
		MaterialProperty prop = new MaterialProperty();
		prop.SetColor(colStr);
		prop.SetShader(shaderStr);
		prop.SetColorMixRate(colorMixRate);
		materialProperty = prop;
	}

	public void SetOffset(string offsetstr)
	{
		// Adds to the current offset instead of replacing it, so "50_-100_0" adds (0.5, -1, 0).
		// Fewer than three parts makes the array index throw, and non-integer text makes int.Parse
		// throw.
		if(!string.IsNullOrEmpty(offsetstr) )
		{
			string[] strArr = offsetstr.Split('_');
			const int COEF = 100;
			offset = offset + new Vector3((float)int.Parse(strArr[0])/ COEF, (float)int.Parse(strArr[1])/ COEF, (float)int.Parse(strArr[2])/ COEF);
		}
	}

	public void SetScale(string scalestr)
	{
		if(!string.IsNullOrEmpty(scalestr))
		{
			string[] strArr = scalestr.Split('_');
			const int COEF = 100;
			// Replaces the scale outright, so "200_200_100" gives (2, 2, 1).
			scale = new Vector3((float)int.Parse(strArr[0])/COEF,(float)int.Parse(strArr[1])/COEF,(float)int.Parse(strArr[2])/COEF);
		}
	}

	public string GetFullName()
	{
		string fullName = name;
		// With triggers ["Damage"] and str_offset "1_2_3" this yields "fx*Damage*1_2_3". With no
		// triggers the empty middle part gives "fx**1_2_3", which SetNameAndOptions splits back
		// into three parts.
		if(triggerNames != null && triggerNames.Count != 0)
		{
			fullName += ("*" + string.Join("_",triggerNames.ToArray()));
			if(!string.IsNullOrEmpty(str_offset))
			{
				fullName += ("*" + str_offset);
			}
		}else if(!string.IsNullOrEmpty(str_offset))
		{
			fullName += ("**" + str_offset);
		}
		return fullName;
	}
	
	/// <param name="option">Option.</param>
	/// INVOKE 召喚
	/// CONTINUE 継続射撃
	/// DAMAGE 被ダメ
	/// BREAK 消滅
	public void AddOption(EfyuiOption option)
	{
		string optionName = GetOptionName(option);
		if(string.IsNullOrEmpty(optionName))
			return;

		if(!triggerNames.Contains(optionName))
		{
			triggerNames.Add(optionName);
		}

	}

	private string GetOptionName(EfyuiOption option)
	{
		if(option == EfyuiOption.NONE)
			return string.Empty;

		if(option == EfyuiOption.INVOKE)
			return "Invocation";

		if(option == EfyuiOption.CONTINUE)
			return "Continuation";

		if(option == EfyuiOption.DAMAGE)
			return "Damage";
		
		if(option == EfyuiOption.BREAK)
			return "Disappearance";

		return string.Empty;
	}

	private Vector3 CalculateEffectOffset(string offsetstring)
	{
		// Values are used as whole units, not divided by 100 as SetOffset does. Text with no
		// underscore gives zero.
		if(!offsetstring.Contains("_"))
		{
			return Vector3.zero;
		}
		else
		{
			string[] arr = offsetstring.Split('_');
			float x = int.Parse(arr[0]);
			float y = int.Parse(arr[1]);
			float z = int.Parse(arr[2]);
			return new Vector3(x,y,z);
		}
	}

	public EffectCreateParams Clone()
	{
		EffectCreateParams paramClone  = new EffectCreateParams();
		paramClone.name = name;
		paramClone.position = position;
		paramClone.rotation = rotation;
		paramClone.scale = scale;
		paramClone.parent = parent;
		paramClone.offset = offset;
		// A new list keeps the clone's triggers independent. The callback is set to null so a
		// clone does not carry over the original's completion handler.
		paramClone.triggerNames = new List<string>(triggerNames);
		paramClone.onCreateComplete = null;
		return paramClone;
	}

	public void SetEffectParameters(int id)
	{
		// Triggers are appended and the offset is added to whatever this object already holds.
		// Calling this on a fresh instance therefore gives the record's values.
		var effectInfoMst	= GlobalData.MasterData.effectInfoHb [id] as MEffectInfo;
		this.name		= effectInfoMst.effect_resource_name;
		if(!string.IsNullOrEmpty(effectInfoMst.trigger_name_1))
			this.triggerNames.Add(effectInfoMst.trigger_name_1);
		if(!string.IsNullOrEmpty(effectInfoMst.trigger_name_2))
			this.triggerNames.Add(effectInfoMst.trigger_name_2);
		if(!string.IsNullOrEmpty(effectInfoMst.trigger_name_3))
			this.triggerNames.Add(effectInfoMst.trigger_name_3);
		SetOffset(effectInfoMst.offset);
		this.sound_resource_name	= effectInfoMst.sound_resource_name;
		this.is_combination	= effectInfoMst.is_combination == 1;
	}
}
