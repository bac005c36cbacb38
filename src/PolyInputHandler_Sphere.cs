/*
 * Turns the left mouse button into drag events. A press raises OnStartDrag. Each later frame where
 * the pointer has moved more than 0.1 pixels raises OnDrag with the current and previous
 * positions. Release raises OnEndDrag.
 */
using System;
using UnityEngine;

public class PolyInputHandler_Sphere : MonoBehaviour 
{
    public Action<Vector2> OnStartDrag;
    public Action<Vector2, Vector2> OnDrag;
    public Action<Vector2> OnEndDrag;

    bool bDraging = false;
    private Vector2 lastDragPos = new Vector2();

    void Start () 
	{
	}

	void Update () 
	{
        var currentpos = (Vector2)Input.mousePosition;

        if (Input.GetMouseButtonDown(0) && !bDraging)
        {
            bDraging = true;
            if(OnStartDrag!=null)
            {
                OnStartDrag(currentpos);
            }
            // Set after OnStartDrag, so the press frame yields no OnDrag and the first OnDrag
            // measures from the press point.
            lastDragPos = Input.mousePosition;
        }

        if (bDraging)
        {
            if (Input.GetMouseButtonUp(0))
            {
                bDraging = false;
                if (OnEndDrag != null)
                {
                    OnEndDrag(currentpos);
                }
            }
            else if (((Vector2)Input.mousePosition - lastDragPos).magnitude > 0.1f)
            {
                if (OnDrag != null)
                {
                    OnDrag(currentpos, lastDragPos);
                }
                // lastDragPos moves only when OnDrag fires, so small moves add up until they pass
                // 0.1 pixels.
                lastDragPos = Input.mousePosition;
            }
        }
    }

   
}
