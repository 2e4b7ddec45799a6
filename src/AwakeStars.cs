/*
 * Lays out a row of star prefabs under this transform, GAP units apart: normal stars first, then
 * super stars, then empty slots, and finally shifts the row so it is centred on the parent.
 */
using UnityEngine;
using Holoville.HOTween;
using Game.Scene.Common;


public class AwakeStars : MonoBehaviour
{
	private const int GAP = 32;
	private const int TOTAL_WIDTH = 620;

	public void SetStars(int totalLength, int normalLength, int superLength, int yPos = -80)
	{		
		int emptyLength = totalLength - normalLength - superLength;
		
		// If the counts overrun the total, the empty count is clamped to zero and the total grown
		// to fit, so the centring below spans every star drawn.
		if (emptyLength < 0)
		{
			UnityEngine.Debug.LogError("最大长度不能小于普通长度加超级长度！");
			emptyLength = 0;
			totalLength = normalLength + superLength;
		}

		int bigger = 0;

		for (int i = 0; i < normalLength; i++)
		{
			InstantiateUtil.InstantiateObject("normalStar", "prefab/normalStar", new Vector3(i * GAP, 0, 0), Vector3.one, transform);
			bigger ++ ;
		}

		int normalBigger = bigger;

		for (int i = 0; i < superLength; i++)
		{
			InstantiateUtil.InstantiateObject("superStar", "prefab/superStar", new Vector3(bigger * GAP, 0, 0), Vector3.one, transform);
			bigger ++;
			normalBigger ++;
		}

		for (int i = 0; i < emptyLength; i++)
		{
			InstantiateUtil.InstantiateObject("emptyStar", "prefab/emptyStar", new Vector3(normalBigger * GAP, 0, 0), Vector3.one, transform);
			normalBigger ++;
		}

		int totalWidth = totalLength * GAP;
		// Example: total 5, normal 2, super 1 puts stars at x 0, 32, 64, 96, 128; width 160 gives
		// x = -80 + 16 = -64, which centres the row.
		transform.localPosition = new Vector3(-totalWidth /2 + 16, (float)yPos, 0);
    }
}
