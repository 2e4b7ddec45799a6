/*
 * Plain data holders for an equipment entry and a unit entry, with click-permission and base
 * flags.
 */
namespace Game.Scene
{
	public class SceneEquipmentData
	{
		public int equipmentId = -1;
		public bool allowClick = true;
		public bool baseEquipment = false;
	}

	public class SceneUnitData
	{
		public int unitId = -1;
		public bool selected = false;
		public bool allowClick = true;
		public bool baseUnit = false;
	}
}
