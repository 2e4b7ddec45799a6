/*
 * Adjusts a spawned effect object. ScaleParticle resizes its particle systems to the current UI
 * height, and EditMaterialProperty applies a MaterialProperty to the material of every renderer
 * under it, inactive children included.
 */
using System;
using UnityEngine;

public static class EffectEditTool
{
	public static float baseheight = 690;

	public static void ScaleParticle(GameObject go)
	{
		GameObject uiroot = GameObject.Find("UI Root");
		UIRoot root = uiroot.GetComponent<UIRoot>();

		// With an activeHeight of 1380 the rate is 0.5, which halves start size, start speed and
		// gravity. This needs an object named "UI Root" that carries a UIRoot component.
		float rate = baseheight / root.activeHeight;

		ParticleSystem[] psArr = go.GetComponentsInChildren<ParticleSystem>(true);
		foreach(var ps in psArr)
		{
			ps.startSize *= rate;
			ps.startSpeed *= rate;
			ps.gravityModifier *= rate;
		}

		go.transform.localScale *= 0.8461539f;
	}

	public static void EditMaterialProperty(GameObject go,MaterialProperty prop)
	{
		if(prop == null) return;
		// When no shader is set, a clear color is written as the tint, and any other color
		// switches to a matching Color shader and sets the override color and mix rate. When a
		// shader is set, it replaces every material's shader and the color is not used.
		if(prop.shader == null)
		{
			if(prop.color == Color.clear)
			{
				ProcessAllMaterials(go,delegate(Material mat)
				{
					mat.SetColor("_TintColor",prop.color);
				});
			}else{
				ProcessAllMaterials(go,delegate(Material mat)
				{
					if(mat.shader.name == "Custom/Particles/Additive")
					{
						mat.shader = EfyuiShader.Find("Custom/Particles/Particle Additive Color");
					}else if(mat.shader.name == "Custom/Particles/Alpha Blended")
					{
							mat.shader = EfyuiShader.Find("Custom/Particles/Alpha Blended Color");
					}else{
						mat.shader = EfyuiShader.Find("Custom/Particles/Particle Additive Color");
					}
					mat.SetColor("_OverrideColor",prop.color);
					mat.SetFloat("_OverColorVolume",prop.colorMixRate);
				});
			}
		}else{
			ProcessAllMaterials(go,delegate(Material mat)
			{
				mat.shader = prop.shader;
			});
		}

	}

	private static void ProcessAllMaterials(GameObject go,Action<Material> func)
	{
		Renderer[] renderers = go.GetComponentsInChildren<Renderer>(true);
		foreach(Renderer r in renderers)
		{
			func(r.material);
		}
	}
}
