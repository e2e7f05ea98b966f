// Stand-in for CheckPlugin, the native device check (whether the device is rooted). The stand-in device is not rooted.
public static class CheckPlugin
{
	public static bool IsBroken()
	{
		return false;
	}
}
