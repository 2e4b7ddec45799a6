/*
 * Plays the awakening animation and then hands off to the result screen. SetResultCharacter
 * supplies the original, result and material characters and the server response before Start runs,
 * because ShowAnimation reads them straight away. ShowAnimation loads the kakusei asset bundle and
 * the character textures, feeds them to the swf player and starts the clip. When the clip raises
 * its removal event, RemoveUniSwfEffectHandler releases the swf, the bundles and the original
 * character's pooled bundle, then calls AwakeContinue. AwakeContinue frees the material icons and
 * pushes the AwakeResult prefab, passing on resultTexture, which AwakeResult unloads when it is
 * destroyed.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using Holoville.HOTween;
using Game.Scene.Common;

namespace Game.Scene.Unit
{
	public class AwakeAnimation : MonoBehaviour
	{
        private Game.BusinessEntities.BEPlayerCharacterInfo originalCharacter;
		private Game.BusinessEntities.BEPlayerCharacterInfo resultCharacter;
		/// <summary>
		/// One entry per material character; it sets the number of icons shown and which thumbnails
		/// are loaded.
		/// </summary>
		private List<Game.BusinessEntities.BEPlayerCharacterInfo> materialCharacters;
		private Game.BusinessEntities.BELCharacterAwakeResponse response;

		/// <summary>
		/// iconTexList and iconNameList are filled in step, so index i in both refers to the same
		/// material; DestroyTexture depends on this pairing.
		/// </summary>
		private List<Texture> iconTexList;  
		private List<string> iconNameList;

		/// <summary>
		/// Only elemental IDs 1 to 3 add an entry, so for any other ID this list can be shorter
		/// than iconTexList.
		/// </summary>
		private List<Texture> elementalTexList;

		private Texture largeTexture;
		private Texture resultTexture;

        private IEnumerator Start()
		{
            if (SceneController.sharedInstance != null)
            {
                SceneController.GetInstance().disableAndroidBack = true;
            }

            // ShowAnimation finishes once playback has started, not when the clip ends, so the
            // header and background change right after the clip begins.
            yield return StartCoroutine(ShowAnimation());
			SceneController.GetInstance().HideHeaderAndFooter(true);
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg);
		}

        private IEnumerator ShowAnimation()
		{
			UniswfAssetBundleLoader gouseiUniswfAssetBundleLoader = gameObject.AddComponent<UniswfAssetBundleLoader>();
			yield return (StartCoroutine(gouseiUniswfAssetBundleLoader.LoadAssetBundle("kakusei")));
			// The loader component is needed only for the load; the bundle itself is released
			// later through the static UnloadAssetBundle.
			GameObject.Destroy(gouseiUniswfAssetBundleLoader);

			GameObject go = InstantiateUtil.InstantiateObject("uniswf", "prefab/uniswf", new Vector3(-320f, 580f, 0f), Vector3.one, transform);
			KakuseiUniswf gouseiUniswf = go.AddComponent<KakuseiUniswf>();

			AssetSprite assetSprite = gameObject.AddComponent<AssetSprite>();
			yield return (StartCoroutine(assetSprite.Create(originalCharacter.avatar_resource_name, AssetResourceType.large.ToString(), ResourceType.character, AssetResourceType.large)));
			largeTexture = assetSprite.texture2D;
			gouseiUniswf.SetLargeImage(largeTexture);
			// The temporary AssetSprite is removed after each load, and the texture is kept in a
			// field; a new component is added for every asset.
			GameObject.Destroy(assetSprite);

			assetSprite = gameObject.AddComponent<AssetSprite>();
			yield return (StartCoroutine(assetSprite.Create(resultCharacter.avatar_resource_name, AssetResourceType.large.ToString(), ResourceType.character, AssetResourceType.large)));
			resultTexture = assetSprite.texture2D;
			// resultTexture is not shown here; it is stored for the result screen.
			Destroy(assetSprite);

			iconTexList = new List<Texture>();
			iconNameList = new List<string>();

			elementalTexList = new List<Texture>();
			Texture elemental1 = (Texture)Resources.Load<Texture>("swfFiles/elemental1");
			Texture elemental2 = (Texture)Resources.Load<Texture>("swfFiles/elemental2");
			Texture elemental3 = (Texture)Resources.Load<Texture>("swfFiles/elemental3");
			
			foreach (Game.BusinessEntities.BEPlayerCharacterInfo character in materialCharacters)
			{
				assetSprite = gameObject.AddComponent<AssetSprite>();
				yield return (StartCoroutine(assetSprite.Create(character.avatar_resource_name, AssetResourceType.thum.ToString(), ResourceType.character, AssetResourceType.thum)));
				Texture texture = assetSprite.texture2D;

                iconNameList.Add(character.avatar_resource_name);
				iconTexList.Add(texture);

				Destroy(assetSprite);

				switch (character.elemental.ID)
				{
				case 1:
					elementalTexList.Add(elemental1);
					break;
				case 2:
					elementalTexList.Add(elemental2);
					break;
				case 3:
					elementalTexList.Add(elemental3);
					break;
				}
			}
	        
			gouseiUniswf.SetIcons(iconTexList);
			gouseiUniswf.SetElemental(elementalTexList);
			gouseiUniswf.num_of_items = materialCharacters.Count;

			UniswfMovieClip uniswfMovieClip = go.AddComponent<UniswfMovieClip>();
			// The removal event is the only path to AwakeContinue, so without this subscription
			// the flow would stop after the animation.
			uniswfMovieClip.sendRemoveUniSwfEffect += RemoveUniSwfEffectHandler;
			gouseiUniswf.rootMc = uniswfMovieClip.Create("kakusei.swf:mc_root_gousei", false, true, true);
			gouseiUniswf.rootMc.playAll();
			gouseiUniswf.Init();

		}

		private void RemoveUniSwfEffectHandler(UniswfMovieClip uniswfMovieClip)
		{
			uniswfMovieClip.sendRemoveUniSwfEffect -= RemoveUniSwfEffectHandler;
			pumpkin.swf.MovieClipPlayer.unloadSwf("kakusei.swf");
			pumpkin.swf.MovieClipPlayer.clearContextCache();
			uniswfMovieClip.Destroy();
			Destroy(uniswfMovieClip.gameObject.GetComponent<GouseiUniswf>());
			Destroy(uniswfMovieClip.gameObject);
			
			UniswfAssetBundleLoader.UnLoadAssetBundle();

            AssetBundle character = AssetPool.Get(ResourceType.character, originalCharacter.avatar_resource_name);
            // Unload(false) releases the bundle but keeps assets already loaded from it, so the
            // large texture taken earlier stays valid.
            character.Unload(false);
            AssetPool.Remove(ResourceType.character, originalCharacter.avatar_resource_name);

			AwakeContinue();
		}

		/// <summary>
		/// Must be called right after this component is created and before Start runs.
		/// </summary>
		public void SetResultCharacter(Game.BusinessEntities.BEPlayerCharacterInfo oc, Game.BusinessEntities.BEPlayerCharacterInfo rc, List<Game.BusinessEntities.BEPlayerCharacterInfo> mCharacters, Game.BusinessEntities.BELCharacterAwakeResponse rs)
		{
            originalCharacter = oc;
			resultCharacter = rc;
			materialCharacters = mCharacters;
			response = rs;
		}

		//end animation
		public void AwakeContinue()
		{
			// Material icons are released here, while resultTexture goes on to AwakeResult, which
			// owns it from now on.
			DestroyTexture();

			CriAtomSourceCreator cas = new CriAtomSourceCreator();
			cas.StopJINGLE();

			GameObject prefab = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("prefab/AwakeResult"));
			prefab.name = "awakeResult";
			AwakeResult awakeResult = prefab.GetComponent<AwakeResult>();
			awakeResult.SetResultCharacter(originalCharacter, resultCharacter, resultTexture, response);

            SceneController.GetInstance().PushPrefabWithName(prefab, Language.LanguageJP.UnitEnhanceResult_Title);
		}

		private void DestroyTexture()
		{
			for (int i = 0; i < iconTexList.Count; i++)
			{
				UnityEngine.Resources.UnloadAsset(iconTexList[i]);

				AssetBundle ab = AssetPool.Get(ResourceType.character, iconNameList[i]);
				if (ab != null)
				{
					ab.Unload(false);
					// Bundles are unloaded only when they are still in the pool, so a missing
					// entry is skipped rather than failing.
					AssetPool.Remove(ResourceType.character, iconNameList[i].ToString());
				}
			}

			iconTexList = null;
		}

	}
}
