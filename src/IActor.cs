/// <summary>
/// Something that takes part in a battle (see Actor).
/// </summary>
public interface IActor
{
}
