/*
 * Four members, from ID = 0 through sound_resource_name = 3.
 */
namespace Game.MasterEntities
{
	public enum Enum_MEffectTransitionState
	{
		ID,
		effect_resource_name,
		trigger_names,
		sound_resource_name
	}
}
