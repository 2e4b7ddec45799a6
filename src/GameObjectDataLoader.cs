/*
 * Loads shared assets in a fixed order before a scene starts, then raises loadComplete. Each step
 * is awaited inside Start: login asset bundles, then the character, contents and boss battle
 * atlases, the my page images, and leader Spine animations. An atlas or image set is built only
 * when its static slot in SceneCommon or PageScript is still null. The completion handlers fill
 * those slots and unsubscribe themselves, so later loaders skip that work. The static
 * LoginDisAssets and partyCharacterList must be filled before Start runs.
 */
using Game.Scene.Page;

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game;
using Game.Scene;

using Game.Scene.Common;

using Game.Api;
using Game.BusinessEntities;
using Game.Scene.Tutorial;
using GlobalData = Game.GlobalData;

public class GameObjectDataLoader : MonoBehaviour
{
	//Variable definitions
	private List <string> gachaSpriteNameList = new List<string>() 
	{
			"07_Gacha_CommonGacha_title_before",
			"07_Gacha_RareGacha_before",
			"07_Gacha_RareGacha_bg",
			"07_Gacha_CommonGacha"
	};

	private List <string> mypageSpriteNameList;

	private List<string> codeNameList = new List<string>()
	{
			"MYPAGE_INVENTORY_BTN",
			"MYPAGE_SS_BTN",
			"MYPAGE_TRAINING_BTN",
			"MYPAGE_QUEST_BTN",
			"MYPAGE_EX_QUEST_BTN"
	};

	/// <summary>
	/// Default images keyed by code name; InitDefaultImageDataList fills it first in Start, and it
	/// is later passed to the my page image loader.
	/// </summary>
	private Dictionary <string,string> myPageDefaultImageDataList;
	private List<ImageData> myPageImageDataList;

	//Delegate definition
	//======================
	public delegate void LoadComplete   (GameObjectDataLoader spineObjectLoader);
	/// <summary>
	/// Start invokes this without a null check, so a subscriber must be attached before loading
	/// finishes.
	/// </summary>
	public event LoadComplete loadComplete;

	/// <summary>
	/// Bundle names loaded one by one at start; as a static list it is shared across all loader
	/// instances.
	/// </summary>
	public static List<string> LoginDisAssets = new List<string>();
	public static List<BEPlayerCharacterInfo> partyCharacterList = new List<BEPlayerCharacterInfo>();
	
	IEnumerator Start()
	{
		InitDefaultImageDataList();
		
		for (var i = 0; i<LoginDisAssets.Count;i++)
		{
			// Each bundle gets a fresh loader component, which is destroyed once its coroutine
			// finishes.
			var uniswfAssetBundleLoader = gameObject.AddComponent<UniswfAssetBundleLoader>();
			yield return StartCoroutine(uniswfAssetBundleLoader.LoadAssetBundle(LoginDisAssets[i]));
			Destroy(uniswfAssetBundleLoader);
		}
		
		// The handler stores the finished atlas in SceneCommon, and that non-null value makes
		// later runs skip this step.
		if(SceneCommon.CHARACTER_IMAGE_ATLAS == null)
		{
			AssetAtlas characterImageAssetAtlas = gameObject.AddComponent<AssetAtlas>();
			characterImageAssetAtlas.sendCreateComplete += characterImageAssetAtlasCreateCompleteHandler;
			yield return StartCoroutine(characterImageAssetAtlas.Create("character_image","character_images",ResourceType.character_image));
		}
		
		if(SceneCommon.CONTENTS_ATLAS == null)
		{
			AssetAtlas contentsAssetAtlas = gameObject.AddComponent<AssetAtlas>();
			contentsAssetAtlas.sendCreateComplete += contentsAssetAtlasCreateCompleteHandler;
			yield return StartCoroutine(contentsAssetAtlas.Create("contents","contents",ResourceType.contents));
		}

        // PageScript.ImagesList is set by MyPageLoadCompleteHandler, so the my page images load
        // only once.
        if (PageScript.ImagesList == null)
        {
            yield return StartCoroutine(GetMyPageImageList());
        }

		// Tutorial players skip the boss battle atlas, but BossBattlePage.InitImage runs for
		// everyone.
		if(!TutorialController.getInstance().isTutorialPlayer()) {
			if(SceneCommon.BOSS_BATTLE_ATLAS == null) {
				AssetAtlas contentsAssetAtlas = gameObject.AddComponent<AssetAtlas>();
				contentsAssetAtlas.sendCreateComplete += BossBattleAssetAtlasCreateCompleteHandler;
				yield return StartCoroutine(contentsAssetAtlas.Create("BossBattleUIImages","BossBattleMap",ResourceType.bossBattle));
			}
		}
		BossBattlePage.InitImage ();

		for(int i=0; i<partyCharacterList.Count; i++){
			//Create Spine for party leaders
			if(partyCharacterList[i].partyPosition == BEPlayerCharacterInfo.partyLeaderPosition)
			{
				SpineProcessing spineProcessingTemp = gameObject.AddComponent<SpineProcessing>();
				yield return StartCoroutine(spineProcessingTemp.CreateSpineLeader(partyCharacterList[i]));
				
				GameObject spineAnimation = spineProcessingTemp.spineAnimation;
				
				Destroy(spineAnimation);
				Destroy(spineProcessingTemp);
				SpineParty.SetLeader(partyCharacterList[i].avatar_resource_name);
			}
		}		

		loadComplete(this);
	}
	
	private void GetGachaImageList()
	{
		ImageDataLoader imageDataLoader = gameObject.AddComponent<ImageDataLoader>();
		imageDataLoader.sendLoadComplete += GachaLoadCompleteHandler;
		imageDataLoader.SetImageNameList(gachaSpriteNameList, "gacha/gacha");
		imageDataLoader.Load();
	}

	private void GachaLoadCompleteHandler(ImageDataLoader loader, Dictionary<string, Texture> spriteList)
	{
		loader.sendLoadComplete -= GachaLoadCompleteHandler;
	}

	// Default Mypage画像の初期化
	private void InitDefaultImageDataList()
	{
		myPageDefaultImageDataList = new Dictionary<string, string>();
		var defaultMyPageUiEntityList = GlobalData.PlayerData.playerSignInResponseData.getDefault_MyPageUiEntityList();
		foreach (var i in defaultMyPageUiEntityList)
		{
			if(i != null)
			{
				myPageDefaultImageDataList.Add(i.code_name,i.image_resource_name);
			}
		}
	}

	//Mypage画像のリストを取得
	private IEnumerator GetMyPageImageList()
	{
		var imageDataLoader = gameObject.AddComponent<ImageDataLoader>();		
		imageDataLoader.sendMypageLoadComplete += MyPageLoadCompleteHandler;
		myPageImageDataList = getMyPageImageDataList();
		imageDataLoader.SetImageDataList(myPageImageDataList,myPageDefaultImageDataList,"mypage/quest_item");
		yield return StartCoroutine(imageDataLoader.LoadAssetBundleForMypage());
	}

	private List<ImageData> getMyPageImageDataList()
	{
		var myPageImageDataList = new List<ImageData>(); 

		if(GlobalData.PlayerData.playerSignInResponseData.my_page_ui_list != null && GlobalData.PlayerData.playerSignInResponseData.my_page_ui_list.Count > 0)
		{
			foreach (var i in GlobalData.PlayerData.playerSignInResponseData.my_page_ui_list)
			{
				if(i != null)
				{
					var myPageImageData = new ImageData(i.code_name,i.image_resource_name);
					myPageImageDataList.Add(myPageImageData);
				}
			}
		}
		else
		{
			//デフォルトの２５０×２５０用画像を取得
			var defaultMyPageUiEntityList = GlobalData.PlayerData.playerSignInResponseData.getDefault_MyPageUiEntityList();
			foreach (var i in defaultMyPageUiEntityList)
			{
				if(i != null)
				{
					var myPageImageData = new ImageData(i.code_name,i.image_resource_name);
					myPageImageDataList.Add(myPageImageData);
				}
			}
		}

		return myPageImageDataList;
	}

	private void MyPageLoadCompleteHandler(ImageDataLoader loader, Dictionary<string, Sprite> imageTempList)
	{
		// Storing the result in PageScript.ImagesList is what lets the null check in Start skip
		// this load next time.
		loader.sendMypageLoadComplete -= MyPageLoadCompleteHandler;

		PageScript.ImagesList = imageTempList;
	} 

	private void characterImageAssetAtlasCreateCompleteHandler(AssetAtlas assetAtlas, UIAtlas uiAtlas)
	{ 
		assetAtlas.sendCreateComplete -= characterImageAssetAtlasCreateCompleteHandler;
		SceneCommon.CHARACTER_IMAGE_ATLAS = uiAtlas;
	}
 
	private void contentsAssetAtlasCreateCompleteHandler(AssetAtlas assetAtlas, UIAtlas uiAtlas)
	{
		assetAtlas.sendCreateComplete -= contentsAssetAtlasCreateCompleteHandler;  
		SceneCommon.CONTENTS_ATLAS = uiAtlas; 
	}

	private void BossBattleAssetAtlasCreateCompleteHandler(AssetAtlas assetAtlas, UIAtlas uiAtlas)
	{
		assetAtlas.sendCreateComplete -= BossBattleAssetAtlasCreateCompleteHandler;  
		SceneCommon.BOSS_BATTLE_ATLAS = uiAtlas; 
	}
}
