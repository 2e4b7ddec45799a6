using UnityEngine;
using Game.Scene.Common;

public class BattleOrderBallGameObjectFactory {
	
	public BattleOrderBallGameObjectFactory() {
	}
	
	/// <summary>
	/// Create the GameObject of BattleOrderBall from the prefab asset.
	/// </summary>
	/// <returns>
	/// The created GameObject.
	/// </returns>
	/// <param name='battleOrderBallSize'>
	/// Battle order ball size.
	/// </param>
	public GameObject Create(BattleOrderBallSize battleOrderBallSize, Transform transform) {
		GameObject result = null;
		
		switch (battleOrderBallSize) {
			case BattleOrderBallSize.Small:
				result = InstantiateUtil.InstantiateObject("battleOrderSmallBall", "prefab/duelOrderBall", Vector3.zero, Vector3.one, transform, true);
				break;
			case BattleOrderBallSize.Normal:
				result = InstantiateUtil.InstantiateObject("battleOrderBall", "prefab/duelOrderBall", Vector3.zero, Vector3.one, transform, true);
				break;
			case BattleOrderBallSize.Big:
				// Big markers come from their own prefab; small and normal share
				// prefab/duelOrderBall.
				result = InstantiateUtil.InstantiateObject("battleOrderBigBall", "prefab/battleOrderBigBall", Vector3.zero, Vector3.one, transform, true);
				break;
		}
		
		return result;
	}
}
