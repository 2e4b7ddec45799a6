/*
 * Posts an HP recovery request with an empty JSON body. When the reply arrives, the returned HP
 * and coin totals are copied into the signed-in player's global data, and success is reported with
 * no payload. BELRecoverHPResponse carries only those two totals, which replace the local values
 * rather than being added to them.
 */
using Game.Api;
using LitJson;
namespace Game.BusinessEntities
{
    public class BELRecoverHPResponse : Api.Model.Response
    {
        public int player_hp;     
        public int player_coin;
       
    }

    public class BELRecoverHPLogic : BELGeneralAPILogic
    {

        public BELRecoverHPLogic()
        {
        }

        public override void SendAPIRequest()
        {
           

            base.StartCoroutine(APIs.Post<BELRecoverHPResponse>(
               APIs.SERVER_HOST+APIs.PLAYER_HP_RECOVER,
               "{}",
               new APIs.HttpResponseHandler(this.HttpResponse)));
        }
        public override void UpdateLocalDataAndCallDelegateFunction(object obj) //this is a Json Object you will except from the Server
        {
            Game.GlobalData.PlayerData.playerSignInResponseData.player.hp_info.hp = (obj as BELRecoverHPResponse).player_hp;
            Game.GlobalData.PlayerData.playerSignInResponseData.player.coin = (obj as BELRecoverHPResponse).player_coin;

            functionDel(true, null);
        }
    }
}
