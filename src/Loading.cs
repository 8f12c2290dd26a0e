/*
 * Sets up the game at launch and routes every scene change through the static niveau value. With
 * autoLoad set, Start picks a language code, calls StoredData.init() and loads at once. Each
 * button handler sets niveau and starts the same coroutine. playSoundThenLoad shows the loading
 * canvas, resets the game, waits, then picks a scene and the tower and hut limits from niveau.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
 
public class Loading : MonoBehaviour {
	
	public GameObject loadingCanvas;
	public bool autoLoad;
	private bool debug1=false;
	private bool debug2=false;
	
	public static int niveau = 0;
	
	// Use this for initialization
	void Start ()
	{
		Screen.fullScreen = true;
	    if (autoLoad == true)
		{
			
			// Language codes are French 1, Russian 2, Spanish 3, and 0 for any other system
			// language.
			if ( Application.systemLanguage == SystemLanguage.French )
			{
				GestionJeu.langue = 1;
			}
			else if ( Application.systemLanguage == SystemLanguage.Russian )
			{
				GestionJeu.langue = 2;
			}
			else if ( Application.systemLanguage == SystemLanguage.Spanish )
			{
				GestionJeu.langue = 3;
			}
			else
			{
				GestionJeu.langue = 0;
				
			}

			
			StoredData.init();
			AdsController.showTopBanner = true;
			
			GestionJeu.width = Screen.width;
			GestionJeu.height = Screen.height;
			StartCoroutine(playSoundThenLoad());
		}
		// This is set outside the autoLoad branch, so it applies in every scene that has this
		// component.
		Application.runInBackground=true;
	}
	
	IEnumerator playSoundThenLoad()
    {
		if (loadingCanvas)
			loadingCanvas.SetActive(true);
		
		GestionJeu.ResetPartie();
		// The 0.3 second pause gives a click sound started by the caller time to play before the
		// scene changes.
		yield return new WaitForSeconds(0.3f);	
		// niveau 0 loads the menu with the top banner. Values 1 to 15 load NiveauN with 10 towers
		// and 8 huts (e.g. 7 loads Niveau7). 100 and 101 load the two village scenes with 6 towers
		// and 4 huts. Any other value loads nothing.
		if (niveau == 0)
		{
			AdsController.showTopBanner = true;
			Application.LoadLevel("Menu");
		}
		if ( (niveau > 0) && (niveau < 16) )
		{
			
			AdsController.showTopBanner = false;
			GestionJeu.nbTowerMaxi=10;
			GestionJeu.nbHuteMaxi=8;
			Application.LoadLevel("Niveau"+niveau);
		}
		
		if (niveau == 100)
		{
			
			AdsController.showTopBanner = false;
			GestionJeu.nbTowerMaxi=6;
			GestionJeu.nbHuteMaxi=4;
			Application.LoadLevel("Village");
			
		}
		
		if (niveau == 101)
		{
			
			AdsController.showTopBanner = false;
			GestionJeu.nbTowerMaxi=6;
			GestionJeu.nbHuteMaxi=4;
			Application.LoadLevel("VillageEnemy");
			
		}
	}
	
	/// <summary>
	/// Every loadLevelN follows the same steps and differs only in N: click when sound is on, save,
	/// set both niveau and GestionJeu.niveau, then load.
	/// </summary>
	public void loadLevel1()
	{
	    if (StoredData.sound == 1)
	    {
		    audio.Play();	
	    }
		StoredData.save();
		niveau = 1;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}
	
	public void loadLevel2()
	{
		if (StoredData.sound == 1)
	    {
		    audio.Play();	
	    }
		StoredData.save();
		niveau = 2;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}
	
	public void loadLevel3()
	{
		if (StoredData.sound == 1)
	    {
		    audio.Play();	
	    }
		StoredData.save();
		niveau = 3;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}
	
	public void loadLevel4()
	{
		if (StoredData.sound == 1)
	    {
		    audio.Play();	
	    }
		StoredData.save();
		niveau = 4;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}
	
	public void loadLevel5()
	{
		if (StoredData.sound == 1)
	    {
		    audio.Play();	
	    }
		StoredData.save();
		niveau = 5;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}
	
	public void loadLevel6()
	{
		if (StoredData.sound == 1)
	    {
		    audio.Play();	
	    }
		StoredData.save();
		niveau = 6;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}
	
	public void loadLevel7()
	{
		if (StoredData.sound == 1)
	    {
		    audio.Play();	
	    }
		StoredData.save();
		niveau = 7;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}
	
	public void loadLevel8()
	{
		if (StoredData.sound == 1)
	    {
		    audio.Play();	
	    }
		StoredData.save();
		niveau = 8;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}
	
	public void loadLevel9()
	{
		if (StoredData.sound == 1)
	    {
		    audio.Play();	
	    }
		StoredData.save();
		niveau = 9;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}
	
	public void loadLevel10()
	{
		if (StoredData.sound == 1)
	    {
		    audio.Play();	
	    }
		StoredData.save();
		niveau = 10;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}
	
	public void loadLevel11()
	{
		if (StoredData.sound == 1)
	    {
		    audio.Play();	
	    }
		StoredData.save();
		niveau = 11;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}
	
	public void loadLevel12()
	{
		if (StoredData.sound == 1)
	    {
		    audio.Play();	
	    }
		StoredData.save();
		niveau = 12;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}
	
	public void loadLevel13()
	{
		if (StoredData.sound == 1)
	    {
		    audio.Play();	
	    }
		StoredData.save();
		niveau = 13;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}
	
	public void loadLevel14()
	{
		if (StoredData.sound == 1)
	    {
		    audio.Play();	
	    }
		StoredData.save();
		niveau = 14;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}
	
	public void loadLevel15()
	{
		if (StoredData.sound == 1)
	    {
		    audio.Play();	
	    }
		StoredData.save();
		niveau = 15;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}
	
	public void loadMenu()
	{
		// From the enemy village (101) this returns to the home village (100) without saving. From
		// anywhere else it saves and loads the menu, leaving GestionJeu.niveau unchanged.
		if (GestionJeu.niveau == 101)
		{
			
			niveau = 100;
			GestionJeu.niveau = niveau;
			StartCoroutine(playSoundThenLoad());
		
		}
		else
		{
			
			StoredData.save();
			niveau = 0;
			StartCoroutine(playSoundThenLoad());
			
		}
	}
	
	public void loadVillage()
	{
		StoredData.save();
		niveau = 100;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}
	
	/// <summary>
	/// Debug mode needs both buttons clicked on this instance, in either order. It sets maxLevel to
	/// 99 and the debug flag, then saves. The flags are never cleared, so later clicks apply it
	/// again.
	/// </summary>
	public void clicDebug1()
	{
		debug1 = true;
		if (debug2 == true)
		{
		   StoredData.maxLevel = 99;
		   StoredData.debug = true;
		   StoredData.save();
		}
	}
	
	public void clicDebug2()
	{
		debug2 = true;
		if (debug1 == true)
		{
		   StoredData.maxLevel = 99;
		   StoredData.debug = true;
		   StoredData.save();
		}
	}
}
