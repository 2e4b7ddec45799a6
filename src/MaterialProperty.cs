/*
 * Holds the shader, color and mix rate parsed from master strings for an effect material.
 */
using UnityEngine;
using System;

public class MaterialProperty {
	public Shader shader;
	public Color color;
	public float colorMixRate;

	public MaterialProperty() {
		
	}

	public void SetColor(string colorstr) {
		if(string.IsNullOrEmpty(colorstr)) {
			this.color = Color.clear;
		}
		else {
			string[] elements = colorstr.Split('_');
			float colorAccuracy = EfyuiResourceConstants.COLOR_ACCURACY;
			// Four '_'-separated integers over 100, so "100_50_0_100" gives (1, 0.5, 0, 1); an
			// empty string gives clear.
			this.color = new Color((int.Parse(elements[0]) / colorAccuracy), (int.Parse(elements[1])/ colorAccuracy), (int.Parse(elements[2])/ colorAccuracy), (int.Parse(elements[3])/ colorAccuracy));
		}
	}

	public void SetShader(string shaderstr) {
		if(!string.IsNullOrEmpty(shaderstr)) {
			// An empty name leaves the current shader unchanged.
			this.shader = EfyuiShader.Find(EfyuiResourceConstants.SHADER_PREFIX + shaderstr);
		}
	}

	public void SetColorMixRate(int rate)
	{
		// A percentage; for example, 50 gives 0.5.
		this.colorMixRate = rate/100f;
	}



}
