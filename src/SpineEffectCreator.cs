/*
 * Coroutine that loads the effect bundle through a temporary AssetGetter, instantiates its prefab
 * and parents it under the given object at its origin.
 */
using Spine;
using System;
using System.Collections;
using UnityEngine;

public class SpineEffectCreator : MonoBehaviour
{
	public IEnumerator Create(GameObject go, float scale)
	{
		AssetGetter assetGetter = base.gameObject.AddComponent<AssetGetter>();
		yield return base.StartCoroutine(assetGetter.GetAsset("effect", "effect", ResourceType.effect));
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(assetGetter.assetBundle.LoadAsync("effect", typeof(GameObject)).asset as GameObject);
		UnityEngine.Object.Destroy(assetGetter);
		gameObject.GetComponent<SkeletonAnimation>().skeletonDataAsset.scale = scale;
		// Reset after changing the data-asset scale rebuilds the skeleton so the new scale
		// applies.
		gameObject.GetComponent<SkeletonAnimation>().Reset();
		gameObject.transform.parent = go.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		// BattlePlayerAnimation.SetAnimationSpeed looks up this name to speed up the child too.
		gameObject.name = "Effect";
		gameObject.layer = 9;
	}
}
