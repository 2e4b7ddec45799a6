using UnityEngine;

/// <summary>
/// A shader effect drawn over a Spine character (see SpineShaderExchangeUtil). It is available
/// only when its shader can be found.
/// </summary>
public class ShaderUpdatesSpine : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha = 1f;
	public bool isAvailable;

	protected Shader effectShader;

	protected virtual string ShaderName
	{
		get { return string.Empty; }
	}

	void Awake()
	{
		effectShader = Shader.Find(ShaderName);
		isAvailable = effectShader != null;
	}
}
