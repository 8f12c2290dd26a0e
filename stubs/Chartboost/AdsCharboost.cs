// Stand-in for the game's Chartboost ad wrapper (the Chartboost plug-in is not here): no ad
// network is reachable, so nothing is ever cached and nothing is shown.
using UnityEngine;

public class AdsCharboost : MonoBehaviour
{
	/// <summary>
	/// Asks for an interstitial; none comes, so AdsController.chartboostCached stays false.
	/// </summary>
	public void AskCache()
	{
		Debug.Log("AdsCharboost: no ad network, nothing cached");
	}

	/// <summary>
	/// Nothing is cached, so nothing is shown.
	/// </summary>
	public void Show()
	{
	}
}
