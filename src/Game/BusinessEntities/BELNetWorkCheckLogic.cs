/*
 * Posts an empty body to the network-check endpoint with needResent set. An OK status goes
 * straight to functionDel(true, null), and any other status is passed to the inherited
 * HttpResponse.
 */
using Game.Api;
using Game.Api.Model;

namespace Game.BusinessEntities{
	public class BELNetWorkCheckLogic : BELGeneralAPILogic {
		public override void SendAPIRequest(){
            string param = "{}";
            needResent = true;
            StartCoroutine(APIs.Post<Response>(APIs.SERVER_HOST + APIs.NETWORK_CHECK, param, RequestDataCallback));
		}
		public void RequestDataCallback(object obj , string status){
			if (status.Equals(APIs.OK)) {
				UpdateLocalDataAndCallDelegateFunction(obj);
			}else{
				HttpResponse(obj , status);
			}
		}
		public override void UpdateLocalDataAndCallDelegateFunction(object obj){
			functionDel (true, null);
		}
	}
}
