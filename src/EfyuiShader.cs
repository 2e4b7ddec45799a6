/*
 * Looks up an effect shader by exact name in the loaded shader pool. With duplicates the last
 * match wins; no match gives null.
 */
using UnityEngine;

public class EfyuiShader
{
	public EfyuiShader() {
		
	}

	public static Shader Find(string name) {
		Shader shader = null;
		foreach(Shader item in EffectResourceLoader.Instance.efyuiShaderPool.shaders) {
			if(item.name == name) {
				shader = item;
			}
		}
		return shader;
	}
}
