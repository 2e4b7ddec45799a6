/*
 * Shows one gacha's background in a carousel cell. SetGachaImages looks up the texture under the
 * entity's image_prefix in gachaSpriteList, wraps it in a full-size sprite centred on its pivot,
 * and sizes the widget pixel-perfect.
 */
using UnityEngine;
using Game.BusinessEntities;
using System.Collections.Generic;
using Game.Scene.Common;

namespace Game.Scene.Shop
{
	public class GachaItemScrollView : MonoBehaviour
	{
		public UI2DSprite gachaBgSprite2D;
		[HideInInspector]
		public Texture gachaBgTexture;
		public BELGachaEntity gachaEntity;
		public Dictionary<string,Texture> gachaSpriteList;

		public GachaItemScrollView ()
		{
		}

		public void SetGachaImages(){
			gachaBgTexture = gachaSpriteList[gachaEntity.image_prefix.ToString()];
			gachaBgSprite2D.sprite2D = Sprite.Create((gachaBgTexture as Texture2D),new Rect(0,0,gachaBgTexture.width,gachaBgTexture.height),new Vector2(0.5f,0.5f));
			gachaBgSprite2D.MakePixelPerfect();
		}
	}
}
