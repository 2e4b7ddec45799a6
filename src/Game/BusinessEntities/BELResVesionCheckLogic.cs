/*
 * Runs the startup version and maintenance check: it posts an empty body, then sorts the reply by
 * its code before touching any local state. A reply with no code counts as success: it stores the
 * review flag, the debug-player flag and the WebView base address globally, then passes the
 * response to the callback. Codes VER001 and VER003 go to their own handlers. Any other code may
 * raise the generic error popup and reports failure. A non-OK HTTP status falls back to the shared
 * HttpResponse handler.
 */
using Game.Api;
using LitJson;

namespace Game.BusinessEntities
{
    public class MaintenaceAndVerCheckResponse : Api.Model.Response
    {
        public string download_contents_url;    //このバージョンでのダウンロードコンテンツアクセス先URL
        public bool is_review;
        public bool is_debug_player;            //デバグプレイヤーのフラグ

        public bool is_success;
        public bool is_tutorial_end;            //チュートリアル終了フラグ
        public string web_view_base_url;        //各仕様画面向けのWebViewのBaseアドレス
    }
    public class BELResVesionCheckLogic : BELGeneralAPILogic
    {
        public string FileHashCode;

        public BELResVesionCheckLogic()
        {
        }

        public override void SendAPIRequest()
        {
          
            string jsoString = "{}";
            // Sets needResent before posting, as the status check also does for its request.
            needResent = true;
            base.StartCoroutine(APIs.Post<MaintenaceAndVerCheckResponse>(
                APIs.SERVER_HOST + APIs.Common_Vesion_Check,
                jsoString,
                new APIs.HttpResponseHandler(RequestDataCallback)));
        }
        
       public void RequestDataCallback(object obj,string status)
        {
            if (status.Equals(APIs.OK))
            {
                MaintenaceAndVerCheckResponse response = obj as MaintenaceAndVerCheckResponse;
                // Any non-null code, including one not listed below, skips the local update
                // entirely.
                if (response.code != null)
                {
                    if (response.code.Equals("VER001"))
                    {
                        ErrorCodeAppVersionChange(response);

                    }else if (response.code.Equals("VER003"))
                    {

                        VersionCheckPopup(response);
                    }
                    else
                    {
                        if (usesGenericErrorPopup)
                        {
                            UsesGenericErrorPopup(response);
                        }

                        // Failure is reported together with the response, so the caller can read
                        // its code.
                        if (functionDel != null)
                        {
                            functionDel(false, response);
                        }
                    }

                }
                else
                {
                    UpdateLocalDataAndCallDelegateFunction(obj);
                }
            } else
            {
                HttpResponse(obj, status);
            }
        }
# region ResolutionResponses

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            MaintenaceAndVerCheckResponse maintenaceAndVerCheckResponse = obj as MaintenaceAndVerCheckResponse;
            GlobalData.PlayerData.is_review = maintenaceAndVerCheckResponse.is_review;
            GlobalData.PlayerData.is_debug_player = maintenaceAndVerCheckResponse.is_debug_player;
            Constants.WebViewBaseUrl = maintenaceAndVerCheckResponse.web_view_base_url;

            functionDel(true, maintenaceAndVerCheckResponse);
        }
# endregion
    }
}
