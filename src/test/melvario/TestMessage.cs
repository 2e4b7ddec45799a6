/*
 * Response models for the login test, each adding to the shared code and reason the one field its
 * callback reads.
 */
using UnityEngine;
using Game.Api;
using Game.Api.Model;
using LitJson;

namespace test.melvario {
	public class AuthRegisterResponse : Game.Api.Model.Response {
		public string device_id;
	}

	public class AuthAccesstokenResponse : Game.Api.Model.Response {
		public string access_token;
		public int expires_in;
	}

	public class MaintenaceAndVerCheckResponse : Game.Api.Model.Response {
		public string hashCode;
	}




}
