/*
 * Two members: ID is 0 and word_text is 1.
 */
namespace Game.MasterEntities
{
	public enum Enum_MNgWordClient
	{
		ID,
		word_text
	}
}
