/*
 * Lowers a tree's life each time an Equipe1 Peon whose ObjRessource is this tree enters its
 * trigger while its recupRessourceTime is -1, and calls AbattreArbre on that Peon. After each
 * change, Update waits just over a second and sinks the tree one unit. At zero life or below y -4
 * it removes the tree from GestionJeu.listArbres and destroys it.
 */
using UnityEngine;

public class TriggerArbre : MonoBehaviour
{
  float dt = 0;
  int vieArbre = 5;
  int oldVieArbre = 5;
  
  void OnTriggerEnter(Collider other)
  {
    if (other.tag == "Equipe1") {
      if (other.collider.GetComponent<ControlObjHandler>().typePerso == TypePerso.Peon) {
        if (other.collider.GetComponent<ControlObjHandler>().ObjRessource == transform) {
          enabled = true;
          if (other.collider.GetComponent<ControlObjHandler>().recupRessourceTime == -1) {
            other.collider.GetComponent<ControlObjHandler>().AbattreArbre();
            vieArbre--;
          }
        }
      }
    }
  }

  void Update ()
  {
    if (oldVieArbre != vieArbre) {
      dt += Time.deltaTime;
      if (dt > 1.0f) {
        dt = 0;
        oldVieArbre = vieArbre;
        transform.position -= new Vector3(0,1,0);
        if ((vieArbre == 0) || (transform.position.y < -4.0f)) {
          GestionJeu.listArbres.Remove(transform);
          DestroyObject(gameObject);      
        }  
      }
    }
  }
}
