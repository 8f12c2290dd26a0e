/*
 * Spawns a PrefabCoins copy every half second at a random point in a small fixed box, using this
 * object's rotation.
 */
using System;
using UnityEngine;
 
public class MenuCreerCoins : MonoBehaviour {
	
	public GameObject PrefabCoins;
	
	float dt;
	float posx;
	float posy;

	void Start () {
		dt=0;
	}

	void Update () {

		dt += Time.deltaTime;
		if (dt > 0.5f)
		{
			dt=0;
			Instantiate(PrefabCoins, new Vector3(UnityEngine.Random.Range(-6.0f, -5.0f),5f,UnityEngine.Random.Range(10.0f, 11.0f)), transform.rotation);
		}
	}
}
