/*
 * Shows one reward row: a text label that appears shortly after start, and an icon whose atlas and
 * sprite depend on whether the reward is a unit. setData and setDataByQuest fill the row from a
 * login reward entity or a quest reward entity using identical rules. play attaches an effect
 * through EffectManager, and lightFlashOver shows the icon and plays its fade-in tween.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;//为了使用Action的
using Game.Scene;
using Game.Scene.Unit;
using Game.GlobalData;
using Game.Scene.Common;


public class LoginCampaignItemBase : MonoBehaviour
{
	public UISprite image;

	public UILabel label_01;
		
	public GameObject effectGaldetra;
	public Sprite imageSprite;
	void Start ()
	{
		// Calls showLabel by name 0.15 s after Start, so renaming that method breaks this call
		// without a compile error.
		Invoke ("showLabel", 0.15f);
	}
	
	void Update ()
	{
	
	}

	private void showLabel ()
	{
		label_01.enabled = true;

		
	}

	private string changeString (string value)
	{
		// Turns a literal backslash-n in server text into a real line break, so "A\\nB" becomes
		// two lines.
		value = value.Replace ("\\n", "\n");
		return value;
	}

	public void setData (LoginRewardListEntity data)
	{

		label_01.text = changeString (data.view_text);

		// Unit rewards use the character atlas with a "_thum" suffix, so a resource name "x"
		// becomes "x_thum". All other types use the contents atlas with the name as given.
		if (data.reward_type == (int)CommonRewardType.Unit)
		{
			image.atlas = SceneCommon.CHARACTER_IMAGE_ATLAS;
			image.spriteName = data.image_resource_name + "_thum";
		}
		else
		{
			image.atlas = SceneCommon.CONTENTS_ATLAS;
			image.spriteName = data.image_resource_name;
		}
			


	}


	public void setDataByQuest (RewardListEntity data)
	{
		label_01.text = changeString (data.view_text);
		if (data.reward_type == (int)CommonRewardType.Unit)
		{
			image.atlas = SceneCommon.CHARACTER_IMAGE_ATLAS;
			image.spriteName = data.image_resource_name + "_thum";
		}
		else
		{
			image.atlas = SceneCommon.CONTENTS_ATLAS;
			image.spriteName = data.image_resource_name;
		}

	}


	private IEnumerator getEffect ()
	{
		AssetGetter getter = gameObject.AddComponent<AssetGetter>();
		yield return StartCoroutine (getter.GetAsset ("efyui_3007", "efyui_3007", ResourceType.efyui));

		GameObject effect = (GameObject)GameObject.Instantiate (getter.assetBundle.LoadAsync ("efyui_3007", typeof(GameObject)).asset as GameObject);

		effect.transform.parent = gameObject.transform;
		effect.transform.localScale = Vector3.one;
		effect.transform.localPosition = Vector3.zero;

	}


	public void play ()
	{
		// The effect is placed at z -300 under this row. When it is created, the callback moves it
		// and all its children onto the "uniswf" layer.
		EffectManager.Instance.InstantiateEffect ("efyui_3007", new Vector3 (0, 0, -300), Vector3.one, gameObject.transform, (ef) =>
		{
			BattleSceneUtil.ChangeLayerRecursively (ef.transform, LayerMask.NameToLayer ("uniswf"));
		});
	}

	public void lightFlashOver ()
	{
		image.transform.gameObject.SetActive (true);
		image.transform.GetComponent<TweenAlpha> ().PlayForward ();

	}


}
