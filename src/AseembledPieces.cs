using System;
using UnityEngine;

/// <summary>
/// The copy of a colour tile being dragged: it follows the pointer over the grid's plane and, when
/// it comes within snapDistance of targetPosition, settles there and raises OnAseembled once.
/// </summary>
public class AseembledPieces : MonoBehaviour
{
    public int SerialNumber;
    public Color RGBColor;
    public Vector3 targetPosition;
    // Half a grid cell.
    public float snapDistance = 0.5f;
    public Action OnAseembled;

    private bool assembled;

    void Update()
    {
        if (assembled)
        {
            return;
        }
        Transform cam = Camera.main.transform;
        float depth = Vector3.Dot(targetPosition - cam.position, cam.forward);
        Vector3 pointer = Input.mousePosition;
        transform.position = Camera.main.ScreenToWorldPoint(new Vector3(pointer.x, pointer.y, depth));
        if ((transform.position - targetPosition).magnitude > snapDistance)
        {
            return;
        }
        transform.position = targetPosition;
        assembled = true;
        if (OnAseembled != null)
        {
            OnAseembled();
        }
    }
}
