using UnityEngine;

/**
  * @class BattleFlashIcon
  * @brief 閃空効果提供
  */
public class BattleFlashIcon : MonoBehaviour
{
    /// <summary>
    /// The character that this flash effect is attached to.
    /// </summary>
    public BattlePlayer battlePlayer;
}


/**
  * @class BattleFlashIconGameObjectFactory
  * @brief 閃空効果GameObject作成提供
  */
public class BattleFlashIconGameObjectFactory : MonoBehaviour
{

	/**
     * @function Create
     * @brief 閃空効果GameObject作成
	 * @param BattlePlayer battlePlayer 人物对象
	 * @return GameObject 人物上閃空オブジェクト
     */
    public GameObject Create(BattlePlayer battlePlayer)
    {
        // The prefab path ends with the elemental ID, so each element needs its own prefab. The
        // effect is parented under the character's transform.
        GameObject gameObject = Game.Scene.Common.InstantiateUtil.InstantiateObject("battleFlashIcon", "effects/prefab/battleFlashIcon" + battlePlayer.battlePropertyObject.elementalID, Vector3.zero, Vector3.one, battlePlayer.transform, true);
        return gameObject;
    }
}
