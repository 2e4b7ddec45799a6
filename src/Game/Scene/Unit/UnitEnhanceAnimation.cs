/*
 * Plays the swf animation for a unit enhancement and then hands control to the enhance result
 * screen. SetResultCharacter must be called before Start runs, because ShowAnimation reads
 * originalCharacter and materialCharacters. Start hides the header and footer and then runs
 * ShowAnimation. ShowAnimation loads the "gousei" bundle, builds the swf object, gives it the
 * original character's large image and one thumbnail plus element texture per material character,
 * and plays the root clip. When the clip reports its removal, RemoveUniSwfEffectHandler frees the
 * swf and its bundles and calls UnitEnhanceContinue, which frees the thumbnails and pushes the
 * result prefab.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Scene;
using Game.Scene.Common;
using Game.Language;
using Game.BusinessEntities;
using Game.GlobalData;

namespace Game.Scene.Unit
{
	public class UnitEnhanceAnimation : MonoBehaviour {

		private BEPlayerCharacterInfo originalCharacter;
		private BEPlayerCharacterInfo resultCharacter;
		private List<BEPlayerCharacterInfo> materialCharacters;
		public UnitEnhanceType enhanceType;
		private UnitEnhanceSuccessType successType;

		private List<Texture> iconTexList;
		private List<string> iconNameList;
		private List<Texture> elementalTexList;
		private Texture largeTexture;	// 進化アニメーション用画像
		/// <summary>
		/// Set by the first UnitEnhanceContinue call, so the result screen is pushed at most once
		/// even if the method is called again from outside.
		/// </summary>
		private bool isContinued;

		/// <summary>
		/// Start this instance.
		/// </summary>
		IEnumerator Start()
		{
			if (SceneController.sharedInstance != null) {
				SceneController.GetInstance().disableAndroidBack = true;
			}
			SceneController.GetInstance().HideHeaderAndFooter(true);
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg, false, 0);
			yield return StartCoroutine( this.ShowAnimation() );
		}
		
		#region アニメーション関係
		
		/// <summary>
		/// Shows the animation.
		/// </summary>
		IEnumerator ShowAnimation()
		{
			UniswfAssetBundleLoader uniswfAssetBundleLoader;
			// The loader component is only needed while the bundle loads, so it is destroyed at
			// once. The bundle stays loaded until RemoveUniSwfEffectHandler calls
			// UnLoadAssetBundle.
			uniswfAssetBundleLoader = gameObject.AddComponent<UniswfAssetBundleLoader>();
			yield return StartCoroutine(uniswfAssetBundleLoader.LoadAssetBundle("gousei"));
			UnityEngine.Object.Destroy(uniswfAssetBundleLoader);

			GameObject go = InstantiateUtil.InstantiateObject( "uniswf", "prefab/uniswf", new Vector3(-320, 580, 0), Vector3.one, transform, false);
			GouseiUniswf gouseiUniswf = go.AddComponent<GouseiUniswf>();

			// 初期画像
			AssetSprite assetSprite = gameObject.AddComponent<AssetSprite>();
			yield return StartCoroutine( assetSprite.Create(originalCharacter.avatar_resource_name, Enum.GetName(typeof(AssetResourceType), AssetResourceType.large), ResourceType.character, AssetResourceType.large));
			// The large image is kept in a field because UnitEnhanceContinue also passes it to the
			// result screen.
			largeTexture = assetSprite.texture2D;
			gouseiUniswf.SetLargeImage(largeTexture);

			iconTexList = new List<Texture>();
			iconNameList = new List<string>();
			elementalTexList = new List<Texture>();
			Texture elemental1Tex = Resources.Load<Texture>("swfFiles/elemental1");
			Texture elemental2Tex = Resources.Load<Texture>("swfFiles/elemental2");
			Texture elemental3Tex = Resources.Load<Texture>("swfFiles/elemental3");

			foreach (var materialCharacter in materialCharacters) {
				assetSprite = gameObject.AddComponent<AssetSprite>();
				yield return StartCoroutine( assetSprite.Create(materialCharacter.avatar_resource_name, Enum.GetName(typeof(AssetResourceType), AssetResourceType.thum), ResourceType.character, AssetResourceType.thum));
				Texture _texture = assetSprite.texture2D;
				// The name and the texture are added together, so index i in iconNameList and
				// iconTexList refers to the same material, which DestroyTexture relies on.
				iconNameList.Add(materialCharacter.avatar_resource_name);
				iconTexList.Add(_texture);

				// Element IDs other than 1, 2 and 3 add no texture, so elementalTexList can end up
				// shorter than iconTexList.
				switch(materialCharacter.elemental.ID)
				{
					case 1:
						elementalTexList.Add(elemental1Tex);
						break;
					case 2:
						elementalTexList.Add(elemental2Tex);
						break;
					case 3:
						elementalTexList.Add(elemental3Tex);
						break;
				}
			}

			gouseiUniswf.SetIcons(iconTexList);
			gouseiUniswf.SetElemental(elementalTexList);
			gouseiUniswf.num_of_items = materialCharacters.Count;

			UniswfMovieClip uniswfMovieClip = go.AddComponent<UniswfMovieClip>();
			// The handler is attached before the clip is created and played, so the clip's removal
			// event leads to cleanup and the result screen.
			uniswfMovieClip.sendRemoveUniSwfEffect += RemoveUniSwfEffectHandler;
			gouseiUniswf.rootMc = uniswfMovieClip.Create("gousei.swf:mc_root_gousei", false, true, true, false);
			gouseiUniswf.rootMc.playAll();

			gouseiUniswf.Init();
		}
		
		private void RemoveUniSwfEffectHandler(UniswfMovieClip uniswfMovieClip)
		{
			// Detaching first means a later removal event from the same clip no longer reaches
			// this handler.
			uniswfMovieClip.sendRemoveUniSwfEffect -= RemoveUniSwfEffectHandler;
			
			pumpkin.swf.MovieClipPlayer.unloadSwf("gousei.swf");
			pumpkin.swf.MovieClipPlayer.clearContextCache();

			uniswfMovieClip.Destroy();
			UnityEngine.Object.Destroy(uniswfMovieClip.gameObject.GetComponent<GouseiUniswf>());
			UnityEngine.Object.Destroy(uniswfMovieClip.gameObject);
			UniswfAssetBundleLoader.UnLoadAssetBundle();

			// Only the original character's bundle is freed here. The material thumbnails' bundles
			// are freed in DestroyTexture through UnitEnhanceContinue.
			AssetPool.Get(ResourceType.character, originalCharacter.avatar_resource_name).Unload(false);
			AssetPool.Remove(ResourceType.character, originalCharacter.avatar_resource_name);

			UnitEnhanceContinue();
		}
		#endregion

		/// <summary>
		/// Only stores the values. It must run before Start, since ShowAnimation uses
		/// originalCharacter and materialCharacters right away.
		/// </summary>
		public void SetResultCharacter(BEPlayerCharacterInfo oc, BEPlayerCharacterInfo rc, List<BEPlayerCharacterInfo> mCharacters, UnitEnhanceSuccessType type)
		{
			originalCharacter = oc;
			resultCharacter = rc;
			materialCharacters = mCharacters;
			successType = type;
		}

		public void UnitEnhanceContinue()
		{
			if (isContinued) return;
			isContinued = true;
			DestroyTexture();
			new CriAtomSourceCreator().StopJINGLE();
			GameObject anchor = (GameObject)Instantiate(Resources.Load("prefab/CharacterEnhanceResult"));
			anchor.name = "unitEnhanceResult";
			CharacterEnhanceResult script = anchor.GetComponent<CharacterEnhanceResult>();
			script.enhanceType = enhanceType;
			script.SetResultCharacter(originalCharacter, resultCharacter, successType, largeTexture);
			SceneController.GetInstance().PushPrefabWithName(anchor, LanguageJP.UnitEnhanceResult_Title, false);
		}

		private void DestroyTexture()
		{
			// iconNameList[i] names the bundle of iconTexList[i]. The two lists are filled in the
			// same order and must stay aligned. After this runs iconTexList is null, and a later
			// call does nothing.
			if (iconTexList == null) return;
			for(int i = 0; i < iconTexList.Count; i++)
			{
				Resources.UnloadAsset(iconTexList[i]);

				AssetBundle _bundle = AssetPool.Get(ResourceType.character, iconNameList[i]);
				if (_bundle != null ) {
					_bundle.Unload(false);
					AssetPool.Remove(ResourceType.character, iconNameList[i].ToString() );
				}
			}
			iconTexList = null;
		}
	}
}
