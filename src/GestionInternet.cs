/*
 * Keeps a village game in step with a remote server over UDP. Static entry points called by other
 * game code only set flags, positions or queue entries, and Update turns them into requests on
 * background threads or coroutines. Each kind of request goes to its own port, numeroPort plus an
 * offset from 1 to 9, with its fields joined by '#'. A SocketEnabled token, regained about once a
 * second and spent by each threaded launch, lets at most one of those threads start per tick, in
 * the order of the checks in Update. Worker threads leave replies in string fields, and Update
 * parses them on the main thread, where prefabs can be instantiated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.Threading;
using System.Net.Sockets;
using System.Diagnostics;

/// <summary>
/// MyVillage picks the mode. In one mode the player's own village is polled about every ten seconds
/// and rebuilt from the reply. In the other, an enemy village is loaded once and the player's
/// troops are placed beside it.
/// </summary>
public class GestionInternet : MonoBehaviour
{
	/// <summary>
	/// Receives the text of message once per tick of Update, so errors written by worker threads
	/// reach the screen on the main thread.
	/// </summary>
	public Text txtMessage;
	/// <summary>
	/// Written by the village request threads when a request fails. Update copies it to txtMessage
	/// only while it is non-empty.
	/// </summary>
	private string message = string.Empty;
	/// <summary>
	/// Stays -1 until section 5 of an enemy village reply is parsed. Kill and war-result messages
	/// then carry it as one of their village IDs.
	/// </summary>
	private int villageAdverseID = -1;
	/// <summary>
	/// Set from section 6 of the enemy reply: "NO NAME" for the placeholder, empty or "Empty"
	/// names, otherwise the name prefixed with "NAME:".
	/// </summary>
	public static string villageAdverseName = string.Empty;
	/// <summary>
	/// Filled by killUnite from any thread or script. Update moves the whole batch into
	/// listUniteToKill and clears this list.
	/// </summary>
	private static List<int> uniteToKill = new List<int> ();
	private static List<int> uniteToKillEnemy = new List<int> ();
	/// <summary>
	/// Pending building request. 0 means none, and 1 to 5 select hut, sawmill, tower, forge and
	/// cauldron. Only the last Construire call before the next Update is kept.
	/// </summary>
	private static int typeConstruction = 0;
	/// <summary>
	/// Pending training request. -1 means none, so type 0 is a valid unit type.
	/// </summary>
	private static int typePerso;
	/// <summary>
	/// Set by UpdateBois and consumed by Update, which queues code 1 in listRessourcesToSend.
	/// </summary>
	private static bool recupBois = false;
	/// <summary>
	/// Base port. Village fetch uses +1, building and demolition +2, training +3, resources +4,
	/// positions +5, enemy village +6, unit kills +7 and war result +9.
	/// </summary>
	public static int numeroPort = 9500;
	public static string adresseServeur = "203.0.113.10";
	/// <summary>
	/// A non-zero value is the war outcome given to FinPartie. It makes Update launch
	/// TEnvoyerResultat, which sends it and sets it back to 0.
	/// </summary>
	private static int finGuerre = 0;
	private static bool recupOr = false;
	/// <summary>
	/// Position of the pending building request, read by gestionBatiment when it starts.
	/// </summary>
	private static Vector3 positionConstruction;
	private static int numeroBatiment = 0;
	/// <summary>
	/// Taken from section 8 of the enemy reply and sent back with the war result.
	/// </summary>
	public static int numeroGuerre = 0;
	public static int villageScore = 0;
	public static int villageAdverseScore = 0;
	/// <summary>
	/// Raised by one for each enemy unit spawned from the enemy reply. Update lowers it by the size
	/// of each batch of enemy kills it queues.
	/// </summary>
	public static int villageAdverseNbUnite = 0;
	/// <summary>
	/// Section 6 of the player's own village reply, parsed as an integer. It becomes 0 if the text
	/// is not a number.
	/// </summary>
	public static int villageAttacked = 0;
	public static int villageAdverseOr = 0;
	public static int villageAdverseBois = 0;
	public GameObject loadingScreen;

	/// <summary>
	/// Request token. Update sets it each tick, and each threaded launch clears it, so later checks
	/// in the same tick are skipped. For example, a pending position string and a finished war in
	/// the same tick send the positions first and the result on the next tick.
	/// </summary>
	bool SocketEnabled;
	/// <summary>
	/// Asks Update for a new fetch of the player's village. It is set on start, every ten ticks in
	/// MyVillage mode, after successful actions, and on failed or incomplete replies so the fetch
	/// is retried.
	/// </summary>
	public static bool recupVillage0s; 	
	/// <summary>
	/// Set by UpdatePositionPerso. Update then rebuilds positionPerso once no position send is in
	/// progress.
	/// </summary>
	public static bool updatePositionPerso = false; 	
	/// <summary>
	/// Set in the inspector. True means the player's own village scene, false means the enemy
	/// village scene.
	/// </summary>
	public bool MyVillage = false;
	/// <summary>
	/// Becomes true after a complete enemy reply. No enemy fetch starts after that.
	/// </summary>
	private bool recupVillageEnemyOK = false; 

	private bool recupVillageEnemy = false; 

	/// <summary>
	/// Chooses the parser for the player's village reply: false rebuilds the whole village, true
	/// places only the troops.
	/// </summary>
	private bool recupMyTroupe = false; 

	/// <summary>
	/// True until the first village reply is parsed. Until then, buildings under construction are
	/// loaded and training units are counted, so those counters are raised only once.
	/// </summary>
	private bool recupUniteTmp = true;
	/// <summary>
	/// Seconds since the last tick, reset once it passes 1.
	/// </summary>
	private float dt = 0;
	/// <summary>
	/// Counts ticks. In MyVillage mode it triggers a village fetch at 10 and restarts.
	/// </summary>
	private int recupVillageAuto = 0;
	// Prefabs
	private GameObject PrefabTower;
	private GameObject PrefabHute;
	private GameObject PrefabSawMill;
	private GameObject PrefabForge;
	private GameObject PrefabChaudron;

	Stopwatch sw;
	
	// Threads System
	Thread _EnvoyerRessources;
	/// <summary>
	/// Each worker thread has a busy flag. Update sets it before starting the thread, and the
	/// thread clears it when done, so no second thread of that kind starts while one runs.
	/// </summary>
	bool TEnvoyerRessourceActif = false;
	/// <summary>
	/// Resource codes waiting to be sent: 0 for gold, 1 for wood. Only the head is sent, and it is
	/// removed only after a valid reply.
	/// </summary>
	List<int> listRessourcesToSend = new List<int> ();
	Thread _EnvoyerResultat;
	bool TEnvoyerResultatActif = false;
	/// <summary>
	/// Pending serialized positions of the player's units. Non-empty means a send is due, and
	/// TEnvoyerPositionPerso empties it once sent.
	/// </summary>
	string positionPerso = string.Empty;
	Thread _EnvoyerPositionPerso;
	bool TEnvoyerPositionActif = false;
	/// <summary>
	/// Work queue for enemy kills that TKillUniteEnemy drains one entry per run. It is fed from
	/// uniteToKillEnemy by Update.
	/// </summary>
	List<int> listUniteToKillEnemy = new List<int> ();
	List<int> listUniteToKill = new List<int> ();
	Thread _KillUnite;
	Thread _KillUniteEnemy;
	bool TKillUniteActif = false;
	bool TKillUniteEnemyActif = false;
	Thread _RecupVillage;
	bool TRecupVillageActif = false;
	Thread _RecupVillageEnemy;
	bool TRecupVillageEnemyActif = false;
	/// <summary>
	/// Raw reply to the latest village fetch, left by the worker thread for Update to parse. It is
	/// emptied at the start of parsing.
	/// </summary>
	string retourRecupVillage = string.Empty;
	string retourRecupVillageEnemy = string.Empty;


	
	// Start
	void Start ()
	{
		// Static fields keep their values after this component is gone, so the war and enemy state
		// of an earlier scene is cleared here.
		finGuerre = 0;
		numeroBatiment = 0;
		villageAdverseScore = 0;
		villageScore = 0;
		villageAdverseNbUnite = 0;
		villageAdverseName = string.Empty;
		villageAdverseOr = 0;
		villageAdverseBois = 0;

		sw = new Stopwatch ();
		
		// The loading screen stays up until the village replies have been parsed.
		if (loadingScreen) {
				loadingScreen.SetActive (true);
		}
		// Start runs before this component's first Update, so StoredData is initialised before any
		// request reads its identifiers.
		StoredData.init ();
		typeConstruction = 0;
		typePerso = -1;
		positionConstruction = new Vector3 ();
		recupUniteTmp = true;
		dt = 0;
	
		// Lets the first frame launch a request without waiting a whole second.
		SocketEnabled = true;

		// Own village mode fetches the full village. Enemy mode fetches the enemy village and also
		// the player's village for its troops.
		if (MyVillage) {			
			recupVillage0s = true;
			recupMyTroupe = false;
		} else {
			recupVillageEnemy = true;
			recupMyTroupe = true;
			recupVillage0s = true;
		}

		recupBois = false;
		recupOr = false;
		updatePositionPerso = false; 
		// Prefabs for buildings placed by gestionBatiment while the server has not yet confirmed
		// them. Each is loaded only once per component.
		if (PrefabForge == null) {
			PrefabForge = Resources.Load ("BatimentPrefab/ForgeTmp", typeof(GameObject)) as GameObject;
		}
		if (PrefabHute == null) {
			PrefabHute = Resources.Load ("BatimentPrefab/HuteTmp", typeof(GameObject)) as GameObject;
		}
		if (PrefabSawMill == null) {
			PrefabSawMill = Resources.Load ("BatimentPrefab/SawHillTmp", typeof(GameObject)) as GameObject;
		}
		if (PrefabTower == null) {
			PrefabTower = Resources.Load ("BatimentPrefab/TowerTmp", typeof(GameObject)) as GameObject;
		}
		if (PrefabChaudron == null) {
			PrefabChaudron = Resources.Load ("BatimentPrefab/ChaudronTmp", typeof(GameObject)) as GameObject;
		}
	}

	// Update
	void Update ()
	{
		// Accumulates frame time to run the once-a-second block below.
		dt += Time.deltaTime;
		
		// A tick happens after more than one second. Ten ticks, the auto-refresh period, therefore
		// take a little over ten seconds.
		if (dt > 1) {	
			if(message.Length>0){
				txtMessage.text=message;
			}
			dt = 0;
			// The token returns each tick, so threaded requests are spaced by roughly a second.
			SocketEnabled = true;
			recupVillageAuto++;

			// Only the own-village scene refreshes itself periodically. The enemy scene fetches
			// once.
			if(MyVillage && recupVillageAuto==10){
				recupVillageAuto = 0;
				recupVillage0s = true;
			}
		}

		// A new position snapshot is taken only after the previous one has been handed to a
		// thread, so snapshots are not overwritten before sending.
		if (updatePositionPerso && !TEnvoyerPositionActif && positionPerso.Length == 0) {
			updatePositionPerso = false;
			UpdatePositionPersos();
		}
		
		// Positions take the token before every other request kind.
		if (SocketEnabled && !TEnvoyerPositionActif && positionPerso.Length > 0) {
			SocketEnabled = false;
			TEnvoyerPositionActif = true;
			_EnvoyerPositionPerso = new Thread(new ThreadStart (TEnvoyerPositionPerso));
			_EnvoyerPositionPerso.Start();
		}
		
		// The war result is sent once finGuerre is non-zero, whatever MyVillage is.
		if (SocketEnabled && !TEnvoyerResultatActif && finGuerre!=0) {
			SocketEnabled = false;
			TEnvoyerResultatActif = true;
			_EnvoyerResultat = new Thread(new ThreadStart (TEnvoyerResultat));
			_EnvoyerResultat.Start();
		}
		
		// Own unit kills are sent one per thread run. A failed send keeps the entry at the head
		// for the next tick.
		if (SocketEnabled && !TKillUniteActif && listUniteToKill.Count > 0) {
			SocketEnabled = false;
			TKillUniteActif = true;
			_KillUnite = new Thread(new ThreadStart (TKillUnite));
			_KillUnite.Start();
		}
		
		if (SocketEnabled && !TKillUniteEnemyActif && listUniteToKillEnemy.Count > 0) {
			SocketEnabled = false;
			TKillUniteEnemyActif = true;
			_KillUniteEnemy = new Thread(new ThreadStart (TKillUniteEnemy));
			_KillUniteEnemy.Start();
		}
		
		// The flags are turned into queue entries every frame, with no token needed, so a gold
		// request is not lost while another request holds the token.
		if (recupOr) {
			recupOr = false;
			lock (listRessourcesToSend) {
				listRessourcesToSend.Add (0);
			}
		}
		
		if (recupBois) {
			recupBois = false;
			lock (listRessourcesToSend) {
				listRessourcesToSend.Add (1);
			}
		}
		
		// One resource code is sent per thread run. Two queued codes need at least two ticks.
		if (SocketEnabled && listRessourcesToSend.Count > 0 && !TEnvoyerRessourceActif) {
			SocketEnabled = false;
			TEnvoyerRessourceActif = true;
			_EnvoyerRessources = new Thread (new ThreadStart (TEnvoyerRessources));
			_EnvoyerRessources.Start ();
		}

		// The flag is cleared when the fetch starts. The thread sets it again if the reply fails
		// or is incomplete, which makes Update retry.
		if (recupVillage0s && SocketEnabled && !TRecupVillageActif) {
			SocketEnabled = false;
			recupVillage0s = false;
			TRecupVillageActif = true;
			_RecupVillage = new Thread (new ThreadStart (TRecupVillage));
			_RecupVillage.Start ();
		}
		
		// Replies are parsed only after the fetch thread has finished writing them. Which parser
		// runs depends on recupMyTroupe.
		if (!TRecupVillageActif && retourRecupVillage.Length > 0 && !recupMyTroupe) {
			traiterRecupVillage ();
		}

		if (!TRecupVillageActif && retourRecupVillage.Length > 0 && recupMyTroupe == true) {
			traiterRecupUnite ();
		}
		
		// Enemy fetches stop once one complete reply has been received.
		if (recupVillageEnemy && SocketEnabled && !TRecupVillageEnemyActif && !recupVillageEnemyOK) {
			SocketEnabled = false;
			recupVillageEnemy = false;
			TRecupVillageEnemyActif = true;
			_RecupVillageEnemy = new Thread (new ThreadStart (TRecupVillageEnemy));
			_RecupVillageEnemy.Start ();
		}
		
		// Parsing empties the reply, so each enemy reply is handled once.
		if (!TRecupVillageEnemyActif && retourRecupVillageEnemy.Length > 0) {
			traiterRecupVillageAdverse ();
		}
		
		
		
		// Coroutines are started by name, with the pending type as their single argument. The
		// request is then cleared so it starts only once.
		if (typeConstruction > 0) {
			StartCoroutine ("gestionBatiment", typeConstruction);
			typeConstruction = 0;
		}
		// Compared with -1 because unit type 0 is valid.
		if (typePerso > -1) {
			StartCoroutine ("gestionPerso", typePerso);
			typePerso = -1;
		}
		// Kills are queued here and sent one at a time by TKillUnite.
		if (uniteToKill.Count > 0) {
			lock (listUniteToKill) {
				listUniteToKill.AddRange (uniteToKill);
			}
			uniteToKill.Clear ();
		}
		// The enemy unit count drops as soon as kills are queued, before the server has answered.
		if (uniteToKillEnemy.Count > 0) {
			villageAdverseNbUnite -= uniteToKillEnemy.Count;
			lock (listUniteToKillEnemy) {
				listUniteToKillEnemy.AddRange (uniteToKillEnemy);
			}
			uniteToKillEnemy.Clear ();
		}
		
	}

	public static void UpdateBois ()
	{
		recupBois = true;
	}
	
	public static void FinPartie (int resultat)
	{
		finGuerre=resultat;
	}

	public static void UpdateOr ()
	{
		recupOr = true;
	}
	// TEnvoyerRessources
	public void TEnvoyerRessources ()
	{
		// Sends the head of the queue as "uid#uidServer#code" and waits for one reply.
		if (listRessourcesToSend.Count > 0) {
			SocketClientUDP socket = new SocketClientUDP ();
			socket.Connect (adresseServeur, numeroPort + 4, 5000);		
			socket.SendUDP (StoredData.uid + "#" + StoredData.uidServer + "#" + listRessourcesToSend [0]);		
			socket.ReceiveUDP ();
			
			// Reset, timeout and empty replies change nothing, so the same code is sent again on
			// the next run.
			if (socket.response.Equals ("ConnectionReset") || socket.response.Equals ("OperationTimeout")) {
			} else if (socket.response.Length == 0) {
			} else {
				// Any other reply removes the code from the queue. Gold is credited only on "0#-"
				// and wood only on "1#-".
				lock (listRessourcesToSend) {
					listRessourcesToSend.RemoveAt (0);
				}
				// A gold request that succeeds adds 100 gold locally and asks for a village fetch,
				// so the server's totals replace the local ones.
				if (socket.response.Equals ("0#-")) { // Reussite, pas besoin de traiter le retour
					GestionJeu.ressourceOR += 100;
					recupVillage0s = true;
				}
				// A wood request that succeeds adds 50 wood.
				if (socket.response.Equals ("1#-")) { // Reussite, pas besoin de traiter le retour
					GestionJeu.ressourceBOIS += 50;
					recupVillage0s = true;
				}
			}
			socket.Close ();
			
			// The busy flag is cleared only after the socket is closed, so the next send opens a
			// new socket.
			TEnvoyerRessourceActif = false;
		}
	}

	// killUnite
	public static void killUnite (int numero, int numeroEquipe)
	{
		// Team number 1 is the player's side. Every other value is treated as the enemy.
		if (numeroEquipe == 1) {
			uniteToKill.Add (numero);
		} else {
			uniteToKillEnemy.Add (numero);
		}
	}
	
	public static void UpdatePositionPerso()
	{
		updatePositionPerso = true;
	}

	// EntrainerPerso
	public static void EntrainerPerso (int type)
	{
		// Training starts on the next Update via gestionPerso. A second call before then replaces
		// the first.
		typePerso = type;
	}
	
	public static void ConstruireHute (Vector3 position)
	{
		// Type codes 1 to 5 here match the switch in gestionBatiment and the negative codes in
		// DetruireBatiment.
		typeConstruction = 1;
		positionConstruction = position;
	}
	
	public static void ConstruireSawMill (Vector3 position)
	{
		typeConstruction = 2;
		positionConstruction = position;	
	}
	
	public static void ConstruireTower (Vector3 position)
	{
		typeConstruction = 3;
		positionConstruction = position;
	}
	
	public static void ConstruireForge (Vector3 position)
	{
		typeConstruction = 4;
		positionConstruction = position;
	}
	
	public static void ConstruireChaudron (Vector3 position)
	{
		typeConstruction = 5;
		positionConstruction = position;
	}
	
	/// <summary>
	/// Runs on the caller's thread and blocks it until ReceiveUDP returns. It returns true when the
	/// reply was neither a socket error nor empty.
	/// </summary>
	public static bool DetruireBatiment (int numeroBat, int type)
	{
		bool OK = false;
		// The building type is negated to mark a demolition on the same port used for building.
		// For example, a tower (3) is sent as "uid#uidServer#-3#numeroBat".
		type = -type;
		SocketClientUDP socket = new SocketClientUDP ();
		socket.Connect (adresseServeur, numeroPort + 2, 5000);		
		socket.SendUDP (StoredData.uid + "#" + StoredData.uidServer + "#" + type + "#" + numeroBat);
		
		socket.ReceiveUDP ();
		
		if (socket.response.Equals ("ConnectionReset") || socket.response.Equals ("OperationTimeout")) {
			UnityEngine.Debug.Log ("Server error");
		} else if (socket.response.Length == 0) {
			UnityEngine.Debug.Log ("Empty");
		} else {
			// Huts and towers are counted, so one is removed. Sawmill, forge and cauldron counters
			// are set to 0, as if there were only one of each.
			OK = true;
			if (type == -1) {//Hute
				GestionJeu.nbHute--;
			}
			if (type == -2) {//SawMill
				GestionJeu.sawmill = 0;
			}
			if (type == -3) {//Tower
				GestionJeu.nbTower--;
			}
			if (type == -4) {//Forge
				GestionJeu.forge = 0;
			}
			if (type == -5) {//Chaudron
				GestionJeu.chaudron = 0;
			}
		}
		socket.Close ();

		return OK;
	}
	
	// UpdatePositionPersos
	public void UpdatePositionPersos ()
	{
		// Every object tagged "Equipe1" is treated as one of the player's units and must carry a
		// ControlObjHandler.
		GameObject[] all = GameObject.FindGameObjectsWithTag ("Equipe1");
		
		positionPerso = string.Empty;

		for (int i=0; i<all.Length; i++) {
			// sorti is 1 for every unit sent here.
			int sorti = 1;
			// Entries are "type;x;y;z;vie;numero;sorti" joined by '!'. Coordinates are multiplied
			// by 10000 and rounded, so x = 12.34567 is sent as 123457. The last entry has no '!'
			// after it, so the receiver's split on '!' yields no empty entry.
			if (i == all.Length - 1) {
				positionPerso = positionPerso + all [i].GetComponent <ControlObjHandler> ().typePersoInt + ";" + Mathf.Round (all [i].transform.position.x * 10000f) + ";" + Mathf.Round (all [i].transform.position.y * 10000f) + ";" + Mathf.Round (all [i].transform.position.z * 10000f) + ";" + all [i].GetComponent <ControlObjHandler> ().vie + ";" + all [i].GetComponent <ControlObjHandler> ().numeroPerso + ";" + sorti;
			} else {
				positionPerso = positionPerso + all [i].GetComponent <ControlObjHandler> ().typePersoInt + ";" + Mathf.Round (all [i].transform.position.x * 10000f) + ";" + Mathf.Round (all [i].transform.position.y * 10000f) + ";" + Mathf.Round (all [i].transform.position.z * 10000f) + ";" + all [i].GetComponent <ControlObjHandler> ().vie + ";" + all [i].GetComponent <ControlObjHandler> ().numeroPerso + ";" + sorti + "!";
			}
		}
		
	}

	/// <summary>
	/// Sends "uidServer#villageAdverseID#numeroGuerre#result" on the war-result port.
	/// </summary>
	private void TEnvoyerResultat ()
	{
		if (finGuerre != 0) {
			UnityEngine.Debug.Log("Thread TEnvoyerResultat finGuerre="+finGuerre);
			SocketClientUDP socket = new SocketClientUDP ();
			socket.Connect (adresseServeur, numeroPort + 9, 10000);		
			socket.SendUDP (StoredData.uidServer + "#" + villageAdverseID + "#" + numeroGuerre + "#" + finGuerre);	
			// finGuerre is cleared before the reply is awaited, so Update does not launch a second
			// send in the meantime. The result is sent only once, whatever the reply.
			finGuerre = 0;	
			socket.ReceiveUDP ();
			UnityEngine.Debug.Log("Thread TEnvoyerResultat response="+socket.response);
			socket.Close ();
			TEnvoyerResultatActif = false;
		}
	}
	
	/// <summary>
	/// Reports one enemy unit killed, taken from the head of listUniteToKillEnemy.
	/// </summary>
	private void TKillUniteEnemy ()
	{

		if (listUniteToKillEnemy.Count > 0) {
			UnityEngine.Debug.Log("Thread listUniteToKillEnemy listUniteToKillEnemy="+listUniteToKillEnemy[0]);
			SocketClientUDP socket = new SocketClientUDP ();
			socket.Connect (adresseServeur, numeroPort + 7, 5000);	
			UnityEngine.Debug.Log(StoredData.uidServer + "#" + villageAdverseID + "#" + listUniteToKillEnemy [0]);
			// Same port and layout as TKillUnite, with the two village IDs in swapped order: the
			// player's server ID first, then the enemy village ID.
			socket.SendUDP (StoredData.uidServer + "#" + villageAdverseID + "#" + listUniteToKillEnemy [0]);	
			socket.ReceiveUDP ();
			
			if (socket.response.Equals ("ConnectionReset") || socket.response.Equals ("OperationTimeout")) {
			} else if (socket.response.Length == 0) {
			} else {
				// The unit is removed from the queue only after a valid reply. Otherwise it is
				// resent on a later tick.
				lock (listUniteToKillEnemy) {
					listUniteToKillEnemy.RemoveAt (0);
				}
			}
			socket.Close ();
			
			TKillUniteEnemyActif = false;
		}		
	}
	/// <summary>
	/// Reports one of the player's units killed, sent as "villageAdverseID#uidServer#numero".
	/// </summary>
	private void TKillUnite ()
	{
		if (listUniteToKill.Count > 0) {
			UnityEngine.Debug.Log("Thread TKillUnite uniteToKill="+listUniteToKill[0]);
			SocketClientUDP socket = new SocketClientUDP ();
			socket.Connect (adresseServeur, numeroPort + 7, 5000);	
			socket.SendUDP (villageAdverseID + "#" + StoredData.uidServer + "#" + listUniteToKill [0]);	
			socket.ReceiveUDP ();
			
			if (socket.response.Equals ("ConnectionReset") || socket.response.Equals ("OperationTimeout")) {
			} else if (socket.response.Length == 0) {
			} else {
				lock (listUniteToKill) {
					listUniteToKill.RemoveAt (0);
				}
			}
			socket.Close ();
			
			TKillUniteActif = false;
		}
	}
	
	// TEnvoyerPositionPerso
	private void TEnvoyerPositionPerso ()
	{

		// Sends the snapshot built by UpdatePositionPersos prefixed by the player's two IDs. The
		// reply is read but not checked.
		SocketClientUDP socket = new SocketClientUDP ();
		socket.Connect (adresseServeur, numeroPort + 5, 5000);		
		socket.SendUDP (StoredData.uid+"#"+StoredData.uidServer+"#"+positionPerso);		
		// The snapshot is cleared right after sending, which lets Update build the next one while
		// this thread still waits for its reply.
		positionPerso = string.Empty;
		socket.ReceiveUDP ();
		socket.Close ();
		
		TEnvoyerPositionActif = false;
	}
	
	// gestionPerso
	IEnumerator gestionPerso (int type)
	{
		// The unit number is raised and saved before the request, so the server receives the new
		// number and a later request never reuses it.
		StoredData.numeroPerso++;
		StoredData.saveVillage ();
		
		SocketClientUDP socket = new SocketClientUDP ();
		socket.Connect (adresseServeur, numeroPort + 3, 5000);		
		// Sends "uid#uidServer#type#numeroPerso" to the training port.
		socket.SendUDP (StoredData.uid + "#" + StoredData.uidServer + "#" + type + "#" + StoredData.numeroPerso);		
		// The reply is awaited on a thread of its own, so the game goes on meanwhile.
		Thread reception = new Thread (new ThreadStart (socket.ReceiveUDP));
		reception.Start ();
		while (reception.IsAlive) {
			yield return null;
		}
		
		if (socket.response.Equals ("ConnectionReset") || socket.response.Equals ("OperationTimeout")) {
		} else if (socket.response.Length == 0) {
		} else {
			// A valid reply triggers a village fetch, and that fetch's reply adds the unit to the
			// training list.
			recupVillage0s = true;
		}
		socket.Close ();
		yield return null;
	}
	
	// gestionBatiment
	IEnumerator gestionBatiment (int type)
	{
		// retour keeps the server's reply, which for a new building is the number the server gave
		// it.
		string retour = string.Empty;
		bool OK = false;
		// This request's position: another one may be made while the reply is awaited.
		Vector3 positionConstruction = GestionInternet.positionConstruction;

		// Coordinates are scaled by 10000 and rounded for the wire, and y is sent although the
		// placed object uses a fixed height.
		string x = string.Empty + Mathf.Round (positionConstruction.x * 10000f);
		string y = string.Empty + Mathf.Round (positionConstruction.y * 10000f);
		string z = string.Empty + Mathf.Round (positionConstruction.z * 10000f);

		SocketClientUDP socket = new SocketClientUDP ();
		socket.Connect (adresseServeur, numeroPort + 2, 5000);		
		// The request carries the local building number as it was before the increment that
		// follows.
		socket.SendUDP (StoredData.uid + "#" + StoredData.uidServer + "#" + type + "#" + x + "#" + y + "#" + z + "#" + StoredData.numeroBatiment);
		StoredData.numeroBatiment++;
		StoredData.saveVillage ();
		Thread reception = new Thread (new ThreadStart (socket.ReceiveUDP));
		reception.Start ();
		while (reception.IsAlive) {
			yield return null;
		}
		
		// Only a reply that is neither a socket error nor empty counts as success.
		if (socket.response.Equals ("ConnectionReset") || socket.response.Equals ("OperationTimeout")) {
			retour = "-1";
		} else if (socket.response.Length == 0) {
			retour = string.Empty;
		} else {			
			retour = socket.response;	
			OK = true;	
			UnityEngine.Debug.Log ("retour=" + retour);
		}
		socket.Close ();

		// The counters are raised only for a building the server took.
		if (OK)
		switch (type) {
		case 1:
			GestionJeu.nbHute ++;
			break;
		case 2:
			GestionJeu.sawmill ++;
			break;
		case 3:
			GestionJeu.nbTower ++;
			break;
		case 4:
			GestionJeu.forge ++;
			break;
		case 5:
			GestionJeu.chaudron ++;
			break;
		case 6:
			break;
		case 7:
			break;
		}

		
		if (OK) {
			if (type == 1) {				
				int numeroBatiment=0;
				// The reply is read as the building's number. If it is not a number, the building
				// gets 0.
				int.TryParse(retour, out numeroBatiment);	
				// The temporary prefab is placed at the requested x and z but at height -6, and
				// the village fetch requested below replaces it with the server's data.
				GameObject hutetmp = Instantiate (PrefabHute, new Vector3 (positionConstruction.x, -6, positionConstruction.z), PrefabHute.transform.rotation)as GameObject;
				hutetmp.GetComponent<GestionBatiment>().numeroBatiment = numeroBatiment;

				positionConstruction = Vector3.zero;
				recupVillage0s = true;
			}
			if (type == 2) {
				int numeroBatiment=0;
				int.TryParse(retour, out numeroBatiment);	
				GameObject sawmilltmp = Instantiate (PrefabSawMill, new Vector3 (positionConstruction.x, -6, positionConstruction.z), PrefabSawMill.transform.rotation)as GameObject;
				sawmilltmp.GetComponent<GestionBatiment>().numeroBatiment = numeroBatiment;

				positionConstruction = Vector3.zero;
				recupVillage0s = true;
			}
			if (type == 3) {		
				int numeroBatiment=0;
				int.TryParse(retour, out numeroBatiment);	
				GameObject towertmp = Instantiate (PrefabTower, new Vector3 (positionConstruction.x, -6, positionConstruction.z), PrefabTower.transform.rotation)as GameObject;
				towertmp.GetComponent<GestionBatiment>().numeroBatiment = numeroBatiment;

				positionConstruction = Vector3.zero;
				recupVillage0s = true;
			}
			if (type == 4) {
				int numeroBatiment=0;
				int.TryParse(retour, out numeroBatiment);	
				GameObject forgetmp = Instantiate (PrefabForge, new Vector3 (positionConstruction.x, -6, positionConstruction.z), PrefabForge.transform.rotation)as GameObject;
				forgetmp.GetComponent<GestionBatiment>().numeroBatiment = numeroBatiment;
				positionConstruction = Vector3.zero;
				recupVillage0s = true;
			}
			if (type == 5) {
				int numeroBatiment=0;
				int.TryParse(retour, out numeroBatiment);	
				GameObject chaudrontmp = Instantiate (PrefabChaudron, new Vector3 (positionConstruction.x, -6, positionConstruction.z), PrefabChaudron.transform.rotation)as GameObject;
				chaudrontmp.GetComponent<GestionBatiment>().numeroBatiment = numeroBatiment;
				positionConstruction = Vector3.zero;
				recupVillage0s = true;
			}
		}
		yield return null;
	}
	
	// TRecupVillage
	public void TRecupVillage ()
	{

		// Asks for the player's whole village, sending both IDs, the village name and the client
		// version.
		SocketClientUDP socket = new SocketClientUDP ();
		socket.Connect (adresseServeur, numeroPort + 1, 10000);		
		socket.SendUDP (StoredData.uid + "#" + StoredData.uidServer + "#" + StoredData.villageName + "#" + StoredData.version);		
		socket.ReceiveUDP ();
		
		// On reset or timeout the fetch is requested again and the maintenance message is shown.
		if (socket.response.Equals ("ConnectionReset") || socket.response.Equals ("OperationTimeout")) {
			recupVillage0s = true;
			message = "Maintenance mode, try later";
		} else if (socket.response.Length == 0) {
			// An empty reply shows an error message with the player's IDs and is not retried.
			message = "Error 2-"+StoredData.uid+"-"+StoredData.uidServer+", contact support@mail.example";
			
		} else {
			lock (retourRecupVillage) {
				retourRecupVillage = socket.response;
				// A complete reply ends with "#-". A cut-off reply is dropped and fetched again,
				// so the parsers only ever see whole replies.
				if (!retourRecupVillage.EndsWith ("#-")) {
					retourRecupVillage = string.Empty;
					recupVillage0s = true;
				}
			}
		}
		
		socket.Close ();
		TRecupVillageActif = false;
	}
	
	// TRecupVillageEnemy
	public void TRecupVillageEnemy ()
	{
		// Asks for the enemy village chosen for this player. Only the player's two IDs are sent.
		UnityEngine.Debug.Log("TRecupVillageEnemy");
		SocketClientUDP socket = new SocketClientUDP ();
		socket.Connect (adresseServeur, numeroPort + 6, 10000);		
		socket.SendUDP (StoredData.uid + "#" + StoredData.uidServer);		
		socket.ReceiveUDP ();
		
		if (socket.response.Equals ("ConnectionReset") || socket.response.Equals ("OperationTimeout")) {
			message = "Maintenance mode, try later";
			// On reset or timeout the enemy fetch is requested again.
			recupVillageEnemy = true;
		} else if (socket.response.Length == 0) {
			message = "Error 4-"+StoredData.uid+"-"+StoredData.uidServer+", contact support@mail.example";
		} else {

			lock (retourRecupVillageEnemy) {
				retourRecupVillageEnemy = socket.response;
				// An incomplete reply is dropped and fetched again. A complete one sets
				// recupVillageEnemyOK, which ends enemy fetching.
				if (!retourRecupVillageEnemy.EndsWith ("#-")) {
					retourRecupVillageEnemy = string.Empty;
					recupVillageEnemy = true;
				} else {
					recupVillageEnemyOK = true;
				}
			}
		}
		
		socket.Close ();
		
		TRecupVillageEnemyActif = false;
	}
	
	// traiterRecupVillage
	void traiterRecupVillage ()
	{
		
		// Sections are split on '#'. Section 0 holds "gold;wood", 1 holds buildings, 2 buildings
		// under construction, 3 units, 4 units in training, 5 the score and 6 villageAttacked.
		string[] batiments = retourRecupVillage.Split (new char[]{'#'});
		
		lock (retourRecupVillage) {
			retourRecupVillage = string.Empty;		
		}
		
		// Fewer than five sections is treated as an unusable reply: nothing changes and the
		// loading screen stays.
		if (batiments.Length > 4) {
			for (int i=0; i<batiments.Length; i++) {
				string[] b = batiments [i].Split (new char[]{';'});
				// The local gold and wood totals are replaced by the server's values, which undoes
				// any local credit made in TEnvoyerRessources.
				if (i == 0) {
					int r_OR, r_BOIS;
					int.TryParse (b [0], out r_OR);
					int.TryParse (b [1], out r_BOIS);
					GestionJeu.ressourceOR = r_OR;
					GestionJeu.ressourceBOIS = r_BOIS;
				}
				if (i == 5) {
					int.TryParse (batiments [i], out villageScore);
				}
				if (i == 6) {
					int.TryParse (batiments [i], out villageAttacked);
				}
				
				// Building entries are "type;x;y;z;…;numero". Field 4 is not read, and coordinates
				// are divided by 10000, so 123457 becomes 12.3457.
				if (i == 1 && batiments [i].Length > 0) {
					string[] bat = batiments [i].Split (new char[]{'!'});
					for (int j=0; j<bat.Length; j++) {
						string[] B = bat [j].Split (new char[]{';'});
						int type_bat, x, y, z, numeroBatiment;
						int.TryParse (B [0], out type_bat);
						int.TryParse (B [1], out x);
						int.TryParse (B [2], out y);
						int.TryParse (B [3], out z);
						int.TryParse (B [5], out numeroBatiment);
						// Buildings already known by number are skipped, so the fetch every ten
						// seconds does not spawn duplicates.
						if (!GestionJeu.listNumeroBatiment.Contains (numeroBatiment)) {
							GestionJeu.listNumeroBatiment.Add (numeroBatiment);
							if (type_bat == 1) { //Type de batiment  - 1 Hute Humain/Orc
								GestionJeu.nbHute ++;
								GameObject prefabBat = Resources.Load ("BatimentPrefab/Hute", typeof(GameObject)) as GameObject;
								GameObject hutetmp = Instantiate (prefabBat, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabBat.transform.rotation)as GameObject;
								hutetmp.GetComponent<ControlBatimentHandler> ().numeroBatiment = numeroBatiment;
							}
							if (type_bat == 2) {
								// A sawmill, forge or cauldron in section 1 also marks that
								// building type as finished in GestionJeu.
								GestionJeu.sawMillTerminer = true;
								GestionJeu.sawmill ++;
								GameObject prefabBat = Resources.Load ("BatimentPrefab/SawHill", typeof(GameObject)) as GameObject;
								GameObject sawmilltmp = Instantiate (prefabBat, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabBat.transform.rotation)as GameObject;
								sawmilltmp.GetComponent<ControlBatimentHandler> ().numeroBatiment = numeroBatiment;
							} //SawMill
							if (type_bat == 3) {
								GestionJeu.nbTower ++;
								GameObject prefabBat = Resources.Load ("BatimentPrefab/Tower", typeof(GameObject)) as GameObject;
								GameObject towertmp = Instantiate (prefabBat, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabBat.transform.rotation)as GameObject;
								towertmp.GetComponent<ControlBatimentHandler> ().numeroBatiment = numeroBatiment;
							} //Tower
							if (type_bat == 4) {
								GestionJeu.forgeTerminer = true;
								GestionJeu.forge ++;
								GameObject prefabBat = Resources.Load ("BatimentPrefab/Forge", typeof(GameObject)) as GameObject;							
								GameObject forgetmp = Instantiate (prefabBat, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabBat.transform.rotation)as GameObject;
								forgetmp.GetComponent<ControlBatimentHandler> ().numeroBatiment = numeroBatiment;
							} //Forge
							if (type_bat == 5) {
								GestionJeu.chaudronTerminer = true;
								GestionJeu.chaudron ++;
								GameObject prefabBat = Resources.Load ("BatimentPrefab/Chaudron", typeof(GameObject)) as GameObject;
								GameObject chaudrontmp = Instantiate (prefabBat, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabBat.transform.rotation)as GameObject;
								chaudrontmp.GetComponent<ControlBatimentHandler> ().numeroBatiment = numeroBatiment;
							}
						}
					}
				}
				// Buildings under construction are loaded only on the first parse and only when
				// the section is longer than 10 characters. They use the temporary prefabs with a
				// GestionBatiment component.
				if (i == 2 && batiments [i].Length > 10 && recupUniteTmp) {
					string[] bat = batiments [i].Split (new char[]{'!'});
					for (int j=0; j<bat.Length; j++) {
						string[] B = bat [j].Split (new char[]{';'});
						int type_bat, x, y, z, numeroBatiment;
						int.TryParse (B [0], out type_bat);
						int.TryParse (B [1], out x);
						int.TryParse (B [2], out y);
						int.TryParse (B [3], out z);
						int.TryParse (B [5], out numeroBatiment);
						if (!GestionJeu.listNumeroBatiment.Contains (numeroBatiment)) {
							GestionJeu.listNumeroBatiment.Add (numeroBatiment);
							if (type_bat == 1) { //Type de batiment  - 1 Hute Humain/Orc
								GestionJeu.nbHute ++;
								GameObject prefabBat = Resources.Load ("BatimentPrefab/HuteTmp", typeof(GameObject)) as GameObject;
								GameObject hutetmp = Instantiate (prefabBat, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabBat.transform.rotation)as GameObject;
								hutetmp.GetComponent<GestionBatiment> ().numeroBatiment = numeroBatiment;
							}
							if (type_bat == 2) {
								GestionJeu.sawmill ++;
								GameObject prefabBat = Resources.Load ("BatimentPrefab/SawHillTmp", typeof(GameObject)) as GameObject;
								GameObject sawmilltmp = Instantiate (prefabBat, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabBat.transform.rotation)as GameObject;
								sawmilltmp.GetComponent<GestionBatiment> ().numeroBatiment = numeroBatiment;
							} //SawMill
							if (type_bat == 3) {
								GestionJeu.nbTower ++;
								GameObject prefabBat = Resources.Load ("BatimentPrefab/TowerTmp", typeof(GameObject)) as GameObject;
								GameObject towertmp = Instantiate (prefabBat, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabBat.transform.rotation)as GameObject;
								towertmp.GetComponent<GestionBatiment> ().numeroBatiment = numeroBatiment;
							} //Tower
							if (type_bat == 4) {
								GestionJeu.forge ++;
								GameObject prefabBat = Resources.Load ("BatimentPrefab/ForgeTmp", typeof(GameObject)) as GameObject;
								GameObject forgetmp = Instantiate (prefabBat, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabBat.transform.rotation)as GameObject;
								forgetmp.GetComponent<GestionBatiment> ().numeroBatiment = numeroBatiment;
							} //Forge
							if (type_bat == 5) {
								GestionJeu.chaudron ++;
								GameObject prefabBat = Resources.Load ("BatimentPrefab/ChaudronTmp", typeof(GameObject)) as GameObject;
								GameObject chaudrontmp = Instantiate (prefabBat, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabBat.transform.rotation)as GameObject;
								chaudrontmp.GetComponent<GestionBatiment> ().numeroBatiment = numeroBatiment;
							} //Chaudron
						}
					}
				}
				// Unit entries are "type;x;y;z;vie;numero;sorti", deduplicated by unit number
				// through GestionJeu.listNumeroPerso.
				if (i == 3 && batiments [i].Length > 0) {
					string[] bat = batiments [i].Split (new char[]{'!'});
					for (int j=0; j<bat.Length; j++) {
						string[] B = bat [j].Split (new char[]{';'});
						int type_perso, x, y, z, numeroPerso;
						int.TryParse (B [0], out type_perso);
						int.TryParse (B [1], out x);
						int.TryParse (B [2], out y);
						int.TryParse (B [3], out z);

						int dejaSorti, vie;
						int.TryParse (B [4], out vie);

						int.TryParse (B [5], out numeroPerso);
						int.TryParse (B [6], out dejaSorti);
						if (!GestionJeu.listNumeroPerso.Contains (numeroPerso)) {
							GestionJeu.listNumeroPerso.Add (numeroPerso);
							if (type_perso == 0) { //Ouvrier
								GameObject prefabPerso = Resources.Load ("PrefabsPerso/AOuvrier", typeof(GameObject)) as GameObject;
								GameObject unite = Instantiate (prefabPerso, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabPerso.transform.rotation)as GameObject;
								unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
								// A worker gets sorted = false for any positive sorti. The other
								// types below need sorti to be exactly 1.
								if (dejaSorti > 0) {
									unite.GetComponent<ControlObjHandler> ().sorted = false;
								}
							}
							if (type_perso == 1) { //Warrior
								GameObject prefabPerso = Resources.Load ("PrefabsPerso/AOrcWarrior1", typeof(GameObject)) as GameObject;
								GameObject unite = Instantiate (prefabPerso, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabPerso.transform.rotation)as GameObject;
								unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
								if (dejaSorti == 1) {
									unite.GetComponent<ControlObjHandler> ().sorted = false;
								}
							}
							if (type_perso == 2) { //Archer
								GameObject prefabPerso = Resources.Load ("PrefabsPerso/AOrcArcher", typeof(GameObject)) as GameObject;
								GameObject unite = Instantiate (prefabPerso, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabPerso.transform.rotation)as GameObject;
								unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso; 
								if (dejaSorti == 1) {									
									unite.GetComponent<ControlObjHandler> ().sorted = false;
								}
							}
							if (type_perso == 3) { //Brut
								GameObject prefabPerso = Resources.Load ("PrefabsPerso/AOrcWarrior2", typeof(GameObject)) as GameObject;
								GameObject unite = Instantiate (prefabPerso, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabPerso.transform.rotation)as GameObject;
								unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
								if (dejaSorti == 1) {
									unite.GetComponent<ControlObjHandler> ().sorted = false;
								}
							}
							if (type_perso == 4) { //Gort
								GameObject prefabPerso = Resources.Load ("PrefabsPerso/AOrcWarrior3", typeof(GameObject)) as GameObject;
								GameObject unite = Instantiate (prefabPerso, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabPerso.transform.rotation)as GameObject;
								unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
								if (dejaSorti == 1) {
									unite.GetComponent<ControlObjHandler> ().sorted = false;
								}
							}
							if (type_perso == 5) { //Tank
								GameObject prefabPerso = Resources.Load ("PrefabsPerso/AOrcTank", typeof(GameObject)) as GameObject;
								GameObject unite = Instantiate (prefabPerso, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabPerso.transform.rotation)as GameObject;
								unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
								if (dejaSorti == 1) {
									unite.GetComponent<ControlObjHandler> ().sorted = false;
								}
							}
							if (type_perso == 6) { //Spy
								GameObject prefabPerso = Resources.Load ("PrefabsPerso/AOrcSpy", typeof(GameObject)) as GameObject;
								GameObject unite = Instantiate (prefabPerso, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabPerso.transform.rotation)as GameObject;
								unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
								if (dejaSorti == 1) {
									unite.GetComponent<ControlObjHandler> ().sorted = false;
								}
							}
							if (type_perso == 7) { //Mage
								GameObject prefabPerso = Resources.Load ("PrefabsPerso/AOrcMage", typeof(GameObject)) as GameObject;
								GameObject unite = Instantiate (prefabPerso, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabPerso.transform.rotation)as GameObject;
								unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
								if (dejaSorti == 1) {
									unite.GetComponent<ControlObjHandler> ().sorted = false;
								}
							}
							if (type_perso == 8) { //Boss
								GameObject prefabPerso = Resources.Load ("PrefabsPerso/AOrcKaz", typeof(GameObject)) as GameObject;
								GameObject unite = Instantiate (prefabPerso, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabPerso.transform.rotation)as GameObject;
								unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
								if (dejaSorti == 1) {
									unite.GetComponent<ControlObjHandler> ().sorted = false;
								}
							}
						}
					}
				}
				// Training entries carry the type in field 0 and the training number in field 5.
				// Each number is added only once through listNumeroPersoEnCours.
				if (i == 4 && batiments [i].Length > 0) {
					
					string[] bat = batiments [i].Split (new char[]{'!'});
					for (int j=0; j<bat.Length; j++) {
						string[] B = bat [j].Split (new char[]{';'});
						int type_perso;
						int.TryParse (B [0], out type_perso);
						int numeroEntrainement;
						int.TryParse (B [5], out numeroEntrainement);
						if (!GestionJeu.listNumeroPersoEnCours.Contains (numeroEntrainement)) { // Perso en cours d'entrainement 
							GestionJeu.listNumeroPersoEnCours.Add (numeroEntrainement);
							switch (type_perso) {
							case 0:
								// The unit counters grow only on the first parse. Later fetches
								// add only new training entries.
								if (recupUniteTmp) {
									GestionJeu.nbPeon ++;
								}
								Entrainement e0 = new Entrainement ();
								// Training lengths set here per type: 15 for type 0; 30 for types
								// 1, 2 and 6; 45 for type 3; 60 for type 4; 120 for types 5, 7 and
								// 8. For example, a type 3 entry starts at 45 of 45.
								e0.tempsEntraintementMax = 15;
								e0.tempsEntraintement = e0.tempsEntraintementMax;	
								e0.typePerso = type_perso;
								GestionJeu.listEntraintement.Add (e0);
								break;
							case 1:
								if (recupUniteTmp) {
									GestionJeu.nbWarrior ++;
								}
								Entrainement e1 = new Entrainement ();
								e1.tempsEntraintementMax = 30;
								e1.tempsEntraintement = e1.tempsEntraintementMax;
								e1.typePerso = type_perso;
								GestionJeu.listEntraintement.Add (e1);
								break;
							case 2:
								if (recupUniteTmp) {
									GestionJeu.nbArcher ++;
								}
								Entrainement e2 = new Entrainement ();
								e2.tempsEntraintementMax = 30;
								e2.tempsEntraintement = e2.tempsEntraintementMax;
								e2.typePerso = type_perso;
								GestionJeu.listEntraintement.Add (e2);
								break;
							case 3:
								if (recupUniteTmp) {
									GestionJeu.nbBrut ++;
								}
								Entrainement e3 = new Entrainement ();
								e3.tempsEntraintementMax = 45;
								e3.tempsEntraintement = e3.tempsEntraintementMax;
								e3.typePerso = type_perso;
								GestionJeu.listEntraintement.Add (e3);
								break;
							case 4:
								if (recupUniteTmp) {
									GestionJeu.nbGort ++;
								}
								Entrainement e4 = new Entrainement ();
								e4.tempsEntraintementMax = 60;
								e4.tempsEntraintement = e4.tempsEntraintementMax;
								e4.typePerso = type_perso;
								GestionJeu.listEntraintement.Add (e4);
								break;
							case 5:
								if (recupUniteTmp) {
									GestionJeu.nbTank ++;
								}
								Entrainement e5 = new Entrainement ();
								e5.tempsEntraintementMax = 120;
								e5.tempsEntraintement = e5.tempsEntraintementMax;
								e5.typePerso = type_perso;
								GestionJeu.listEntraintement.Add (e5);
								break;
							case 6:
								if (recupUniteTmp) {
									GestionJeu.nbSpy ++;
								}
								Entrainement e6 = new Entrainement ();
								e6.tempsEntraintementMax = 30;
								e6.tempsEntraintement = e6.tempsEntraintementMax;
								e6.typePerso = type_perso;
								GestionJeu.listEntraintement.Add (e6);
								break;
							case 7:
								if (recupUniteTmp) {
									GestionJeu.nbMage ++;
								}
								Entrainement e7 = new Entrainement ();
								e7.tempsEntraintementMax = 120;
								e7.tempsEntraintement = e7.tempsEntraintementMax;
								e7.typePerso = type_perso;
								GestionJeu.listEntraintement.Add (e7);
								break;
							case 8:
								if (recupUniteTmp) {
									GestionJeu.nbKaz ++;
								}
								Entrainement e8 = new Entrainement ();
								e8.tempsEntraintementMax = 120;
								e8.tempsEntraintement = e8.tempsEntraintementMax;
								e8.typePerso = type_perso;
								GestionJeu.listEntraintement.Add (e8);
								break;
							}
						}
					}
				}
			}
			// After the first complete parse, sections 2 and 4 no longer raise counters or place
			// buildings under construction.
			recupUniteTmp = false;
			if (loadingScreen) {
				loadingScreen.SetActive (false);
			}
		}
	}
	
	// traiterRecupVillageAdverse
	void traiterRecupVillageAdverse ()
	{
		// Enemy sections: 0 "gold;wood", 1 buildings, 3 units, 5 enemy village ID, 6 name, 7
		// score, 8 war number.
		string[] batiments = retourRecupVillageEnemy.Split (new char[]{'#'});		
		lock (retourRecupVillageEnemy) {
			retourRecupVillageEnemy = string.Empty;		
		}
		
		if (batiments.Length > 4) {
			// Marks the enemy side as loaded. traiterRecupUnite checks this before hiding the
			// loading screen.
			GestionJeu.isVillageEnemyOK = true;
			for (int i=0; i<batiments.Length; i++) {
				string[] b = batiments [i].Split (new char[]{';'});
				if (i == 0) {
					int.TryParse (b [0], out villageAdverseOr);										
					int.TryParse (b [1], out villageAdverseBois);
				}
				if (i == 5) {
					// The ID read here is what the kill and war-result messages send. Until then
					// it stays -1.
					int.TryParse (batiments [i], out villageAdverseID);
				}
				if (i == 6) {
					if (batiments[i].Equals("ENTER YOUR NAME") || batiments[i].Equals(string.Empty) || batiments[i].Equals("Empty")){
						villageAdverseName="NO NAME";
					}else{
						villageAdverseName="NAME:"+batiments [i];
					}
					
				}
				if (i == 7) {
					int.TryParse (batiments [i], out villageAdverseScore);
				}
				if (i == 8) {
					int.TryParse (batiments [i], out numeroGuerre);
				}
				
				if (i == 1 && batiments [i].Length > 0) {
					string[] bat = batiments [i].Split (new char[]{'!'});
					for (int j=0; j<bat.Length; j++) {
						string[] B = bat [j].Split (new char[]{';'});
						int type_bat, x, y, z, numeroBatiment;
						int.TryParse (B [0], out type_bat);
						int.TryParse (B [1], out x);
						int.TryParse (B [2], out y);
						int.TryParse (B [3], out z);
						int.TryParse (B [5], out numeroBatiment);
						// Enemy buildings have their own list of known numbers, separate from the
						// player's.
						if (!GestionJeu.listNumeroBatimentEnemy.Contains (numeroBatiment)) {
							GestionJeu.listNumeroBatimentEnemy.Add (numeroBatiment);
							if (type_bat == 1) { //Type de batiment  - 1 Hute Humain/Orc
								GestionJeu.nbHute ++;
								GameObject prefabBat = Resources.Load ("BatimementEnemy/HuteB", typeof(GameObject)) as GameObject;
								GameObject hutetmp = Instantiate (prefabBat, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabBat.transform.rotation)as GameObject;
								hutetmp.GetComponent<ControlBatimentHandler> ().numeroBatiment = numeroBatiment;
							}
							if (type_bat == 2) {
								GestionJeu.sawMillTerminer = true;
								GestionJeu.sawmill ++;
								GameObject prefabBat = Resources.Load ("BatimementEnemy/SawHillB", typeof(GameObject)) as GameObject;
								GameObject sawmilltmp = Instantiate (prefabBat, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabBat.transform.rotation)as GameObject;
								sawmilltmp.GetComponent<ControlBatimentHandler> ().numeroBatiment = numeroBatiment;
							} //SawMill
							if (type_bat == 3) {
								GestionJeu.nbTower ++;
								GameObject prefabBat = Resources.Load ("BatimementEnemy/TowerB", typeof(GameObject)) as GameObject;
								GameObject towertmp = Instantiate (prefabBat, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabBat.transform.rotation)as GameObject;
								towertmp.GetComponent<ControlBatimentHandler> ().numeroBatiment = numeroBatiment;
							} //Tower
							if (type_bat == 4) {
								GestionJeu.forgeTerminer = true;
								GestionJeu.forge ++;
								GameObject prefabBat = Resources.Load ("BatimementEnemy/ForgeB", typeof(GameObject)) as GameObject;
								GameObject forgetmp = Instantiate (prefabBat, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabBat.transform.rotation)as GameObject;
								forgetmp.GetComponent<ControlBatimentHandler> ().numeroBatiment = numeroBatiment;
							} //Forge
							if (type_bat == 5) {
								GestionJeu.chaudronTerminer = true;
								GestionJeu.chaudron ++;
								GameObject prefabBat = Resources.Load ("BatimementEnemy/ChaudronB", typeof(GameObject)) as GameObject;
								GameObject chaudrontmp = Instantiate (prefabBat, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabBat.transform.rotation)as GameObject;
								chaudrontmp.GetComponent<ControlBatimentHandler> ().numeroBatiment = numeroBatiment;
							}
						}
					}
				}
				if (i == 3 && batiments [i].Length > 0) {
					
					string[] bat = batiments [i].Split (new char[]{'!'});
					for (int j=0; j<bat.Length; j++) {
						string[] B = bat [j].Split (new char[]{';'});
						int type_perso, x, y, z, numeroPerso;
						int.TryParse (B [0], out type_perso);
						int.TryParse (B [1], out x);
						int.TryParse (B [2], out y);
						int.TryParse (B [3], out z);
						int dejaSorti, vie;
						int.TryParse (B [4], out vie);
						int.TryParse (B [5], out numeroPerso);
						int.TryParse (B [6], out dejaSorti);
						// Every enemy unit entry counts toward villageAdverseNbUnite, even a type
						// with no matching prefab below.
						villageAdverseNbUnite++;
						if (type_perso == 0) { //Ouvrier
							GameObject prefabPerso = Resources.Load ("PrefabsPersoEnemy/BOuvrier", typeof(GameObject)) as GameObject;
							GameObject unite = Instantiate (prefabPerso, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabPerso.transform.rotation)as GameObject;
							unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
							// Enemy units get sorted = false when sorti is 1 and true otherwise,
							// so both values are set explicitly.
							if (dejaSorti == 1) {
								unite.GetComponent<ControlObjHandler> ().sorted = false;
							} else {
								unite.GetComponent<ControlObjHandler> ().sorted = true;
							}
						}
						if (type_perso == 1) { //Orc Warrior
							GameObject prefabPerso = Resources.Load ("PrefabsPersoEnemy/BOrcWarrior1", typeof(GameObject)) as GameObject;
							GameObject unite = Instantiate (prefabPerso, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabPerso.transform.rotation)as GameObject;
							unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
							if (dejaSorti == 1) {
								unite.GetComponent<ControlObjHandler> ().sorted = false;
							} else {
								unite.GetComponent<ControlObjHandler> ().sorted = true;
							}
						}
						if (type_perso == 2) { //Orc Archer
							GameObject prefabPerso = Resources.Load ("PrefabsPersoEnemy/BOrcArcher", typeof(GameObject)) as GameObject;
							GameObject unite = Instantiate (prefabPerso, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabPerso.transform.rotation)as GameObject;
							unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso; 
							if (dejaSorti == 1) {										
								unite.GetComponent<ControlObjHandler> ().sorted = false;
							} else {
								unite.GetComponent<ControlObjHandler> ().sorted = true;
							}
						}
						if (type_perso == 3) { //Orc Brut
							GameObject prefabPerso = Resources.Load ("PrefabsPersoEnemy/BOrcWarrior2", typeof(GameObject)) as GameObject;
							GameObject unite = Instantiate (prefabPerso, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabPerso.transform.rotation)as GameObject;
							unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
							if (dejaSorti == 1) {
								unite.GetComponent<ControlObjHandler> ().sorted = false;
							} else {
								unite.GetComponent<ControlObjHandler> ().sorted = true;
							}
						}
						if (type_perso == 4) { //Orc Gort
							GameObject prefabPerso = Resources.Load ("PrefabsPersoEnemy/BOrcWarrior3", typeof(GameObject)) as GameObject;
							GameObject unite = Instantiate (prefabPerso, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabPerso.transform.rotation)as GameObject;
							unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
							if (dejaSorti == 1) {
								unite.GetComponent<ControlObjHandler> ().sorted = false;
							} else {
								unite.GetComponent<ControlObjHandler> ().sorted = true;
							}
						}
						if (type_perso == 5) { //Orc Tank
							GameObject prefabPerso = Resources.Load ("PrefabsPersoEnemy/BOrcTank", typeof(GameObject)) as GameObject;
							GameObject unite = Instantiate (prefabPerso, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabPerso.transform.rotation)as GameObject;
							unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
							if (dejaSorti == 1) {
								unite.GetComponent<ControlObjHandler> ().sorted = false;
							} else {
								unite.GetComponent<ControlObjHandler> ().sorted = true;
							}
						}
						if (type_perso == 6) { //Orc Spy
							GameObject prefabPerso = Resources.Load ("PrefabsPersoEnemy/BOrcSpy", typeof(GameObject)) as GameObject;
							GameObject unite = Instantiate (prefabPerso, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabPerso.transform.rotation)as GameObject;
							unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
							if (dejaSorti == 1) {
								unite.GetComponent<ControlObjHandler> ().sorted = false;
							} else {
								unite.GetComponent<ControlObjHandler> ().sorted = true;
							}
						}
						if (type_perso == 7) { //Orc Mage
							GameObject prefabPerso = Resources.Load ("PrefabsPersoEnemy/BOrcMage", typeof(GameObject)) as GameObject;
							GameObject unite = Instantiate (prefabPerso, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabPerso.transform.rotation)as GameObject;
							unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
							if (dejaSorti == 1) {
								unite.GetComponent<ControlObjHandler> ().sorted = false;
							} else {
								unite.GetComponent<ControlObjHandler> ().sorted = true;
							}
						}
						if (type_perso == 8) { //Boss
							GameObject prefabPerso = Resources.Load ("PrefabsPersoEnemy/BOrcKaz", typeof(GameObject)) as GameObject;
							GameObject unite = Instantiate (prefabPerso, new Vector3 (x / 10000f, y / 10000f, z / 10000f), prefabPerso.transform.rotation)as GameObject;
							unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
							if (dejaSorti == 1) {
								unite.GetComponent<ControlObjHandler> ().sorted = false;
							} else {
								unite.GetComponent<ControlObjHandler> ().sorted = true;
							}
						}
					}
				}
			}
		}
		// In enemy mode the loading screen closes only when both the enemy village and the
		// player's troops have been parsed, whichever finishes last.
		if (loadingScreen && GestionJeu.isTroupeOK) {
			loadingScreen.SetActive (false);
		}
	}
	
	// traiterRecupUnite
	void traiterRecupUnite ()
	{		
		// Uses the player's own village reply but reads only section 3, the units.
		string[] batiments = retourRecupVillage.Split (new char[]{'#'});
		
		lock (retourRecupVillage) {
			retourRecupVillage = string.Empty;		
		}
		if (batiments.Length > 4) {
			// Marks the troops as loaded for the loading-screen check in
			// traiterRecupVillageAdverse.
			GestionJeu.isTroupeOK = true;	
			for (int i=0; i<batiments.Length; i++) {
				// Stored positions are ignored here, and workers (type 0) are not placed on the
				// enemy map.
				if (i == 3 && batiments [i].Length > 0) {
					
					string[] bat = batiments [i].Split (new char[]{'!'});
					for (int j=0; j<bat.Length; j++) {
						string[] B = bat [j].Split (new char[]{';'});
						int type_perso, x, y, z, numeroPerso;
						int.TryParse (B [0], out type_perso);
						int.TryParse (B [1], out x);
						int.TryParse (B [2], out y);
						int.TryParse (B [3], out z);
						int dejaSorti, vie;
						int.TryParse (B [4], out vie);
						int.TryParse (B [5], out numeroPerso);
						int.TryParse (B [6], out dejaSorti);
						
						if (type_perso == 1) { //Warrior
							GameObject prefabPerso = Resources.Load ("PrefabsPerso/AOrcWarrior1", typeof(GameObject)) as GameObject;
							// Troops appear at random spots at height 1. With integer bounds,
							// Random.Range gives x from 270 to 329 and z from 80 to 119.
							GameObject unite = Instantiate (prefabPerso, new Vector3 (UnityEngine.Random.Range (270, 330), 1, UnityEngine.Random.Range (80, 120)), prefabPerso.transform.rotation)as GameObject;
							unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
							unite.GetComponent<ControlObjHandler> ().sorted = false;
						}
						if (type_perso == 2) { //Archer
							GameObject prefabPerso = Resources.Load ("PrefabsPerso/AOrcArcher", typeof(GameObject)) as GameObject;
							GameObject unite = Instantiate (prefabPerso, new Vector3 (UnityEngine.Random.Range (270, 330), 1, UnityEngine.Random.Range (80, 120)), prefabPerso.transform.rotation)as GameObject;
							unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
							unite.GetComponent<ControlObjHandler> ().sorted = false;
						}
						if (type_perso == 3) { //Brut
							GameObject prefabPerso = Resources.Load ("PrefabsPerso/AOrcWarrior2", typeof(GameObject)) as GameObject;
							GameObject unite = Instantiate (prefabPerso, new Vector3 (UnityEngine.Random.Range (270, 330), 1, UnityEngine.Random.Range (80, 120)), prefabPerso.transform.rotation)as GameObject;
							unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
							unite.GetComponent<ControlObjHandler> ().sorted = false;
						}
						if (type_perso == 4) { //Gort
							GameObject prefabPerso = Resources.Load ("PrefabsPerso/AOrcWarrior3", typeof(GameObject)) as GameObject;
							GameObject unite = Instantiate (prefabPerso, new Vector3 (UnityEngine.Random.Range (270, 330), 1, UnityEngine.Random.Range (80, 120)), prefabPerso.transform.rotation)as GameObject;
							unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
							unite.GetComponent<ControlObjHandler> ().sorted = false;
						}
						if (type_perso == 5) { //Tank
							GameObject prefabPerso = Resources.Load ("PrefabsPerso/AOrcTank", typeof(GameObject)) as GameObject;
							GameObject unite = Instantiate (prefabPerso, new Vector3 (UnityEngine.Random.Range (270, 330), 1, UnityEngine.Random.Range (80, 120)), prefabPerso.transform.rotation)as GameObject;
							unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
							unite.GetComponent<ControlObjHandler> ().sorted = false;
						}
						if (type_perso == 6) { //Spy
							GameObject prefabPerso = Resources.Load ("PrefabsPerso/AOrcSpy", typeof(GameObject)) as GameObject;
							GameObject unite = Instantiate (prefabPerso, new Vector3 (UnityEngine.Random.Range (270, 330), 1, UnityEngine.Random.Range (80, 120)), prefabPerso.transform.rotation)as GameObject;
							unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
							unite.GetComponent<ControlObjHandler> ().sorted = false;
						}
						if (type_perso == 7) { //Mage
							GameObject prefabPerso = Resources.Load ("PrefabsPerso/AOrcMage", typeof(GameObject)) as GameObject;
							GameObject unite = Instantiate (prefabPerso, new Vector3 (UnityEngine.Random.Range (270, 330), 1, UnityEngine.Random.Range (80, 120)), prefabPerso.transform.rotation)as GameObject;
							unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
							unite.GetComponent<ControlObjHandler> ().sorted = false;
						}
						if (type_perso == 8) { //Boss
							GameObject prefabPerso = Resources.Load ("PrefabsPerso/AOrcKaz", typeof(GameObject)) as GameObject;
							GameObject unite = Instantiate (prefabPerso, new Vector3 (UnityEngine.Random.Range (270, 330), 1, UnityEngine.Random.Range (80, 120)), prefabPerso.transform.rotation)as GameObject;
							unite.GetComponent<ControlObjHandler> ().numeroPerso = numeroPerso;
							unite.GetComponent<ControlObjHandler> ().sorted = false;
						}
					}
				}
			}
		}
		// The loading screen closes here only if the enemy village was parsed first.
		if (loadingScreen && GestionJeu.isVillageEnemyOK) {
			loadingScreen.SetActive (false);
		}
	}
}
