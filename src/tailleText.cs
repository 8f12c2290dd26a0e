/*
 * Exposes an Inspector font size, taillePolice; Start does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class tailleText : MonoBehaviour {

	void Start ()
	{
	}
	
	public int taillePolice;
}
