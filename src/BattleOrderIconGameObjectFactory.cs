/*
 * Builds a small order icon for an existing BattleOrderBall. Create instantiates the icon prefab
 * under the given transform, looks up its children, places it with BattleOrderIcon.SetPosition,
 * activates the ball and styles the round and attribute sprites for a friend or an enemy. Being a
 * MonoBehaviour, callers add it as a component, call Create and destroy it.
 */
using UnityEngine;
using Game.Scene.Common;

public class BattleOrderIconGameObjectFactory : MonoBehaviour
{
	public BattleOrderIconGameObjectFactory()
	{
	}
	/// <summary>
	/// Enemy layout values; friends use only roundScale and roundPositionForFriend.
	/// </summary>
	Vector3 attributePositionForEnemySmall = new Vector3(-2, 10, 0);
	Vector3 attributeScaleForEnemySmall = new Vector3(0.8f, 0.8f, 1);
	Vector3 roundPositionForEnemySmall = new Vector3(-1, 0, 0);
	Vector3 roundScaleForEnemySmall = new Vector3(0.5f, 0.5f, 1);
	Vector3 roundScale = new Vector3(0.5f, 0.5f, 1);
	Vector3 roundPositionForFriend = new Vector3(-1, 0, 0);
	
	/// <summary>
	/// Create the specified battleOrderBall.
	/// </summary>
	/// <param name="battleOrderBall">Battle order ball.</param>
	public GameObject Create(BattleOrderBall battleOrderBall, Transform transform)
	{
		
		GameObject battleOrderIconGameObject = 
			InstantiateUtil.InstantiateObject("battleOrderIcon", "prefab/battleOrderIcon", 
			                                  Vector3.zero, Vector3.one, transform, true);
		
		// FindChild returns null for a missing child, so a prefab lacking mark, round or attribute
		// makes these lines throw.
		GameObject spriteGameObject = battleOrderIconGameObject.transform.FindChild("mark").gameObject;
		GameObject roundGameObject = battleOrderIconGameObject.transform.FindChild("round").gameObject;
		GameObject attributeGameObject = battleOrderIconGameObject.transform.FindChild("attribute").gameObject;
		
		battleOrderIconGameObject.GetComponent<BattleOrderIcon>().SetPosition(battleOrderBall.battlePlayer);
		// Activates the source ball's object, not the new icon.
		battleOrderBall.gameObject.SetActive(true);
		if (battleOrderBall.battlePlayer.playerType == PlayerType.Friend)
		{
			SetBattleOrderBall(battleOrderBall, roundGameObject, attributeGameObject, false);
		}
		else
		{
			SetBattleOrderBall(battleOrderBall, roundGameObject, attributeGameObject, true);
		}
		return battleOrderIconGameObject;
	}
	
	/// <summary>
	/// Sets the battle order ball.
	/// </summary>
	/// <param name="battleOrderBall">Battle order ball.</param>
	/// <param name="round">Round.</param>
	private void SetBattleOrderBall(BattleOrderBall battleOrderBall, GameObject round, GameObject attribute, bool isEnemy)
	{
		UI2DSprite sprite = round.GetComponent<UI2DSprite>();		
		// The round sprite is the player's order image; MakePixelPerfect sizes it to that image
		// before it is recentred.
		sprite.sprite2D = battleOrderBall.battlePlayer.GetComponent<AssetResourceGetter>().order;
		sprite.MakePixelPerfect();
		sprite.transform.localPosition = Vector3.zero;
		
		if (isEnemy)
		{
			// Enemies get a fixed 78 by 92 attribute sprite and the smaller offsets and scales
			// from the fields above.
			attribute.GetComponent<UISprite>().width = 78; 
			attribute.GetComponent<UISprite>().height = 92;
			attribute.transform.localPosition = attributePositionForEnemySmall;
			attribute.transform.localScale = attributeScaleForEnemySmall;
			round.transform.localPosition = roundPositionForEnemySmall;
			round.transform.localScale = roundScaleForEnemySmall;
			// Sprite names join a prefix and the elementalID, e.g. 3 gives enemyElement3 here and
			// friendElement3 for friends.
			attribute.GetComponent<UISprite>().spriteName = "enemyElement" + battleOrderBall.battlePlayer.battlePropertyObject.elementalID;
		}
		else 
		{
			// Friends keep the attribute sprite's size and scale; only its position is reset.
			round.transform.localScale = roundScale;
			attribute.transform.localPosition = Vector3.zero;
			round.transform.localPosition = roundPositionForFriend;
			attribute.GetComponent<UISprite>().spriteName = "friendElement" + battleOrderBall.battlePlayer.battlePropertyObject.elementalID;
		}
	}
}
