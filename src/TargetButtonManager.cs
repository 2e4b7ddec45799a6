/*
 * Creates the target button prefab under UIContainer and has its controller bind the current
 * enemies. updateTargetButton unbinds and rebinds after the enemy list changes. Destroy also
 * removes the prefab and this component. Init must run before the other two.
 */
using Game.Scene.Common;
using System;
using UnityEngine;

public class TargetButtonManager : MonoBehaviour
{
	private TargetButtonController targetButtonController;

	private GameObject go;

	public void Init()
	{
		this.go = InstantiateUtil.InstantiateObject("TargetButton", "prefab/TargetButton", Vector3.zero, Vector3.one, GameObject.Find("UIContainer").transform, false);
		this.targetButtonController = this.go.GetComponent<TargetButtonController>();
		this.targetButtonController.Init(BattleDataManager.GetInstance().EnemiesList);
	}

	public void updateTargetButton()
	{
		this.targetButtonController.Destroy();
		this.targetButtonController.Init(BattleDataManager.GetInstance().EnemiesList);
	}

	public void Destroy()
	{
		this.targetButtonController.Destroy();
		UnityEngine.Object.Destroy(this.go);
		UnityEngine.Object.Destroy(this);
	}
}
