using Game.Api;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using Game.GlobalData;
using Game.MasterEntities;
using Game.Scene;
using LitJson;

namespace Game.BusinessEntities
{
    /// <summary>
    /// Holds the inputs for an equipment enhance request: gear type, base gear and evolve id.
    /// </summary>
    public class BELEquipmentEquipmentEnhanceLogic : BELGeneralAPILogic
    {
        public int equipmentType;
        public int baseEquipmentId;
        public int mEquipmentEvoleId;
    }
}
