/*
 * Empty class with only a constructor and no state, like its accessory counterpart.
 */
namespace AssemblyCSharp
{
	public class BattleArmorAttachedEffect
	{
		public BattleArmorAttachedEffect ()
		{
		}
	}

}
