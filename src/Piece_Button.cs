/*
 * Turns a numbered, coloured UI tile into a drag source. The first drag event hides the tile and
 * spawns one AseembledPieces copy that carries the tile's number, colour and target. Releasing the
 * pointer shows the tile again and destroys that copy. When the copy raises OnAseembled, the tile
 * removes itself and hands its own GameObject to onPieceAssembled.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Piece_Button : MonoBehaviour,IDragHandler,IPointerDownHandler,IPointerUpHandler
{
    public GameObject AseembledPiece;
    public Vector3 TargetPosition { get; set; }
    private bool bSpawned;
    private GameObject aseembledPiece;
    public void OnDrag(PointerEventData eventData)
    {
        ShowButton(false);
        // bSpawned keeps a drag, which raises many OnDrag events, to one copy until pointer up
        // clears it.
        if(!bSpawned) SpawnAseembledPiece();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        ShowButton(true);
        bSpawned = false;
        Destroy(aseembledPiece);
    }

    private void ShowButton(bool bshow)
    {
        gameObject.GetComponent<Image>().enabled = bshow;
        gameObject.GetComponentInChildren<Text>().enabled = bshow;
    }

    private void Start()
    {
      
    }

    private void Update()
    {
       
    }

    private void SpawnAseembledPiece()
    {
        aseembledPiece = Instantiate(AseembledPiece);
        var aseemble = aseembledPiece.GetComponent<AseembledPieces>();
        // The number is read back from the label text, so the label must hold a plain integer or
        // Convert throws.
        aseemble.SerialNumber = Convert.ToInt32(gameObject.GetComponentInChildren<Text>().text);
        aseemble.RGBColor = gameObject.GetComponent<Image>().color;
        aseemble.targetPosition = TargetPosition;
        aseemble.OnAseembled += OnPieceAseembled;
        bSpawned = true;
    }

    public event Action<GameObject> onPieceAssembled;

    private void OnPieceAseembled()
    {
        // Destroy takes effect at frame end, so listeners still get a live object.
        Destroy(gameObject);
        if (onPieceAssembled != null)
        {
            onPieceAssembled(gameObject);
        }
    }
}
