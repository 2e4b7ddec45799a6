/*
 * Sweeps a light band across a sprite using the Custom/LightShake shader. Start picks the target:
 * a SpriteRenderer gets the shader, and a UI2DSprite gets a new material. An NGUI UISprite is
 * replaced by a UI2DSprite cut from its atlas region, and with none of these the component removes
 * itself. Init sets the direction and range, and LateUpdate advances the band position each frame,
 * looping it for currentTimes sweeps. SetShaderValue writes the position, direction and width into
 * the material.
 */
using UnityEngine;  
public class LightShakeEffect : MonoBehaviour {  
 
     
    SpriteRenderer sprite;
	UI2DSprite ui2DSprite;
	UISprite uiSprite;
    public AnimType animType;
    /// <summary>
    /// Current band position, moved by speed each LateUpdate between startAt and endAt.
    /// </summary>
    float currentFloat = 2f;  
    public float speed = 0.06f;  
    public float waitTime = 6f;  
 	
    /// <summary>
    /// Number of sweeps left; the component destroys itself when this reaches 0.
    /// </summary>
    public int currentTimes = 10000000;  
    public float angle = 1f;//横1 纵 1倍  
  

	private float width = 1f;
	private float startAt = 0f;  
    private float endAt = 0f;  
    private bool forback = false;  
	Material oldMat;

	//用于Ngui sprite出来的uisprite 进行平滑处理
	private float forNguiSpriteParamW = 1;
	private float forNguiSpriteParamH = 1;  
    void Start() {  
     
		if(GetComponent<SpriteRenderer>() != null)
        {
			sprite = GetComponent<SpriteRenderer>();
	        sprite.material.shader = Shader.Find("Custom/LightShake");
	   }else if(GetComponent<UI2DSprite>() != null)
	   {
		   ui2DSprite = GetComponent<UI2DSprite>();
		   oldMat = ui2DSprite.material;
		   ui2DSprite.material = new Material(Shader.Find("Custom/LightShake"));
		   
		}else if(GetComponent<UISprite>() != null)
	   {
		   uiSprite = GetComponent<UISprite>();
			ui2DSprite = uiSprite.gameObject.AddComponent<UI2DSprite>();
			ui2DSprite.material = new Material(Shader.Find("Custom/LightShake"));
			// The y flip converts the atlas sprite's top-based y into the bottom-left origin that
			// Sprite.Create uses.
			Rect rect = new Rect((float)(uiSprite.GetAtlasSprite().x),
							(float)(uiSprite.mainTexture.height - uiSprite.GetAtlasSprite().height - uiSprite.GetAtlasSprite().y),
							(float)uiSprite.GetAtlasSprite().width,
							(float)uiSprite.GetAtlasSprite().height);
			ui2DSprite.sprite2D = UnityEngine.Sprite.Create(uiSprite.mainTexture as Texture2D, rect, uiSprite.pivotOffset, 100,0,SpriteMeshType.Tight);
			ui2DSprite.SetDimensions((int)(rect.width),(int)(rect.height));

			ui2DSprite.depth = uiSprite.depth;

			// Ratio of texture size to region size; for example, a 64-pixel-wide region of a 512
			// atlas gives 8. SetShaderValue divides the position by it, so position 4 becomes 0.5.
			forNguiSpriteParamW = uiSprite.mainTexture.width/rect.width;
			forNguiSpriteParamH = uiSprite.mainTexture.height/rect.height;

			// The UISprite is removed so only the new UI2DSprite draws.
			UnityEngine.Object.Destroy(uiSprite);
		}else
		{
			UnityEngine.Object.Destroy(this);
		}
    }  
    /// <summary>  
    /// 删除效果  
    /// </summary>  
    public void  DestroyEffect() {
		if(ui2DSprite != null)
		{
			ui2DSprite.material = oldMat;	
		}
        UnityEngine.Object.Destroy(this);  
    }  
  
    /// <summary>  
    /// 设置并立即执行  
    /// </summary>  
	public LightShakeEffect Init(float runSpeed, AnimType animtype, float angle, float width = 0.5f, bool forback = false, float waitSpeed = 6, int times = 10000000)
	{
		speed = runSpeed;
        waitTime = waitSpeed;
        animType = animtype;
        currentTimes = times;
        this.angle = angle;
        this.forback = forback;
		this.width = width;

        switch (animType)
        {
            case AnimType.X:

                if (forback)//从右到左
                {
                     if(angle >= 0 )
                     {
                        startAt = 1;
                        endAt = -this.angle;
                     }
                     else
                     {
                        startAt = 1 + this.angle;
                        endAt = 0;
                     }
                }
                else//从左到右
                {
                     if(angle >= 0 )
                     {
                        startAt = -this.angle;
                        endAt = 1;
                     }
                     else
                     {
                        startAt = 0;
                        endAt = 1 - this.angle;
     
                     }
                }
                 break;
   
               case AnimType.Y:
                if (forback)//从右到左
                {
                     if(angle >= 0 )
                     {
                        startAt = -1/this.angle;
                        endAt = 1;
                     }
                     else
                     {
                        startAt = 1 - 1/this.angle;
                        endAt = 0;
                     }
                }
                else//从左到右
                {
                     if(angle >= 0 )
                     {
                        startAt = 1;
                        endAt = -1/this.angle;
                     }
                     else
                     {
                        startAt = 0;
                        endAt = 1 - 1/this.angle;
     
                     }
                }
                break;
        }


        if (forback)
        {
            // Running right to left moves the band downward, so speed is negated. Negating
            // waitTime makes the padding below push the range the other way too; for example,
            // 1..-1 becomes 4..-4.
            speed *= -1f;
            waitTime *= -1f;
        }


        // Widening the range by half the wait time on each side makes the band spend that time
        // outside 0..1 between passes. Trace for X, angle 1, wait 6, left to right: -1..1 becomes
        // -4..4. At speed 0.06, one loop takes about 134 frames.
        endAt += waitTime / 2f;
        startAt -= waitTime / 2f;
        currentFloat = startAt;
		return this;
	}
    void LateUpdate() {  
          //循环  
        currentFloat += speed;  
 
        if (forback)
        {
            // Passing endAt counts one sweep and restarts from startAt unless no sweeps remain.
            if (currentFloat <= endAt)
            {
                currentTimes--;  
                if (currentTimes <= 0)  
                {  
                    UnityEngine.Object.Destroy(this);  
                         
                }  
                else   
                {  
                    currentFloat = startAt;  
                }  
            }
        }
        else
        {
            if (currentFloat >= endAt)
            {
                currentTimes--;              
                    if (currentTimes <= 0)  
                                            
                    {  
                        UnityEngine.Object.Destroy(this);  
                    }  
                    else   
                    {  
                        currentFloat = startAt;  
                    }  
                
            }
        }

        // For a UI2DSprite the values go onto the draw call's dynamicMaterial. That material is
        // null until NGUI has built the draw call, so those frames are skipped.
        if(ui2DSprite != null && ui2DSprite.drawCall != null && ui2DSprite.drawCall.dynamicMaterial != null)
        {
            SetShaderValue(ui2DSprite.drawCall.dynamicMaterial);
        }
        else if (sprite != null && sprite.material != null)
        {
            SetShaderValue(sprite.material);
        }  
    }  
    public enum AnimType
    {
        X,
        Y,
    }

    private void SetShaderValue(Material mt)
    {
        switch (animType)
        {
            case AnimType.X:
                // angle / |angle| is the sign of angle (±1), so angle must be non-zero.
                // _StartPoint is the position scaled down by the region ratio.
                mt.SetFloat("_StartPoint", angle / Mathf.Abs(angle) * currentFloat/forNguiSpriteParamW);  
                mt.SetFloat("_X", angle / Mathf.Abs(angle));
                mt.SetFloat("_Y", angle);
				mt.SetFloat("_Width", width);
                break;
            case AnimType.Y:
                mt.SetFloat("_StartPoint", angle / Mathf.Abs(angle) * currentFloat/forNguiSpriteParamH);  
                // The Y direction flips the sign passed as _X.
                mt.SetFloat("_X",  -angle / Mathf.Abs(angle));
                mt.SetFloat("_Y", angle);
				mt.SetFloat("_Width", width);
                break;
        }  
    }
}
