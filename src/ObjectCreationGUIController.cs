/*
 * Draws wire outlines of the grid squares that the current object of a GridObjectCreation
 * component covers, as an overlay after the camera renders. Start creates and initializes that
 * component and caches a grid matrix; OnPostRender then outlines each square in the material's
 * colour, or red when the object reports an invalid build location.
 */
using UnityEngine;

public class ObjectCreationGUIController : MonoBehaviour
{

    private GridObjectCreation objectCreation;
    private Matrix4x4 gridTransformation; 

    public GridObjectCreationMethod CreationMethod = GridObjectCreationMethod.Master;
    public int ObjectCreationRows;
    public int ObjectCreationColumns;
    public GridGenerator MainGridGenerator;
    public Texture2D GridObjectIcons;
    public float[] CreationTimerValues;
    public GameObject[] CreationObjects;
    public LayerMask IgnoreLayer;

    public Material GridObjGridMaterial;


    void Start()
    {
        // The component is added to this same GameObject and initialized here; OnPostRender reads
        // objectCreation without a null check.
        objectCreation = gameObject.AddComponent<GridObjectCreation>();
        objectCreation.InitializeObjectCreationSystem();

        // The matrix is computed only once, so later movement of the grid generator is not
        // reflected in the drawn lines.
        gridTransformation = MainGridGenerator.transform.worldToLocalMatrix * Matrix4x4.TRS(MainGridGenerator.transform.position, MainGridGenerator.transform.rotation, MainGridGenerator.transform.localScale); 

    }

    /// <summary>
    /// Unity calls this after a camera renders, when the script sits on that camera's GameObject.
    /// </summary>
    void OnPostRender()
    {
        if (objectCreation.getCurrentGridObject() != null)
        {
            GridObject obj = objectCreation.getCurrentGridObject(); 

        if (obj.isContinualCheck() && obj.getObjGridSquares().Count > 0)
        {
            GL.PushMatrix();
            GridObjGridMaterial.SetPass(0);
            GL.MultMatrix(gridTransformation);
            GL.Begin(GL.LINES);

            // One colour is chosen for every square of the object.
            if (obj.GetComponent<GridObject>().isValidBuildLocation())
            {
                GL.Color(GridObjGridMaterial.color);
            }
            else
            {
                GL.Color(Color.red);
               
            }

            for (int i = 0; i < obj.getObjGridSquares().Count; i++)
            {
                Vector3 BL = obj.getObjGridSquares()[i].getGridSquareLowerLeft();
                Vector3 BR = obj.getObjGridSquares()[i].getGridSquareLowerRight();
                Vector3 TL = obj.getObjGridSquares()[i].getGridSquareUpperLeft();
                Vector3 TR = obj.getObjGridSquares()[i].getGridSquareUpperRight();

                // GL.LINES pairs vertices, so these four pairs draw the square's left, bottom,
                // right and top edges.
                GL.Vertex3(BL.x, BL.y, BL.z);
                GL.Vertex3(TL.x, TL.y, TL.z);

                GL.Vertex3(BL.x, BL.y, BL.z);
                GL.Vertex3(BR.x, BR.y, BR.z);

                GL.Vertex3(BR.x, BR.y, BR.z);
                GL.Vertex3(TR.x, TR.y, TR.z);

                GL.Vertex3(TL.x, TL.y, TL.z);
                GL.Vertex3(TR.x, TR.y, TR.z);
            }


            GL.End();
            // Restores the matrix saved before MultMatrix.
            GL.PopMatrix();
            }
        }
    }

}
