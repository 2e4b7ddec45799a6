/*
 * ID = 0, name = 1 and description = 2.
 */
namespace Game.MasterEntities
{
	public enum Enum_MNpCharacterType
	{
		ID,
		name,
		description
	}
}
