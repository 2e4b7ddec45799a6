using UnityEngine;

/// <summary>
/// Tints a Spine character through its renderer's material: the shader to draw with, a colour
/// and a brightness (tweened for hit and death flashes). Removing the component ends the tint.
/// </summary>
public class SpineColorEditor : MonoBehaviour
{
	public Shader shader;
	public float brightness;
	public Color color = Color.white;

	private Shader originalShader;

	void LateUpdate()
	{
		Renderer target = GetComponent<Renderer>();
		if (target == null || target.sharedMaterial == null || shader == null)
		{
			return;
		}
		if (originalShader == null)
		{
			originalShader = target.sharedMaterial.shader;
		}
		target.sharedMaterial.shader = shader;
		target.sharedMaterial.color = new Color(color.r * brightness, color.g * brightness, color.b * brightness, color.a);
	}

	void OnDestroy()
	{
		Renderer target = GetComponent<Renderer>();
		if (target != null && target.sharedMaterial != null && originalShader != null)
		{
			target.sharedMaterial.shader = originalShader;
			target.sharedMaterial.color = Color.white;
		}
	}
}
