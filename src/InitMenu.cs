/*
 * Runs the main menu screen. Start shows the Menu panel, hides Settings and Store, sets the on/off
 * objects from the StoredData sound and music flags, and may show the rating prompt once. Button
 * handlers swap panels or flip flags and write changes back through StoredData.save(). Link
 * buttons start coroutines that play the click sound when sound is on, wait for it to end, then
 * open an external link. Update polls every frame for Escape, which quits, and for
 * StoredData.buyApp, which hides the ads button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
 
public class InitMenu : MonoBehaviour {
	
	public GameObject Settings;
	public GameObject Menu;
	public Text version;
	public GameObject SoundON;
	public GameObject SoundOFF;
	public GameObject MusicON;
	public GameObject MusicOFF;
	public GameObject Store;
	public GameObject boutonAds;
	public GameObject canvasRating;
	
	public void btnLike()
	{
		
		canvasRating.SetActive(false);
		// The coroutine is started by name, so this string must match the method name
		// playSoundThenLoadReview exactly or the link never opens.
		StartCoroutine("playSoundThenLoadReview");
		
	}
	
	public void btnNotLike()
	{
		
		canvasRating.SetActive(false);
		
	}
	
	// Use this for initialization
	void Start ()
	{
		
		Store.SetActive(false);
		Menu.SetActive(true);
		Settings.SetActive(false);
		GestionMusique.askMusique = 1;
	 	GestionJeu.width = Screen.width;
		GestionJeu.height = Screen.height;
		StoredData.version = version.text;
		
		if (StoredData.sound == 1)
		{
			SoundON.SetActive(true);
			SoundOFF.SetActive(false);
		}
		else
		{
			SoundOFF.SetActive(true);
			SoundON.SetActive(false);	
		}
		
		if (StoredData.music == 1)
		{
			MusicON.SetActive(true);
			MusicOFF.SetActive(false);
		}
		else
		{
			MusicOFF.SetActive(true);
			MusicON.SetActive(false);	
		}
		
		canvasRating.SetActive(false);
		
		// The rating prompt appears only when maxLevel is above 3 (e.g. 4) and review is 0.
		// Setting review to 1 keeps the prompt from reappearing for as long as that value is kept.
		if ( (StoredData.maxLevel > 3)&&(StoredData.review == 0) )
		{
			
			canvasRating.SetActive(true);
			
			StoredData.review = 1;
			
		}
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if ( Input.GetKeyDown(KeyCode.Escape) )
		{
			Application.Quit();	
		}
		
		// Checked every frame rather than once in Start, so the ads button hides as soon as buyApp
		// turns true while the menu is open.
		if (StoredData.buyApp == true)
		{
			boutonAds.SetActive(false);
		}
		
		
	}
	
	public void fermerSettings()
	{
		
		Store.SetActive(false);
		Settings.SetActive(false);
		Menu.SetActive(true);
		
	}
	
	public void ouvrirStore()
	{   
		
		Store.SetActive(true);
	}
	
	public void fermerStore()
	{   
		
		Store.SetActive(false);
	}
	
	public void inverserSettings()
	{
		Store.SetActive(false);
		// Store is closed first. Then Menu and Settings swap, so exactly one of them is left
		// active.
		if (Settings.activeSelf == true)
		{
			Menu.SetActive(true);
			Settings.SetActive(false);
		}
		else
		{
			Menu.SetActive(false);
			Settings.SetActive(true);
		}
		
		if (StoredData.sound == 1)
		{
			audio.Play();	
		}
		
		
	}
	
	IEnumerator playSoundThenLoadYoutube()
    {
        if (StoredData.sound == 1)
	    {
		    audio.Play();
			// Waiting for the clip's length lets the click finish before the link opens. With
			// sound off the link opens at once.
			yield return new WaitForSeconds(audio.clip.length);	
	    }
		
		
        Application.OpenURL("https://youtu.be/EXAMPLE_VIDEO");
    }
	
	IEnumerator playSoundThenLoadFaceBook()
    {
        if (StoredData.sound == 1)
	    {
		    audio.Play();
			yield return new WaitForSeconds(audio.clip.length);	
	    }
		
		
        Application.OpenURL("https://www.facebook.com/example.gamepage");
    }
	
	IEnumerator playSoundThenLoadReview()
    {
        if (StoredData.sound == 1)
	    {
		    audio.Play();
			yield return new WaitForSeconds(audio.clip.length);	
	    }
		
		Application.OpenURL("https://play.google.com/store/apps/details?id=net.beltevel.orcwar");
		
		
    }
	
	IEnumerator playSoundThenLoadContact()
    {
        if (StoredData.sound == 1)
	    {
		    audio.Play();
			yield return new WaitForSeconds(audio.clip.length);	
	    }
		
		Application.OpenURL("mailto:beltevel@gmail.com?subject=OrcWar&body=Email from game "+Application.systemLanguage);
    }
	
	public void ClickFacebook()
	{
		Store.SetActive(false);
		StartCoroutine(playSoundThenLoadFaceBook());
	}
	
	public void ClickYoutube()
	{
		Store.SetActive(false);
		StartCoroutine(playSoundThenLoadYoutube());
	}
	
	public void ClickContact()
	{
		Store.SetActive(false);
		StartCoroutine(playSoundThenLoadContact());
	}
	
	public void inverserSound()
	{
		if (StoredData.sound == 1)
		{
			StoredData.sound = 0;
			SoundON.SetActive(false);
			SoundOFF.SetActive(true);
		}
		else
		{
			StoredData.sound = 1;
			SoundOFF.SetActive(false);
			SoundON.SetActive(true);	
		}
		
		// The click plays whatever the old setting was, so turning sound off still plays it once.
		audio.Play();
		
		StoredData.save();
	}
	
	public void inverserMusic()
	{
		if (StoredData.music == 1)
		{
			StoredData.music = 0;
			MusicON.SetActive(false);
			MusicOFF.SetActive(true);
		}
		else
		{
			StoredData.music = 1;
			MusicOFF.SetActive(false);
			MusicON.SetActive(true);	
		}
		
		// Unlike inverserSound, the click here plays only when sound is on.
		if (StoredData.sound == 1)
		{
			audio.Play();	
		}
		
		StoredData.save();
	}
	
}
