/*
 * Slides a UI panel horizontally and, at start, locks the level buttons beyond the highest level
 * reached. Start records the panel's resting position. show and hide set a target x and a speed,
 * and while bouger is true, Update moves a running x toward that target each frame. The level
 * section reads StoredData.maxLevel once and swaps each level object for its locked counterpart.
 */
using UnityEngine;
using UnityEngine.UI;

public class movePanel : MonoBehaviour {
	public float posX;
	public float posY;
	public bool bouger;
	public bool showByDefault;
	/// <summary>
	/// Speed in pixels per second; show and hide set it to Screen.width.
	/// </summary>
	int vitesse;
	/// <summary>
	/// Current animated x, which Update only ever decreases.
	/// </summary>
	float posXDefil;
	/// <summary>
	/// Target x that Update moves toward.
	/// </summary>
	float posXtmp;
	RectTransform tmpTransform;
	public GameObject lvl2;
	public GameObject lvl3;
	public GameObject lvl4;
	public GameObject lvl5;
	public GameObject lvl6;
	public GameObject lvl7;
	public GameObject lvl8;
	public GameObject lvl9;
	public GameObject lvl10;
	public GameObject lvl11;
	public GameObject lvl12;
	public GameObject lvl13;
	public GameObject lvl14;
	public GameObject lvl15;
	public GameObject lvl2l;
	public GameObject lvl3l;
	public GameObject lvl4l;
	public GameObject lvl5l;
	public GameObject lvl6l;
	public GameObject lvl7l;
	public GameObject lvl8l;
	public GameObject lvl9l;
	public GameObject lvl10l;
	public GameObject lvl11l;
	public GameObject lvl12l;
	public GameObject lvl13l;
	public GameObject lvl14l;
	public GameObject lvl15l;
	
	public Button btnVillage;
	
	public bool levelButtonControl=true;

	void Start ()
	{
		tmpTransform=(RectTransform)transform;
		posX=tmpTransform.position.x;
		posY=tmpTransform.position.y;
		posXtmp=posX;
		if(showByDefault)
		{
			posXDefil=posX;
		}
		else
		{
			// Starts one screen width to the right of the resting x.
			posXDefil=posX+Screen.width;
		}

		if(levelButtonControl)
		{
			if(StoredData.maxLevel>1)
			{
				btnVillage.interactable=true;
			}

			// Each check is independent. With maxLevel 4, levels 5 to 15 get their locked object
			// shown and levels 2 to 4 are left as they are. btnVillage is only ever enabled here,
			// never disabled.
			if(StoredData.maxLevel<2)
			{
				lvl2.SetActive(false);
				lvl2l.SetActive(true);
			}
			if(StoredData.maxLevel<3)
			{
				lvl3.SetActive(false);
				lvl3l.SetActive(true);
			}
			if(StoredData.maxLevel<4)
			{
				lvl4.SetActive(false);
				lvl4l.SetActive(true);
			}
			
			if(StoredData.maxLevel<5)
			{
				lvl5.SetActive(false);
				lvl5l.SetActive(true);
			}
			if(StoredData.maxLevel<6)
			{
				lvl6.SetActive(false);
				lvl6l.SetActive(true);
			}
			if(StoredData.maxLevel<7)
			{
				lvl7.SetActive(false);
				lvl7l.SetActive(true);
			}
			
			if(StoredData.maxLevel<8)
			{
				lvl8.SetActive(false);
				lvl8l.SetActive(true);
			}
			if(StoredData.maxLevel<9)
			{
				lvl9.SetActive(false);
				lvl9l.SetActive(true);
			}
			if(StoredData.maxLevel<10)
			{
				lvl10.SetActive(false);
				lvl10l.SetActive(true);
			}
			
			if(StoredData.maxLevel<11)
			{
				lvl11.SetActive(false);
				lvl11l.SetActive(true);
			}
			if(StoredData.maxLevel<12)
			{
				lvl12.SetActive(false);
				lvl12l.SetActive(true);
			}
			if(StoredData.maxLevel<13)
			{
				lvl13.SetActive(false);
				lvl13l.SetActive(true);
			}
			
			if(StoredData.maxLevel<14)
			{
				lvl14.SetActive(false);
				lvl14l.SetActive(true);
			}
			if(StoredData.maxLevel<15)
			{
				lvl15.SetActive(false);
				lvl15l.SetActive(true);
			}
		}
	}

	void Update ()
	{
		if(bouger)
		{
			// Movement runs only while the current x is right of the target, so the panel never
			// moves rightward. Reaching or passing the target stops it, with no clamping to the
			// exact value.
			if(posXDefil>posXtmp)
			{
				// Inside the last 20 px the speed drops to 100 px/s. With a width of 800, show
				// covers 780 px in about 0.98 s and then the last 20 px in 0.2 s.
				if(posXDefil-posXtmp<20)
				{
					vitesse=100;
				}
				posXDefil-=Time.deltaTime*vitesse;
				tmpTransform.position=new Vector2(posXDefil,posY);
			}
		}
	}

	public void show ()
	{
		if(StoredData.sound==1)
		{
			audio.Play();
		}
		posXtmp=posX;
		// show snaps the panel to posX, but the next Update writes posXDefil, so the panel jumps
		// one screen width right and slides back in.
		posXDefil=posX+Screen.width;
		tmpTransform.position=new Vector3(posXtmp,posY,1);
		vitesse=Screen.width;
	}
	
	public void hide ()
	{
		// hide leaves posXDefil where it is and moves the target one screen width left, so the
		// panel slides off to the left from its current spot.
		posXtmp=posX-Screen.width;
		vitesse=Screen.width;
	}
}
