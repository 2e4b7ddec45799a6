/// <summary>
/// Asset bundle folder; the name is used as the folder in asset paths.
/// </summary>
public enum ResourceType
{
	character,
	character_image,
	weapon,
	weapon2,
	armors,
	accessories,
	skeleton,
	map,
	contents,
	bossBattle,
	effect,
	efyui,
	animations
}
