namespace Game.Scene
{
	/// <summary>
	/// Kind of item shown in a list cell. Weapon, Armor and Accessory keep the values of
	/// EquipmentType (1, 2, 3), because the screens cast one into the other.
	/// </summary>
	public enum ItemType
	{
		Default = 0,
		Weapon = 1,
		Armor = 2,
		Accessory = 3,
		Character,
		Items,
		Dish,
		Ingredient,
		EquipmentMaterial,
		GoldCredit
	}
}
