/*
 * Runs a chain of login requests when the component starts: it registers the device or reuses a
 * stored device id, requests an access token, then runs a version check that may download a CSV
 * file. Each request is posted as JSON through APIs.Post in a coroutine, and the callback for that
 * response starts the next request, so the order is register, access token, version check,
 * download. Shared state sits in PlayerData (uuid, access token) and in the www field, which
 * LoadText sets and Update reads. A callback treats an OK status with a null code as success;
 * otherwise it logs the code and reason, or the payload as a string, and the chain stops there.
 */
using UnityEngine;
using System;
using System.Collections;
using Game.Api;
using Game.Api.Model;
using Game.Util;
using LitJson;
using Game.GlobalData;

namespace test.melvario {
	public class TestLogin : MonoBehaviour {

		private const string Galdetra_Player_UUID_File_Name						= "Galdetra_Player_uuid.txt";
		private const string Galdetra_Player_DEVICE_ID_File_Name					= "Galdetra_Player_Device_Id.txt";
		private static readonly string SERVER_HOST 							= Constants.SERVER_STRING;

		private WWW www;

		public TestLogin() {
		}

		/// <summary>
		/// Returns a uuid kept in a local file, creating and saving a new GUID when the file is
		/// missing or holds an empty string, so later calls return the same value while the file
		/// remains.
		/// </summary>
		private string GetPlayerUuid() {
			string uuid = string.Empty ;
			if (FileManage.Exists (FileManage.PathFormat (Galdetra_Player_UUID_File_Name))) {
				uuid	= 	FileManage.ReadString (FileManage.PathFormat (Galdetra_Player_UUID_File_Name));
				if (string.IsNullOrEmpty (uuid)) {
					uuid = System.Guid.NewGuid ().ToString ();
					FileManage.WriteString (FileManage.PathFormat (Galdetra_Player_UUID_File_Name), uuid);
				}
			} else {
				uuid = System.Guid.NewGuid ().ToString ();
				FileManage.WriteString (FileManage.PathFormat (Galdetra_Player_UUID_File_Name), uuid);
			}
			return uuid;
		}

		/// <summary>
		/// With no device id from AppSystemInfo the device is registered first; with one,
		/// registration is skipped and the id goes straight to the token request.
		/// </summary>
		private void TestRegister() {
			PlayerData.playerUuid = AppSystemInfo.GetPlayerUuid ();
			string deviceId = AppSystemInfo.GetPlayerDeviceId ();
			if (string.IsNullOrEmpty (deviceId)) {
				// Replaces the uuid from AppSystemInfo with the file-backed one, so the secret_key
				// sent at registration is the value saved on disk.
				PlayerData.playerUuid = GetPlayerUuid();
				Debug.Log("PlayerData.playerUuid set: " + !string.IsNullOrEmpty(PlayerData.playerUuid));
				JsonData hashtableAuthRegister = new JsonData();
				hashtableAuthRegister["secret_key"] = PlayerData.playerUuid;
				hashtableAuthRegister["udid"] =  SystemInfo.deviceUniqueIdentifier;
				string postJsonStr = hashtableAuthRegister.ToJson();
				Debug.Log ("postJsonStr length: " + postJsonStr.Length);
				StartCoroutine(APIs.Post<AuthRegisterResponse>(APIs.SERVER_HOST + APIs.AUTH_REGISTER, postJsonStr, HttpAuthRegisterResponse));
			} else {
				getAccessToken (deviceId);			}
		}

		/// <summary>
		/// Sends PlayerData.playerUuid as secret_key, so that field must already be set, as
		/// TestRegister does before calling here.
		/// </summary>
		private void getAccessToken (string playerDeviceId) {
			JsonData hashtableAuthRegister = new JsonData();
			hashtableAuthRegister["secret_key"] = PlayerData.playerUuid;
			hashtableAuthRegister["device_id"] =  playerDeviceId;
			string postJsonStr = hashtableAuthRegister.ToJson();
			Debug.Log ("postJsonStr length: " + postJsonStr.Length);
			StartCoroutine(APIs.Post<AuthAccesstokenResponse>(APIs.SERVER_HOST + APIs.AUTH_ACCESSTOKEN, postJsonStr, HttpAuthAccessTokenrResponse));
		}


		void HttpAuthRegisterResponse(object obj, string status) {
			Debug.Log (status);
			if (status.Equals(APIs.OK)) {
				// The result is read as the base Response first so its code can be checked, and
				// only on a null code is it cast to the specific response type.
				Response response = obj as Response;
				if (null == response.code) {
					AuthRegisterResponse registerResponse = obj as AuthRegisterResponse;
					Debug.Log ("registerResponse.device_id: " + registerResponse.device_id);
					// The device id returned by registration is written to a local file before the
					// access-token request is sent with it.
					FileManage.WriteString(FileManage.PathFormat(Galdetra_Player_DEVICE_ID_File_Name), registerResponse.device_id);

					JsonData hashtableAuthRegister = new JsonData();
					hashtableAuthRegister["secret_key"] = PlayerData.playerUuid;
					hashtableAuthRegister["device_id"] =  registerResponse.device_id;
					string postJsonStr = hashtableAuthRegister.ToJson();
					Debug.Log ("postJsonStr length: " + postJsonStr.Length);
					StartCoroutine(APIs.Post<AuthAccesstokenResponse>(APIs.SERVER_HOST + APIs.AUTH_ACCESSTOKEN, postJsonStr, HttpAuthAccessTokenrResponse));
				} else {
					Debug.Log ("response.code: " + response.code);
					Debug.Log ("response.reason: " + response.reason);
				}

			} else {
				Debug.Log (obj as string);
			}
		}

		void HttpAuthAccessTokenrResponse(object obj, string status) {
			Debug.Log (status);
			if (status.Equals(APIs.OK)) {
				Response response = obj as Response;
				if (null == response.code) {
					AuthAccesstokenResponse accesstokenResponse = obj as AuthAccesstokenResponse;
					Debug.Log ("accesstokenResponse.access_token received: " + !string.IsNullOrEmpty(accesstokenResponse.access_token));
					Debug.Log ("accesstokenResponse.expires_in: " + accesstokenResponse.expires_in);


					// A new token object replaces any earlier one in PlayerData.
					PlayerData.playerAccessToken = new PlayerAccessToken ();
					PlayerData.playerAccessToken.access_token = accesstokenResponse.access_token ;
					PlayerData.playerAccessToken.expires_in = accesstokenResponse.expires_in ;


					// The version check posts an empty JSON object and uses SERVER_HOST from
					// Constants rather than APIs.SERVER_HOST.
					string postJsonStr = "{}";
					StartCoroutine(APIs.Post<MaintenaceAndVerCheckResponse>(SERVER_HOST + APIs.Common_Vesion_Check, postJsonStr, HttpMaintenaceAndVerCheckResponse));
				} else {
					Debug.Log ("response.code: " + response.code);
					Debug.Log ("response.reason: " + response.reason);
				}
			} else {
				Debug.Log (obj as string);
			}
		}

		void HttpPlayerSignInResponse(object obj, string status) {
			if (status.Equals(APIs.OK)) {
				Response response = obj as Response;
				if (null == response.code) {
					Game.Api.Model.PlayerSignIn.PlayerSignInResponse signInResponse = obj as Game.Api.Model.PlayerSignIn.PlayerSignInResponse;
					PlayerData.playerSignInResponseData = PlayerData.ListToHb(signInResponse);
				} else {
					Debug.Log ("response.code: " + response.code);
					Debug.Log ("response.reason: " + response.reason);
				}
			} else {
				Debug.Log (obj as string);
			}
		}

		void HttpMaintenaceAndVerCheckResponse(object obj, string status) {
			if (status.Equals(APIs.OK)) {
				Response response = obj as Response;
				if (null == response.code) {
					Debug.Log("status: " + status);
					string hashCode =  AppSystemInfo.HashCodeForVesionFile;
					Debug.Log("hashCode: " + hashCode);
					MaintenaceAndVerCheckResponse checkResponse = obj as MaintenaceAndVerCheckResponse;
					checkResponse.hashCode = "446d3f71671b31a1fcd2da75778182a5dbba0e42";
					// Both hashes are uppercased, so the comparison ignores letter case; on a
					// mismatch a CSV file is downloaded.
					if (checkResponse.hashCode.ToUpper().Equals (hashCode.ToUpper ())) {
						Debug.Log ("Equal");
					} else {
						Debug.Log ("not equal");
						string url = SERVER_HOST + "/dl_test1/m_npccharacter.csv";
						StartCoroutine(LoadText(url));
					}
				} else {
					Debug.Log ("response.code: " + response.code);
					Debug.Log ("response.reason: " + response.reason);
				}
			} else {
				Debug.Log (obj as string);
			}
		}

		void Start(){
			TestRegister ();
		}

		void Test() {
			Debug.Log("Test");		
			Debug.Log("after the invoke");
		}

		/// <summary>
		/// Waits for the WWW request to finish, then writes the raw bytes to ResFileVersionInfo.csv
		/// via FileManage; the request is kept in the www field so Update can see it.
		/// </summary>
		public IEnumerator LoadText(string path){
			Debug.Log ("Download start");
			www = new WWW(path);
			yield return www;
			if(www.isDone){
				FileManage.WriteAllBytes (FileManage.PathFormat ("ResFileVersionInfo.csv"), www.bytes);
				Debug.Log ("Download finished");
			}
		}

		public void Update() {
			if (null != www && ! www.isDone) {
			}

			// Once the download is done this logs the progress on every following frame, not just
			// once.
			if (null != www && www.isDone) {
				Debug.Log ("www.progress: " + www.progress);
			}


		}



	}
}
