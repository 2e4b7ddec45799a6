/// <summary>
/// Short is 0; attack distance type 1 gives Long.
/// </summary>
public enum AttackMode
{
	Short = 0,
	Long = 1
}
