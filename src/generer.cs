/*
 * Every delai seconds, spawns cubePrefab at random x and z from 550 to 599 until nbAIMax copies
 * exist, showing the count in guiText.
 */
using UnityEngine;

public class generer : MonoBehaviour
{
  public Transform cubePrefab;
  public int nbAIMax;
  public float delai;
  float dt = 0;
  int nbAi = 0;

  void Start()
  {
     // Font size follows screen width: 800 px gives 20.
     guiText.fontSize = (int) (Screen.width / 40f);
  }

  void Update()
  {
    dt += Time.deltaTime;
    if(dt > delai) {
      dt = 0;
      if (nbAi < nbAIMax) {
        nbAi++;

        Instantiate(cubePrefab, new Vector3(Random.Range(550,600), 4, Random.Range(550,600)), transform.rotation);
      }
      guiText.text = "NbAI:" + nbAi;
    }
  }
}
