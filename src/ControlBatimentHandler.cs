using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A finished building or the QG (typeObjet -1 QG, 1 hut, 2 sawmill, 3 tower, 4 forge, 5 cauldron).
/// It registers in its team and a player's building houses its population; all that is undone
/// once when it is destroyed. A tower shoots its arrow at the nearest enemy within reach. Team,
/// life, population and reach are set on the prefab.
/// </summary>
public class ControlBatimentHandler : MonoBehaviour {

	public static List<ControlBatimentHandler> batiments = new List<ControlBatimentHandler>();

	public int typeObjet;
	public int numeroBatiment;

	// Réglages du prefab.
	public int equipe = 1;
	public int vie;
	public int population;
	public float portee;
	public GameObject fleche;

	internal int ID;
	bool compte = false;
	float dtTir;

	void Start () {
		ID = GestionJeu.nbAgent++;
		GestionJeu.addToTeam(equipe, ID, transform.position);
		if (equipe == 1) {
			GestionJeu.nbBatimentEquipe1++;
			GestionJeu.nbPersoMaxi += population;
		}
		else {
			GestionJeu.nbBatimentEquipe2++;
		}
		batiments.Add(this);
		compte = true;
	}

	void Update () {
		if (typeObjet == 3 && compte) {
			dtTir += Time.deltaTime;
			if (dtTir > 1.0f) {
				dtTir = 0;
				Reponse rep = GestionJeu.rechercheProximite(transform.position, equipe, ID);
				if (rep != null && rep.numeroAdversaire != -1 && Vector3.Distance(rep.position, transform.position) <= portee) {
					Instantiate(fleche, rep.position, transform.rotation);
				}
			}
		}
	}

	public void attaquer1 (int d) {
		if (compte) {
			vie -= d;
			if (vie <= 0) {
				retirer();
				GestionJeu.gestionGameObject_disable(gameObject);
			}
		}
	}

	void OnMouseDown () {
		if (equipe == 1) {
			GestionJeu.BatimentActif = transform;
			GestionJeu.AfficherInfoBatiment = true;
		}
	}

	void OnDestroy () {
		retirer();
	}

	// Once only, and only while the team still holds it: a new game has already cleared the teams.
	void retirer () {
		if (!compte) {
			return;
		}
		compte = false;
		batiments.Remove(this);
		List<Equipe> liste = (equipe == 1) ? GestionJeu.Equipe1New : GestionJeu.Equipe2New;
		if (!liste.Exists(e => e.ID == ID)) {
			return;
		}
		GestionJeu.deleteFromTeam(equipe, ID, transform.position);
		if (equipe == 1) {
			GestionJeu.nbBatimentEquipe1--;
			GestionJeu.nbPersoMaxi -= population;
		}
		else {
			GestionJeu.nbBatimentEquipe2--;
		}
	}
}
