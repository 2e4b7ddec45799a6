/*
 * Fills grid at Start with eight QuestPartyItemSelectItemItem prefab instances, all sharing one
 * name, placed at the origin with unit scale.
 */
using UnityEngine;
using Game.Scene.Common;

namespace Game.Scene.Quest
{
	public class QuestPartyItemSelectItemScript: MonoBehaviour
	{
	
		public GameObject grid;

		void Start ()
		{
			// The count is fixed at 8, and the created objects are not kept by this script.
			for(byte i = 0;i < 8;i++)
			{
				GameObject item = InstantiateUtil.InstantiateObject ("QuestPartyItemSelectItemItem",
				                                                     "prefab/QuestPartyItemSelectItemItem",
				                                                     Vector3.zero,
				                                                     Vector3.one,
				                                                     grid.transform,
																	false);
			}
		}

	}
}
