/*
 * Equipment item entity that adds a quality-up type to the shared item and material fields.
 */
using Game.MasterEntities;

namespace Game.BusinessEntities
{
    public class BEEquipmentItem : BEEquipmentItemOrMaterial
    {
        public int qualityUpType;
        public BEEquipmentItem()
        {

        }
    }
}
