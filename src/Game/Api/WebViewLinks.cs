/*
 * Holds relative paths and format strings for in-app web pages, plus helpers that supply the base
 * URL and a token path segment. Paths containing {0} or {1} need string.Format before use. The two
 * FAQ entries are already absolute and need no base.
 */
using Game.Api.Model.BattleResponse.Player;
using Game.GlobalData;
using UnityEngine;

namespace Game.Api
{
	public class WebViewLinks
	{
		// ■ お知らせ一覧 ※パーツでのリンク先
		public static string WEB_NOTIFICATION_URL = "/website/official_info/list";

		// ■ 招待報酬一覧
		public static string WEB_INVITATION_REWARD_URL = "/website/invitation/reward_list";

		// ■ 月間ログイン報奨 一覧（カレンダー）
		public static string WEB_MONTH_LOGIN_REWARD_URL = "/website/login_bonus/monthly_reward_list";

		// ■ ガチャ一覧（ガチャ詳細のリンク先）
		public static string WEB_GACHA_LIST_URL = "/website/gacha/character_list";

		// ■ シリアルコード入力
		public static string WEB_SERIAL_CODE_URL = "/website/serial/list";
		
		// ■ クーポン配布
		public static string WEB_SERIAL_SEND_INVITE_URL = "/website/serial/standard/top{0}#sendInvite";
		
		// ■ メンテナンス
		public static string WEB_MAINTENANCE_INFO_URL = "/website/maintenance/info";

		// ガチャformat
		public static string WEB_GACHA_FORMATE_URL = "/api/gacha/{0}/drop_list/{1}";

		// クレジット表記
		public static string WEB_CREDIT_URL = "/website/credit/";

		// プライバシーポリシー
		public static string WEB_POLICY_IOS_URL = "/website/policy/ios";
		public static string WEB_POLICY_ANDROID_URL = "/website/policy/android";
		
		// お問い合わせ
		public static string WEB_CONTACT_FAQ_IOS = "http://faq.example/contact/faq_list/1602";
		public static string WEB_CONTACT_FAQ_ANDROID = "http://faq.example/contact/faq_list/1603";

		// 討伐レポート
		public static string WEB_NORMAL_REWARD_URL = "/website/quest/reward/list/{0}";
		
		/// <summary>
		/// With a token present it returns the token wrapped in slashes, e.g. "/abc/". It returns
		/// an empty string when the token object or string is missing, or when isNeedAccessToken is
		/// false, so callers can always concatenate the result.
		/// </summary>
		public static string getAccessToken(bool isNeedAccessToken = true)
		{
			if (isNeedAccessToken) {
				string galnovoToken = string.Empty;
				if (PlayerData.playerAccessToken != null &&
				    PlayerData.playerAccessToken.access_token != null) {
					galnovoToken = "/" + PlayerData.playerAccessToken.access_token + "/";
				}
				return galnovoToken;
			}
			return string.Empty;
		}

		/// <summary>
		/// The web base comes from Constants, separate from APIs.SERVER_HOST.
		/// </summary>
		public static string getWebViewBaseUrl()
		{
			return Constants.WebViewBaseUrl;
		}
	}
}
