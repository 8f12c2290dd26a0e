/*
 * Keeps one banner ad alive across scenes by cycling through a fixed list of banner ad unit IDs.
 * Awake keeps a single persistent instance and builds the lists. Start creates the first banner
 * unless StoredData.buyApp is set. Update rebuilds a missing banner, moves to the next unit ID
 * after an error, and shows or hides the banner on each check.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GestionPub : MonoBehaviour
{

	private static GestionPub singleton;

	public GameObject adsBanner;
	public GameObject adsInter;
	public GameObject canvasLoading;

	public static bool showTopBanner = true;

	private float delay;
	private float delayLoading;

	private AdsBanner _adsBanner;

	private static int posBanner;
	private static int posInter;
	private static List<string> listBanner;
	private static List<string> listInter;

	void Awake ()
	{
		// Any later copy destroys its own GameObject and returns, so only the first instance
		// builds the lists and runs.
		if (singleton != null && singleton != this) {
			Destroy (this.gameObject);
			return;
		} else {
			singleton = this;
			DontDestroyOnLoad (this.gameObject);
		}
		DontDestroyOnLoad (this.gameObject);

		listBanner = new List<string> ();
		listInter = new List<string> ();

		listBanner.Add ("YOUR_BANNER_AD_UNIT_ID_1");
		listBanner.Add ("YOUR_BANNER_AD_UNIT_ID_2");
		listBanner.Add ("YOUR_BANNER_AD_UNIT_ID_3");
		listBanner.Add ("YOUR_BANNER_AD_UNIT_ID_4");
		listBanner.Add ("YOUR_BANNER_AD_UNIT_ID_5");
		listBanner.Add ("YOUR_BANNER_AD_UNIT_ID_6");
		listBanner.Add ("YOUR_BANNER_AD_UNIT_ID_7");

		listInter.Add ("YOUR_INTERSTITIAL_AD_UNIT_ID_1");
		listInter.Add ("YOUR_INTERSTITIAL_AD_UNIT_ID_2");
		listInter.Add ("YOUR_INTERSTITIAL_AD_UNIT_ID_3");
		listInter.Add ("YOUR_INTERSTITIAL_AD_UNIT_ID_4");
		listInter.Add ("YOUR_INTERSTITIAL_AD_UNIT_ID_5");
		listInter.Add ("YOUR_INTERSTITIAL_AD_UNIT_ID_6");

		posBanner = 0;
		posInter = 0;
	}

	void Start ()
	{
		if (StoredData.buyApp) {
			Destroy (this.gameObject);
			return;
		}
		
		delayLoading = 0.5f;
		GameObject newAds = Instantiate (adsBanner) as GameObject;
		_adsBanner = newAds.GetComponent<AdsBanner> ();
		_adsBanner.InitAds (listBanner [posBanner]);
	}

	void Update ()
	{
		delay += Time.deltaTime;
		// delay is never reset, so once 0.1 seconds have passed these checks run on every frame.
		if (delay > 0.1f) {
			if (_adsBanner == null) {
				GameObject newAds = Instantiate (adsBanner) as GameObject;
				_adsBanner = newAds.GetComponent<AdsBanner> ();
				_adsBanner.InitAds (listBanner [posBanner]);
			}
			if (_adsBanner != null && _adsBanner.error) {
				// The index wraps at the end of the list: with 7 IDs, index 6 goes back to 0, so
				// the next banner built uses the following ID.
				posBanner++;
				if (posBanner > listBanner.Count - 1) {
					posBanner = 0;
				}
				_adsBanner.DeleteAds ();
			}
			if (_adsBanner != null) {
				if (StoredData.buyApp) {
					_adsBanner.Hide ();
				} else {
					_adsBanner.Show (showTopBanner);
				}
			}
		}
	}
}
