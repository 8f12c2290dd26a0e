/*
 * Plain record of an ID, a world position and a team number.
 */
using UnityEngine;

public class Demande {
	public int ID;
	public Vector3 position;
	public int numEquipe;
}
