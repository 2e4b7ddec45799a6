/*
 * ID, x_rate and y_rate take ordinals 0, 1 and 2.
 */
namespace Game.MasterEntities
{
	public enum Enum_MHunterQuestPlaceImageDispAddress
	{
		ID,
		x_rate,
		y_rate
	}
}
