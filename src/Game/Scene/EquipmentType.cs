namespace Game.Scene
{
	/// <summary>
	/// Equipment kind; the value is the equipment_type of the master data and of the server
	/// requests. Default (0) means every kind.
	/// </summary>
	public enum EquipmentType
	{
		Default = 0,
		EquipmentWeapon = 1,
		EquipmentArmor = 2,
		EquipmentAccessory = 3
	}
}
