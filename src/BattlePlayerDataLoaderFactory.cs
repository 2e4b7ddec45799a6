/// <summary>
/// Base factory whose Create returns null unless a subclass supplies a loader.
/// </summary>
public class BattlePlayerDataLoaderFactory  {
	public virtual BattlePlayerDataLoader Create() {
		return null;
	}
}
