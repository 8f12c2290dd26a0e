/*
 * Runs a match scene: the game state lives in static fields (resources, unit and building counts,
 * team lists, menu flags), the methods are UI button handlers for building and training, a
 * background thread answers nearest-enemy queries, and Update drives the timers, the tutorial and
 * the end of the game. Units register and move their positions in Equipe1New/Equipe2New, then call
 * rechercheProximite, which queues a Demande and returns the latest Reponse for their ID.
 * ThreadFunction takes the head Demande, scans the opposing team and writes the Reponse. Building
 * needs two steps: construire pays and records BuildBat, and ConfirmBuild places the building.
 * Start must run before the thread exists and before any queue is used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Threading;
using UnityEngine.UI;

/// <summary>
/// Scene controller whose instance fields hold scene objects and whose statics are shared with
/// unit, building and network scripts that reach them through the class name.
/// </summary>
public class GestionJeu : MonoBehaviour {

	// Affichage des stats
	bool afficherStat;
	/// <summary>
	/// Loop condition of ThreadFunction. Setting it to false ends the worker only after its current
	/// pass, including any Sleep.
	/// </summary>
	bool threadActif;

	/// <summary>
	/// Inspector flags that pick the scene mode. Start copies them into isVillageStatic and
	/// isVillageEnemyStatic so that static code can read them.
	/// </summary>
	public bool isVillage;
	public bool isVillageEnemy;
	Transform myCamera;
	/// <summary>
	/// Set by inverserMenuConstruction when the camera is far from the QG. While it is true, Update
	/// calls returnVillage every frame, and returnVillage clears it on arrival.
	/// </summary>
	bool isReturnToVillage;
	
	// Classe GameObject appelé.
	public GameObject peon,warrior,archer,brut,gort,tank,spy,mage,kaz;
	public GameObject textCanvas;
	public GameObject textFin;
	public GameObject BatimentCanvas,QGCanvas;
	public GameObject doigtMenuOrc,doigtMenuBatiment,fingerCloseMenuOrc;
	public GameObject doigtPeon,doigtHute;
	public GameObject equipe1Tutorial,BoutonConstructionTutorial;
	
	public GameObject MenuPause;
	public GameObject VillageName;
	public GameObject InfoAttack;
	
	Button UIAttackButton;

	/// <summary>
	/// Building whose info panel is shown. deleteBatiment and the info block in Update call
	/// GetComponent on it, so it must be set before AfficherInfoBatiment becomes true.
	/// </summary>
	public static Transform BatimentActif;

	public static bool actif = true;
	/// <summary>
	/// Seconds gathered for the one-second block in Update. That block subtracts 1 rather than
	/// zeroing it, so any overshoot carries into the next second.
	/// </summary>
	static float dt = 0.0f;
    /// <summary>
    /// Throttle for the block in Update that runs about every 0.2 s. It is reset to 0 each time
    /// that block runs.
    /// </summary>
    static float ralentir = 0.0f;
	
	/// <summary>
	/// In village scenes Update adds 1 every second, and the game pauses when the count reaches
	/// exactly 60.
	/// </summary>
	public static int lastTouch = 0;
	
	// Gestion des batiments construits
	public static int sawmill = 0;
	public static int langue = 0;
	public static int forge = 0;
	public static int chaudron = 0;
	
	/// <summary>
	/// Unit cap. entrainer compares it with the living units plus every queued unit, and
	/// GestionBatiment holds the training queue while the cap is reached.
	/// </summary>
	public static int nbPersoMaxi = 0;
	/// <summary>
	/// Huts built so far, checked against nbHuteMaxi by construireHute. construire adds 1 only
	/// outside village scenes, and Start presets the value per level.
	/// </summary>
	public static int nbHute = 0;
	public static int nbHuteMaxi = 4;
	public static int nbTower = 0;
	public static int nbTowerMaxi = 6;
	
	/// <summary>
	/// Pending building type. 0 means nothing is pending, and 1 to 5 is the type chosen and already
	/// paid in construire, which ConfirmBuild clears. While it is non-zero, construire and
	/// inverserMenuConstruction do nothing.
	/// </summary>
	public static int BuildBat = 0;
	
	// Gestion des menus
	public static bool AfficherInfoBatiment = false;
	public static bool menuOrcActif = false;
	public static bool menuPauseActif = false;
	public static bool menuConstructionActif = false;
	

	/// <summary>
	/// Seconds since Start, scaled by Time.timeScale, which checkIfTimeToAttack compares with
	/// per-level thresholds.
	/// </summary>
	public float timeSinceBegin;

	static float frameCount = 0.0f;
	public static int fps = 0;
	public static float scale = 1.0f;
	public static int width = 1;
	public static int height = 1;
	
	/// <summary>
	/// Loop index for the destination activation in Update, kept as a field.
	/// </summary>
	int iDest;
	Text txtFPS;
	/// <summary>
	/// Starts high so that the first measured fps replaces it.
	/// </summary>
	static int lowFPS = 1000;
	static float moyFPS = 0.0f;
	/// <summary>
	/// Stays -1 until the first one-second tick copies the team sizes, so recupNbEquipe1/2 return
	/// -1 before that.
	/// </summary>
	static int nbEquipe1 = -1;
	public static int nbEquipe2 = -1;
	public static int nbPersoEquipe1 = 0;
	public static int nbPersoEquipe2 = 0;
	public static int nbBatimentEquipe1 = 0;
	public static int nbBatimentEquipe2 = 0;
	
	public static int posXPerso;
	public static int posZPerso;
	public static int posXPersoInit;
	public static int posZPersoInit;
	
	private Transform myTransform;
	/// <summary>
	/// Counted by other scripts and zeroed at the end of each one-second tick, after the stats line
	/// has shown it.
	/// </summary>
	public static int nbEnemySetDestination = 0;
	
	public static bool isVillageStatic = false;
	public static bool isVillageEnemyStatic = false;
	/// <summary>
	/// In village scenes both must be true before Update can declare a win or a loss.
	/// </summary>
	public static bool isVillageEnemyOK = false;
	public static bool isTroupeOK = false;
	
	Text txtGrp1,txtGrp2,txtGrp3;
	
	/// <summary>
	/// Team rosters. ThreadFunction scans them for targets while it holds the listDemande lock.
	/// </summary>
	public static List<Equipe> Equipe1New = new List<Equipe>();
	public static List<Equipe> Equipe2New = new List<Equipe>();
	
    /// <summary>
    /// Pending nearest-enemy requests, at most one per ID. The list also serves as the lock that
    /// guards the team rosters.
    /// </summary>
    public static List<Demande> listDemande = new List<Demande> ();
	
	/// <summary>
	/// Latest answer per requester ID. An entry is overwritten, not removed, when the thread
	/// answers that ID again.
	/// </summary>
	public static List<Reponse> listReponse = new List<Reponse> ();
	/// <summary>
	/// Two-stage removal: gestionGameObject_disable queues objects here, Update disables one every
	/// 0.2 s and moves it to listGameObjetASupprimer, and Update destroys one of those per second.
	/// </summary>
	public static List<GameObject> listGameObjetADesactiver = new List<GameObject> ();
	public static List<GameObject> listGameObjetASupprimer = new List<GameObject> ();
	
	/// <summary>
	/// Throttle entries for demanderDestination, which Update marks active each frame.
	/// </summary>
	public static List<GestionDestination> listIDDestination = new List<GestionDestination> ();
	
	public static List<Transform> listArbres = new List<Transform> ();

	public static List<int> listNumeroPerso = new List<int>();
	public static List<int> listNumeroPersoEnCours = new List<int>();
	public static List<int> listNumeroBatiment = new List<int>();
	public static List<int> listNumeroBatimentEnemy = new List<int>();
	
	/// <summary>
	/// Match state. 0 means running, 1 win and -1 loss. Update turns 1 into 99 and -1 into 98 after
	/// showing the end menu, so each menu opens once. The menu toggles also accept 2.
	/// </summary>
	public static int fin = 0;
	/// <summary>
	/// Current level. playSoundThenVillage sets 100 and playSoundThenAttack sets 101, and
	/// ReturnToMenu goes to the Village scene when the value is 101.
	/// </summary>
	public static int niveau = 99;
	
	static double nbDemande = 0;
	public static int nbAgent = 0;
	
	/// <summary>
	/// ID of the target the search thread picked last. -1 means no active opponent was accepted.
	/// </summary>
	static int numeroObj = -1;
	
	/// <summary>
	/// Distance sentinels. ThreadFunction resets threadDistance to 99999 before each scan, so any
	/// real distance below that can win.
	/// </summary>
	static float threadDistance = 99999;
	static float threadDistance2 = 99999;
	static float threadDistance3 = 99999;
	static float threadDistanceTmp = 99999;
	
	public static bool forgeTerminer = false;
	public static bool sawMillTerminer = false;
	public static bool chaudronTerminer = false;
	
	/// <summary>
	/// Diagnostic counters for the search thread. ResetPartie zeroes them.
	/// </summary>
	static double nbBoucleThread = 0;
	static double nbThreadTraite = 0;
	static double nbDemandeTotal = 0;
	
	static int nbTotal = 0;
	/// <summary>
	/// Milliseconds the thread sleeps after each handled request. At 3 ms the queue drains at no
	/// more than about 330 requests per second.
	/// </summary>
	static int threadTiming = 3;
	static int nbFPS = 0;
	
	/// <summary>
	/// Set by checkIfTimeToAttack once the level's delay has passed. Start clears it, and nothing
	/// in this class sets it back to false.
	/// </summary>
	public static bool lancerAttaque = false;
	
	public static int gfxLevel = 1;
	public static bool ombre = true;

	public Transform QG;
	public GameObject menuOrc;
	public GameObject menuConstruction;
	public GameObject menuWIN;
	public GameObject menuLOST;
	public GameObject fogwar;
	public GameObject LoadCanvas;
	
	private Text instruction;

	private Text finPartie;
	/// <summary>
	/// True until the first pass of the thread, which then empties both queues under lock before
	/// serving any request.
	/// </summary>
	private bool init = true;

	/// <summary>
	/// Training queue. Only the head entry counts down, so units are trained one after another.
	/// </summary>
	public static List<Entrainement> listEntraintement = new List<Entrainement> ();
	public static List<Construction> listConstruction = new List<Construction> ();
	public static int ressourceOR = 0;
	public static int ressourceBOIS = 0;
	public static int ressourceFER = 0;
	public static int ressourcePIERRE = 0;
	public Text batiment_name, batiment_level,batiment_price,batiment_time;

	/// <summary>
	/// Divisor for every training time. Integer division is used, so with 2 a peon takes 15/2 = 7
	/// ticks. A value of 0 would throw inside entrainer.
	/// </summary>
	public int accelerer = 1;
	
	public static int score = 0;
	public static int unitsLost = 0;
	public static int unitsKilled = 0;
	
	/// <summary>
	/// Units paid for and still in training. entrainer adds them to the cap check, and
	/// GestionBatiment subtracts them when the unit spawns.
	/// </summary>
	public static int nbPeon = 0;
	public static int nbWarrior = 0;
	public static int nbArcher = 0;
	public static int nbBrut = 0;
	public static int nbGort = 0;
	public static int nbTank = 0;
	public static int nbSpy = 0;
	public static int nbMage = 0;
	public static int nbKaz = 0;
	
	/// <summary>
	/// Active unit counts. Update enables the village attack button from these, but nbPeonActif and
	/// nbKazActif play no part in that test.
	/// </summary>
	public static int nbPeonActif = 0;
	public static int nbWarriorActif = 0;
	public static int nbArcherActif = 0;
	public static int nbBrutActif = 0;
	public static int nbGortActif = 0;
	public static int nbTankActif = 0;
	public static int nbSpyActif = 0;
	public static int nbMageActif = 0;
	public static int nbKazActif = 0;
	
	
	/// <summary>
	/// Text of the latest thread exception. Update sends it once per scene, guarded by logSent, and
	/// envoiLog empties it.
	/// </summary>
	string message = string.Empty;
	bool logSent = false;
	
	/// <summary>
	/// Appends an active roster entry for a new unit. Team numbers other than 1 and 2 are ignored.
	/// </summary>
	public static void addToTeam(int numEquipe,int ID,Vector3 position) {
		// The search thread reads the teams while it holds listDemande's lock.
		lock (listDemande)
		if(numEquipe==1) {
			Equipe tmp = new Equipe();
			tmp.ID = ID;
			tmp.position = position;
			tmp.actif = true;
			Equipe1New.Add (tmp);
        }
        else if (numEquipe == 2)
		{
			Equipe tmp = new Equipe();
			tmp.ID = ID;
			tmp.position = position;
			tmp.actif = true;
			Equipe2New.Add (tmp);
        }
    }
	/// <summary>
	/// Updates the position of the first roster entry with this ID, which is the position the
	/// search thread measures against. An unknown ID leaves the roster unchanged.
	/// </summary>
	public static void refreshTeam(int numEquipe,int ID,Vector3 position) {
		if (numEquipe == 1)
		{
			for(int i=0;i<Equipe1New.Count;i++) {
				if(Equipe1New[i].ID==ID) {
					Equipe1New[i].position = position;
					break;
				}
			}
		}
		else if (numEquipe == 2)
		{
			for(int i=0;i<Equipe2New.Count;i++) {
				if(Equipe2New[i].ID==ID) {
					Equipe2New[i].position = position;
					break;
				}
			}
		}
	}
	/// <summary>
	/// Removes the first roster entry with this ID. The position argument is not used. If no entry
	/// matches, i ends equal to Count, RemoveAt throws, the empty catch absorbs it and nothing is
	/// removed.
	/// </summary>
	public static void deleteFromTeam(int numEquipe,int ID, Vector3 position)
	{
		int i=0;
		lock (listDemande)
		if (numEquipe == 1)
		{
			i=0;
			for (; i < Equipe1New.Count; i++)
			{
				if (Equipe1New[i].ID == ID)
				{
					break;
				}
			}
			try
			{
				Equipe1New.RemoveAt(i);
			}
            catch (Exception)
            {
			}
		}
		else if (numEquipe == 2)
		{
			i=0;
			for (; i < Equipe2New.Count; i++)
			{
				if (Equipe2New[i].ID == ID)
				{
					break;
				}
			}
			try
			{
				Equipe2New.RemoveAt(i);
			}
			catch (Exception)
			{
			}
		}
    }
	
	/// <summary>
	/// Sets lancerAttaque from the level. Level 1 waits for tutorial step 6. Levels 2 to 5 wait
	/// 500, 600, 700 or 800 s, and higher levels wait 1000 s. In the enemy village scene 120 s is
	/// enough whatever the level.
	/// </summary>
	public void checkIfTimeToAttack() {
		if (niveau == 1)
		{
			if (StoredData.tutorial > 5)
            {
				lancerAttaque = true;
			}
		}
		else if (niveau == 2)
		{
			if (timeSinceBegin > 500)
			{
				lancerAttaque = true;
			}
		}
		else if (niveau == 3)
		{
			if (timeSinceBegin > 600)
			{
				lancerAttaque = true;
			}
		}
		else if (niveau == 4)
		{
			if (timeSinceBegin > 700)
			{
				lancerAttaque = true;
			}
		}
		else if (niveau == 5)
		{
			if (timeSinceBegin > 800)
			{
				lancerAttaque = true;
			}
		}
		else if (niveau > 5)
		{
			if (timeSinceBegin > 1000)
			{
				lancerAttaque = true;
			}
		}
		if (isVillageEnemy)
		{
			if (timeSinceBegin > 120)
			{
				lancerAttaque = true;
			}
		}
	}
	
	/// <summary>
	/// Returns the team sizes as copied at the last one-second tick, not the live list counts.
	/// </summary>
	public static int recupNbEquipe1() {
		return nbEquipe1;
	}
	public static int recupNbEquipe2() {
		return nbEquipe2;
	}
	
	public void menuAttack() {
		InfoAttack.SetActive (true);
	}
	public void closeMenuAttack() {
		InfoAttack.SetActive (false);
	}
	
	/// <summary>
	/// With timeScale 0, Time.deltaTime is 0, so timeSinceBegin, dt and ralentir stop and the
	/// throttled work in Update halts until ExitMenuPause.
	/// </summary>
	public void Pause() {
		MenuPause.SetActive (true);
		Time.timeScale = 0;
	}
	
	public void ExitMenuPause() {
		MenuPause.SetActive (false);
		Time.timeScale =1;
		menuPauseActif = true;
	}
	
	/// <summary>
	/// Stops the worker loop and restores timeScale before starting the coroutines. Their
	/// WaitForSeconds uses scaled time and would never end while the game is paused.
	/// </summary>
	public void ReturnToMenu() {
		if(LoadCanvas!=null) {
			LoadCanvas.SetActive(true);
		}
		actif = false;
		threadActif = false;
		Loading.niveau = 0;
		Time.timeScale = 1;
		// A level of 101 means the player is attacking another village, so Escape returns to the
		// Village scene instead of the menu.
		if (niveau == 101)
		{
			threadActif = false;
			StartCoroutine(playSoundThenVillage());
		}
		else
		{
			StartCoroutine(playSoundThenLoadMenu());
		}
    }
	
	
	// Construction d'un nouveau batiment.
	private void construire(int type) {

		// Takes the cost when the resources allow it. With 200 gold and 60 wood a hut leaves 20
		// gold and 10 wood. In village scenes the cost is only checked, not subtracted here.
		// inverserMenuConstruction is called before BuildBat is set because it does nothing once
		// BuildBat is non-zero. construireSawMill passes type 2.
		if (BuildBat==0) {
			switch (type) {
				
				// Habitation
				case 1:
					if (ressourceOR >= 180 && ressourceBOIS >= 50) {
						if (StoredData.tutorial == 9) {
							StoredData.tutorial = 10;
						}
						if(!isVillage) {
							ressourceOR-=180;
							ressourceBOIS-=50;
							nbHute++;
						}
						inverserMenuConstruction();
						BuildBat = type;
					}
				break;
				
				// Archer
				case 2:
					if (ressourceOR >= 205 && ressourceBOIS >= 50 ) {
						if (StoredData.tutorial == 11) {
							StoredData.tutorial = 12;
						}
						if(!isVillage) {
							ressourceOR-=205;
							ressourceBOIS-=50;
						}
						inverserMenuConstruction();
						BuildBat = type;
					}
				break;
				
				// Tour
				case 3:
					if (ressourceOR >= 250 && ressourceBOIS >= 60) {
						if(!isVillage) {
							ressourceOR-=250;
							ressourceBOIS-=60;
							nbTower++;
						}
						inverserMenuConstruction();
						BuildBat = type;
					}
				break;

				// Forge
				case 4:
					if (ressourceOR >= 205 && ressourceBOIS >= 50) {
						if (StoredData.tutorial == 12) {
							StoredData.tutorial = 13;
						}
						if(!isVillage) {
							ressourceOR-=205;
							ressourceBOIS-=50;
						}
						inverserMenuConstruction();
						BuildBat = type;
					}
				break;

				// Chaudron
				case 5:
					if (ressourceOR >= 300 && ressourceBOIS >= 150) {
						if(!isVillage) {
							ressourceOR-=300;
							ressourceBOIS-=150;
						}
						inverserMenuConstruction();
						BuildBat = type;
					}
				break;
			}	
			// Shows the confirm button and the placement marker only when one of the cases above
			// accepted the order. Buildabled.initPos asks the marker to position itself again.
			if(BuildBat>0) {
				btnConfirm.SetActive(true);
				Buildabled.initPos = true;
				buildable.SetActive(true);
			}
		}
	}
	
	// Destruction d'un batiment
	public void deleteBatiment() {
		// The QG has typeObjet -1 and cannot be deleted. In village scenes the object is destroyed
		// only when GestionInternet.DetruireBatiment returns true.
		if(BatimentActif.GetComponent<ControlBatimentHandler>().typeObjet!=-1) {
			if(isVillage) {
				bool delete = GestionInternet.DetruireBatiment(BatimentActif.GetComponent<ControlBatimentHandler>().numeroBatiment,BatimentActif.GetComponent<ControlBatimentHandler>().typeObjet);
				if(delete) {
					Destroy(BatimentActif.gameObject);
				}
			}
			else {
				Destroy(BatimentActif.gameObject);
        	}
        	// Raz de l'affichage des infos sur les batiment
	        AfficherInfoBatiment = false;
			SoundManager.playClic2();
		}
	}
	
	// Entrainer un perso
	private void entrainer (int type) {
		// The cap counts living units and every unit still in training. With a cap of 5, 3 living
		// and 1 peon queued, 5 > 4 allows one more. After that 5 > 5 fails. The click sound plays
		// even when gold is short.
		if(nbPersoMaxi > nbPersoEquipe1+nbPeon+nbWarrior+nbArcher+nbBrut+nbGort+nbMage+nbTank+nbKaz+nbSpy) {
			SoundManager.playClic1();
			switch (type) {
				// Peon
				case 0 : 
					if (ressourceOR >= 75) {
						nbPeon++;
						ressourceOR-=75;
						// Village scenes pass the order to GestionInternet instead of queueing it,
						// but the cost is still taken locally above.
						if(isVillageStatic) {
							GestionInternet.EntrainerPerso(type);
						}
						else {
							Entrainement entrainement = new Entrainement();
							// Training times are counted in GestionBatiment ticks. Outside
							// villages a tick runs about every 0.2 s, and the unit spawns once the
							// counter drops below 0, so 15 means 16 ticks, about 3.2 s.
							entrainement.tempsEntraintementMax = 15/accelerer;
							entrainement.tempsEntraintement = entrainement.tempsEntraintementMax;
							entrainement.typePerso = type;
							listEntraintement.Add(entrainement);
						}
						// Tutorial
				        if (StoredData.tutorial == 0) {
				            StoredData.tutorial = 1;
				        }
				        if (StoredData.tutorial == 4) {
				            StoredData.tutorial = 5;
				        }
				    }
				break;
				
				// Warriors
				case 1 : 
					if (ressourceOR >= 200) {
						nbWarrior++;
						ressourceOR-=200;
						if(isVillageStatic) {
							GestionInternet.EntrainerPerso(type);
						}
						else {
							Entrainement entrainement = new Entrainement();
							entrainement.tempsEntraintementMax = 30/accelerer;
							entrainement.tempsEntraintement = entrainement.tempsEntraintementMax;
							entrainement.typePerso = type;
							listEntraintement.Add(entrainement);
						}
					}
				break;
				
				// Archer
				case 2 :
					if (ressourceOR >= 135 && ressourceBOIS >= 20) {
						nbArcher++;
						ressourceOR-=135;
						ressourceBOIS-=20;
						if(isVillageStatic) {
							GestionInternet.EntrainerPerso(type);
						}
						else {
							Entrainement entrainement = new Entrainement();
							entrainement.numeroPerso = StoredData.numeroPerso;
							entrainement.tempsEntraintementMax = 30/accelerer;
							entrainement.tempsEntraintement = entrainement.tempsEntraintementMax;
							entrainement.typePerso = type;
							listEntraintement.Add(entrainement);
						}
					}
				break;
				
				// Brut
				case 3 :
					if (ressourceOR >= 400 && ressourceBOIS >= 20) {
						nbBrut++;
						ressourceOR-=400;
						ressourceBOIS-=20;
						if(isVillageStatic) {
							GestionInternet.EntrainerPerso(type);
						}
						else {
							Entrainement entrainement = new Entrainement();
							entrainement.numeroPerso = StoredData.numeroPerso;
							entrainement.tempsEntraintementMax = 45/accelerer;
							entrainement.tempsEntraintement = entrainement.tempsEntraintementMax;
							entrainement.typePerso = type;
							listEntraintement.Add(entrainement);
						}
					}
				break;
				
				// Gort
				case 4 :
					if (ressourceOR >= 1000 && ressourceBOIS >= 100) {
						nbGort++;
						ressourceOR-=1000;
						ressourceBOIS-=100;
						if(isVillageStatic) {
							GestionInternet.EntrainerPerso(type);
						}
						else {
							Entrainement entrainement = new Entrainement();
							entrainement.numeroPerso = StoredData.numeroPerso;
							entrainement.tempsEntraintementMax = 60/accelerer;
							entrainement.tempsEntraintement = entrainement.tempsEntraintementMax;
							entrainement.typePerso = type;
							listEntraintement.Add(entrainement);
                        }
					}
				break;
				
				// Tank
				case 5 :
					if (ressourceOR >= 2250 && ressourceBOIS >= 100) {
						nbTank++;
						ressourceOR-=2250;
						ressourceBOIS-=100;
						if(isVillageStatic) {
							GestionInternet.EntrainerPerso(type);
						}
						else {
							Entrainement entrainement = new Entrainement();
							entrainement.numeroPerso = StoredData.numeroPerso;
							entrainement.tempsEntraintementMax = 120/accelerer;
							entrainement.tempsEntraintement = entrainement.tempsEntraintementMax;
							entrainement.typePerso = type;
							listEntraintement.Add(entrainement);
						}
					}
				break;
				
				// Spy
				case 6 :
					if (ressourceOR >= 225) {
						nbSpy++;
						ressourceOR-=225;
						if(isVillageStatic) {
							GestionInternet.EntrainerPerso(type);
						}
						else {
							Entrainement entrainement = new Entrainement();
							entrainement.numeroPerso = StoredData.numeroPerso;
							entrainement.tempsEntraintementMax = 30/accelerer;
							entrainement.tempsEntraintement = entrainement.tempsEntraintementMax;
							entrainement.typePerso = type;
							listEntraintement.Add(entrainement);
						}
					}
				break;
				
				// Mage
				case 7 :
					if (ressourceOR >= 2400 && ressourceBOIS >= 50) {
						nbMage++;
						ressourceOR-=2400;
						ressourceBOIS-=50;
						if(isVillageStatic) {
							GestionInternet.EntrainerPerso(type);
						}
						else {
							Entrainement entrainement = new Entrainement();
							entrainement.numeroPerso = StoredData.numeroPerso;
							entrainement.tempsEntraintementMax = 120/accelerer;
							entrainement.tempsEntraintement = entrainement.tempsEntraintementMax;
							entrainement.typePerso = type;
							listEntraintement.Add(entrainement);
						}
					}
				break;
				
				// Kaz
				case 8 :
					if (ressourceOR >= 2000 && ressourceBOIS >= 50) {
						nbKaz++;
						ressourceOR-=2000;
						ressourceBOIS-=50;
						if(isVillageStatic) {
							GestionInternet.EntrainerPerso(type);
						}
						else {
							Entrainement entrainement = new Entrainement();
							entrainement.numeroPerso = StoredData.numeroPerso;
							entrainement.tempsEntraintementMax = 120/accelerer;
							entrainement.tempsEntraintement = entrainement.tempsEntraintementMax;
							entrainement.typePerso = type;
							listEntraintement.Add(entrainement);
						}
					}
				break;
				
			}
		}
    }
	
	/// <summary>
	/// Update hides the building canvases on its next 0.2 s tick once this flag is false.
	/// </summary>
	public void FermerInfoBatiment() {
		AfficherInfoBatiment = false;
		SoundManager.playClic2();
	}
	
	// Ferme le menu de fin
	public void FermerWIN() {
		menuWIN.SetActive(false);
		SoundManager.playClic2();
	}
	
	// Ferme le menu de fin
	public void FermerLOST() {
		menuLOST.SetActive(false);
		SoundManager.playClic2();
	}

	//
	// Gestion des constructions
	//
	public void construireHute() {
		// nbHuteMaxi is 4, and on level 1 Start presets nbHute to 3, so the tutorial level allows
		// exactly one more hut.
		if(nbHuteMaxi > nbHute) {
			SoundManager.playClic2();
			construire(1);
		}
	}
	public void construireSawMill() {
		if(sawmill<1) {
			SoundManager.playClic2();
			construire(2);
		}
	}
	public void construireTower() {
		if(nbTowerMaxi > nbTower) {
			SoundManager.playClic2();
			construire(3);
		}
	}
	public void construireForge() {
		if(forge<1) {
			SoundManager.playClic2();
			construire(4);
		}
	}
	public void construireChaudron() {
		if(chaudron<1) {
			SoundManager.playClic2();
			construire(5);
		}
	}
	
	//
	// Gestion des Entrainements
	//
	public void ajouterEntraintementPeon() {
		// Each button passes a type code that matches the cases in entrainer and the spawn switch
		// in GestionBatiment.
		entrainer(0);
	}
	
	public void ajouterEntraintementWarrior() {
		entrainer(1);
	}

	public void ajouterEntraintementArcher() {
		entrainer(2);
	}
	
	public void ajouterEntraintementBrut() {
		entrainer(3);
	}
	
	public void ajouterEntraintementGort() {
		entrainer(4);
	}
	
	public void ajouterEntraintementTank() {
		entrainer(5);
	}
	
	public void ajouterEntraintementSpy() {
		entrainer(6);
	}
	
	public void ajouterEntraintementMage() {
		entrainer(7);
	}
	
	public void ajouterEntraintementKaz() {
		entrainer(8);
	}
	
	
	
	//
	// Gestion des doublons de demandes de destinations pour éviter un scintillement des personnages
	//
	public static void viderListDestination() {
        listIDDestination.Clear();
	}
	/// <summary>
	/// Removes the throttle entries whose ID matches, so the next demanderDestination call for that
	/// ID registers it again.
	/// </summary>
	public static void supprimerDemandeDestination(int ID) {
        int i = 0;
		for (i = 0; i < listIDDestination.Count; i++) {
			if (listIDDestination [i].ID == ID) {
				listIDDestination.RemoveAt(i);
			}
		}
    }
	/// <summary>
	/// Permission throttle. The first call for an ID adds an inactive entry and returns false.
	/// Update marks up to min(fps/2, 30) entries active each frame, and a later call that finds its
	/// entry active removes it and returns true. At 40 fps up to 20 IDs are allowed per frame. fps
	/// stays 0 for the first seconds, so no entry becomes active then.
	/// </summary>
	public static bool demanderDestination(int ID) {
		bool fin = false;
        for (int i = 0; i < listIDDestination.Count; i++) {
			if (listIDDestination [i].ID == ID) {
				fin = true;
				if(listIDDestination [i].actif) {
					listIDDestination.RemoveAt(i);
					return true;
				}
				else {
					return false;
				}
			}
		}

		if (!fin) {
			GestionDestination destination = new GestionDestination();
			destination.ID = ID;
			destination.actif = false;
			listIDDestination.Add (destination);
		}
		else {
			DebugConsole.Log ("Pas possible :" + listIDDestination.Count + " " + ID);
		}
		return false;
	}

    // Tutorial
    string tuto0 = string.Empty;
    string tuto1 = string.Empty;
    string tuto2 = string.Empty;
    string tuto3 = string.Empty;
    string tuto4 = string.Empty;
    string tuto5 = string.Empty;
    string tuto6 = string.Empty;
    string tuto7 = string.Empty;
    string tuto8 = string.Empty;
    string tuto9 = string.Empty;
    string tuto10 = string.Empty;
    string tuto11 = string.Empty;
    string tuto12 = string.Empty;
    string tuto13 = string.Empty;
    string tuto14 = string.Empty;
    string tuto15 = string.Empty;

    // Initialisation des textes
    private void InitTutorial ()
    {
        // Only level 1 fills the texts. On other levels every tutorial string stays empty. langue
        // 1, 2 and 3 select French, Russian and Spanish, and any other value selects English.
        if (niveau == 1)
        {
            if (langue == 1)
            { //FR
                tuto0 = "Creer un Peon";
                tuto1 = "Toucher le Peon avec votre doigts pour le selectionner";
                tuto2 = "Double cliquer sur l'ecran pour y envoyer votre Peon";
                tuto3 = "Trouver une mine avec votre Peon";
                tuto4 = "Creer un nouveau Peon";
                tuto5 = "Selectionner votre nouveau Peon et double cliquer sur un arbre";
                tuto6 = "Pour selectionner plusieurs unites, toucher l'ecran avec un doigt 0.5s puis déplacez votre doigts";
                tuto7 = "Deplacer maintenant votre doigts pour agrandir la selection";
                tuto8 = "Double cliquer sur l'ecran pour envoyer vos unites";
                tuto9 = "Fabriquez une Hute";
                tuto10 = "Confirm pour valider";
                tuto11 = "Construisez la Sawmill pour debloquer l Archer";
                tuto12 = "Construisez la Forge pour débloquer Gort et Brut";
                // An empty text clears the instruction line when Update reaches step 13.
                tuto13 = string.Empty;
            }
            else if (langue == 2)
            { //RU
                tuto0 = "Создать Peon";
                tuto1 = "нажать на Peon чтобы его выбрать";
                tuto2 = "двойной клик на экране чтобы указать место назначения";
                tuto3 = "наити Mine  с вашим Peon";
                tuto4 = "Создать новый Peon";
                tuto5 = "Выбрать ваш новый Peon двойной клик по дереву";
                tuto6 = "чтобы выбрать несколько единиц, нажмите на экран 0.5s";
                tuto7 = "переместить ваш палец чтобы увеличить выбранное";
                tuto8 = "двойной клик на экране чтобы выбрать место назначения";
                tuto9 = "построить новый Hute";
                tuto10 = "подтвердить положение вашего Hute";
                tuto11 = "построить Sawmill чтобы открыть Archer";
                tuto12 = "построить Forge чтобы открыть Brut и Gort";
                tuto13 = string.Empty;
            }
            else if (langue == 3)
            { //ESP
                tuto0 = "Crear Peon";
                tuto1 = "Toque el Peon con los dedos para seleccionar el";
                tuto2 = "Haga doble clic en la pantalla para enviar su Peon";
                tuto3 = "Encuentra una mina con su Peon";
                tuto4 = "Crear un nuevo Peon";
                tuto5 = "Seleccione su Peon y haga doble clic en un árbol";
                tuto6 = "Para seleccionar varias unidades, toque la pantalla con un dedo 0.5s luego mover los dedos";
                tuto7 = "Ahora mover los dedos para ampliar la selección";
                tuto8 = "Haga doble clic en la pantalla para enviar sus unidades";
                tuto9 = "Haciendo una Hutte";
                tuto10 = "Confirmar para validar";
                tuto11 = "Construir Sawmill para desbloquear el Archer";
                tuto12 = "Construir Forge para desbloquear el Gort and Brut";
                tuto13 = string.Empty;
            }
            else
            { //EN
                tuto0 = "Create a Peon";
                tuto1 = "Tap on the Peon to select it";
                tuto2 = "Double clic on Map to select the destination";
                tuto3 = "Find a Mine with your Peon";
                tuto4 = "Create a new Peon";
                tuto5 = "Select your new Peon and double clic on a Tree";
                tuto6 = "To select multiple units, touch the screen 0.5s";
                tuto7 = "Move your finger to enlarge the selection";
                tuto8 = "Double clic on Map to select the destination";
                tuto9 = "Build a new Hute";
                tuto10 = "Confirm to place your Hute";
                tuto11 = "Build a Sawmill to unlock Archer";
                tuto12 = "Build a Forge to unlock Brut and Gort";
                tuto13 = string.Empty;
            }
        }
    }

    //
    // Bouton pour valider la construction
    //
	GameObject btnConfirm;
	GameObject buildable;
	/// <summary>
	/// ConfirmBuild does nothing while this is false, so placement waits until the marker reports a
	/// free area.
	/// </summary>
	public static bool cleanArea = false;
	
	// Lien vers les prefabs de construction
	public GameObject PrefabTower;
	public GameObject PrefabHute;
	public GameObject PrefabSawMill;
	public GameObject PrefabForge;
	public GameObject PrefabChaudron;
	
	/// <summary>
	/// x and y hold the world x and z of the placement. ConfirmBuild supplies the height.
	/// </summary>
	public static Vector2 buildPos;

	void Start () {
		
		// Selects whether the stats line is shown. The assignment after this test sets it to true
		// in every case.
		if (StoredData.debug || Application.platform == RuntimePlatform.WindowsEditor) {
			afficherStat =true;
		}
		else {
			afficherStat =false;
		}
        afficherStat =true;
		Screen.fullScreen = true;
		
		BuildBat=0;
		
		// Looks the loading overlay up by name when the inspector left it empty, then hides it.
		// ReturnToMenu shows it again while the next scene loads.
		if(LoadCanvas==null) {
			LoadCanvas = GameObject.Find ("LoadCanvas");
		}
		if(LoadCanvas!=null) {
			LoadCanvas.SetActive(false);
		}
		
        // Init la classe d'affichage des stats
        if (txtFPS==null) {
			GameObject tmpChiffre = GameObject.Find ("txtFPS");
			if (tmpChiffre != null) {
				if(afficherStat) {
					tmpChiffre.SetActive(true);
					txtFPS = tmpChiffre.GetComponent<Text>();
					txtFPS.text = "FPS";
				}
				else {
					tmpChiffre.SetActive(false);
				}
			}
		}
		if (txtGrp1==null) {
			GameObject txtGrp1Obj = GameObject.Find ("txtGrp1");
			if (txtGrp1Obj  != null) {
				txtGrp1 = txtGrp1Obj.GetComponent<Text>();
				txtGrp1.text = "-";
			}
		}
		if (txtGrp2==null) {
			GameObject txtGrp2Obj = GameObject.Find ("txtGrp2");
			if (txtGrp2Obj  != null) {
				txtGrp2 = txtGrp2Obj.GetComponent<Text>();
				txtGrp2.text = "-";
			}
		}
		if (txtGrp3==null) {
			GameObject txtGrp3Obj = GameObject.Find ("txtGrp3");
			if (txtGrp3Obj  != null) {
				txtGrp3 = txtGrp3Obj.GetComponent<Text>();
				txtGrp3.text = "-";
			}
		}

		actif = true;
        // Only village scenes clear the shared statics here.
        if(isVillage || isVillageEnemy) {
            ResetPartie ();
		}
		if(isVillage) {
			InfoAttack.SetActive(false);
		}

		lastTouch = 0;
		
		logSent = false;
	

    	nbEnemySetDestination = 0;
    	
    	isVillageEnemyOK = false;
    	isTroupeOK = false;

    	// Copies the inspector flags for static callers such as entrainer and ConfirmBuild, which
    	// cannot read instance fields.
    	isVillageStatic = isVillage;
    	isVillageEnemyStatic = isVillageEnemy;
	    if (isVillage) {//village
	    	UIAttackButton = GameObject.Find("ButtonAttack").GetComponent<Button>();
        	fin = 0;
        	// Opens the naming panel while the stored village name is still the default prompt.
        	if(StoredData.villageName.Equals("ENTER YOUR NAME")) {
        		VillageName.SetActive(true);
        	}
        	else {
        		VillageName.SetActive(false);
        	}
        }
        else {
	        fin = 0;
	        // Starting hut count: 3 on the tutorial level and 1 on other levels. Level 2 also
	        // starts with one tower counted.
	        if(niveau == 1) {
	        	nbHute = 3;
	        }
	        else {
	        	nbHute = 1;
	        }
	        if(niveau == 2) {
	        	nbTower = 1;
	        }
        } // village
    	
    	// Both placement objects are looked up by name and hidden until construire shows them. The
    	// lookups run while the objects are still active, because GameObject.Find only returns
    	// active objects.
    	if(btnConfirm==null) {
    		btnConfirm=GameObject.Find("btnConfirm");
		}
		if(btnConfirm!=null) {
			btnConfirm.SetActive(false);
		}
		if(buildable==null) {
    		buildable=GameObject.Find("Buildable");
		}
		if(buildable!=null) {
			buildable.SetActive(false);
		}
    
    	timeSinceBegin = 0;
		GestionMusique.askMusique = 2;
		lancerAttaque = false;
		
		// Recupération et hauteur de la camera
	    if (myCamera == null) {
	        myCamera = GameObject.Find ("Main Camera").transform;
	    }
	    height = Screen.height;
	    width = Screen.width;
	   
	   	// recupération et calcul de la hauteur des batiments
	    if (textCanvas == null) {
	        textCanvas = GameObject.Find ("TextToDisplay");
	    }
		if (textFin == null) {
	        textFin = GameObject.Find ("TextFinPartie");
	    }
		if(doigtMenuOrc==null) {
			doigtMenuOrc = GameObject.Find ("DoigtMenuOrc");
        }
        if(doigtMenuBatiment==null) {
        	doigtMenuBatiment = GameObject.Find ("DoigtMenuBatiment");
        }
        if(doigtPeon==null) {
        	doigtPeon = GameObject.Find ("DoigtPeon");
        }
        if(doigtHute==null) {
        	doigtHute = GameObject.Find ("DoigtHute");
        }
        if(fingerCloseMenuOrc==null) {
        	fingerCloseMenuOrc = GameObject.Find ("FingerClose");
        }
        if(BoutonConstructionTutorial==null) {
        	BoutonConstructionTutorial = GameObject.Find ("ButtonConstruction");
        }
        
        // Prefabs not set in the inspector are loaded from Resources by path. A missing prefab
        // makes ConfirmBuild throw when it instantiates.
        if (PrefabForge==null) {
			PrefabForge = Resources.Load("BatimentPrefab/ForgeTmp", typeof(GameObject)) as GameObject;
		}
		if (PrefabHute==null) {
			PrefabHute = Resources.Load("BatimentPrefab/HuteTmp", typeof(GameObject)) as GameObject;
		}
		if (PrefabSawMill==null) {
			PrefabSawMill = Resources.Load("BatimentPrefab/SawHillTmp", typeof(GameObject)) as GameObject;
		}
		if (PrefabTower==null) {
			PrefabTower = Resources.Load("BatimentPrefab/TowerTmp", typeof(GameObject)) as GameObject;
		}
		if (PrefabChaudron==null) {
			PrefabChaudron = Resources.Load("BatimentPrefab/ChaudronTmp", typeof(GameObject)) as GameObject;
		}

	    // InitTutorial must run before tuto0 is shown. On later levels the step is forced to 100,
	    // which matches no case in the tutorial switch in Update.
	    instruction = textCanvas.GetComponent<Text> ();
        InitTutorial ();
        if (StoredData.tutorial == 0)
        {
            instruction.text = tuto0;
        }
        if (niveau > 1)
        {
			StoredData.tutorial = 100;
        }
        // A level 1 resumed past step 5 keeps the instruction hidden and the team panel and build
        // button visible. Before that step the build button stays hidden.
        if (niveau == 1)
        {
            if (StoredData.tutorial > 5)
            {
                textCanvas.SetActive(false);
                equipe1Tutorial.SetActive(true);
				BoutonConstructionTutorial.SetActive(true);
			}
			else {
				BoutonConstructionTutorial.SetActive(false);
			}
        }

		// The end text object is hidden here. The end of the match is shown through menuWIN and
		// menuLOST.
		finPartie = textFin.GetComponent<Text> ();
		textFin.SetActive (false);
	    // Recupération du menu orcs
	    menuOrc.SetActive(menuOrcActif);
		// Recupération du menu de construction de bâtiment
	    menuConstruction.SetActive(menuConstructionActif);
        // Menu pause
        menuPauseActif = false;
        // Infos des batiments
		BatimentCanvas.SetActive(false);
		QGCanvas.SetActive(false);
		AfficherInfoBatiment = false;
	    
	    if(menuLOST) {menuLOST.SetActive(false);}
		if(menuWIN) {menuWIN.SetActive(false);}
		MenuPause.SetActive (false);


		// Collision des layers.
		Physics.IgnoreLayerCollision (0, 0, true);
		Physics.IgnoreLayerCollision (2, 0, true);
		Physics.IgnoreLayerCollision (0, 2, true);
		Physics.IgnoreLayerCollision (10, 0, true);
		Physics.IgnoreLayerCollision (11, 0, true);
		Physics.IgnoreLayerCollision (8, 10, true);
		Physics.IgnoreLayerCollision (9, 0, true);
		Physics.IgnoreLayerCollision (0, 9, true);
		Physics.IgnoreLayerCollision (10, 8, true);
		Physics.IgnoreLayerCollision (9, 11, true);
		Physics.IgnoreLayerCollision (11, 9, true);
		Physics.IgnoreLayerCollision (10, 10, true);
		Physics.IgnoreLayerCollision (11, 11, true);
		Physics.IgnoreLayerCollision (10, 11, true);
		Physics.IgnoreLayerCollision (17, 11, true);
		Physics.IgnoreLayerCollision (11, 17, true);
		Physics.IgnoreLayerCollision (16, 16, true);
		Physics.IgnoreLayerCollision (16, 8, true);
		Physics.IgnoreLayerCollision (8, 16, true);
		Physics.IgnoreLayerCollision (18, 18, true);
		Physics.IgnoreLayerCollision (18, 9, true);
		Physics.IgnoreLayerCollision (9, 18, true);
		
		// Activation des ticks
		Application.targetFrameRate = 10000;
		// Ecran toujours actif
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		myTransform = transform;
		
		// The rosters are emptied before the search thread is started at the end of Start.
		Equipe1New.Clear ();
		Equipe2New.Clear ();

		// Default spawn coordinates, replaced below by the ZonePerso position.
		posXPerso = 65;
		posZPerso = 61;
		
		if(StoredData.debug) {
			ressourceOR=999999999;
			ressourceBOIS=999999999;
			ressourceFER=0;
			ressourcePIERRE=0;
		}
		
		if(fogwar) {
			fogwar.SetActive(true);
		}
		// The QG is found by tag. Spawning, returnVillage and the camera checks use its position,
		// and a scene without the tag throws here.
		QG = GameObject.FindWithTag("BATCAMP").transform;

        // Remplissage du tableau des arbres
        GameObject[] arbres = GameObject.FindGameObjectsWithTag("Arbres");
        for (int i = 0; i < arbres.Length; i++)
        {
            listArbres.Add(arbres[i].transform);
        }

        // Positionnement du batiment principal	    
	    posXPersoInit = (int)GameObject.Find("ZonePerso").transform.position.x;
	    posXPerso = posXPersoInit;
	    posZPersoInit = (int)GameObject.Find("ZonePerso").transform.position.z;
	    posZPerso = posZPersoInit;

	    // The flag must be true before the thread starts, or its loop would end at once.
	    threadActif = true;
	    
	    // Only non-village scenes start the search thread.
	    if(!isVillage) {
	    	_t1 = new Thread(new ThreadStart(ThreadFunction));
			_t1.Start();
	    	
		}
	}
    /// <summary>
    /// Queues an object once for deferred deactivation by Update.
    /// </summary>
    public static void gestionGameObject_disable (GameObject tmp) {
		if (!listGameObjetADesactiver.Contains(tmp)) {
			listGameObjetADesactiver.Add(tmp);
		}
	}
	
	/// <summary>
	/// Inserts or updates the single request for this ID with the latest position, then returns the
	/// last answer stored for that ID. The first call returns an empty Reponse because the thread
	/// has not answered yet, so answers always lag behind the position sent. null is returned only
	/// after an exception.
	/// </summary>
	public static Reponse rechercheProximite (Vector3 positionObj,int equipeObj,int ID) {
		bool fin = false;
		Reponse rep = new Reponse();
		nbDemande++;
        nbDemandeTotal++;
		
		try
        {
			lock (listDemande)
			{
				fin = false;
				for (int i = 0; i < listDemande.Count; i++)
				{
					if(listDemande[i].ID==ID) {
						listDemande[i].position = positionObj;
						listDemande[i].ID = ID;
						listDemande[i].numEquipe = equipeObj;
						fin = true;
						break;
					}
				}
				
				if(!fin) {
					Demande demande = new Demande();
					demande.position = positionObj;
					demande.ID = ID;
					demande.numEquipe = equipeObj;
					listDemande.Add (demande);
				}
			}
			
			// The two locks are taken one after the other, never nested, so this method cannot
			// deadlock against the thread's nested listReponse then listDemande order.
			lock (listReponse)
            {
				fin = false;
				for (int i = 0; i < listReponse.Count; i++)
				{
					if(listReponse[i].ID==ID) {
						fin = true;
						rep = listReponse[i];
						break;
					}
				} // for
				return rep;
			} // lock
		}
		catch (Exception exc)
        {
			DebugConsole.Log (string.Empty + exc.Message);
		}
		return null;
	}

        // threading variables
    static Vector3 threadVector;
	
	/// <summary>
	/// The search thread. Start creates it and only the threadActif flag stops it.
	/// </summary>
	static Thread _t1;

    public void fermerVillageName(){
    	VillageName.SetActive(false);
    }
    /// <summary>
    /// Toggles the unit menu and always closes the construction menu and both building panels. It
    /// does nothing after the match has ended.
    /// </summary>
    public void inverserMenuOrc() {
		if (fin == 0 || fin == 2) {
			SoundManager.playClic2();
			menuOrcActif = !menuOrcActif;
			// Ajout du menu
		    menuOrc.SetActive(menuOrcActif);
		    // Ajout du menu de construction
		    menuConstructionActif = false;
		    menuConstruction.SetActive(menuConstructionActif);
			// Fermeture des infos de batiments
			AfficherInfoBatiment = false;
			QGCanvas.SetActive(false);
			BatimentCanvas.SetActive(false);
		}
    }
	
	public void attackVillage() {
		StartCoroutine(playSoundThenAttack());
	}
		
	/// <summary>
	/// The 0.1 s wait lets the click sound start before the scene unloads.
	/// </summary>
	private IEnumerator playSoundThenVillage () {
		niveau = 100;
        SoundManager.playClic2();
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel ("Village");
    }
	
	/// <summary>
	/// Level 101 marks the attack scene so that ReturnToMenu can bring the player back. Unit
	/// positions are uploaded before leaving.
	/// </summary>
	private IEnumerator playSoundThenAttack () {
		niveau = 101;
        SoundManager.playClic2();
		GestionInternet.UpdatePositionPerso();
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel ("VillageEnemy");
    }
    
    private IEnumerator playSoundThenLoadMenu () {
        SoundManager.playClic2();
		AdsController.showTopBanner = true;
		if(isVillage) {
			GestionInternet.UpdatePositionPerso();
		}
		yield return new WaitForSeconds(0.1f);
        Application.LoadLevel("Menu");
    }

	public void returnVillage () {
		// Slerp with 0.1 moves the camera part of the way each frame, interpolating both direction
		// and length from the world origin. The height is then pinned to 30.
		myCamera.position = Vector3.Slerp(myCamera.position,new Vector3(QG.position.x+35, 29, QG.position.z-44),0.1f);
		myCamera.position = new Vector3(myCamera.position.x, 30, myCamera.position.z);
		
		// Stops when the camera lies strictly within 1 unit of the target on x and on z, that is x
		// between QG+34 and QG+36 and z between QG-45 and QG-43.
		if(myCamera.position.x < QG.position.x+36) {
			if(myCamera.position.z < QG.position.z-43) {
				if(myCamera.position.x > QG.position.x+34) {
					if(myCamera.position.z > QG.position.z-45) {
						isReturnToVillage = false;
					}
				}
			}
		}
	}

    public void inverserMenuConstruction() {
		// Locked while a paid building waits for ConfirmBuild. This is why construire calls it
		// before setting BuildBat.
		if (BuildBat==0) {
			if (fin == 0 || fin == 2) {
				SoundManager.playClic2();
				menuConstructionActif = !menuConstructionActif;
				//ajout du menu de construction
				menuConstruction.SetActive(menuConstructionActif);
				//fermeture du menu des orcs
				menuOrcActif = false;
				// Ajout du menu
			    menuOrc.SetActive(menuOrcActif);
			    
			    QGCanvas.SetActive(false);
				// Fermeture des infos de batiments
				AfficherInfoBatiment = false;
				
				BatimentCanvas.SetActive(false);
				
				if(menuConstructionActif) {
					// Opening the menu with the camera outside the box from QG-100 to QG+122 on x
					// or from QG-100 to QG+50 on z starts the flight back. For example, x at
					// QG+150 triggers it.
					if(myCamera.position.x>QG.position.x+122 || myCamera.position.z>QG.position.z+50 || myCamera.position.x<QG.position.x-100 || myCamera.position.z<QG.position.z-100) {
						isReturnToVillage=true;
					}
				}
			}
		}
    }
	/// <summary>
	/// Each pass serves only the head request. It scans the opponents of the requester's team,
	/// stores the chosen ID and position in listReponse and removes the request. An empty queue
	/// sleeps 50 ms.
	/// </summary>
	private void ThreadFunction()
	{
		System.Random rnd = new System.Random();
		int etapeThread = 0;
		while (threadActif)
		{
			try
			{
				if (init)
				{
					init = false;
					// The lock order listReponse then listDemande is the same as in ResetPartie
					// and in the answer step below, which keeps the nested locks from deadlocking.
					lock (listReponse) lock (listDemande)
					{
						listDemande.Clear();
						listReponse.Clear();
					}
				}

				nbBoucleThread++;
				// Count is read without a lock. The later locked sections test Count again because
				// ResetPartie may empty the queue between them.
				if (listDemande.Count > 0)
				{
					int i = 0;
					numeroObj = -1;

					nbThreadTraite++;
					nbDemande--;
					threadDistance = 99999;
					threadDistanceTmp = 99999;
					threadVector = Vector3.zero;


					lock (listDemande)
					{
						if (listDemande[0].numEquipe == 1)
						{
							for (i = 0; i < Equipe2New.Count; i++)
							{
								if (Equipe2New[i].actif)
								{
									etapeThread = 2;
									threadDistanceTmp = Vector3.Distance(Equipe2New[i].position, listDemande[0].position);
									etapeThread = 3;
									// Each closer candidate is accepted with only an 80% chance,
									// so the pick is not always the nearest. With candidates at 10
									// and then 5, there is a 4% chance that neither is taken and
									// the answer stays at -1 and Vector3.zero.
									if (threadDistanceTmp<threadDistance && rnd.Next(100)<80)
									{
										threadDistance = threadDistanceTmp;
										threadVector = Equipe2New[i].position;
										numeroObj = Equipe2New[i].ID;
									}

								}
							}
						}
						else
						{
							for (i = 0; i < Equipe1New.Count; i++)
							{
								if (Equipe1New[i].actif)
								{
									etapeThread = 4;
									threadDistanceTmp = Vector3.Distance(Equipe1New[i].position, listDemande[0].position);
									etapeThread = 5;
									if (threadDistanceTmp < threadDistance && rnd.Next(100) < 80)
									{
										threadDistance = threadDistanceTmp;
										threadVector = Equipe1New[i].position;
										numeroObj = Equipe1New[i].ID;
									}
								}
							}
						}

					}
					// Ajout de la reponse.
					int nbRep = -1;

					lock (listReponse)
					{
						lock (listDemande)
						{
							if (listDemande.Count > 0)
							{
								for (i = 0; i < listReponse.Count; i++)
								{
									etapeThread = 6;
									if (listReponse[i].ID == listDemande[0].ID)
									{
										nbRep = i;
										break;
									}
									etapeThread = 7;
								}
								// An existing answer for the ID is updated in place, so
								// listReponse holds one entry per requester.
								if (nbRep > -1)
								{
									listReponse[nbRep].numeroAdversaire = numeroObj;
									listReponse[nbRep].position = threadVector;
									etapeThread = 8;
									listReponse[nbRep].ID = listDemande[0].ID;
									etapeThread = 9;
								}
								else
								{
									Reponse tmpRep = new Reponse();
									tmpRep.numeroAdversaire = numeroObj;
									tmpRep.position = threadVector;
									etapeThread = 10;
									tmpRep.ID = listDemande[0].ID;
									etapeThread = 11;
									listReponse.Add(tmpRep);
								}
							}
						}
					}
					// Suppression de la Demande
					lock (listDemande)
					{
						if (listDemande.Count > 0)
						{
							etapeThread = 12;
							listDemande.RemoveAt(0);
							etapeThread = 13;
						}
					}

					if (threadTiming > 0)
					{
						System.Threading.Thread.Sleep(threadTiming);
					}
				}
				else
				{
					System.Threading.Thread.Sleep(50);
				}
			}
			catch (Exception exc)
			{
				// Only the latest failure is kept. etapeThread records the last step reached,
				// so the log shows where in the pass the exception was thrown.
				message = nbThreadTraite + "#" + etapeThread + "#" + exc.Message + "#" + exc.StackTrace;
			}
		}
	}
	
	private void GestionBatiment() {
		// Training advances only while the unit count is under the cap. Each call takes 1 from the
		// head entry and spawns the unit once the counter is below 0.
		if (listEntraintement.Count > 0 && nbPersoEquipe1<nbPersoMaxi)
		{
		    listEntraintement[0].tempsEntraintement--;
			if (listEntraintement [0].tempsEntraintement < 0)
			{
				// In village scenes no unit is spawned locally, and recupVillage0s is raised.
				if(isVillage) {
					GestionInternet.recupVillage0s = true;
				}
				
				switch (listEntraintement[0].typePerso) {
					case 0: // Peon
						if(!isVillage) {
					    	// The integer overload of Random.Range excludes its maximum, so units
					    	// appear 0 to 9 units along x from the QG and 18 units back on z.
					    	Instantiate (peon, QG.position + new Vector3(UnityEngine.Random.Range (0, 10), 0, -18), myTransform.rotation);
				    	}
				    	nbPeon--;
				    break;
				    
				    case 1: // Warrior
						if(!isVillage) {
							Instantiate (warrior, QG.position + new Vector3(UnityEngine.Random.Range (0, 10), 0, -18), myTransform.rotation);
				    	}
				    	nbWarrior--;
				    break;
				    
				    case 2: // Archer
						if(!isVillage) {
					    	Instantiate (archer, QG.position + new Vector3(UnityEngine.Random.Range (0, 10), 0, -18), myTransform.rotation);
				    	}
				    	nbArcher--;
				    break;
				    
				    case 3: // Brut
						if(!isVillage) {
							Instantiate (brut, QG.position + new Vector3(UnityEngine.Random.Range (0, 10), 0, -18), myTransform.rotation);
				    	}
				    	nbBrut--;
				    break;
				    
				    case 4: //Gort
						if(!isVillage) {
					    	Instantiate (gort, QG.position + new Vector3(UnityEngine.Random.Range (0, 10), 0, -18), myTransform.rotation);
				    	}
				    	nbGort--;
				    break;
				    
				    case 5: //Tank
						if(!isVillage) {
							Instantiate (tank, QG.position + new Vector3(UnityEngine.Random.Range (0, 10), 0, -18), myTransform.rotation);
				    	}
				    	nbTank--;
				    break;
				    
				    case 6: //Spy
						if(!isVillage) {
							Instantiate (spy, QG.position + new Vector3(UnityEngine.Random.Range (0, 10), 0, -18), myTransform.rotation);
				    	}
				    	nbSpy--;
				    break;
				    
				    case 7: //Mage
						if(!isVillage) {
							Instantiate (mage, QG.position + new Vector3(UnityEngine.Random.Range (0, 10), 0, -18), myTransform.rotation);
				    	}
				    	nbMage--;
				    break;
				    
				    case 8: //Kaz
						if(!isVillage) {
							Instantiate (kaz, QG.position + new Vector3(UnityEngine.Random.Range (0, 10), 0, -18), myTransform.rotation);
				    	}
				    	nbKaz--;
				    break;
				}
				
				
				listEntraintement.RemoveAt (0);
			}
		}
		// The head construction entry is removed when its counter reaches exactly 0.
		if (listConstruction.Count > 0) {
		    listConstruction [0].tempsEntraintement--;
		    if (listConstruction [0].tempsEntraintement == 0) {
		    	listConstruction.RemoveAt (0);
		    }
		}
	}
	
	void Update(){
		if (Input.GetKeyDown(KeyCode.Escape)){
			ReturnToMenu();
		}
		if (Input.GetKey(KeyCode.Q)){
			// The screenshot is taken at four times the screen resolution, with a random number in
			// the file name so that earlier files are not overwritten.
			Application.CaptureScreenshot("Screenshot"+UnityEngine.Random.Range (0, 100000000)+ ".png",4);
		}
		if (isReturnToVillage)
		{
			returnVillage();
		}
		frameCount++;
		dt += Time.deltaTime;
        ralentir += Time.deltaTime;
        
		timeSinceBegin+=Time.deltaTime;

		// Activates up to min(fps/2, 30) destination entries per frame, so the number of units
		// allowed to move each frame follows the frame rate.
		for(iDest=0;iDest<listIDDestination.Count;iDest++)
		{
			if(iDest<fps/2 && iDest<30)
			{
				listIDDestination[iDest].actif = true;
			}
		}
        
		if(ralentir > 0.2f) {
			// Boutton d'Attaque
			if(isVillage) {
				// The attack button works only while the village has at least one active combat
				// unit. This test reads UIAttackButton, which Start finds only in village scenes.
				if (nbWarriorActif>0 || nbArcherActif>0 || nbGortActif>0 || nbBrutActif>0 || nbTankActif>0 || nbSpyActif>0 || nbMageActif>0){
					UIAttackButton.interactable = true;
				}
				else {
					UIAttackButton.interactable = false;
				}
			}
			
			
			// Affichage des infos d'un batiment.
			if (AfficherInfoBatiment)
			{
				// If a panel is already open nothing happens, so the sound plays once, when the
				// panel opens.
				if(BatimentCanvas.activeSelf) {
					
				}
				else if(QGCanvas.activeSelf) {
					
				}
				else {
                    SoundManager.playClic2();
                    // typeObjet -1 opens the QG panel. Types 1 to 5 share one building panel that
                    // only changes the title.
                    switch (BatimentActif.GetComponent<ControlBatimentHandler>().typeObjet) {
						case -1 :
							batiment_name.text="QG";
							QGCanvas.SetActive(true);
						break;
						case 1 :
							batiment_name.text="HUTE";
							BatimentCanvas.SetActive(true);
						break;
						case 2 :
							batiment_name.text="SAWMILL";
							BatimentCanvas.SetActive(true);
						break;
						case 3 :
							batiment_name.text="TOWER";
							BatimentCanvas.SetActive(true);
						break;
						case 4 :
							batiment_name.text="FORGE";
							BatimentCanvas.SetActive(true);
						break;
						case 5 :
							batiment_name.text="CHAUDRON";
							BatimentCanvas.SetActive(true);
						break;
					}
				}
			}
			else {
				BatimentCanvas.SetActive(false);
				QGCanvas.SetActive(false);
			}

			if (listGameObjetADesactiver.Count > 0) {
				// A destroyed object tests false, so it is dropped from the queue without being
				// disabled.
				if (listGameObjetADesactiver [0]) {
					listGameObjetADesactiver [0].SetActive (false);
					if(!listGameObjetASupprimer.Contains(listGameObjetADesactiver [0])) {
						listGameObjetASupprimer.Add(listGameObjetADesactiver [0]);
					}
				}
				listGameObjetADesactiver.RemoveAt(0);
			}

            ralentir = 0;
			// Outside villages training advances every 0.2 s. Village scenes advance it in the
			// one-second block.
			if(!isVillage) {
				// Building en construction
			    GestionBatiment();

          		// Shows the text for the current step. Switching a finger to the opposite of its
          		// activeSelf on every tick makes it blink at about 0.2 s. Step 13 saves and jumps
          		// to 21, which no case matches.
          		switch (StoredData.tutorial) {
	              case 0:
	                  instruction.text = tuto0;
	                  if (menuOrc.activeSelf) {
	                      doigtMenuOrc.SetActive(false);
	                      doigtPeon.SetActive(!doigtPeon.activeSelf);
	                  }
	                  else {
	                      doigtMenuOrc.SetActive(!doigtMenuOrc.activeSelf);
	                      doigtPeon.SetActive(false);
	                  }
	                  break;
	              case 1:
	                  instruction.text = tuto1;
	                  doigtPeon.SetActive(false);
	                  doigtMenuOrc.SetActive(false);
	                  if (fingerCloseMenuOrc != null && menuOrc.activeSelf) {
	                      fingerCloseMenuOrc.SetActive(!fingerCloseMenuOrc.activeSelf);
	                  }
	                  break;
	              case 2:
	                  instruction.text = tuto2;
	                  if (fingerCloseMenuOrc != null) {
	                      fingerCloseMenuOrc.SetActive(false);
	                  }
	                  break;
	              case 3:
	                  instruction.text = tuto3;
	                  break;
	              case 4:
	                  instruction.text = tuto4;
	                  if (menuOrc.activeSelf) {
	                      doigtMenuOrc.SetActive(false);
	                      doigtPeon.SetActive(!doigtPeon.activeSelf);
	                  }
	                  else {
	                      doigtMenuOrc.SetActive(!doigtMenuOrc.activeSelf);
	                      doigtPeon.SetActive(false);
	                  }
	                  break;
	              case 5:
	                  instruction.text = tuto5;
	                  doigtPeon.SetActive(false);
	                  doigtMenuOrc.SetActive(false);
	                  break;
	              case 6:
	                  instruction.text = tuto6;
	                  equipe1Tutorial.SetActive (true);
	                  break;
	              case 7:
	                  instruction.text = tuto7;
	                  break;
	              case 8:
	                  instruction.text = tuto8;
	                  break;
	              case 9:
	                  instruction.text = tuto9;
					  BoutonConstructionTutorial.SetActive(true);
	                  if (menuConstruction.activeSelf) {
	                      doigtMenuBatiment.SetActive(false);
	                      doigtHute.SetActive(!doigtHute.activeSelf);
	                  }
	                  else {
	                      doigtMenuBatiment.SetActive(!doigtMenuBatiment.activeSelf);
	                      doigtHute.SetActive(false);
	                  }
	                  break;
	              case 10:
	                  instruction.text = tuto10;
	                  doigtHute.SetActive(false);
	                  doigtMenuBatiment.SetActive(false);
	                  break;
	              case 11:
	                  instruction.text = tuto11;
	                  break;
	              case 12:
	                  instruction.text = tuto12;
	                  break;
	              case 13:
	                  instruction.text = tuto13;
	                  StoredData.save();
	                  StoredData.tutorial = 21;
	                  break;
	          }
				// Jauge de fin de partie.
				if (fin == 1 ) {
					// Moving fin to 99 shows the menu only once. Beating level 3 while maxLevel is
					// 3 saves 4, and only levels 1 to 15 unlock another.
					if (StoredData.tutorial == 12) {
						StoredData.tutorial = 13;
					}
					fin = 99;
					menuWIN.SetActive(true);
					if (niveau >= 1 && niveau <= 15 && StoredData.maxLevel < niveau + 1) {
						StoredData.maxLevel = niveau + 1;
						StoredData.save();
					}
					if(isVillageEnemy) {
						GestionInternet.FinPartie(1);
					}
				}
				if (fin == -1 ) {
					if (StoredData.tutorial == 12) {
						StoredData.tutorial = 13;
					}
					fin = 98;
					menuLOST.SetActive(true);
					if(isVillageEnemy) {
						GestionInternet.FinPartie(-1);
					}
				}
			}

		}
		
		// Runs about once per second. Subtracting 1 from dt at the end keeps the overshoot, so
		// 1.05 leaves 0.05.
		if (dt > 1.0f) {
			
			if(txtGrp1!=null ) {
				txtGrp1.text = string.Empty + MultiSelectToggle.group1.Count;
			}
			if(txtGrp2!=null ) {
				txtGrp2.text = string.Empty + MultiSelectToggle.group2.Count;
			}
			if(txtGrp3!=null ) {
				txtGrp3.text = string.Empty + MultiSelectToggle.group3.Count;
			}
			
        	if(isVillage) {
        		// Consumes the attack notice from GestionInternet once and opens the attack panel.
        		if (GestionInternet.villageAttacked==1) {
					GestionInternet.villageAttacked = 0;
					menuAttack();
				}
        		lastTouch++;
				if (lastTouch == 60)
				{
					Pause();
				}
        	}
	        // batiment ennemy à 0
			if (nbBatimentEquipe2 == 0 && nbPersoEquipe2 == 0 && fin==0) {
				if(isVillageEnemy || isVillage) {
					if(isVillageEnemyOK && isTroupeOK) {
						fin = 1;
					}
				}
				else {
					fin =1;
				}
			}
			// batiment à 0
			if (nbBatimentEquipe1 <= 0 && nbPersoEquipe1 <= 0 && fin == 0)
			{
				if(isVillageEnemy || isVillage) {
					if(isVillageEnemyOK && isTroupeOK) {
						fin = -1;
					}
				}
				else {
					fin =-1;
				}
			}
			// Destroys at most one previously disabled object per second.
			if(listGameObjetASupprimer.Count>0) {
				Destroy(listGameObjetASupprimer[0]);
				listGameObjetASupprimer.RemoveAt(0);
			}
			if(isVillage) {
				GestionBatiment();
			}

			checkIfTimeToAttack();
			
			nbFPS++;
			// Averages start only from the fourth second. fps is frames divided by dt, which is
			// just over 1 s. With a mean of 60 and nbFPS 5, a reading of 50 gives (60×4+50)/5 =
			// 58.
			if(nbFPS>3) {
				fps = (int)(frameCount / dt);
				if (lowFPS > fps) {
					lowFPS = fps;
				}
				if (moyFPS == 0) {
					moyFPS = fps;
				}
				moyFPS = ((moyFPS * (nbFPS - 1)) + fps) / nbFPS;
			}
			
			frameCount = 0;
			dt--;
            try {
                // The counts are copied without a lock, and the catch logs any exception.
                nbEquipe1 = Equipe1New.Count;
                nbEquipe2 = Equipe2New.Count;
            }
            catch (Exception e) {
                DebugConsole.Log(string.Empty + e.Message + string.Empty + e.StackTrace);
            }
            
            if (afficherStat) {
            	if(txtFPS!=null) {
	                txtFPS.text = "FPS:" + fps + " Low:" + lowFPS + " Avg:"+Mathf.Round(moyFPS)+" / Enemy:" + nbEquipe2 + " Ask:" + listDemande.Count + " Rep:" + listReponse.Count +" listDest:"+ listIDDestination.Count + " nbEnemyDest:"+nbEnemySetDestination;
	                // The thread's last error is sent at most once per scene.
	                if (message.Length>0 && !logSent) {
						logSent = true;
						Debug.Log(message);
						StartCoroutine ("envoiLog");
					}
	                
	            }
            }
            
            nbEnemySetDestination = 0;
		}
		
		

	} // fin de update.
	
	IEnumerator envoiLog ()
	{
		// The random tick parameter makes each request URL different.
		string PostInfoUrl = "http://" + GestionInternet.adresseServeur + "/Orcwar/error.php?&tick=" + UnityEngine.Random.Range (0, 100000);
		UnityEngine.Debug.Log("envoiLog");
		WWWForm form = new WWWForm ();
		form.AddField ("uid", StoredData.uid);
		form.AddField ("platform", Application.platform.ToString());
		form.AddField ("niveau", niveau);
		form.AddField ("version", 20150809);
		form.AddField ("message", message);
		// The message is cleared before the request is sent, and the reply is not used.
		message = string.Empty;
		WWW www = new WWW (PostInfoUrl, form);
		yield return www;
		if (www != null && www.error != null){}
		
	}

	public void ConfirmBuild() {
		// Places the building paid for in construire once the area is free. Village scenes ask
		// GestionInternet to build at height 0.1, and other scenes instantiate the prefab at
		// height -6.
		if (BuildBat>0) {
			if(cleanArea) {
				
				if (StoredData.tutorial == 10) {
					StoredData.tutorial = 11;
				}
				
				if (BuildBat==1) {
					if(isVillageStatic) {
						GestionInternet.ConstruireHute(new Vector3(buildPos.x,0.1f,buildPos.y));
					}
					else {
						Instantiate (PrefabHute, new Vector3(buildPos.x, -6f, buildPos.y), PrefabHute.transform.rotation);
					}
				}
				// The one-of-a-kind buildings are checked again here. If the check fails, BuildBat
				// is still cleared below without placing anything.
				if (BuildBat==2 && sawmill<1) {
					if(isVillageStatic) {
						GestionInternet.ConstruireSawMill(new Vector3(buildPos.x,0.1f,buildPos.y));
					}
					else {
						Instantiate (PrefabSawMill, new Vector3(buildPos.x, -6f, buildPos.y), PrefabSawMill.transform.rotation);
					}
				}
				if (BuildBat==3) {
					if(isVillageStatic) {
						GestionInternet.ConstruireTower(new Vector3(buildPos.x,0.1f,buildPos.y));
					}
					else {
						Instantiate (PrefabTower, new Vector3(buildPos.x, -6f, buildPos.y), PrefabTower.transform.rotation);
					}
				}
				if (BuildBat==4 && forge<1) {
					if(isVillageStatic) {
						GestionInternet.ConstruireForge(new Vector3(buildPos.x,0.1f,buildPos.y));
					}
					else {
						Instantiate (PrefabForge, new Vector3(buildPos.x, -6f, buildPos.y), PrefabForge.transform.rotation);
					}
				}
				if (BuildBat==5 && chaudron<1) {
					if(isVillageStatic) {
						GestionInternet.ConstruireChaudron(new Vector3(buildPos.x,0.1f,buildPos.y));
					}
					else {
						Instantiate (PrefabChaudron, new Vector3(buildPos.x, -6f, buildPos.y), PrefabChaudron.transform.rotation);
					}
				}
				
				// Clearing BuildBat unlocks construire and the construction menu again.
				BuildBat = 0;
				btnConfirm.SetActive(false);
				buildable.SetActive(false);
				
			}
		}
	}
	
	// Initialisation des objets dans la game
	public static void ResetPartie()
	{
		// Empties the selection and group sets and every queue, then restores the counters and
		// starting resources: 450 gold and 50 wood, or 5000 of each in debug. BuildBat and
		// lancerAttaque are reset in Start, not here.
		ControlObjHandler.control_handlers.Clear ();
        MultiSelectToggle.currently_selected.Clear();
        MultiSelectToggle.previously_selected.Clear();
        MultiSelectToggle.group1.Clear();
        MultiSelectToggle.group2.Clear();
		MultiSelectToggle.group3.Clear();
		
		dt = 0.0f;
		sawmill = 0;
        forge = 0;
        chaudron = 0;
        nbPersoMaxi=0;
        

	    ralentir = 0.0f;
		frameCount = 0.0f;
		fps = 0;
		lowFPS = 1000;
		moyFPS = 0.0f;
		nbEquipe1 = -1;
		nbEquipe2 = -1;
        

		nbTotal=0;
		threadTiming=3;
		nbFPS=0;
    
    	nbPersoEquipe1=0;
		nbPersoEquipe2=0;
        nbBatimentEquipe1=0;
        nbBatimentEquipe2=0;
        
        fin = 0;

        score = 0;
        unitsLost = 0;
        unitsKilled = 0;
       
        menuOrcActif = false;
   		menuConstructionActif = false;

   		nbHute = 0;
   		nbHuteMaxi=4;
        nbTower = 0;
        nbTowerMaxi=6;
       
		// Takes the same lock order as the search thread, so rosters and queues are emptied while
		// the thread cannot be between its locks.
		lock (listReponse) lock (listDemande)
		{
		Equipe1New.Clear ();
		Equipe2New.Clear ();
		
        listDemande.Clear ();
        
        listReponse.Clear ();
		}
        listGameObjetADesactiver.Clear ();
		listGameObjetASupprimer.Clear ();
		
		listIDDestination.Clear();
		
		listArbres.Clear ();
		
		listNumeroPerso.Clear ();
        listNumeroPersoEnCours.Clear ();
        listNumeroBatiment.Clear ();
        listNumeroBatimentEnemy.Clear ();

        nbDemande = 0;
        nbAgent = 0;

        numeroObj = -1;
        threadDistance = 99999;
        threadDistance2 = 99999;
        threadDistance3 = 99999;
        threadDistanceTmp = 99999;
        
        nbBoucleThread = 0;
        nbThreadTraite = 0;
        nbDemandeTotal = 0;


        listEntraintement.Clear ();
	    listConstruction.Clear ();
		ressourceOR = 450;
		ressourceBOIS = 50;
		ressourceFER = 0;
		ressourcePIERRE = 0;
		if(StoredData.debug) {
			ressourceOR = 5000;
			ressourceBOIS = 5000;
			ressourceFER = 0;
			ressourcePIERRE = 0;
		}
		nbPeon = 0;
		nbWarrior = 0;
		nbArcher = 0;
		nbBrut = 0;
		nbGort = 0;
		nbTank = 0;
		nbSpy = 0;
		nbMage = 0;
		nbKaz = 0;
        
	}

}
