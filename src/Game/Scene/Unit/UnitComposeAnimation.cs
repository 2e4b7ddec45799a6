/*
 * Plays the composition animation for a unit and then opens the enhancement result screen.
 * SetResultCharacter has to be called before Start runs, because ShowAnimation reads the original
 * character and the material list it stores. Start hides the header and footer and runs
 * ShowAnimation. ShowAnimation loads the "swordSkill" bundle, the character's large image and one
 * thumbnail per material, then plays the root movie clip. When the clip raises
 * sendRemoveUniSwfEffect, RemoveUniSwfEffectHandler tears down the swf, the bundle and the cached
 * image, then calls UnitComposeContinue. UnitComposeContinue frees the icon textures and pushes
 * the result prefab, passing it the large texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Scene.Common;
using pumpkin.swf;

namespace Game.Scene.Unit
{
    public class UnitComposeAnimation : MonoBehaviour
    {
        private BEPlayerCharacterInfo originalCharacter;
        private BEPlayerCharacterInfo resultCharacter;
        private List<BEEquipment> materialEquipments;
        public UnitEnhanceType enhanceType;
        private UnitEnhanceSuccessType successType;
        private List<Texture> iconTexList;
        private List<string> iconNameList;
        private Texture largeTexture;
        void Start()
        {
            // The back key is disabled only when a shared controller already exists.
            if (SceneController.sharedInstance != null)
            {
                SceneController.GetInstance().disableAndroidBack = true;
            }
            SceneController.GetInstance().HideHeaderAndFooter(true);
            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg, false, 0);
            StartCoroutine(ShowAnimation());
        }

        IEnumerator ShowAnimation()
        {
            //アニメーションのアセットローードと表示
            UniswfAssetBundleLoader uniswfAssetBundleLoader = gameObject.AddComponent<UniswfAssetBundleLoader>();
            // The bundle must finish loading before the uniswf prefab is created. The loader
            // component is only needed for the load, so it is removed straight after.
            yield return StartCoroutine(uniswfAssetBundleLoader.LoadAssetBundle("swordSkill"));
            Destroy(uniswfAssetBundleLoader);
            GameObject go = InstantiateUtil.InstantiateObject("uniswf", "prefab/uniswf", new Vector3(-320, 580, 0), Vector3.one, transform, false);
            SwordSkillUniswf swordSkillUniswf = go.AddComponent<SwordSkillUniswf>();
            AssetSprite assetSprite = gameObject.AddComponent<AssetSprite>();
            // The large image is kept in largeTexture, so the result screen can show it without
            // loading it again.
            yield return StartCoroutine(assetSprite.Create(originalCharacter.avatar_resource_name, AssetResourceType.large.ToString(), ResourceType.character, AssetResourceType.large));
            largeTexture = assetSprite.texture2D;
            swordSkillUniswf.SetLargeImage(largeTexture);
            iconTexList = new List<Texture>();
            iconNameList = new List<string>();
            // Thumbnails load one after another, each through a new AssetSprite component. Names
            // and textures are added at the same index, so DestroyTexture can pair each texture
            // with its pool key.
            foreach (BEEquipment material in materialEquipments)
            {
                assetSprite = gameObject.AddComponent<AssetSprite>();
                yield return StartCoroutine(assetSprite.Create(material.image, AssetResourceType.thum.ToString(), ResourceType.weapon2, AssetResourceType.thum));
                Texture icon = assetSprite.texture2D;
                iconNameList.Add(material.image);
                iconTexList.Add(icon);
            }
            swordSkillUniswf.SetIcons(iconTexList);
            swordSkillUniswf.num_of_items = materialEquipments.Count;
            UniswfMovieClip uniswfMovieClip = go.AddComponent<UniswfMovieClip>();
            // The handler is attached before the clip is created and played, so the end-of-clip
            // event is not missed.
            uniswfMovieClip.sendRemoveUniSwfEffect += RemoveUniSwfEffectHandler;
            // rootMc has to be set before playAll and Init use it.
            swordSkillUniswf.rootMc = uniswfMovieClip.Create("swordSkill.swf:mc_root_gousei", false, true, true, false);
            swordSkillUniswf.rootMc.playAll();
            swordSkillUniswf.Init();
        }

        void RemoveUniSwfEffectHandler(UniswfMovieClip uniswfMovieClip)
        {
            // Unsubscribing first makes the teardown run once per clip.
            uniswfMovieClip.sendRemoveUniSwfEffect -= this.RemoveUniSwfEffectHandler;
            MovieClipPlayer.unloadSwf("swordSkill.swf");
            MovieClipPlayer.clearContextCache();
            uniswfMovieClip.Destroy();
            Destroy(uniswfMovieClip.gameObject.GetComponent<SwordSkillUniswf>());
            Destroy(uniswfMovieClip.gameObject);
            UniswfAssetBundleLoader.UnLoadAssetBundle();

            //キャラ立ち絵のキャッシュを削除
            AssetPool.Get(ResourceType.character, originalCharacter.avatar_resource_name).Unload(false);
            AssetPool.Remove(ResourceType.character, originalCharacter.avatar_resource_name);
            //アニメーション終了後リザルト画面表示
            UnitComposeContinue();
        }

        /// <summary>
        /// Stores the data that ShowAnimation and UnitComposeContinue read. It must be called
        /// before Start.
        /// </summary>
        public void SetResultCharacter(BEPlayerCharacterInfo oc, BEPlayerCharacterInfo rc, List<BEEquipment> mEquipments, UnitEnhanceSuccessType type)
        {
            originalCharacter = oc;
            resultCharacter = rc;
            materialEquipments = mEquipments;
            successType = type;
        }

        public void UnitComposeContinue()
        {
            // Icon textures are freed before the result screen is pushed. The large texture is
            // kept, because the result screen receives it.
            DestroyTexture();
            new CriAtomSourceCreator().StopJINGLE();
            //リザルトの表示
            GameObject objResult = (GameObject)Instantiate(Resources.Load("prefab/UnitEnhanceResult"));
            objResult.name = "unitComposeResult";
            UnitEnhanceResult unitEnhanceResult = objResult.GetComponent<UnitEnhanceResult>();
            unitEnhanceResult.enhanceType = this.enhanceType;
            unitEnhanceResult.SetResultCharacter(originalCharacter, resultCharacter, successType, largeTexture);
            SceneController.GetInstance().PushPrefabWithName(objResult, Language.LanguageJP.UnitComposeResult_Title, false);
        }

        /// <summary>
        /// For each index, unloads the icon texture and, if the pool still holds a weapon2 bundle
        /// under that icon's name, unloads that bundle and removes its pool entry. With three
        /// materials, indices 0 to 2 pair iconTexList and iconNameList entry by entry.
        /// </summary>
        private void DestroyTexture()
        {
            for (int i = 0; i < iconTexList.Count; i++)
            {
                Resources.UnloadAsset(iconTexList[i]);
                AssetBundle tex = AssetPool.Get(ResourceType.weapon2, iconNameList[i]);
                if (tex != null)
                {
                    tex.Unload(false);
                    AssetPool.Remove(ResourceType.weapon2, iconNameList[i].ToString());
                }
            }
            iconTexList = null;
        }
    }
}
