using UnityEngine;

public class Reponse {
	public int ID;
	public Vector3 position;
	// -1 tant que la recherche n'a trouvé personne.
	public int numeroAdversaire = -1;
}
