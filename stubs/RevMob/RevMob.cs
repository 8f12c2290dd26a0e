// Stand-in for the RevMob SDK: no ad network is reachable here, so no ad is ever received and the
// listener is never called. The session, fullscreen and banner objects exist, and showing,
// hiding or releasing them does nothing.
using System.Collections.Generic;

/// <summary>
/// Listener of RevMob events, named by the game object given to Start. Never called here.
/// </summary>
public interface IRevMobListener
{
}

/// <summary>
/// One RevMob session.
/// </summary>
public class RevMob
{
	/// <summary>
	/// Ad type names passed to the listener methods.
	/// </summary>
	public static class ADTYPE
	{
		public const string BANNER = "Banner";
		public const string FULLSCREEN = "Fullscreen";
	}

	RevMob()
	{
	}

	/// <summary>
	/// Starts a session. It never reports back: with no network, the session never starts.
	/// </summary>
	public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName)
	{
		return new RevMob();
	}

	public RevMobFullscreen CreateFullscreen()
	{
		return new RevMobFullscreen();
	}

	public RevMobFullscreen CreateRewardedVideo()
	{
		return new RevMobFullscreen();
	}

	public RevMobBanner CreateBanner(int x, int y, int width, int height)
	{
		return new RevMobBanner();
	}
}

/// <summary>
/// A fullscreen ad that never loads.
/// </summary>
public class RevMobFullscreen
{
	internal RevMobFullscreen()
	{
	}

	public void Show()
	{
	}

	public void Release()
	{
	}
}

/// <summary>
/// A banner that never loads.
/// </summary>
public class RevMobBanner
{
	internal RevMobBanner()
	{
	}

	public void Show()
	{
	}

	public void Hide()
	{
	}

	public void Release()
	{
	}
}
