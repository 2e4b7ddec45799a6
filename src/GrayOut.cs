/*
 * Image effect that draws each rendered camera frame through a material. When none is assigned in
 * the Inspector, Start loads the GrayOut material from Resources.
 */
using UnityEngine;

public class GrayOut : MonoBehaviour
{
	public Material material;
	RenderTexture tex;

	void Start(){
		if(material == null)
		{
			material = Resources.Load<Material>("Debug/Materials/GrayOut");
		}
	}
	
	void DownSample4x(RenderTexture source, RenderTexture dest)
	{
		var material = this.material;
		material.SetTexture("_MainTex", tex);
		Graphics.Blit(source, dest, material);
	}
	void OnRenderImage(RenderTexture source, RenderTexture dest)
	{
		var material = this.material;
		
		int width = source.width/4;
		int height = source.height/4;
		
		// A quarter-size temporary texture, for example 480x270 for a 1920x1080 source, is taken
		// and released around the blit.
		tex = RenderTexture.GetTemporary(width, height, 0);
		Graphics.Blit(source,dest,material);
		RenderTexture.ReleaseTemporary(tex);
	}
}
