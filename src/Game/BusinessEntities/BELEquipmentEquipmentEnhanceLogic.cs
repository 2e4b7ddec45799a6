/*
 * Evolves an equipment item by posting its equipment type, base item id and evolve master id to
 * the evolve endpoint. The reply is read as BELEquipmentEvolutionLogicResponse. No local player
 * data is changed here, and the delegate gets the typed reply, null if the cast fails, with true.
 */
using Game.Api;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using Game.GlobalData;
using Game.MasterEntities;
using Game.Scene;
using LitJson;

namespace Game.BusinessEntities
{
    public class BELEquipmentEquipmentEnhanceLogic : BELGeneralAPILogic
    {
        /// <summary>
        /// A plain int is sent as a JSON number, not the EquipmentType enum used elsewhere.
        /// </summary>
        public int equipmentType;
        public int baseEquipmentId;
        public int mEquipmentEvoleId;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            data["equipment_type"] = equipmentType;
            data["base_equipment_id"] = baseEquipmentId;
            data["m_equipment_evolve_id"] = mEquipmentEvoleId;
            string json = data.ToJson();
            MyDebug.Log(json);
            StartCoroutine(APIs.Post<BELEquipmentEvolutionLogicResponse>(APIs.SERVER_HOST + APIs.EQUIPMENT_EVOLVE, json, HttpResponse));
        }

        /// <summary>
        /// Hands the server's reply on to the caller unchanged.
        /// </summary>
        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            functionDel(true, obj as BELEquipmentEvolutionLogicResponse);
        }
    }
}
