/*
 * Scrolls two bar objects vertically by a fixed step on every physics tick, upward while flag is
 * set and downward otherwise. A bar that passes ±2028 is moved to the opposite edge, so the two
 * bars loop endlessly.
 */
using UnityEngine;
using Game.Scene.Unit;
using Game.GlobalData;
using Game.Scene.Common;


public class LoginCampaignHorBarScript : MonoBehaviour
{
	public GameObject horGo_01;

	public GameObject horGo_02;

	public bool flag = false;

	/// <summary>
	/// Distance moved per FixedUpdate. At Unity's default fixed step of 0.02 s, the value 1.5 gives
	/// 75 units per second.
	/// </summary>
	public float changeNum = 1.5f;




	void Start ()
	{
	
	}
	

	void Update ()
	{
	
	}

	void FixedUpdate ()
	{
		if (flag)
		{
			horGo_01.transform.localPosition = new Vector3 (horGo_01.transform.localPosition.x, horGo_01.transform.localPosition.y + changeNum, horGo_01.transform.localPosition.z);
			horGo_02.transform.localPosition = new Vector3 (horGo_02.transform.localPosition.x, horGo_02.transform.localPosition.y + changeNum, horGo_02.transform.localPosition.z);

			// Each bar is checked on its own, so both can wrap in the same tick. For example, y
			// 2027 plus a step of 1.5 gives 2028.5, which is reset to -2028 and drops the 0.5
			// overshoot.
			if (horGo_01.transform.localPosition.y > 2028f)
			{
				horGo_01.transform.localPosition = new Vector3 (horGo_01.transform.localPosition.x, -2028f, horGo_01.transform.localPosition.z);
			}

			if (horGo_02.transform.localPosition.y > 2028f)
			{
				horGo_02.transform.localPosition = new Vector3 (horGo_02.transform.localPosition.x, -2028f, horGo_02.transform.localPosition.z);
			}
		}
		else
		{
			horGo_01.transform.localPosition = new Vector3 (horGo_01.transform.localPosition.x, horGo_01.transform.localPosition.y - changeNum, horGo_01.transform.localPosition.z);
			horGo_02.transform.localPosition = new Vector3 (horGo_02.transform.localPosition.x, horGo_02.transform.localPosition.y - changeNum, horGo_02.transform.localPosition.z);

			if (horGo_01.transform.localPosition.y < -2028f)
			{
				horGo_01.transform.localPosition = new Vector3 (horGo_01.transform.localPosition.x, 2028f, horGo_01.transform.localPosition.z);
			}

			if (horGo_02.transform.localPosition.y < -2028f)
			{
				horGo_02.transform.localPosition = new Vector3 (horGo_02.transform.localPosition.x, 2028f, horGo_02.transform.localPosition.z);
			}
		}
		
	}

}
