/*
 * Runs the puzzle. For the current PolyMeshTarget, it builds a visible piece and a hidden pivot
 * per triangle, scrambles them with one random rotation, and gives startCube the same rotation, so
 * the cube stands for the whole shape. Drags and arrow keys turn the cube and the pieces together.
 * Once the cube faces world forward, input to the pieces is cut, they animate back and report in,
 * and a Next button appears, after a 180 degree roll if the cube ended upside down. Next clears
 * the pieces and builds the following target, wrapping to the first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PolyGameSample_Sphere : MonoBehaviour
{
    public List<PolyMeshTarget> polyMeshTargets
        = new List<PolyMeshTarget>();

    private PolyInputHandler_Sphere inputHandler;
    private PolyCameraController_Sphere cameraController;
    private PolyMeshTarget meshTarget;

    [SerializeField]
    private GameObject meshPieces;
    [SerializeField]
    private int minTotalRandomDegree;
    [SerializeField]
    private GameObject startCube;

    /// <summary>
    /// Bounds of the visible pieces' positions; the centre from MeshMiddlePoint is the pivot for
    /// every piece rotation. They start at zero and are not cleared between meshes, so the box
    /// always holds the origin.
    /// </summary>
    private float minX, maxX, minY, maxY, minZ, maxZ;
    private int currentMeshTargetIndex = 0;
    public float RotateSpeed = 0;
    private bool bFinished;
    /// <summary>
    /// Holds every piece's OnRandomRotatePieceAtStart. It is null until OnSpawnMeshTargetPieces
    /// subscribes them, which is why Start builds the pieces before InitializedMesh.
    /// </summary>
    private System.Action<float,float> RotateMesh;
    public System.Action<bool> onAssembledSuccess;
    public float revertMeshSpeed = 180;
    private bool brevertAllPieces;
    private int revetPiecesCount;
    public float minDegree = 0.01f;
    /// <summary>
    /// Upside-down flag from OnSuccess; OnTotalPiecesRevert uses it to choose between showing Next
    /// and rolling the shape first.
    /// </summary>
    private bool bRotateFinished;
    private bool bStartRotateMesh;
    private void ConditionalCachePolyMeshTargets(string name)
    {
        var triangleSetRoot = GameObject.Find(name);

        if (triangleSetRoot != null)
        {
            PolyMeshTarget polyMeshTarget = triangleSetRoot.GetComponent<PolyMeshTarget>();

            if (polyMeshTarget != null)
            {
                polyMeshTargets.Add(polyMeshTarget);
                polyMeshTarget.gameObject.SetActive(false);
            }
        }
    }

    void Awake()
    {
        foreach (var polyMesh in polyMeshTargets)
        {
            polyMesh.gameObject.SetActive(false);
        }
        inputHandler = GetComponent<PolyInputHandler_Sphere>();
        cameraController = GetComponent<PolyCameraController_Sphere>();
        // Subscribed before any piece, so each drag turns the cube first and then the pieces, by
        // matching amounts.
        inputHandler.OnDrag += this.OnDrag;
    }

    private void OnDrag(Vector2 currentpos, Vector2 lastframepos)
    {
        if (startCube != null)
        {
            // The thresholds and signs match PolyPiecePreview_Sphere.OnDrag, so the cube and the
            // pieces stay in step; changing one side alone makes the success check disagree with
            // the shape shown.
            if (Mathf.Abs(currentpos.x - lastframepos.x) > 1)
            {
                startCube.transform.Rotate(Vector3.up * (currentpos.x - lastframepos.x) * Time.deltaTime * -RotateSpeed);
            }

            if (Mathf.Abs(currentpos.y - lastframepos.y) > 1)
            {
                startCube.transform.Rotate(Vector3.right * (currentpos.y - lastframepos.y) * Time.deltaTime * RotateSpeed);
            }
        }
    }

    private void OnSpawnMeshTargetPieces()
    {
        meshPieces.transform.rotation =Quaternion.Euler(0,0,0);
        meshTarget = polyMeshTargets[currentMeshTargetIndex];
        meshTarget.transform.position = Vector3.zero;
        foreach (PolyMeshGenerator.Triangle triangle in meshTarget.polyMeshGenerator._triangles)
        {
            string previewHideName = "Preview" + triangle.index+ "hide";
            // The hidden piece is a pivot: its renderer is off and it takes the same input and
            // scramble, but it never subscribes to onAssembledSuccess, so it never reverts.
            PolyPiecePreview_Sphere polyPiecePreviewHide = PolyPiecePreview_Sphere.CreatePiece(previewHideName,true,null, RotateSpeed);
            polyPiecePreviewHide.gameRule = this;
            polyPiecePreviewHide.transform.SetParent(meshPieces.transform);
            inputHandler.OnStartDrag += polyPiecePreviewHide.OnStartDrag;
            inputHandler.OnDrag += polyPiecePreviewHide.OnDrag;
            inputHandler.OnEndDrag += polyPiecePreviewHide.OnEndDrag;
            RotateMesh += polyPiecePreviewHide.OnRandomRotatePieceAtStart;
            polyPiecePreviewHide.gameObject.GetComponent<MeshRenderer>().enabled = false;
            
            string previewName = "Preview" + triangle.index;
            // Given the pivot's transform, the visible piece copies the pivot's z rotation each
            // frame.
            PolyPiecePreview_Sphere polyPiecePreview = PolyPiecePreview_Sphere.CreatePiece(previewName,false,polyPiecePreviewHide.transform, RotateSpeed);
            polyPiecePreview.SetMesh(triangle);
            polyPiecePreview.transform.position =
                meshTarget.transform.TransformPoint(triangle.GetTriangleCentre());
            float randomZ = UnityEngine.Random.Range(0, 0.5f);
            Vector3 zpos = polyPiecePreview.transform.position;
            zpos.z = randomZ;
            polyPiecePreview.transform.position = zpos;
            polyPiecePreview.gameRule = this;
            polyPiecePreview.transform.SetParent(meshPieces.transform);
            // Recorded before the scramble, so this is the assembled pose the revert returns to.
            polyPiecePreview.StartPosition = polyPiecePreview.transform.position;
            polyPiecePreview.StartRotation = polyPiecePreview.transform.rotation;
            polyPiecePreview.StartAngle = polyPiecePreview.transform.eulerAngles;
            RotateMesh += polyPiecePreview.OnRandomRotatePieceAtStart;
            if (minX > polyPiecePreview.transform.position.x)
            {
                minX = polyPiecePreview.transform.position.x;
            }
            if (maxX < polyPiecePreview.transform.position.x)
            {
                maxX = polyPiecePreview.transform.position.x;
            }
            if (minY > polyPiecePreview.transform.position.y)
            {
                minY = polyPiecePreview.transform.position.y;
            }
            if (maxY < polyPiecePreview.transform.position.y)
            {
                maxY = polyPiecePreview.transform.position.y;
            }
            if (minZ > polyPiecePreview.transform.position.z)
            {
                minZ = polyPiecePreview.transform.position.z;
            }
            if (maxZ < polyPiecePreview.transform.position.z)
            {
                maxZ = polyPiecePreview.transform.position.z;
            }
            inputHandler.OnStartDrag += polyPiecePreview.OnStartDrag;
            inputHandler.OnDrag += polyPiecePreview.OnDrag;
            inputHandler.OnEndDrag += polyPiecePreview.OnEndDrag;
            onAssembledSuccess += polyPiecePreview.OnAssembledSuccess;
            polyPiecePreview.onPieceRevert += OnTotalPiecesRevert;
            polyPiecePreviewHide.transform.position = polyPiecePreview.transform.position;
        }
    }

    private void InitializedMesh()
    {
        startCube.transform.rotation = Quaternion.Euler(Vector3.zero);
        // Int Range excludes the max, so Y is 15 to 179, and the floor on X makes X + Y at least
        // minTotalRandomDegree. For example, a minimum of 60 with Y at 20 gives a floor of 40, so
        // X is 40 to 179; with Y at 100 the floor is 1.
        var standardCubeRandomY = UnityEngine.Random.Range(15, 180);
        var adddegree = standardCubeRandomY < minTotalRandomDegree ? minTotalRandomDegree - standardCubeRandomY : 1;
        var standardCubeRandomX = UnityEngine.Random.Range(adddegree, 180);
        Debug.Log("Start Rotate Angle:"+ standardCubeRandomX + "," + standardCubeRandomY);
        // Pieces turn about x and then y, the same order the cube uses below, so the cube's offset
        // from forward matches the shape's.
        RotateMesh(standardCubeRandomY,standardCubeRandomX);
        startCube.transform.Rotate(Vector3.right * standardCubeRandomX);
        startCube.transform.Rotate(Vector3.up * standardCubeRandomY);


        Debug.Log("Standard Cube Start Angle:" + startCube.transform.eulerAngles);
    }


    void Start()
    {
        OnSpawnMeshTargetPieces();
        InitializedMesh();
    }

    void Update()
    {
        TickDetection();
        if (bStartRotateMesh)
        {
            // Rolls the shape about z at revertMeshSpeed degrees per second; eulerAngles.z climbs
            // from 0, and once it reaches 180 the roll stops and Next shows.
            if (meshPieces.transform.eulerAngles.z < 180)
            {
                meshPieces.transform.Rotate(Vector3.forward, Time.deltaTime*revertMeshSpeed);
            }
            else
            {
                bStartRotateMesh = false;
                brevertAllPieces = true;
            }
        }
    }

    /// <summary>
    /// update
    /// </summary>
    private void TickDetection()
    {
        if (UnityEngine.Input.GetKey(KeyCode.UpArrow))
        {
            startCube.transform.Rotate(Vector3.right*Time.deltaTime*RotateSpeed);
        }

        if (UnityEngine.Input.GetKey(KeyCode.DownArrow))
        {
            startCube.transform.Rotate(Vector3.right*Time.deltaTime * - RotateSpeed);
        }
        if (UnityEngine.Input.GetKey(KeyCode.LeftArrow))
        {
            startCube.transform.Rotate(Vector3.up * Time.deltaTime * -RotateSpeed);
        }
        if (UnityEngine.Input.GetKey(KeyCode.RightArrow))
        {
            startCube.transform.Rotate(Vector3.up * Time.deltaTime * RotateSpeed);
        }

        // Success means the cube's forward is within minDegree of world forward. bFinished latches
        // it, so OnSuccess runs once until the cube turns away again. The flag passed on says
        // whether the cube's up points downward.
        if (Vector3.Angle(startCube.transform.forward, Vector3.forward) < minDegree)
        {
            if (!bFinished)
            {
                bFinished = true;
                OnSuccess(Vector3.Dot(startCube.transform.up,Vector3.up)<0);
            }
        }
        else
        {
            bFinished = false;
        }
      
        if (Input.touchCount==4|| UnityEngine.Input.GetKeyDown(KeyCode.BackQuote))
        {
            Debug.Log(Vector3.Angle(startCube.transform.forward, Vector3.forward));
        }
    }

    /// <summary>
    /// Get Three points Angle
    /// </summary>
    public float GetDegree(Vector3 pos1, Vector3 pos2, Vector3 middlePoint)
    {
        // Both vectors run from a point to the middle, and the angle between them equals the angle
        // at the middle: pos1 (1,0,0), pos2 (0,1,0) and a middle at the origin give 90.
        Vector3 v1 = new Vector3(middlePoint.x - pos1.x, middlePoint.y - pos1.y, middlePoint.z - pos1.z);
        Vector3 v2 = new Vector3(middlePoint.x - pos2.x, middlePoint.y - pos2.y, middlePoint.z - pos2.z);
        return Vector3.Angle(v1, v2);


    }

    private Vector3 GetPreviewPiecePosition()
    {
        return Vector3.zero;
    }
    public Vector3 MeshMiddlePoint()//middle point
    {
        return new Vector3((minX + maxX) / 2.0f, (minY + maxY) / 2.0f, (minZ + maxZ) / 2.0f);
    }
    private void OnSuccess(bool brotate)
    {
        // Includes the hidden pivots, so after success no piece reacts to drags or arrow-key drags
        // and all are dropped from RotateMesh.
        var pieces = meshPieces.GetComponentsInChildren<PolyPiecePreview_Sphere>();
        foreach (var p in pieces)
        {
            inputHandler.OnStartDrag -= p.OnStartDrag;
            inputHandler.OnDrag -= p.OnDrag;
            inputHandler.OnEndDrag -= p.OnEndDrag;
            RotateMesh -= p.OnRandomRotatePieceAtStart;
        }
        if (onAssembledSuccess != null)
        {
            onAssembledSuccess(brotate);
        }
        bRotateFinished = brotate;
    }

    private void OnTotalPiecesRevert()
    {
        // Pressing R in a piece also raises onPieceRevert, once per visible piece, so a single
        // press reaches the count too.
        revetPiecesCount++;
        // Only the visible pieces, one a triangle, raise onPieceRevert; the hidden pivot pieces
        // are children too, so the count is of the triangles.
        if (revetPiecesCount == meshTarget.polyMeshGenerator._triangles.Count)
        {
            if (!bRotateFinished)
            {
                 brevertAllPieces = true;
            }
            else
            {
                 // Update rolls the shape 180 degrees first and sets brevertAllPieces when the
                 // roll ends.
                 bStartRotateMesh = true;
            }
           
            startCube.transform.rotation = Quaternion.Euler(Vector3.zero);
        }
    }

    private void AssembledNextMesh()
    {
        // Removes both pieces of every triangle; Destroy takes effect at frame end, after the new
        // pieces below are built.
        for (int i = meshPieces.transform.childCount-1; i >=0; i--)
        {
            Destroy(meshPieces.transform.GetChild(i).gameObject);
        }
        if (currentMeshTargetIndex + 1 < polyMeshTargets.Count)
        {
            currentMeshTargetIndex++;
        }
        else
        {
            currentMeshTargetIndex = 0;
        }
        OnSpawnMeshTargetPieces();
        InitializedMesh();
        brevertAllPieces = false;
        revetPiecesCount = 0;
    }

    private void OnGUI()
    {
        if (brevertAllPieces)
        {
            if (GUILayout.Button("Next",GUILayout.Width(Screen.width),GUILayout.Height(Screen.height/2)))
            {
                print("Go");
                AssembledNextMesh();
            }
          
        }
    }
}
