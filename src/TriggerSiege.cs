/*
 * Calls EntrerSiege on any collider with a ControlObjHandler that enters this trigger.
 */
using UnityEngine;

public class TriggerSiege : MonoBehaviour
{
  void OnTriggerEnter(Collider other)
  {
    if (other.collider.GetComponent<ControlObjHandler>()) {
      other.collider.GetComponent<ControlObjHandler>().EntrerSiege();        
    }
  }
}
