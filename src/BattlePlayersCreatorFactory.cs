/*
 * Base component factory whose CreateCreator returns null unless a subclass overrides it.
 */
using UnityEngine;

public class BattlePlayersCreatorFactory : MonoBehaviour {
	public virtual BattlePlayersCreator CreateCreator() {
		return null;
	}
}
