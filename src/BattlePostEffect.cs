/*
 * SetReverse adds GrayOut and EdgeDown to both the main camera and UICamera, and removes them
 * after lifetime seconds when lifetime is positive. By default they stay. RemoveReverse removes
 * one EdgeDown per camera and leaves GrayOut in place.
 */
using UnityEngine;

public class BattlePostEffect  {
	public BattlePostEffect()
	{
	}
	//反转
	public static void SetReverse(float lifetime=-1)
	{
		GameObject MainCamera=Camera.main.gameObject;
		GameObject UICamera=GameObject.Find("UICamera");
		//添加灰度效果
		GrayOut g1=MainCamera.AddComponent<GrayOut>();
		//添加反转效果
		EdgeDown e1=MainCamera.AddComponent<EdgeDown>();
		GrayOut g2=UICamera.AddComponent<GrayOut>();
		EdgeDown e2=UICamera.AddComponent<EdgeDown>();
		// Any positive lifetime passes; the -1 default and other non-positive values keep the
		// effects.
		if(lifetime!=-1&&lifetime>0)
		{
			//设置生命时间
			Object.Destroy(g1,lifetime);
			Object.Destroy(e1,lifetime);
			Object.Destroy(g2,lifetime);
			Object.Destroy(e2,lifetime);
		}
	}
	//移除反转
	public static void RemoveReverse()
	{
		//移除最近的一次反转
		EdgeDown e1=Camera.main.gameObject.GetComponent<EdgeDown>();
		if(e1!=null)
		{
			Object.Destroy(e1);
		}
		EdgeDown e2=GameObject.Find("UICamera").GetComponent<EdgeDown>();
		if(e2!=null)
		{
			Object.Destroy(e2);
		}
	}
}
