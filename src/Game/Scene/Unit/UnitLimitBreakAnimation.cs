/*
 * Plays the limit-break synthesis animation from the "gousei" swf and then opens the result
 * screen. SetResultCharacter must be called before Start runs, because ShowAnimation reads
 * originalCharacter and materialCharacters. ShowAnimation loads the asset bundle, the base unit's
 * large image, one thumbnail and element icon per material, then starts the movie clip. When the
 * clip reports its end, RemoveUniSwfEffectHandler tears down the swf and bundles and calls
 * UnitEnhanceContinue, which frees the thumbnails and pushes UnitLimitBreakResult.
 */
using UnityEngine;
using System.Collections;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Language;
using System.Collections.Generic;

namespace Game.Scene.Unit
{
	public class UnitLimitBreakAnimation : MonoBehaviour {
		private BEPlayerCharacterInfo originalCharacter;
		private BEPlayerCharacterInfo resultCharacter;
		private List<BEPlayerCharacterInfo> materialCharacters;
		private int needCoin;
		public UnitEnhanceType enhanceType = UnitEnhanceType.LimitBreak;
		private bool isSuccess;
		/// <summary>
		/// Kept index-aligned with iconNameList so DestroyTexture can unload each texture together
		/// with the pooled bundle of the same name.
		/// </summary>
		private List<Texture> iconTexList;
		private List<string> iconNameList;

		private List<Texture> elementalTexList;
		/// <summary>
		/// Kept after the swf is removed and passed on to the result screen.
		/// </summary>
		private Texture largeTexture;
		
		public UnitLimitBreakAnimation () {
		}
		
		IEnumerator Start () {
			// Back is disabled and header and footer hidden while the animation plays.
			if (SceneController.sharedInstance != null) {
				SceneController.GetInstance ().disableAndroidBack = true;
			}
			
			SceneController.GetInstance().HideHeaderAndFooter (true);
			SceneController.GetInstance().SetMainBackgroundImageType (Common.MainBackGroundImageType.CommonBg, false);

			yield return StartCoroutine (ShowAnimation ());
		}
		
		private IEnumerator ShowAnimation () {
			UniswfAssetBundleLoader uniswfAssetBundleLoader = gameObject.AddComponent<UniswfAssetBundleLoader> ();
			// The loader component is removed once the bundle is loaded; the bundle itself is
			// unloaded later through UniswfAssetBundleLoader.UnLoadAssetBundle.
			yield return StartCoroutine (uniswfAssetBundleLoader.LoadAssetBundle ("gousei"));
			Destroy (uniswfAssetBundleLoader);
			
			GameObject go = InstantiateUtil.InstantiateObject ("uniswf", "prefab/uniswf", new Vector3 (-320f, 580f, 0), Vector3.one, transform);
			
			GouseiUniswf gouseiUniswf = go.AddComponent<GouseiUniswf> ();
			
			AssetSprite largeAssetSprite = gameObject.AddComponent<AssetSprite> ();
			yield return StartCoroutine (largeAssetSprite.Create (
				originalCharacter.avatar_resource_name, 
				AssetResourceType.large.ToString (), 
				ResourceType.character, 
				AssetResourceType.large));
			largeTexture = largeAssetSprite.texture2D;
			gouseiUniswf.SetLargeImage (largeTexture);
			
			iconTexList = new List<Texture> ();
			iconNameList = new List<string> ();
			elementalTexList = new List<Texture> ();
			Texture elemntal1 = Resources.Load<Texture>("swfFiles/elemental1");
			Texture elemntal2 = Resources.Load<Texture>("swfFiles/elemental2");
			Texture elemntal3 = Resources.Load<Texture>("swfFiles/elemental3");
			
			// Thumbnails load one at a time, each awaited before the next starts.
			foreach (BEPlayerCharacterInfo beCharacter in materialCharacters) {
				AssetSprite assetSprite = gameObject.AddComponent<AssetSprite> ();
				yield return StartCoroutine (assetSprite.Create (
					beCharacter.avatar_resource_name, 
					AssetResourceType.thum.ToString (), 
					ResourceType.character, 
					AssetResourceType.thum));
				
				Texture tex = assetSprite.texture2D;
				iconNameList.Add (beCharacter.avatar_resource_name);
				iconTexList.Add (tex);
				// Only elemental IDs 1, 2 and 3 add a texture here.
				switch (beCharacter.elemental.ID) {
				case 1:
					elementalTexList.Add (elemntal1);
					break;
				case 2:
					elementalTexList.Add (elemntal2);
					break;
				case 3:
					elementalTexList.Add (elemntal3);
					break;
				}
			}
			gouseiUniswf.SetIcons (iconTexList);
			gouseiUniswf.SetElemental (elementalTexList);
			gouseiUniswf.num_of_items = materialCharacters.Count;
			
			UniswfMovieClip uniswfMovieClip = go.AddComponent<UniswfMovieClip> ();
			// The clip signals its end through this event; the handler drives the rest of the
			// sequence.
			uniswfMovieClip.sendRemoveUniSwfEffect += RemoveUniSwfEffectHandler;
			
			gouseiUniswf.rootMc = uniswfMovieClip.Create ("gousei.swf:mc_root_gousei", false, true, true);
			gouseiUniswf.rootMc.playAll ();
			gouseiUniswf.Init ();
		}
		
		private void RemoveUniSwfEffectHandler (UniswfMovieClip uniswfMovieClip) {
			// Unsubscribes first so the teardown runs once per clip.
			uniswfMovieClip.sendRemoveUniSwfEffect -= RemoveUniSwfEffectHandler;
			pumpkin.swf.MovieClipPlayer.unloadSwf ("gousei.swf" );
			pumpkin.swf.MovieClipPlayer.clearContextCache ();
			
			uniswfMovieClip.Destroy ();
			Destroy (uniswfMovieClip.gameObject.GetComponent<GouseiUniswf>());
			Destroy (uniswfMovieClip.gameObject);
			UniswfAssetBundleLoader.UnLoadAssetBundle ();
			
			// Unload(false) frees the bundle but keeps already loaded assets, so largeTexture can
			// still be shown on the result screen.
			AssetPool.Get (ResourceType.character, originalCharacter.avatar_resource_name).Unload (false);
			AssetPool.Remove (ResourceType.character, originalCharacter.avatar_resource_name);

			UnitEnhanceContinue ();
		}
		
		/// <summary>
		/// Stores what the animation and the result screen show; coin and success are forwarded
		/// unchanged.
		/// </summary>
		public void SetResultCharacter (BEPlayerCharacterInfo oc, BEPlayerCharacterInfo rc, List<BEPlayerCharacterInfo> mCharacters, int coin, bool success) {
			originalCharacter = oc;
			resultCharacter = rc;
			materialCharacters = mCharacters;
			needCoin = coin;
			isSuccess = success;
		}
		
		public void UnitEnhanceContinue () {
			DestroyTexture ();
			new CriAtomSourceCreator ().StopJINGLE ();
			// Stops the jingle, then opens the result screen with the same characters, coin,
			// success flag and large image.
			GameObject enhanceResultObj = (GameObject)Instantiate (Resources.Load ("prefab/UnitLimitBreakResult"));
			enhanceResultObj.name = "unitLimitBreakResult";

			UnitLimitBreakResult result = enhanceResultObj.GetComponent<UnitLimitBreakResult> ();
			result.enhanceType = enhanceType;
			result.SetResultCharacter (originalCharacter, resultCharacter, materialCharacters, needCoin, isSuccess, largeTexture);
			SceneController.GetInstance ().PushPrefabWithName (enhanceResultObj, LanguageJP.UnitEnhanceResult_Title, false);
		}

		/// <summary>
		/// Unloads each thumbnail and, when it is still pooled, the bundle with the same resource
		/// name, then removes that bundle from the pool.
		/// </summary>
		private void DestroyTexture () {
			for (int i = 0 ; i < iconTexList.Count; i ++) {
				Resources.UnloadAsset (iconTexList[i]);
				AssetBundle assetBundle = AssetPool.Get (ResourceType.character, iconNameList[i]);
				if (assetBundle != null) {
					assetBundle.Unload (false);
					AssetPool.Remove (ResourceType.character, iconNameList[i].ToString ());
				}
			}
			iconTexList = null;
		}
	}
}
