/*
 * Places a half-transparent preview object on the ground under the mouse and tints it green where
 * building is allowed, red elsewhere. A spot is allowed when a navmesh point lies within one unit
 * and the trigger counts more than five stays from layer 12 colliders. Setting the static initPos
 * starts a half-second delay, during which the preview sits at the screen-centre ground hit and
 * stays red. The result goes to GestionJeu.cleanArea and GestionJeu.buildPos.
 */
using UnityEngine;

public class Buildabled : MonoBehaviour {

    public static bool initPos = false;

    private Vector3 mouvePos;
    private Vector3 mouvePosOld;
    public LayerMask layerMask;
    private int colliderOK;
    private bool navmeshOK;

    private bool buildable;
    private bool oldBuildable = true;
    private Ray ray;
    private RaycastHit hit;

    private Material mat;
    private NavMeshHit navhit;
    private float wait;
    private Renderer _renderer;

    void Start () {

        _renderer = GetComponent<Renderer>();
        mat = _renderer.material;
        mat.color = new Color(1f, 0f, 0f, 0.5f);

    }

    void Update()
    {
        mouvePos = Input.mousePosition;
        
        if (initPos)
        {
            initPos = false;
            wait = 0.5f;
            mouvePosOld = mouvePos;
        }
        // mouvePosOld is only set when initPos resets, so once the cursor has left that spot, the
        // preview is updated every frame.
        if (wait <= 0 && mouvePosOld != mouvePos)
        {
            if (navmeshOK == true && colliderOK > 5)
            {
                buildable = true;
            }
            else
            {
                buildable = false;
            }

            // The colour is only rewritten when buildable flips. The delay branch forces
            // oldBuildable to false, so a buildable spot turns green as soon as the delay ends.
            if (oldBuildable != buildable)
            {
                oldBuildable = buildable;
                if (buildable == true)
                {
                    mat.color = new Color(0f, 1f, 0f, 0.5f);
                }
                else
                {
                    mat.color = new Color(1f, 0f, 0f, 0.5f);
                }
            }

            // Le curseur est sur l'interface en bas
            if (mouvePos.y > Screen.height * 0.8f)
            {
                if(buildable) GestionJeu.cleanArea = true;
                else GestionJeu.cleanArea = false;
            }
            else // Le curseur detecte le sol
            {
                ray = Camera.main.ScreenPointToRay(mouvePos);
                if (Physics.Raycast(ray, out hit, 100, layerMask))
                {
                    transform.position = hit.point;
                    GestionJeu.buildPos.x = hit.point.x ;
                    // buildPos is two-dimensional, and its y holds the ground z coordinate.
                    GestionJeu.buildPos.y = hit.point.z ;

                    if (!NavMesh.SamplePosition(transform.position, out navhit, 1f, 1)) navmeshOK = false;
                    else navmeshOK = true;
                }
            }
        }
        else
        {
            ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
            if (Physics.Raycast(ray, out hit, 100, layerMask))
            {
                transform.position = hit.point;
            }
            mat.color = new Color(1f, 0f, 0f, 0.5f);
            oldBuildable = false;
            wait -= Time.deltaTime;
        }

        if (!Application.isMobilePlatform)
        {
            if (buildable) GestionJeu.cleanArea = true;
            else GestionJeu.cleanArea = false;
        }
        
    }
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer != 12)
        {
            // Any other layer resets the count, so the stays must come one after another: six
            // layer 12 calls give 6, which passes the > 5 test.
            colliderOK = 0;
        }
        else
        {
            colliderOK++;
        }
    }
}
