using UnityEngine;

/// <summary>
/// A construction site (the "…Tmp" prefabs): placed at y -6, it rises to the ground over its
/// construction time, then gives way to the finished building. In the village the server holds
/// the buildings: the site then asks a reload instead.
/// </summary>
public class GestionBatiment : MonoBehaviour {

	public int numeroBatiment;

	// Réglages du prefab.
	public float tempsConstruction;
	public GameObject batimentFini;

	void Start () {
		// Huts and towers are counted by GestionJeu.construire.
		if (!GestionJeu.isVillageStatic) {
			switch (typeBatiment()) {
				case 2: GestionJeu.sawmill++; break;
				case 4: GestionJeu.forge++; break;
				case 5: GestionJeu.chaudron++; break;
			}
		}
	}

	int typeBatiment () {
		return batimentFini.GetComponent<ControlBatimentHandler>().typeObjet;
	}

	void Update () {
		Vector3 position = transform.position;
		position.y += 6f * Time.deltaTime / tempsConstruction;
		if (position.y < 0) {
			transform.position = position;
			return;
		}
		if (GestionJeu.isVillageStatic) {
			// The next reload brings the finished building, unless it is already there.
			if (!ControlBatimentHandler.batiments.Exists(b => b.numeroBatiment == numeroBatiment)) {
				GestionJeu.listNumeroBatiment.Remove(numeroBatiment);
			}
			GestionInternet.recupVillage0s = true;
		}
		else {
			switch (typeBatiment()) {
				case 2: GestionJeu.sawMillTerminer = true; break;
				case 4: GestionJeu.forgeTerminer = true; break;
				case 5: GestionJeu.chaudronTerminer = true; break;
			}
			Instantiate(batimentFini, new Vector3(position.x, 0, position.z), transform.rotation);
		}
		Destroy(gameObject);
	}
}
