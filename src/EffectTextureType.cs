/// <summary>
/// Group of effect textures to load. BATTLECOMMON is 0, so a new array asks for the battle
/// textures.
/// </summary>
public enum EffectTextureType
{
	BATTLECOMMON = 0,
	UI = 1
}
