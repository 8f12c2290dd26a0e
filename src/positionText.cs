/*
 * Drives a UI Text: scales its size, font and position from an 800x480 reference layout, can slide
 * it in from the right, and sets its content according to the integer type. Types 100 to 102 give
 * a fixed label in one of four languages chosen by GestionJeu.langue. Most other types are live
 * counters that Update reads each frame from static fields of GestionJeu or GestionInternet. value
 * and value2 cache the last numbers shown, so the text is rewritten only on change. For score,
 * kills and losses they instead act as counters that climb toward the source.
 */
using UnityEngine;
using UnityEngine.UI;

public class positionText : MonoBehaviour {
	public int tailleX;
	public int tailleY;
	public int taillePolice;
	/// <summary>
	/// A value of -1 on either axis means the layout position is kept.
	/// </summary>
	public int posX=-1;
	public int posY=-1;
	int mode=1;
	public bool bouger;
	public bool changePolice;
	float posXDefil;
	Text instruction;

	public int type;
	int value;
	int value2;

	public bool scaleLock=true;
	/// <summary>
	/// Fixed at 1 here, so it leaves every scaled value unchanged.
	/// </summary>
	float scale=1f;
	RectTransform tmpTransform;
	public bool reScale=true;
	void Start ()
	{
		instruction=GetComponent<Text>();
		tmpTransform=(RectTransform)transform;
		// The slide starts 500 reference units right of posX. Update moves it left at 300 units
		// per second, so the slide lasts about 1.67 s.
		posXDefil=posX+500;
		value=0;
		if(reScale)
		{
			// Example: with a screen height of 960 and taillePolice 20, the font size is
			// 960/480*20 = 40. Likewise a width of 1600 and tailleX 100 give a box 200 wide.
			instruction.fontSize=(int)(Screen.height/480f*taillePolice);
			tmpTransform.sizeDelta=new Vector2(Screen.width/800f*tailleX*scale,Screen.height/480f*tailleY*scale);
			// The position is set only when both coordinates are given.
			if(posX!=-1 && posY!=-1)
			{
				tmpTransform.position=new Vector2(posX*Screen.width/800f*scale,posY*Screen.height/480f*scale);
			}
		}
		// Only the label types and two building counters are filled here; every other type is left
		// to Update.
		switch (type) {
		case 100:
			switch(GestionJeu.langue)
			{
			case 0:
				instruction.text="LOADING..";
				break;
			case 1:
				instruction.text="CHARGEMENT..";
				break;
			case 2:
				instruction.text="ZAGRUZKA..";
				break;
			case 3:
				instruction.text="CARGANDO..";
				break;
			default:
				instruction.text="LOADING..";
				break;
			}
			break;

		case 101:
			switch(GestionJeu.langue)
			{
			case 0:
				instruction.text="SETTINGS";
				break;
			case 1:
				instruction.text="OPTIONS";
				break;
			case 2:
				instruction.text="OPTSII";
				break;
			case 3:
				instruction.text="OPCIONES";
				break;
			default:
				instruction.text="SETTINGS";
				break;
			}
			break;

		case 102:
			switch(GestionJeu.langue)
			{
			case 0:
				instruction.text="LOADING...";
				break;
			case 1:
				instruction.text="CHARGEMENT...";
				break;
			case 2:
				instruction.text="ZAGRUZKA...";
				break;
			case 3:
				instruction.text="CARGANDO...";
				break;
			default:
				instruction.text="LOADING...";
				break;
			}
			break;

		// Also written here because the cache starts at 0, so Update would never write the text
		// while both counts are 0.
		case 1000:
			instruction.text=GestionJeu.nbHute+"/"+GestionJeu.nbHuteMaxi;			
		break;

		case 1002:
			instruction.text=GestionJeu.nbTower+"/"+GestionJeu.nbTowerMaxi;
		break;
		}

		if(changePolice)
		{
			// For langue 2 the size is doubled and computed from the screen height even when
			// reScale is false. Fonts come from Resources through an as-cast, which gives null if
			// the asset is missing.
			if(GestionJeu.langue==2)
			{
				instruction.fontSize=(int)(Screen.height/480f*taillePolice*2);
				instruction.font=Resources.Load("Fonts/Cirilico")as Font;
			}
			else
			{
				instruction.font=Resources.Load("Fonts/ObelixProB-cyr")as Font;
			}
		}
	}

	void Update()
	{
		if(bouger)
		{
			// Runs only while bouger is true. It stops once posXDefil reaches posX, and may pass
			// it by up to one frame's step.
			if(posXDefil>posX)
			{
				posXDefil-=Time.deltaTime*300;
				// Converts reference units to pixels every frame, using the same factors as Start.
				tmpTransform.position=new Vector2(posXDefil*Screen.width/800f*scale,posY*Screen.height/480f*scale);
			}
		}

		// Each counter case compares the source against the cached value, so Text is assigned only
		// when something changed.
		switch (type) {

		case 1:
			// or
			if(value!=GestionJeu.ressourceOR)
			{
				value=GestionJeu.ressourceOR;
				instruction.text=""+GestionJeu.ressourceOR;
			}
			break;
			
		case 2:
			// bois
			if(value!=GestionJeu.ressourceBOIS)
			{
				value=GestionJeu.ressourceBOIS;
				instruction.text=""+GestionJeu.ressourceBOIS;
			}
			break;
			
		case 3:
			// pierre
			if(value!=GestionJeu.ressourcePIERRE)
			{
				value=GestionJeu.ressourcePIERRE;
				instruction.text=""+GestionJeu.ressourcePIERRE;
			}
			break;
			
		case 4:
			// pop
			if(value!=GestionJeu.nbPersoEquipe1 || value2!=GestionJeu.nbPersoMaxi)
			{
				value=GestionJeu.nbPersoEquipe1;
				value2=GestionJeu.nbPersoMaxi;
				instruction.text=""+GestionJeu.nbPersoEquipe1+"/"+GestionJeu.nbPersoMaxi;
			}
			break;
			
		case 5:
			// score
			if(value<GestionJeu.score)
			{
				// The score climbs by 100 per frame and plays a sound on each step. Example: for a
				// score of 250 the text shows 100, 200, then 250 over three frames with three
				// sounds. A score that goes down is never shown.
				if(value+100>GestionJeu.score)
				{
					value=GestionJeu.score;
				}
				else
				{
					value+=100;
				}
				SoundManager.playScore();
				instruction.text="score : "+value;
			}
			break;

		case 6:
			// ennemis tués
			if(value<GestionJeu.unitsKilled)
			{
				// Kills climb by one per frame until they match, so 30 kills take 30 frames to
				// count up; losses below work the same way.
				value+=1;
				instruction.text="ENEMIES KILLED : "+value;
			}
			break;

		case 7:
			// unités perdues
			if(value<GestionJeu.unitsLost)
			{
				value+=1;
				instruction.text="UNITS LOST : "+value;
			}
			break;
			
		// Types 10 to 18 each mirror one unit count from GestionJeu directly.
		case 10:
			// compteur nbpeon
			if(value!=GestionJeu.nbPeon)
			{
				value=GestionJeu.nbPeon;
				instruction.text=""+GestionJeu.nbPeon;
			}
			break;
			
		case 11:
			// compteur nbwarrior
			if(value!=GestionJeu.nbWarrior)
			{
				value=GestionJeu.nbWarrior;
				instruction.text=""+GestionJeu.nbWarrior;
			}
			break;
			
		case 12:
			// compteur nbarcher
			if(value!=GestionJeu.nbArcher)
			{
				value=GestionJeu.nbArcher;
				instruction.text=""+GestionJeu.nbArcher;
			}
			break;
			
		case 13:
			// compteur nbbrut
			if(value!=GestionJeu.nbBrut)
			{
				value=GestionJeu.nbBrut;
				instruction.text=""+GestionJeu.nbBrut;
			}
			break;
			
		case 14:
			// compteur nbgort
			if(value!=GestionJeu.nbGort)
			{
				value=GestionJeu.nbGort;
				instruction.text=""+GestionJeu.nbGort;
			}
			break;
			
		case 15:
			// compteur nbtank
			if(value!=GestionJeu.nbTank)
			{
				value=GestionJeu.nbTank;
				instruction.text=""+GestionJeu.nbTank;
			}
			break;

		case 16:
			// compteur nbspy
			if(value!=GestionJeu.nbSpy)
			{
				value=GestionJeu.nbSpy;
				instruction.text=""+GestionJeu.nbSpy;
			}
			break;

		case 17:
			// compteur nbmage
			if(value!=GestionJeu.nbMage)
			{
				value=GestionJeu.nbMage;
				instruction.text=""+GestionJeu.nbMage;
			}
			break;
			
		case 18:
			// compteur nbkaz
			if(value!=GestionJeu.nbKaz)
			{
				value=GestionJeu.nbKaz;
				instruction.text=""+GestionJeu.nbKaz;
			}
			break;
		
		// Types 20 to 28 show the training time of the queue head. Type 20+k matches typePerso k
		// and also needs the matching unit count above 0; otherwise a fixed per-type default is
		// shown. Only entry 0 is examined, so a unit queued behind another type shows its default.
		case 20:
			// compteur renfort pion
			if(GestionJeu.nbPeon>0)
			{
				if(GestionJeu.listEntraintement.Count>0 && GestionJeu.listEntraintement[0].typePerso==0)
				{
					if(value!=GestionJeu.listEntraintement[0].tempsEntraintement)
					{
						value=GestionJeu.listEntraintement[0].tempsEntraintement;
						// Live times end in " sec", while the defaults end in "s".
						instruction.text=GestionJeu.listEntraintement[0].tempsEntraintement+" sec";
					}
				}
				else
				{
					instruction.text="15s";
				}
			}
			else
			{
				instruction.text="15s";
			}
			break;
			
		case 21:
			// compteur renfort pion
			if(GestionJeu.nbWarrior>0)
			{
				if(GestionJeu.listEntraintement.Count>0 && GestionJeu.listEntraintement[0].typePerso==1)
				{
					if(value!=GestionJeu.listEntraintement[0].tempsEntraintement)
					{
						value=GestionJeu.listEntraintement[0].tempsEntraintement;
						instruction.text=GestionJeu.listEntraintement[0].tempsEntraintement+" sec";
					}
				}
				else
				{
					instruction.text="30s";
				}
			}
			else
			{
				instruction.text="30s";
			}
			break;
			
		case 22:
			// compteur renfort pion
			if(GestionJeu.nbArcher>0)
			{
				if(GestionJeu.listEntraintement.Count>0 && GestionJeu.listEntraintement[0].typePerso==2)
				{
					if(value!=GestionJeu.listEntraintement[0].tempsEntraintement)
					{
						value=GestionJeu.listEntraintement[0].tempsEntraintement;
						instruction.text=GestionJeu.listEntraintement[0].tempsEntraintement+" sec";
					}
				}
				else
				{
					instruction.text="30s";
				}
			}
			else
			{
				instruction.text="30s";
			}
			break;
			
		case 23:
			// compteur renfort pion
			if(GestionJeu.nbBrut>0)
			{
				if(GestionJeu.listEntraintement.Count>0 && GestionJeu.listEntraintement[0].typePerso==3)
				{
					if(value!=GestionJeu.listEntraintement[0].tempsEntraintement)
					{
						value=GestionJeu.listEntraintement[0].tempsEntraintement;
						instruction.text=GestionJeu.listEntraintement[0].tempsEntraintement+" sec";
					}
				}
				else
				{
					instruction.text="45s";
				}
			}
			else
			{
				instruction.text="45s";
			}
			break;
			
		case 24:
			// compteur renfort pion
			if(GestionJeu.nbGort>0)
			{
				if(GestionJeu.listEntraintement.Count>0 && GestionJeu.listEntraintement[0].typePerso==4)
				{
					if(value!=GestionJeu.listEntraintement[0].tempsEntraintement)
					{
						value=GestionJeu.listEntraintement[0].tempsEntraintement;
						instruction.text=GestionJeu.listEntraintement[0].tempsEntraintement+" sec";
					}
				}
				else
				{
					instruction.text="60s";
				}
			}
			else
			{
				instruction.text="60s";
			}
			break;
			
		case 25:
			// compteur renfort pion
			if(GestionJeu.nbTank>0)
			{
				if(GestionJeu.listEntraintement.Count>0 && GestionJeu.listEntraintement[0].typePerso==5)
				{
					if(value!=GestionJeu.listEntraintement[0].tempsEntraintement)
					{
						value=GestionJeu.listEntraintement[0].tempsEntraintement;
						instruction.text=GestionJeu.listEntraintement[0].tempsEntraintement+" sec";
					}
				}
				else
				{
					instruction.text="125s";
				}
			}
			else
			{
				instruction.text="125s";
			}
			break;
			
		case 26:
			// compteur renfort pion
			if(GestionJeu.nbSpy>0)
			{
				if(GestionJeu.listEntraintement.Count>0 && GestionJeu.listEntraintement[0].typePerso==6)
				{
					if(value!=GestionJeu.listEntraintement[0].tempsEntraintement)
					{
						value=GestionJeu.listEntraintement[0].tempsEntraintement;
						instruction.text=GestionJeu.listEntraintement[0].tempsEntraintement+" sec";
					}
				}
				else
				{
					instruction.text="30s";
				}
			}
			else
			{
				instruction.text="30s";
			}
			break;
			
		case 27:
			// compteur renfort pion
			if(GestionJeu.nbMage>0)
			{
				if(GestionJeu.listEntraintement.Count>0 && GestionJeu.listEntraintement[0].typePerso==7)
				{
					if(value!=GestionJeu.listEntraintement[0].tempsEntraintement)
					{
						value=GestionJeu.listEntraintement[0].tempsEntraintement;
						instruction.text=GestionJeu.listEntraintement[0].tempsEntraintement+" sec";
					}
				}
				else
				{
					instruction.text="120s";
				}
			}
			else
			{
				instruction.text="120s";
			}
			break;
			
		case 28:
			// compteur renfort pion
			if(GestionJeu.nbKaz>0)
			{
				if(GestionJeu.listEntraintement.Count>0 && GestionJeu.listEntraintement[0].typePerso==8)
				{
					if(value!=GestionJeu.listEntraintement[0].tempsEntraintement)
					{
						value=GestionJeu.listEntraintement[0].tempsEntraintement;
						instruction.text=GestionJeu.listEntraintement[0].tempsEntraintement+" sec";
					}
				}
				else
				{
					instruction.text="120s";
				}
			}
			else
			{
				instruction.text="120s";
			}
			break;
			
		case 1000:
			// compteur maison
			if(value!=GestionJeu.nbHute || value2!=GestionJeu.nbHuteMaxi)
			{
				value=GestionJeu.nbHute;
				value2=GestionJeu.nbHuteMaxi;
				instruction.text=GestionJeu.nbHute+"/"+GestionJeu.nbHuteMaxi;
			}
			break;
		// Sawmill, forge and cauldron are shown out of a fixed 1.
		case 1001:
			// compteur scierie
			if(value!=GestionJeu.sawmill)
			{
				value=GestionJeu.sawmill;
				instruction.text=GestionJeu.sawmill+"/1";
			}
			break;
			
		case 1002:
			// compteur tour
			if(value!=GestionJeu.nbTower || value2!=GestionJeu.nbTowerMaxi)
			{
				value=GestionJeu.nbTower;
				value2=GestionJeu.nbTowerMaxi;
				instruction.text=GestionJeu.nbTower+"/"+GestionJeu.nbTowerMaxi;
			}
			break;
		case 1003:
			// compteur forge
			if(value!=GestionJeu.forge)
			{
				value=GestionJeu.forge;
				instruction.text=GestionJeu.forge+"/1";
			}
			break;
		case 1004:
			// compteur chaudron
			if(value!=GestionJeu.chaudron)
			{
				value=GestionJeu.chaudron;
				instruction.text=GestionJeu.chaudron+"/1";
			}
			break;

		case 110:
			// nom adverse
			if(instruction.text != GestionInternet.villageAdverseName)
			{
				instruction.text=GestionInternet.villageAdverseName;
			}
			break;

		case 111:
			// or adverse
			if(value != GestionInternet.villageAdverseOr)
			{
				value = GestionInternet.villageAdverseOr;
				instruction.text = "" + value;
			}
			break;
			
		case 112:
			// bois adverse
			if(value != GestionInternet.villageAdverseBois)
			{
				value = GestionInternet.villageAdverseBois;
				instruction.text = "" + value;
			}
			break;
			
		case 113:
			// nbpers adverse
			if(value != GestionInternet.villageAdverseNbUnite)
			{
				value = GestionInternet.villageAdverseNbUnite;
				instruction.text = "" + value;
			}
			break;
			
		case 114:
			// trophée score
			if(value != GestionInternet.villageScore)
			{
				value = GestionInternet.villageScore;
				// Only this type adds a prefix to the number.
				instruction.text = "trophy:" + value;
			}
			break;

		}
	}
}
