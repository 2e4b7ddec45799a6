/*
 * Base loader whose two LoadData overloads return null unless a subclass overrides them.
 */
using System.Collections.Generic;

public class BattlePlayerDataLoader {
	public virtual List<BattlePropertyObject> LoadData() {
		return null;
	}
	
	public virtual List<BattlePropertyObject> LoadData(int currentOfSection, bool isReinforce = false) {
		return null;
	}
}
