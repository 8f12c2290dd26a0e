// Stand-in for the on-screen debug console plug-in: messages go to the engine log instead.
public static class DebugConsole
{
	public static void Log(string message)
	{
		UnityEngine.Debug.Log(message);
	}
}
