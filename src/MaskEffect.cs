/*
 * Applies Custom/Mask_Shader to a UI2DSprite and/or SpriteRenderer on this object. Every
 * LateUpdate it pushes maskTex, the per-axis rates and vec2 into the material, so values changed
 * through the setters take effect on the next frame.
 */
using UnityEngine;

public class MaskEffect : MonoBehaviour {
    private UI2DSprite ui2DSprite;
    private SpriteRenderer sprite;
    public Texture2D maskTex;
    private bool hasSet = false;
    public Vector2 rate = new Vector2(1,1);  
    public Vector2 vec2 = Vector2.zero;
	// Use this for initialization
	void Awake () {
        if (GetComponent<UI2DSprite>() != null)
        {
            ui2DSprite = GetComponent<UI2DSprite>();
            ui2DSprite.material = new Material(Shader.Find("Custom/Mask_Shader"));
        }

        if (GetComponent<SpriteRenderer>() != null)
        {
            sprite = GetComponent<SpriteRenderer>();
            sprite.material = new Material(Shader.Find("Custom/Mask_Shader"));
        }
	}
    /// <summary>  
    /// 遮罩贴图  
    /// </summary>  
    public void SetMask(Texture2D maskTex)
    {

        this.maskTex = maskTex;
        hasSet = false;
    }
    public void SetVec(Vector2 _Vec2)
    {
        vec2 = _Vec2;
    }
    /// <summary>  
    /// 某个方向上的变化率  
    /// </summary>  
    public void SetRate(Vector2 _rate)
    {
        rate = _rate;
    }
    void LateUpdate()
    {
        // The UI2DSprite path wins when both exist. Its dynamicMaterial belongs to the draw call
        // and is absent until NGUI has created that draw call; in that case the frame falls
        // through to the SpriteRenderer check.
        if (ui2DSprite && ui2DSprite.drawCall && ui2DSprite.drawCall.dynamicMaterial)
        {
            ui2DSprite.drawCall.dynamicMaterial.SetTexture("_MaskTex", maskTex);
            ui2DSprite.drawCall.dynamicMaterial.SetFloat("_RateX", rate.x);
            ui2DSprite.drawCall.dynamicMaterial.SetFloat("_RateY", rate.y);
            ui2DSprite.drawCall.dynamicMaterial.SetVector("_Vec2", vec2);
        }
        else if (sprite && sprite.material)
        {
            sprite.material.SetTexture("_MaskTex", maskTex);
            sprite.material.SetFloat("_RateX", rate.x);
            sprite.material.SetFloat("_RateY", rate.y);
            sprite.material.SetVector("_Vec2", vec2);
        }

    }
}
