/// <summary>
/// Holds one chain counter in static fields, shared by every calculator. The first Calculate call
/// in a round continues or resets the chain based on the previous element and caches the rate.
/// Later calls in the same round return the cached values.
/// </summary>
public class BattlePlayerAttributeCalculator 
{
	private static int id = -1;
	private static double baseRate = 1;

	private static int lastTime = -1;
	private static int comboTime;
	private static double comboRate = 1;

	public static int Calculate(int attributeID, int currentTime , ref double rate)
	{
		if(lastTime == currentTime)//如果是相同回合增加同样的属性相克值
		{
			rate = comboRate;
			return comboTime;
		}

		if(!Game.GlobalData.BattleParamData.ComboValueOfIds(id, attributeID))
		{
			comboTime = 0;
		}
		else
		{
			comboTime ++;
		}
		MyDebug.Log(string.Format("--before:{0}----after:{1}----combo:{2}--------------" , id , attributeID  , comboTime ));
		lastTime = currentTime;
		rate = comboRate = Game.GlobalData.BattleParamData.ComboRateByComboTime(comboTime);
		id = attributeID;
		return comboTime;
	}

	public static void ClearComboTime()
	{
		lastTime = -1;
		id = -1;
		comboTime = 0;
	}

	public static void RemoveCachedTime()
	{
		// 999 only keeps the cache from matching a real round, so the next call recomputes the
		// chain.
		lastTime = 999;
	}

	public static int DebugChangeComboTime
	{
		set
		{
			if(value < 0)	value = 0;
			if(value > 9999) value = 9999;
			comboTime = value;
		}
		get
		{
			return comboTime;
		}
	}
}
