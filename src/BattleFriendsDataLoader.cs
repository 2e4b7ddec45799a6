/*
 * Supplies friend data by running BattleCharacterDataLoader and copying its array into a list in
 * the same order. The section-based overload is inherited and returns null.
 */
using System.Collections.Generic;
using Game.Scene.Battle;

public class BattleFriendsDataLoader : BattlePlayerDataLoader {
	
	public override List<BattlePropertyObject> LoadData() {
		List<BattlePropertyObject> returnObjectsCollection = new List<BattlePropertyObject>();
		BattlePropertyObject[] battlePropertyObjectArray = new BattleCharacterDataLoader().LoadData();
		foreach(BattlePropertyObject battlePropertyObject in battlePropertyObjectArray) {
			returnObjectsCollection.Add(battlePropertyObject);
		}											    
		return returnObjectsCollection;
	}
}
