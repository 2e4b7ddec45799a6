using Game.Scene.Common;
using UnityEngine;

public class BattleOrderRotateGameObjectFactory
{
	public BattleOrderRotateGameObjectFactory()
	{
	}
	
	/// <summary>
	/// Create the specified battlePlayer and transform.
	/// </summary>
	/// <param name="battlePlayer">Battle player.</param>
	/// <param name="transform">Transform.</param>
	public GameObject Create(BattlePlayer battlePlayer, Transform transform)
	{
		// The prefab path ends with the elemental ID, so ID 2 loads
		// "effects/prefab/battleOrderRotate2".
		GameObject battleOrderIconGameObject = 
			InstantiateUtil.InstantiateObject(
				"battleOrderRotate", 
				"effects/prefab/battleOrderRotate" + battlePlayer.battlePropertyObject.elementalID, 
				Vector3.zero, 
				Vector3.one,
				transform, 
				false);
		
		return battleOrderIconGameObject;
	}
}
