namespace Game.Scene
{
	/// <summary>
	/// The success_type the server returns for an enhance or compose.
	/// </summary>
	public enum UnitEnhanceSuccessType
	{
		NormalSuccess = 1,
		BigSuccess = 2,
		SuperSuccess = 3
	}
}
