using UnityEngine;

/// <summary>
/// Puts one shader effect on the Spine character it is added to; destroying this component takes
/// the effect off again.
/// </summary>
public class SpineShaderExchangeUtil : MonoBehaviour
{
	private ShaderUpdatesSpine effect;

	public ShaderUpdatesSpine Create(SpineShaderType spineShaderType)
	{
		switch (spineShaderType)
		{
		case SpineShaderType.Zanzou:
			effect = gameObject.AddComponent<ShaderUpdatesSpineZanzou>();
			break;
		case SpineShaderType.Dual:
			effect = gameObject.AddComponent<ShaderUpdatesSpineDual>();
			break;
		default:
			effect = gameObject.AddComponent<ShaderUpdatesSpine>();
			break;
		}
		return effect;
	}

	void OnDestroy()
	{
		if (effect != null)
		{
			Destroy(effect);
		}
	}
}
