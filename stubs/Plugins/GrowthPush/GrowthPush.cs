// Stand-in for the GrowthPush notification SDK: there is no push service here, so tags and events are sent nowhere.
public static class GrowthPush
{
	public static void SetTag(string name, string value)
	{
	}

	public static void TrackEvent(string name)
	{
	}
}
