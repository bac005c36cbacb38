/*
 * One triangle piece, made by CreatePiece either visible or as a hidden pivot. Until success, it
 * turns about axes through the game's middle point on drags, arrow keys and the start scramble. A
 * visible piece also takes its pivot's z roll while keeping x at 0 and y at 180. After
 * OnAssembledSuccess, it slides and turns back to its recorded pose over about 1 / RevertSpeed
 * seconds, then raises onPieceRevert once.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class PolyPiecePreview_Sphere : MonoBehaviour
{
    [HideInInspector]
    public float RotateSpeed=0;

    public PolyGameSample_Sphere gameRule;

    [SerializeField]
    private float RevertSpeed=1;
    private float revertSpeed=5;
    private Vector3 _startPosition;
    public Vector3 StartPosition { set { _startPosition = value; } }
    private Quaternion _startRotation;
    public Quaternion StartRotation { set { _startRotation = value; } }
    private Vector3 _startAngle;
    public Vector3 StartAngle { set { _startAngle = value; } }
    /// <summary>
    /// While true, input is ignored and Update runs the revert; only the M key clears it.
    /// </summary>
    private bool bRevetToStartState;

    [HideInInspector]
    public bool bHide;
    [HideInInspector]
    public Transform hideTrans;

    /// <summary>
    /// Raised by the R key and by the end of a revert; PolyGameSample_Sphere counts these calls.
    /// </summary>
    public System.Action onPieceRevert;

    /// <summary>
    /// Revert progress; it starts at zero and grows by deltaTime times RevertSpeed, so with a speed
    /// of 1 the revert takes about a second.
    /// </summary>
    private float lerpPercent;
    private Vector3 startRevetPos;
    private Quaternion startRevertRot;

    private float revertXangle;
    private float revertYangle;
    private float revertedXAngle;
    private float revertedYAngle;
    public static PolyPiecePreview_Sphere CreatePiece(string name,bool bhide, Transform hideTrans,float rotateSpeed,int matindex=1)
    {
        
        var go = new GameObject();
        PolyPiecePreview_Sphere polyPiecePreview = go.AddComponent<PolyPiecePreview_Sphere>();
        MeshRenderer meshrender = go.GetComponent<MeshRenderer>();
        switch (matindex)
        {
            case 1:
                meshrender.material = Resources.Load<Material>("Poly_Triangle");
                break;
            case 2:
                meshrender.material = Resources.Load<Material>("Poly_FlowLight");
                break;
            case 3:
                meshrender.material = Resources.Load<Material>("Poly_Glass");
                break;
            case 4:
                meshrender.material = Resources.Load<Material>("Poly_Scale");
                break;
            case 5:
                meshrender.material = Resources.Load<Material>("Poly_Shadow");
                break;
        }
        go.name = name;
        // Reading material gives this renderer its own copy, so tinting it black leaves the loaded
        // asset unchanged.
        meshrender.material.color = Color.black;

        polyPiecePreview.bHide = bhide;
        polyPiecePreview.hideTrans = hideTrans;
        polyPiecePreview.RotateSpeed = rotateSpeed;
        return polyPiecePreview;
    }

    public void SetMesh(PolyMeshGenerator.Triangle inTriangle)
    {
        var meshfilter = gameObject.GetComponent<MeshFilter>();
        meshfilter.mesh = PolyMeshGenerator.GeneratedMeshByTriangle(inTriangle);
    }

    void OnEnable()
    {
        // AddComponent in CreatePiece runs this at once, before bHide is set, so every new piece,
        // pivots included, starts at (0, 180, 0).
        if (!bHide)
        {
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }
    }

    private void Update()
    {

        if (!bRevetToStartState)
        {
            if (Input.GetKeyDown(KeyCode.R))
            {
                // R snaps the piece to its recorded pose and raises onPieceRevert; the handler
                // stays, so each press raises it again.
                transform.position = _startPosition;
                transform.rotation = _startRotation;
                if (onPieceRevert != null)
                {
                    onPieceRevert();
                }
            }

            if (Input.GetKey(KeyCode.UpArrow))
            {
                RotatePieceAroundXAxis(Time.deltaTime * RotateSpeed);
            }

            if (Input.GetKey(KeyCode.DownArrow))
            {
                RotatePieceAroundXAxis(Time.deltaTime *-RotateSpeed);
            }
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                RotatePieceAroundYAxis(Time.deltaTime * -RotateSpeed);
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                RotatePieceAroundYAxis(Time.deltaTime * RotateSpeed);
            }
            if (hideTrans != null)
            {
                var pivotAngles = hideTrans.eulerAngles;
                // Only the position keeps the turns from RotateAround, since the rotation is
                // rebuilt here each frame from the pivot's z.
                transform.rotation = Quaternion.Euler(0, 180, pivotAngles.z);
            }
        }

        if (Input.GetKey(KeyCode.M))
        {
            // M stops a running revert and hands the piece back to input; lerpPercent is not
            // reset.
            bRevetToStartState = false;
        }

        if (bRevetToStartState)
        {
            // Once lerpPercent reaches 1, the piece is put exactly on its target and onPieceRevert
            // fires; the handler is then dropped, so the revert is reported once.
            if (lerpPercent >= 1)
            {
                if (onPieceRevert != null)
                {
                    transform.position = _startPosition;
                    transform.rotation = _startRotation;
                    onPieceRevert();
                    onPieceRevert = null;
                }
            }
            else
            {
                // Each step interpolates from the pose captured in OnAssembledSuccess, not from
                // the current pose, so the motion is linear in lerpPercent.
                if (transform.position!=_startPosition)
                {
                    transform.position = Vector3.Lerp(startRevetPos, _startPosition, lerpPercent);
                }

                if (transform.rotation!=  _startRotation)
                {
                    transform.rotation = Quaternion.Slerp(startRevertRot, _startRotation, lerpPercent);
                }
            }
            lerpPercent += Time.deltaTime * RevertSpeed;
        }
    }

    public void OnDrag(Vector2 currentpos,Vector2 lastframepos)
    {
        if (Mathf.Abs(currentpos.x - lastframepos.x) > 1)
        {
            // Horizontal motion turns the piece about the vertical axis with the sign flipped, and
            // vertical motion turns it about x; moves of one pixel or less are ignored.
            RotatePieceAroundYAxis((currentpos.x - lastframepos.x) * Time.deltaTime * -RotateSpeed);
        }

        if (Mathf.Abs(currentpos.y - lastframepos.y) > 1)
        {
            RotatePieceAroundXAxis((currentpos.y - lastframepos.y) * Time.deltaTime * RotateSpeed);
        }
    }

    public void OnStartDrag(Vector2 currentpos)
    {
    }

    public void OnEndDrag(Vector2 currentpos)
    {
    }

    private void RotatePieceAroundYAxis(float speed)
    {
        // Keeping the piece's own y while taking the middle point's x and z gives a point on the
        // vertical line through the middle, so the turn is about that line.
        Vector3 point = transform.position;
        point.x = gameRule.MeshMiddlePoint().x;
        point.z = gameRule.MeshMiddlePoint().z;
        transform.RotateAround(point, Vector3.up, speed);
    }
    private void RotatePieceAroundXAxis(float speed)
    {
        // Likewise, this point lies on the line through the middle point parallel to x.
        Vector3 point = transform.position;
        point.y = gameRule.MeshMiddlePoint().y;
        point.z = gameRule.MeshMiddlePoint().z;
        transform.RotateAround(point,Vector3.right, speed);
    }

    public void OnRandomRotatePieceAtStart(float yspeed,float xspeed)
    {
         RotatePieceAroundXAxis(xspeed);
         RotatePieceAroundYAxis(yspeed);
    }


    /// <summary>
    /// The lerp starts from where the piece is now. If the cube is upside down, the target is
    /// mirrored through the middle point in x and y and rolled to z = 180, to match the end
    /// animation that turns the whole shape about z.
    /// </summary>
    public void OnAssembledSuccess(bool brotate)
    {
        bRevetToStartState = true;
        startRevetPos = transform.position;
        startRevertRot = transform.rotation;
        if (brotate)
        {
            var tempAngle = _startAngle;
            tempAngle.z =  180;
            _startRotation = Quaternion.Euler(tempAngle);
            var tempPos = _startPosition;
            var middlePoint = gameRule.MeshMiddlePoint();
            // Mirrors the position through the middle point in x and y: a middle of (0, 1, z) and
            // a start of (2, 3, 0.2) give (-2, -1, 0.2).
            tempPos.x = middlePoint.x - (tempPos.x - middlePoint.x);
            tempPos.y = middlePoint.y - (tempPos.y - middlePoint.y);
            _startPosition = tempPos;
        }   

    }
    private void OnDestroy()
    {
        // Only visible pieces subscribe to onAssembledSuccess, so only they unsubscribe, which
        // keeps destroyed pieces out of the next mesh's success event.
        if(!bHide)
        {
            gameRule.onAssembledSuccess -= OnAssembledSuccess;
        }
    }
}
