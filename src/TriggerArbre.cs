using UnityEngine;

public class TriggerArbre : MonoBehaviour
{
  float dt = 0;
  int vieAbre = 5;
  int oldVieAbre = 5;
  
  void OnTriggerEnter(Collider other)
  {
    if (other.tag == "Equipe1") {
      if ((int)other.collider.GetComponent<ControlObjHandler>().typePerso == 0) {
        if (other.collider.GetComponent<ControlObjHandler>().ObjRessource == transform) {
          enabled = true;
          if (other.collider.GetComponent<ControlObjHandler>().recupRessourceTime == -1) {
            other.collider.GetComponent<ControlObjHandler>().AbattreArbre();
            vieAbre--;
          }
        }
      }
    }
  }

  void Update ()
  {
    if (oldVieAbre != vieAbre) {
      dt += Time.deltaTime;
      if (dt > 1.0f) {
        dt = 0;
        oldVieAbre = vieAbre;
        transform.position -= new Vector3(0,1,0);
        if ((vieAbre == 0) || (transform.position.y < -4.0f)) {
          GestionJeu.listArbres.Remove(transform);
          DestroyObject(gameObject);      
        }  
      }
    }
  }
}
