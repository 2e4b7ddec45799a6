/*
 * Holds the relative server paths and runs the app's HTTP calls as Unity coroutines. Post and Get
 * build a header table, send through WWW under a timeout watch, and then branch. On success they
 * map the body to T with LitJson and pass it to the handler with OK. On failure they pull a status
 * string from the response headers and give it to HttpErrorHandle. The User-Agent is built once
 * from device info and cached in static fields that every request shares. LoadBattleData and
 * GetUrlJson read JSON from Resources instead of the network.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Net;
using Game.Api.Model.BattleResponse;
using Game.Api;
using Game.Manager;
using Game.Api.Model.BattleResponse.Player;
using Game.GlobalData;

namespace Game.Api
{
	public class APIs
	{
		public static bool USE_LOCAL_BATTLE_DATA = false;

		/// <summary>
		/// The paths below are relative. GetUrlJson matches a URL only when it equals SERVER_HOST
		/// followed by a path, so the local stubs expect URLs built that way.
		/// </summary>
		public static string SERVER_HOST = Constants.SERVER_STRING;
		
		public static string TEST_POST_API = "http://api.example:8080/api/userRegisterProvisional";
		public static string TEST_GET_API = "http://api.example:8080/api/userRegisterProvisional?nickname=sampleuser";
		
		///// 共通API========Strat
		public static string Common_Vesion_Check = "/api/common/version_check";
		public static string Common_Status_Check = "/api/common/status_check";
		///// 共通API========End
		
		///// プレイヤーAPI========Strat
		public static string PLAYER_SIGNIN = "/api/player/signin";
		public static string PLAYER_HP_RECOVER = "/api/player/recover_hp";
		public static string PLAYER_SIGNUP = "/api/player/signup";
		public static string PLAYER_EDIT = "/api/player/edit";
		
		///// プレイヤーAPI========End
		
		///// Unit API========Strat
		///// 剣技変更API
		public static string UNIT_CHANGE_SWORD_SKILL = "/api/character/change_sword_skill";
		
		/////3種類の装備変更API
		public static string UNIT_CHANGE_WEAPON = "/api/character/equip_weapon";
		public static string UNIT_CHANGE_ARMOR = "/api/character/equip_armor";
		public static string UNIT_CHANGE_ACCESSORY = "/api/character/equip_accessory";
		
		/////売却API
		public static string UNIT_SELL = "/api/character/sell";
		/////お気に入り登録API
		public static string UNIT_FAVORITE = "/api/character/favorite";
		/////ユニット強化API
		public static string UNIT_UPGRADE = "/api/character/upgrade";
		/////限界突破API
		public static string UNIT_BREAK = "/api/character/break";
		/////剣スキル修行API
		public static string UNIT_WEAPON_TRAINING = "/api/character/weapon_training";
		public static string PARTY_TEAM = "/api/party/edit";

		// 種族変更API
		public static string CHANGE_WEAPON_CATEGORY = "/api/character/change_weapon_category";

		/////アンリミテッド修行API
		public static string UNIT_LIMITBREAK = "/api/character/unlimit_training";

		/////お気に入りキャラ登録API
		public static string CHARACTER_FAVORITE_REGISTER = "/api/character/favorite_register";
		/////お気に入りキャラ解除API
		public static string CHARACTER_FAVORITE_RELEASE = "/api/character/favorite_release";


		///// Unit API========End

		///// フレンドAPI========Strat
		public static string FRIEND_LIST = "/api/friend/list";
		public static string FRIEND_PENDING_LIST = "/api/friend/status";
		public static string FRIEND_SEARCH = "/api/friend/search";
		public static string FRIEND_REQUEST = "/api/friend/request";
		public static string FRIEND_APPROVAL = "/api/friend/approve";
		public static string FRIEND_CANCEL = "/api/friend/cancel";
		public static string FRIEND_REMOVE = "/api/friend/remove";
		public static string FRIEND_PRESENT = "/api/friend/present";
		///// フレンドAPI========End

		///// 料理API========Strat
		public static string DISH_COOK = "/api/dish/cook";
		public static string DISH_SELL = "/api/dish/sell"; 
		///// 料理API========End

		///// 素材API========Strat
		public static string MATERIAL_SELL = "/api/material/sell";
		///// 素材API========End
		
		///// 加工素材API========Strat
		public static string INGREDIENT_SELL = "/api/ingredient/sell";
		///// 加工素材API========End
		
		///// 袋拡張========Strat
		public static string INVENTORY_EXPANED = "/api/player/add_inventory";
		///// 袋拡張========End
		
		///// NPCアイテム合成API========Strat
		public static string ITEM_COMPOSE = "/api/item/deck";
		public static string ITEM_SELL = "/api/item/sell";
		///// NPCアイテム合成API========End

		///// ガチャAPI========Strat
		public static string GACHA_FREE = "/api/gacha/free";
		public static string GACHA_PAYMENT = "/api/gacha/payment";
		///// ガチャAPI========End
		
		///// 武具錬成========Strat
		public static string EQUIPMENT_GENERATE = "/api/equipment/generate";
		//// 武具進化========Strat
		public static string EQUIPMENT_EVOLVE = "/api/equipment/evolve";
		//// 武具売却========Strat
		public static string EQUIPMENT_SELL = "/api/equipment/sell";
		//// 武具鍛造========Strat
		public static string EQUIPMENT_FORGE = "/api/equipment/upgrade";
		///// 武具錬成========End

		///// 武具お気に入り登録API
		public static string WEAPON_FAVORITE_REGISTER = "/api/equipment/favorite_register";
		/////武具お気に入り解除API
		public static string WEAPON_FAVORITE_RELEASE = "/api/equipment/favorite_release";

		///// ガチャ一覧========Strat
		public static string GACHA_LIST = "/api/gacha/list";
		///// ガチャ一覧========End
		
		///// ゲームAPI========Strat
		public static string QUEST_START = "/api/quest/start";
		public static string QUEST_START_RECEIVE = "/api/quest/receive";
		public static string QUEST_REVIVAL_CHECK = "/api/quest/revival_check";
		public static string QUEST_REVIVAL = "/api/quest/revival";
		public static string QUEST_RETIRE = "/api/quest/retire";
		public static string QUEST_END = "/api/quest/end";
		///// ゲームAPI========End

		//Network checkのAPI
		public static string NETWORK_CHECK = "/m/static/network_check.json";
		
		///// お知らせAPI========Strat
		public static string MAIL_RECEIVE = "/api/mail/receive";
		public static string MAIL_UPDATE = "/api/mail/update";
		///// お知らせAPI========End

		/////课金相关API =======start
		public static string CHARGE_BALANCE = "/api/charge/balance";//获取BankCurrency和CharactorId
		public static string CHARGE_LIMIT = "/api/charge/limit";//获取限制信息
		public static string CHARGE_INFO = "/api/charge/info";//获取SKU信息
		public static string CHARGE_CHECK = "/api/charge/check";//验证收据信息
		public static string CHARGE_AGE = "/api/charge/age";//当服务器发现用户有未知购买后，会客户端进行验证
		public static string CHARGE_VERIFY = "/api/charge/verify";//验证验证，所有的验证都必须由这个API最终解决
		/////课金相关API =======end
		
		/// 認証API URL

		public static string AUTH_REGISTER = "/auth/register";
		public static string AUTH_ACCESSTOKEN = "/auth/accesstoken";
		
		public static string ZALVIDOR_LOGIN = "/auth/zalvidor/login";
		public static string ZALVIDOR_RELATED = "/auth/zalvidor/relate_account";
		public static string ZALVIDOR_MIGRATE = "/auth/zalvidor/migrate";
		public static string ZALVIDOR_RECOVER = "/auth/migrate";

        //// クエスト挑戦可能リスト API
        public static string QUEST_SPECIAL = "/api/quest/special_list";
        public static string QUEST_SPECIAL_UNLOCK = "/api/quest/release";

		// ランキングAPI
		public static string RANKING_LIST = "/api/ranking/list";
		/// <summary>
		/// Has two string.Format placeholders, and both must be filled before the path is sent.
		/// </summary>
		public static string RANKING_MEMBER = "/api/ranking/{0}/members/{1}";
		public static string RANKING_GROUP_LIST = "/api/ranking/group_list";

		public static string MEDAL_LIST = "/api/medal/list";//メダル交換リスト
		public static string MEDAL_EXCHANGE = "/api/medal/exchange";//メダル交換
		public static string CHARACTER_AWAKE = "/api/character/awake";//覚醒

		public static string HH_TOP = "/api/hunter/top";//ハントランキング

        /////     以下　ロカール用のAPIのHOST　　Strat    ///////
		public static bool testLocalFlag = false;
		/// <summary>
		/// Status string passed to handlers when a request succeeds; error statuses come from the
		/// header or error text chosen below.
		/// </summary>
		public static string OK = "ok";
		public static string ERROR = "error";
        /// <summary>
        /// obj is the response deserialized to the caller's T and boxed; status is OK on success.
        /// </summary>
        public delegate void HttpResponseHandler(object obj, string status);
        /// <summary>
        /// Null until GetSysInfo first runs; after that the same dictionary is returned on every
        /// call.
        /// </summary>
        public static Dictionary<string,string> m_dicSysInfo = null;
		/// <summary>
		/// Empty means the User-Agent has not been built yet; any other value is returned as
		/// cached.
		/// </summary>
		public static string userAgent = string.Empty;
		/// <summary>
		/// Limit handed to TimeOutTimer.InspectWWW for every Post and Get.
		/// </summary>
		public static int timeout = 20;

		/// <summary>
		/// Resources paths read by GetUrlJson when testLocalFlag is set.
		/// </summary>
		public static string TEST_PLAYER_SIGNIN_RESPONSE = "PlayerTestDataJson/player_signin_response";

		public static string TEST_QUEST_START_RESPONSE = "BattleTestDataJson/battleJson1";

        /// <summary>
        /// Must be run as a coroutine, for example with StartCoroutine; the handler is called only
        /// after the request finishes or fails.
        /// </summary>
        public static IEnumerator Post<T>(string url, string postJsonStr, HttpResponseHandler httpResponseHandler)
        {
            Hashtable postHeader = new Hashtable();
			postHeader.Add("Content-Type", "application/json; charset=UTF-8");
			// Counted in UTF-8 bytes to match postBytes, not in chars, so "é" counts 2.
			postHeader.Add("Content-Length", System.Text.Encoding.UTF8.GetByteCount(postJsonStr));
			postHeader.Add("uuid", PlayerData.playerUuid);
			postHeader.Add("X-GALNOVO-DEVICE-PLATFORM", "android");
			postHeader.Add("X-CLIENT-VERSION", Constants.appVersion);
            postHeader.Add("X-DLC-VERSION", Game.Util.AppSystemInfo.HashCodeForVesionFile);

			// Without an access token object, the request goes out with no Authorization header.
			if (PlayerData.playerAccessToken != null) {
				postHeader.Add("Authorization", "galnovo " + PlayerData.playerAccessToken.access_token);
			}
			string UserAgentStrTmp = GetUserAgentString().ToString();
			postHeader.Add("User-Agent", UserAgentStrTmp);
			postHeader.Add("gzip", Game.Util.AppSystemInfo.GZIP);

			byte[] postBytes = System.Text.Encoding.UTF8.GetBytes(postJsonStr);
			WWW www = new WWW(url, postBytes, postHeader);
			// The timeout watcher is given the same handler that receives the result below.
			TimeOutTimer.InspectWWW(www, timeout, httpResponseHandler);
			// Suspends the coroutine until the WWW request completes.
			yield return www;
			
			MyNGUIDebug.Log(www.error);
			// Success is judged only by an empty error string, whatever the body holds.
			if (string.IsNullOrEmpty(www.error))
			{
				Debug.Log("\"" + url + "\" post request success");
				Debug.Log("\"" + url + "\" returned data:" + www.text);
				Debug.Log ("\"" + url + "\" returned data:" + www.text.Length);
				WriteUrlJson(url, www.text);
				T t = LitJson.JsonMapper.ToObject<T>(www.text);
				// A null handler is allowed here; the parsed result is then dropped.
				if (httpResponseHandler != null) {
					httpResponseHandler(t, OK);
				}
			}
			else
			{
				string statusCode = string.Empty;
				// Dumps every response header to the debug log before the status is chosen.
				foreach(string key in www.responseHeaders.Keys)
				{
					MyNGUIDebug.Log("key::[" + key + "]="+ www.responseHeaders[key]);
				}
				// The status value is taken in order: STATUS header, then a header keyed "NULL",
				// then the error text. The value is passed whole, not parsed to a number.
				if (www.responseHeaders.ContainsKey("STATUS"))
				{
					statusCode = www.responseHeaders["STATUS"];
				}
				else if (www.responseHeaders.ContainsKey("NULL"))
				{
					statusCode = www.responseHeaders["NULL"];
				}
				else
				{
				statusCode = www.error;
			}
				MyNGUIDebug.Log("statusCode::" + statusCode);
				Game.Util.HttpErrorHandle.handleHttpError(statusCode, httpResponseHandler);
			}
		}

		/// <summary>
		/// With testLocalFlag set, known URLs are answered from canned Resources JSON and no
		/// request is made; otherwise it sends the same headers as Post, minus the content headers.
		/// </summary>
		public static IEnumerator Get<T>(string url, HttpResponseHandler httpResponseHandler)
		{
			if (testLocalFlag)
			{
                string jsonStr = GetUrlJson(url);

				// Yielding a plain string makes Unity resume the coroutine on the next frame.
				yield return jsonStr;
				T t = LitJson.JsonMapper.ToObject<T>(jsonStr);
                // The handler is not null-checked on this path, so local mode needs a non-null
                // handler.
                httpResponseHandler(t, OK);
			}
			else
			{
				Hashtable header = new Hashtable();
				header.Add("uuid", PlayerData.playerUuid);
				header.Add("X-GALNOVO-DEVICE-PLATFORM", "android");
				header.Add("X-CLIENT-VERSION", Constants.appVersion);
                header.Add("X-DLC-VERSION", Game.Util.AppSystemInfo.HashCodeForVesionFile);

				if (PlayerData.playerAccessToken != null) {
					header.Add("Authorization", "galnovo " + PlayerData.playerAccessToken.access_token);
				}
				string UserAgentStrTmp = GetUserAgentString().ToString();
				header.Add("User-Agent", UserAgentStrTmp);
				header.Add("gzip", Game.Util.AppSystemInfo.GZIP);
				
				// Null post data makes WWW send a GET.
				WWW www = new WWW(url, null, header);
				TimeOutTimer.InspectWWW(www, timeout, httpResponseHandler);
				yield return www;
				
				if (string.IsNullOrEmpty(www.error))
				{
					Debug.Log("\"" + url + "\" get request ok,the return data's length:\n" + www.text.Length);
                    WriteUrlJson(url, www.text);
					T t = LitJson.JsonMapper.ToObject<T>(www.text);
					
					if(httpResponseHandler != null){
                        httpResponseHandler(t, OK);
					}
				}
				else
				{
					Debug.Log("\"" + url + "\" post request error: " + www.error);
					string statusCode = string.Empty;
					// Same status selection as Post: STATUS, then "NULL", then the error text.
					if (www.responseHeaders.ContainsKey("STATUS"))
					{
						statusCode = www.responseHeaders["STATUS"];
					}
					else if (www.responseHeaders.ContainsKey("NULL"))
					{
						statusCode = www.responseHeaders["NULL"];
					}
					else
					{
						statusCode = www.error;
					}
					Game.Util.HttpErrorHandle.handleHttpError(statusCode, httpResponseHandler);
				}
			}
		}

		/// <summary>
		/// Does nothing when no name is given. Otherwise the name must resolve to a text asset
		/// under Resources, since the loaded object's text is parsed directly.
		/// </summary>
		public static void LoadBattleData(string localBattleDataName = null)
		{
			if (localBattleDataName != null) {
				UnityEngine.Object battleData = Resources.Load(localBattleDataName);
				
				string jsonObject = battleData.ToString();
				BattleResponse battleResponse = LitJson.JsonMapper.ToObject<BattleResponse>(jsonObject);

				// Marks the drop manager as running on local data before the parsed battle is
				// stored.
				BattleEnemyDropManager.isUsingLocalBattleData = true;
				BattleData.battleResponsData = BattleData.getBattleResponseData(battleResponse);
				
				// Records the quest ID from the file so quest caching matches the local battle.
				Game.Scene.Quest.QuestInfoCacheManager.m_quest_id = battleResponse.battle.quest.ID;
				// The asset is unloaded only after its text has been parsed and stored.
				Resources.UnloadAsset(battleData);
			}
		}

		/// <summary>
		/// Only the sign-in and quest-start URLs have canned data; any other URL returns null.
		/// </summary>
		public static string GetUrlJson(string url)
		{
			string jsonStr=null;
            if (url.Equals(APIs.SERVER_HOST + APIs.PLAYER_SIGNIN))
            {
                jsonStr = Resources.Load(TEST_PLAYER_SIGNIN_RESPONSE).ToString();
			}
			else if (url.Equals(APIs.SERVER_HOST + APIs.QUEST_START))
			{
				jsonStr = Resources.Load(TEST_QUEST_START_RESPONSE).ToString();
			}
			return jsonStr;
		}

        public static void WriteUrlJson(string url, string text)
        {
        }

		/// <summary>
		/// Builds "key:value||" for each device entry, e.g. "operatingSystem:X||deviceModel:Y||".
		/// GetSysInfo always adds eight keys, so the string is never empty once built and the cache
		/// check holds from then on.
		/// </summary>
		public static string GetUserAgentString()
		{
			if (userAgent != string.Empty)
			{
				return userAgent;
			}
			
			Dictionary<string,string> dic = GetSysInfo();

			// Iterates the static cache, which GetSysInfo has filled by this point.
			foreach(string key in m_dicSysInfo.Keys) {
				userAgent += key +":"+ m_dicSysInfo[key] +"||";
			}
			return userAgent;
		}

		/// <summary>
		/// Each SystemInfo read sits in its own try, so a read that throws stores an empty string
		/// for that key instead of aborting the rest.
		/// </summary>
		public static Dictionary<string,string> GetSysInfo()
		{
			if (m_dicSysInfo != null)
			{
				return m_dicSysInfo;
			}
			m_dicSysInfo = new Dictionary<string,string>();
			/////OS
			try {
				m_dicSysInfo.Add("operatingSystem", SystemInfo.operatingSystem);
			} catch {
				m_dicSysInfo.Add("operatingSystem", string.Empty);
			}
			try {
				m_dicSysInfo.Add("deviceUniqueIdentifier", SystemInfo.deviceUniqueIdentifier);
			} catch {
				m_dicSysInfo.Add("deviceUniqueIdentifier", string.Empty);
			}
			try {
				m_dicSysInfo.Add("deviceModel", SystemInfo.deviceModel);
			} catch {
				m_dicSysInfo.Add("deviceModel", string.Empty);
			}
			
			
			try {
				m_dicSysInfo.Add("deviceName", SystemInfo.deviceName);
			} catch {
				m_dicSysInfo.Add("deviceName", string.Empty);
			}
			
			try {
				m_dicSysInfo.Add("graphicsDeviceVendor", SystemInfo.graphicsDeviceVendor);
			} catch {
				m_dicSysInfo.Add("graphicsDeviceVendor", string.Empty);
			}
			
			try {
				m_dicSysInfo.Add("processorType", SystemInfo.processorType);
			} catch {
				m_dicSysInfo.Add("processorType", string.Empty);
			}
			
			try {
				// Numeric values are stored as their ToString text.
				m_dicSysInfo.Add("graphicsMemorySize", SystemInfo.graphicsMemorySize.ToString());
			} catch {
				m_dicSysInfo.Add("graphicsMemorySize", string.Empty);
			}
			
			try {
				m_dicSysInfo.Add("systemMemorySize", SystemInfo.systemMemorySize.ToString());
			} catch {
				m_dicSysInfo.Add("systemMemorySize", string.Empty);
			}
			
			foreach(string key in m_dicSysInfo.Keys) {
				MyDebug.Log(key + "=" + m_dicSysInfo[key]);
			}
			
			return m_dicSysInfo;
			
			
		}
	}
}
