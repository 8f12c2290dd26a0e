/*
 * Plays a short effect on this object, started by Zone or Multi and deactivated when it ends.
 */
using UnityEngine;

public class ZoneSelection : MonoBehaviour {

  Transform myTransform;
  /// <summary>
  /// Stays -1 until Zone or Multi is called, so Update does nothing before then.
  /// </summary>
  int type = -1;
  float value = 0;
	void Start()
  {
    myTransform = transform;
    value = 0;
	}
	
	void Update ()
  {
    // Scale grows from 1 by 30 per second and the object hides once it passes 10, which takes
    // about 0.3 s.
    if (type == 1) {
      if(value>10)
      {
        gameObject.SetActive(false);
      } else {
        value += 30 * Time.deltaTime;
        myTransform.localScale = new Vector3(value,value,value);
      }
      
    } if (type == 2) {
      // Value grows by 5 per second until it passes 3, about 0.4 s, and each frame shifts the
      // position diagonally by value/5.
      if(value>3)
      {
        gameObject.SetActive(false);
      } else {
        value += 5 * Time.deltaTime;
        myTransform.position = myTransform.position + new Vector3((value/5.0f),0 ,(value/5.0f));
      }
    }
	}
  
  public void Zone(Vector3 newPos)
  {
    gameObject.SetActive(true);
    value = 1;
    myTransform.position = newPos;
    myTransform.localScale = new Vector3(value,value,value);
    type = 1;

  }

  public void Multi(Vector3 newPos)
  {
    gameObject.SetActive(true);
    value = 1;
    myTransform.position = newPos+ new Vector3(0,0.1f,0);
    type = 2;
  }  
}
