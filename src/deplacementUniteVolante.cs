using UnityEngine;

/// <summary>
/// Flying unit kept at a height of at least 10 that moves toward a point chosen by double-click.
/// </summary>
public class deplacementUniteVolante : MonoBehaviour {
	
	private Transform myTransform;
	public Vector3 destinationPosition;
	private float destinationDistance;
  public float catchTime = 0.25f;
  public float moveSpeed;
  public float speed;
  private float lastClickTime;
  private GameObject SelectedIndicatorObject;
  public Vector3 depart;
  bool initialisation=false;
	
	void Start()
  {
		myTransform = transform;
    destinationPosition = myTransform.position;
    depart = myTransform.position;
		depart.y = 10;
  }
	
	void Update()
  {
    // Sets the mode to Block once, on the first Update. This needs a ControlObjHandler on this
    // object or on a parent.
    if (!initialisation) {
      gameObject.GetComponentInParent<ControlObjHandler>().mode = Mode.Block;
      initialisation = true;
    }
    // Below 10 the unit is lifted back to y 10, keeping its x and z.
    if (myTransform.position.y < 10.0f) {
      depart = myTransform.position;
      depart.y = 10;
      transform.position = depart;
    }
		destinationDistance = Vector3.Distance(destinationPosition, myTransform.position);

    // A distance of exactly 0.5 matches neither branch, so moveSpeed keeps its previous value.
    if (destinationDistance < 0.5f ) {
        moveSpeed = 0;                  
    } else {
      if(destinationDistance > 0.5f) {
          moveSpeed = speed;
      }   
    }

    // Clicks already taken by an IMGUI control are ignored.
    if (Input.GetMouseButtonDown(0) && GUIUtility.hotControl == 0) {
      // Two clicks within catchTime (0.25 s by default) make a double click. lastClickTime is
      // updated on every click, so a third quick click also counts.
      if ((Time.time - lastClickTime) < catchTime) {
        // The plane sits at the unit's own height, so the destination keeps its current altitude.
        Plane playerPlane = new Plane(Vector3.up, myTransform.position);
        // Generate a ray from the cursor position
        Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
        // Determine the point where the cursor ray intersects the plane.
        // This will be the point that the object must look towards to be looking at the mouse.    
        // Raycast out from the Ray the distance where it collides with the plane.
        // Use the out val Distance.
        float hitdist = 0.0f;
        // If the ray is parallel to the plane, Raycast will return false.
        if (playerPlane.Raycast (ray, out hitdist))
        {
            // Get the point along the ray that hits the calculated distance.
            Vector3 targetPoint = ray.GetPoint(hitdist);
            destinationPosition = ray.GetPoint (hitdist);
            Quaternion targetRotation = Quaternion.LookRotation(targetPoint - transform.position);
            myTransform.rotation = targetRotation; 
        }
      }     
      lastClickTime = Time.time;
    }

    if (destinationDistance > 0.5f) {
      myTransform.position = Vector3.MoveTowards(myTransform.position, destinationPosition, moveSpeed * Time.deltaTime);
    } else {
      // On arrival the unit goes idle and drops its target, unless it is attacking.
      if (gameObject.GetComponentInParent<ControlObjHandler>().mode != Mode.Attack) {
        gameObject.GetComponentInParent<ControlObjHandler>().mode = Mode.Idle;
        gameObject.GetComponentInParent<ControlObjHandler>().nomAdversaire = null;
      }
    }
  }
}
