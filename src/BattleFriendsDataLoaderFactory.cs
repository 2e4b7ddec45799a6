/// <summary>
/// Factory override that supplies a new BattleFriendsDataLoader for friend data.
/// </summary>
public class BattleFriendsDataLoaderFactory : BattlePlayerDataLoaderFactory {
	public override BattlePlayerDataLoader Create() {
		return new BattleFriendsDataLoader();
	}
}
