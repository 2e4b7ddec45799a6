/// <summary>
/// One move of a battle actor (see ActorBehavior).
/// </summary>
public interface IActorBehavior
{
}
