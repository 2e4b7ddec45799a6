/// <summary>
/// Factory override that supplies a new BattleEnemiesDataLoader for enemy data.
/// </summary>
public class BattleEnemiesDataLoaderFactory : BattlePlayerDataLoaderFactory {
	public override BattlePlayerDataLoader Create() {
		return new BattleEnemiesDataLoader();
	}
}
