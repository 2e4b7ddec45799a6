using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the effect shaders shipped in the shader bundle so that EfyuiShader.Find can look them
/// up by name.
/// </summary>
public class EfyuiShaderPool : MonoBehaviour
{
	public List<Shader> shaders = new List<Shader>();
}
