using UnityEngine;
using System.Collections.Generic;

// In the order of GestionJeu.entrainer.
public enum TypePerso { Peon, Warrior, Archer, Brut, Gort, Tank, Spy, Mage, Kaz }

/// <summary>
/// Every unit. Tag "Equipe1" is the player's team, "Equipe2" the enemy. A player's peon cuts wood
/// and brings it to the QG; a fighter asks the search thread for the nearest enemy, walks to it and
/// hits it once a second. Life, damage, speed, reach and cutting time are set on the prefab.
/// </summary>
public class ControlObjHandler : MonoBehaviour {

	// Unités vivantes.
	public static List<ControlObjHandler> control_handlers = new List<ControlObjHandler>();

	public TypePerso typePerso;
	public int typePersoInt;
	public int vie;
	public int numeroPerso;
	public bool sorted;
	public bool actif = true;
	public Mode mode = Mode.Idle;
	public string nomAdversaire;
	public Transform ObjRessource;
	// -1 : ne coupe pas.
	public float recupRessourceTime = -1;

	// Réglages du prefab.
	public int degats;
	public float vitesse;
	public float portee;
	public float tempsCoupe;

	int ID;
	int equipe;
	bool chargeBois;
	float dtAttaque;
	Vector3 destination;
	Transform QG;

	void Start () {
		typePersoInt = (int)typePerso;
		equipe = (tag == "Equipe1") ? 1 : 2;
		ID = GestionJeu.nbAgent++;
		GestionJeu.addToTeam(equipe, ID, transform.position);
		if (equipe == 1) {
			GestionJeu.nbPersoEquipe1++;
			compterActif(1);
		}
		else {
			GestionJeu.nbPersoEquipe2++;
		}
		control_handlers.Add(this);
		destination = transform.position;
		GameObject qg = GameObject.FindWithTag("BATCAMP");
		if (qg != null) {
			QG = qg.transform;
		}
	}

	void Update () {
		if (!actif) {
			return;
		}
		GestionJeu.refreshTeam(equipe, ID, transform.position);
		if (typePerso == TypePerso.Peon) {
			if (equipe == 1) {
				couperBois();
			}
		}
		else if (equipe == 1 || GestionJeu.lancerAttaque) {
			combattre();
		}
	}

	// Arbre le plus proche, coupe, retour au QG, et ainsi de suite.
	void couperBois () {
		if (recupRessourceTime >= 0) {
			recupRessourceTime += Time.deltaTime;
			if (recupRessourceTime > tempsCoupe) {
				recupRessourceTime = -1;
				chargeBois = true;
			}
		}
		else if (chargeBois) {
			if (QG != null) {
				marcher(QG.position);
			}
		}
		else {
			if (!ObjRessource) {
				ObjRessource = arbreLePlusProche();
			}
			if (ObjRessource) {
				marcher(ObjRessource.position);
			}
		}
	}

	Transform arbreLePlusProche () {
		Transform meilleur = null;
		foreach (Transform arbre in GestionJeu.listArbres) {
			if (arbre && (meilleur == null || Vector3.Distance(arbre.position, transform.position) < Vector3.Distance(meilleur.position, transform.position))) {
				meilleur = arbre;
			}
		}
		return meilleur;
	}

	void combattre () {
		Reponse rep = GestionJeu.rechercheProximite(transform.position, equipe, ID);
		if (rep == null || rep.numeroAdversaire == -1) {
			return;
		}
		if (GestionJeu.demanderDestination(ID)) {
			destination = rep.position;
			if (equipe == 2) {
				GestionJeu.nbEnemySetDestination++;
			}
		}
		Component cible = trouverCible(rep.numeroAdversaire);
		if (cible != null && Vector3.Distance(cible.transform.position, transform.position) <= portee) {
			mode = Mode.Attack;
			nomAdversaire = cible.name;
			dtAttaque += Time.deltaTime;
			if (dtAttaque > 1.0f) {
				dtAttaque = 0;
				if (cible is ControlObjHandler) {
					((ControlObjHandler)cible).attaquer1(degats);
				}
				else {
					((ControlBatimentHandler)cible).attaquer1(degats);
				}
			}
		}
		else if (mode != Mode.Block) {
			marcher(destination);
		}
	}

	static Component trouverCible (int numero) {
		foreach (ControlObjHandler c in control_handlers) {
			if (c.ID == numero && c.actif) {
				return c;
			}
		}
		foreach (ControlBatimentHandler b in ControlBatimentHandler.batiments) {
			if (b.ID == numero) {
				return b;
			}
		}
		return null;
	}

	// Pas de navmesh : marche en ligne droite sur le sol.
	void marcher (Vector3 but) {
		but.y = transform.position.y;
		transform.position = Vector3.MoveTowards(transform.position, but, vitesse * Time.deltaTime);
	}

	public void attaquer1 (int d) {
		if (!actif) {
			return;
		}
		vie -= d;
		if (vie > 0) {
			return;
		}
		actif = false;
		control_handlers.Remove(this);
		GestionJeu.deleteFromTeam(equipe, ID, transform.position);
		if (equipe == 1) {
			GestionJeu.nbPersoEquipe1--;
			GestionJeu.unitsLost++;
			compterActif(-1);
		}
		else {
			GestionJeu.nbPersoEquipe2--;
			GestionJeu.unitsKilled++;
			GestionJeu.score += 100;
		}
		if (GestionJeu.isVillageStatic || GestionJeu.isVillageEnemyStatic) {
			GestionInternet.killUnite(numeroPerso, equipe);
		}
		GestionJeu.gestionGameObject_disable(gameObject);
	}

	public void AbattreArbre () {
		recupRessourceTime = 0;
	}

	// Au QG, un péon chargé dépose 50 de bois.
	public void EntrerSiege () {
		if (typePerso == TypePerso.Peon && chargeBois) {
			chargeBois = false;
			if (GestionJeu.isVillageStatic) {
				GestionInternet.UpdateBois();
			}
			else {
				GestionJeu.ressourceBOIS += 50;
			}
		}
	}

	void OnDestroy () {
		control_handlers.Remove(this);
		if (actif && equipe == 1) {
			compterActif(-1);
		}
	}

	// Unités du joueur en vie, par type.
	void compterActif (int n) {
		switch (typePerso) {
			case TypePerso.Peon: GestionJeu.nbPeonActif += n; break;
			case TypePerso.Warrior: GestionJeu.nbWarriorActif += n; break;
			case TypePerso.Archer: GestionJeu.nbArcherActif += n; break;
			case TypePerso.Brut: GestionJeu.nbBrutActif += n; break;
			case TypePerso.Gort: GestionJeu.nbGortActif += n; break;
			case TypePerso.Tank: GestionJeu.nbTankActif += n; break;
			case TypePerso.Spy: GestionJeu.nbSpyActif += n; break;
			case TypePerso.Mage: GestionJeu.nbMageActif += n; break;
			case TypePerso.Kaz: GestionJeu.nbKazActif += n; break;
		}
	}
}
