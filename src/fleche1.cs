/*
 * Projectile that lives about one second at most. On its first trigger contact it deals damage to
 * an active unit or to a building, and it destroys itself even if it hit neither.
 */
using UnityEngine;

/*
 * Gestion des projectiles
 * 
 */
public class fleche1 : MonoBehaviour
{
  public int damage = 10;
  float dt = 0;
  void Update()
  {
    dt += Time.deltaTime;
    if(dt > 1.0f)
    {
      DestroyObject(gameObject);
    }
  }
	
  void OnTriggerEnter(Collider others)
  {
    try {
      // Exceptions from these lookups are swallowed, so the projectile is still destroyed below.
      if (others.collider != null) {
        if (others.collider.GetComponent<ControlObjHandler>()) {
          if (others.collider.GetComponent<ControlObjHandler>().actif) {
            others.collider.GetComponent<ControlObjHandler>().attaquer1(damage);
          }
        }
        if (others.collider.GetComponent<ControlBatimentHandler>()) {
            others.collider.GetComponent<ControlBatimentHandler>().attaquer1(damage);
        }
      }
    } catch(System.Exception) {
      
    }
    DestroyObject(gameObject);
  }
}
