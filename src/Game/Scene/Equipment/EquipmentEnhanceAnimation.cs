/*
 * Plays the enhancement animation and then hands over to the result screen. SetResultEquipment
 * stores the before and after equipment, the outcome flags and the rate. Start hides the header
 * and footer and runs ShowAnimation, which loads the animation bundle and the result equipment's
 * large image, builds and starts the movie clip, and passes the rate to its controller. When the
 * clip raises its removal event, RemoveUniSwfEffectHandler tears down the animation and its
 * assets, and EquipmentEnhanceContinue pushes the result popup with the stored state.
 */
using UnityEngine;
using System.Collections;
using Game.BusinessEntities;
using Game.Scene.Common;

namespace Game.Scene.Equipment
{
		public class EquipmentEnhanceAnimation : MonoBehaviour
		{
				BEEquipment originalEquipment;
				BEEquipment resultEquipment;
				bool isEnhance;
				bool isSuccess;
				float successRate;
				Texture largeTexture;
				/// <summary>
				/// Records which pool the large image came from, so that the removal handler
				/// unloads it from the same pool under the same image key.
				/// </summary>
				ResourceType resourceType;

				void Start ()
				{
						// The Android back key is disabled only when a SceneController instance
						// already exists.
						if (SceneController.sharedInstance != null) {
								SceneController.GetInstance ().disableAndroidBack = true;
						}

						SceneController.GetInstance ().HideHeaderAndFooter (true);

						// 背景画像を設定
						SceneController.GetInstance ().SetMainBackgroundImageType (MainBackGroundImageType.CommonBg);

						StartCoroutine (ShowAnimation ());
				}

				IEnumerator ShowAnimation ()
				{
						// アセットバンドルをロード
						UniswfAssetBundleLoader uniswfAssetBundleLoader = gameObject.AddComponent<UniswfAssetBundleLoader> ();
			
						yield return StartCoroutine (uniswfAssetBundleLoader.LoadAssetBundle ("EquipmentEnhance"));

						Destroy (uniswfAssetBundleLoader);
						// ユニスイフプレハブをインスタンス化
						GameObject go = InstantiateUtil.InstantiateObject ("uniswf", "prefab/uniswf", new Vector3 (-320f, 580f, 0f), Vector3.one, transform, false);
						// コントローラーをuniswfプレハブにアタッチ
						EquipmentEnhanceUniswf equipmentEnhanceUniswf = go.AddComponent <EquipmentEnhanceUniswf> ();

						AssetSprite asetsprite = gameObject.AddComponent<AssetSprite> ();
						// resultEquipment is read here, after the bundle load, so
						// SetResultEquipment must have run by then. Weapons load the large image
						// from weapon2 as the large asset; every other type loads it from armors
						// as the main asset.
						if (resultEquipment.type == EquipmentType.EquipmentWeapon) {
								resourceType = ResourceType.weapon2;
				
								yield return StartCoroutine (asetsprite.Create (resultEquipment.image, AssetResourceType.large.ToString (), ResourceType.weapon2, AssetResourceType.large));
						} else {
								resourceType = ResourceType.armors;
								yield return StartCoroutine (asetsprite.Create (resultEquipment.image, AssetResourceType.large.ToString (), ResourceType.armors, AssetResourceType.mainAsset));
						}
						largeTexture = asetsprite.texture2D;
						equipmentEnhanceUniswf.SetLargeTexture (largeTexture);
						// UniSwfMovieClipを追加
						UniswfMovieClip uniswfMovieClip = go.AddComponent<UniswfMovieClip> ();
						uniswfMovieClip.sendRemoveUniSwfEffect += RemoveUniSwfEffectHandler;

						// uniswfMovieClip.Createを呼び出し、UniSwfMovieClip.rootMcを作成
						equipmentEnhanceUniswf.rootMc = uniswfMovieClip.Create ("EquipmentEnhance.swf:mc_root_enhance");

						// UniSwfMovieClip.rootMc.playAll()を呼びだして再生開始
						equipmentEnhanceUniswf.rootMc.playAll ();
						// Init receives the stored rate, which is 0 when SetResultEquipment was
						// called without one.
						equipmentEnhanceUniswf.Init (successRate);

						//1フレーム待つ
						yield return 1;

				}

				void RemoveUniSwfEffectHandler (UniswfMovieClip uniswfMovieClip)
				{
						// The handler is unsubscribed first, so a later removal event from this
						// clip does not run the teardown again.
						uniswfMovieClip.sendRemoveUniSwfEffect -= RemoveUniSwfEffectHandler;
						// UnloadSwfを使い、Swfを破棄
						pumpkin.swf.MovieClipPlayer.unloadSwf ("EquipmentEnhance.swf");
						pumpkin.swf.MovieClipPlayer.clearContextCache ();
	
						uniswfMovieClip.Destroy ();
		
						Destroy (uniswfMovieClip.gameObject.GetComponent <EquipmentEnhanceUniswf> ());
						Destroy (uniswfMovieClip.gameObject);

						//素材を破棄
						UniswfAssetBundleLoader.UnLoadAssetBundle ();
						// The pooled image is unloaded with false and then removed from the pool.
						// The largeTexture field still holds the texture and passes it to the
						// result popup below.
						AssetPool.Get (resourceType, resultEquipment.image).Unload (false);
						AssetPool.Remove (resourceType, resultEquipment.image.ToString ());
						EquipmentEnhanceContinue ();
				}

				public void SetResultEquipment (BEEquipment oe, BEEquipment re, bool isEnhance, bool isSuccess, float successRate = 0f)
				{
						originalEquipment = oe;
						resultEquipment = re;
						this.isEnhance = isEnhance;
						this.isSuccess = isSuccess;
						this.successRate = successRate;
				}

				public void EquipmentEnhanceContinue ()
				{
						CriAtomSourceCreator criAtomSourceCreator = new CriAtomSourceCreator ();
						criAtomSourceCreator.StopJINGLE ();
						// The result popup receives the stored equipment pair, the enhance and
						// success flags and the large texture, and is pushed with an empty title.
						GameObject resultPopup = (GameObject)Instantiate (Resources.Load ("prefab/EquipmentImprovedResult"));
						resultPopup.name = "EquipmentImprovedResult";
				
						EquipmentImprovedResultScript improvedScript = resultPopup.GetComponent<EquipmentImprovedResultScript> ();
						improvedScript.isEnhance = isEnhance;
						improvedScript.originalEquipment = originalEquipment;
						improvedScript.resultEquipment = resultEquipment;
						improvedScript.showsSuccess = isSuccess;
						improvedScript.largeTexture = largeTexture;
						SceneController.GetInstance ().PushPrefabWithName (resultPopup, string.Empty);
				}
		}
}
