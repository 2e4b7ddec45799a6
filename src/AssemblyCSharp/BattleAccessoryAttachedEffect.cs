/*
 * Empty class with only a constructor, so its instances carry no state.
 */
namespace AssemblyCSharp
{
	public class BattleAccessoryAttachedEffect
	{
		public BattleAccessoryAttachedEffect ()
		{
		}
	}

}
