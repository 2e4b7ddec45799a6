/*
 * Builds one row item per reward entity as a child of this object, scales it to 0.9 and passes it
 * its entity through setData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Game.Scene;
using Game.GlobalData;

public class QuestResultFristRewordItemScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void setDataList(List<LoginRewardListEntity> dataValue)
	{
		for(int i=0;i<dataValue.Count;i++)
		{
			GameObject itemPrefab = (GameObject)GameObject.Instantiate ( Resources.Load ("prefab/FristRewordRowItem") );
			itemPrefab.name = "dropItem_clone";
			itemPrefab.transform.parent = gameObject.transform;
			itemPrefab.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
			// Items sit 120 apart along x, starting at minus 60 times the item count; for 3 items,
			// x is -180, -60 and 60.
			itemPrefab.transform.localPosition = new Vector3(i*120 - (dataValue.Count)*60,0,0);
			FristRewordRowItemScript itemScript = itemPrefab.GetComponent<FristRewordRowItemScript>();
			itemScript.setData(dataValue[i]);
		}
	}
}
