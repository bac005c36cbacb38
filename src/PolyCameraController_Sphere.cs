using UnityEngine;

/// <summary>
/// Orbits the main camera around RotateAroundPoint on two axes.
/// </summary>
public class PolyCameraController_Sphere : MonoBehaviour
{
    private Vector3 _rotateAroundPoint;
    public Vector3 RotateAroundPoint { set { _rotateAroundPoint = value; } }
    public float RotateSpeed=30;
    void Start () 
	{
	}

	void Update () 
	{
	    
	
	}

    public void OnRotate(Vector2 currentpos, Vector2 lastframepos)
    {
        var mainCamera = Camera.main.transform;
        var rotatePoint = mainCamera.position;
        rotatePoint.x = _rotateAroundPoint.x;
        rotatePoint.z = _rotateAroundPoint.z;
        // Horizontal moves of 3 pixels or less are ignored so small jitter does not turn the
        // camera.
        if (Mathf.Abs(currentpos.x - lastframepos.x) > 3)
        {
            mainCamera.RotateAround(rotatePoint, Vector3.up, (currentpos.x - lastframepos.x)*Time.deltaTime*RotateSpeed);
        }
        // The pitch turns about the camera's own right axis through the point, so after a yaw the
        // view still tilts and does not roll.
        if (Mathf.Abs(currentpos.y - lastframepos.y) > 3)
        {
            mainCamera.RotateAround(_rotateAroundPoint, mainCamera.right,(currentpos.y - lastframepos.y)*Time.deltaTime*RotateSpeed);
        }
    }

    public void OnStartClick(Vector2 currentpos)
    {
    }

    public void OnEndClick(Vector2 currentpos)
    {
    }
}
