/*
 * On each left mouse press, casts a ray from the main camera through the cursor and stores the hit
 * collider's BattlePlayer in the static target, which all instances share. A miss leaves target
 * unchanged.
 */
using Game.Scene.Common;
using UnityEngine;

public class BattleUseItemClick : MonoBehaviour
{
	public static BattlePlayer target = null;

	private void Start()
	{
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit raycastHit;
			if (Physics.Raycast(ray, out raycastHit))
			{
				BattleUseItemClick.target = raycastHit.collider.gameObject.GetComponent<BattlePlayer>();
				if (BattleUseItemClick.target.playerType == PlayerType.Friend)
				{
				}
			}
		}
	}
}
