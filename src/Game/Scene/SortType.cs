namespace Game.Scene
{
	/// <summary>
	/// Sort key of the unit and equipment lists; the value is kept in PlayerPrefs per list.
	/// </summary>
	public enum SortType
	{
		Default = 0,
		Level,
		GetTime,
		Property,
		Rarity,
		Attack,
		Defense,
		Category,
		GetExperience,
		SellPrice,
		Men,
		Int,
		WeaponCategory,
		HP,
		WeaponLevel,
		Cost,
		Worldview,
		EquipmentQualityUpLv,
		StoreUp,
		ForProduce
	}
}
