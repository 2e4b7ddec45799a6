/*
 * Runs an endless five-step fire animation on two UI2DSprites and two MaskEffects. Start picks an
 * offset, scale offset and alpha multiplier from FireLv, then calls Play. Play hands off to Play2,
 * Play3, Play4 and Play5, and Play5 hands back to Play, each step passing on through the
 * OnComplete of the ui2DSprite tween. The child sprite's tweens have no callback, so they never
 * drive the timing.
 */
using UnityEngine;
using Holoville.HOTween;

public class AwakeItemFire : MonoBehaviour {
	public UI2DSprite ui2DSprite;
	public UI2DSprite ui2DSpriteChild;

	public Texture2D mask;
	private MaskEffect effect;
	public MaskEffect childEffect;

	/// <summary>
	/// Multiplies every alpha target; at FireLv 1 it is 2, so Play's first target becomes 0.7 * 2 =
	/// 1.4.
	/// </summary>
	private float alphaX = 1;

	private Vector2 offset = new Vector2(0f, 0.2f);
	public Vector2 scaleOffset = new Vector2(0f, 0f);

	public int FireLv = 3;

	// Use this for initialization
	void Start()
	{
		effect = GetComponent<MaskEffect>();

		// A FireLv other than 1, 2 or 3 keeps the field defaults; level 3 keeps the inspector
		// scaleOffset.
		if (FireLv == 1) {
			offset = new Vector2(-0.1f, 0.52f);
			scaleOffset = new Vector2(-0.2f, 0.25f);
			alphaX = 2;
		}
		else if (FireLv == 2) {
			offset = new Vector2(-0.2f, 0.45f);
			scaleOffset = new Vector2(0.12f, 0.12f);
			alphaX = 1;
		}else if (FireLv == 3) {
			offset = new Vector2(0f, 0.2f);
		}
		Play();
	}

	private void Play()
	{
		ui2DSprite.alpha = 0.4f;

		// Only this tween advances the chain, so one full cycle lasts 0.3 + 0.2 + 0.2 + 0.3 + 0.2
		// = 1.2 seconds.
		HOTween.To(ui2DSprite, 0.3f, new TweenParms().Prop("alpha", 0.7f * alphaX).OnComplete(Play2));
		HOTween.To(ui2DSpriteChild, 0.3f, new TweenParms().Prop("alpha", 0.6f * alphaX));

		// At FireLv 1 the rate is (0.4, 0.4) + (-0.2, 0.25) = (0.2, 0.65) and vec2 is (0.6, 0.6) +
		// (-0.1, 0.52) = (0.5, 1.12).
		effect.rate = new Vector2(0.4f, 0.4f) + scaleOffset;
		effect.vec2 = new Vector2(0.6f, 0.6f) + offset;

		childEffect.rate = new Vector2(0.85f, 0.85f);
		childEffect.vec2 = new Vector2(0.15f, 0.15f) + offset;
	}

	private void Play2()
	{
		// No scaleOffset is added here, so this main rate is the same at every FireLv.
		effect.rate = new Vector2(0.55f, 0.5f);
		effect.vec2 = new Vector2(0.5f, 0.48f) + offset;

		HOTween.To(ui2DSprite, 0.2f, new TweenParms().Prop("alpha", 0.75f * alphaX).OnComplete(Play3));

		HOTween.To(ui2DSpriteChild, 0.3f, new TweenParms().Prop("alpha", 0.75f * alphaX));

		childEffect.rate = new Vector2(0.75f, 0.75f) + scaleOffset;
		childEffect.vec2 = new Vector2(0.3f, 0.3f) + offset;
	}

	private void Play3()
	{
		effect.rate = new Vector2(0.85f, 0.85f) + scaleOffset;
		effect.vec2 = new Vector2(0.15f, 0.15f) + offset;

		HOTween.To(ui2DSprite, 0.2f, new TweenParms().Prop("alpha", 0.95f * alphaX).OnComplete(Play4));

		HOTween.To(ui2DSpriteChild, 0.3f, new TweenParms().Prop("alpha", 0.85f * alphaX));

		childEffect.rate = new Vector2(0.65f, 0.65f) + scaleOffset;
		childEffect.vec2 = new Vector2(0.35f, 0.35f) + offset;
	}

	private void Play4()
	{
		effect.rate = new Vector2(0.62f, 0.67f) + scaleOffset;
		effect.vec2 = new Vector2(0.4f, 0.4f) + offset;
		HOTween.To(ui2DSprite, 0.3f, new TweenParms().Prop("alpha", 0.7f * alphaX).OnComplete(Play5));

		HOTween.To(ui2DSpriteChild, 0.3f, new TweenParms().Prop("alpha", 0.7f * alphaX));

		childEffect.rate = new Vector2(0.54f, 0.54f) + scaleOffset;
		childEffect.vec2 = new Vector2(0.4f, 0.4f) + offset;
	}


	private void Play5()
	{

		effect.rate = new Vector2(0.44f, 0.44f) + scaleOffset;
		effect.vec2 = new Vector2(0.65f, 0.65f) + offset;

		HOTween.To(ui2DSprite, 0.2f, new TweenParms().Prop("alpha", 0.65f * alphaX).OnComplete(Play));

		HOTween.To(ui2DSpriteChild, 0.3f, new TweenParms().Prop("alpha", 0.6f * alphaX));

		childEffect.rate = new Vector2(0.4f, 0.4f) + scaleOffset;
		childEffect.vec2 = new Vector2(0.45f, 0.45f) + offset;
	}

}
