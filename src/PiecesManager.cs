/*
 * In Awake, builds PiecesCount pieces, each under its own holder placed on a square grid of marker
 * children. In Start, it sorts them by hue, numbers them from 1 and asks Piece_Visual to deal out
 * the UI tiles. The Awake and Start split lets Piece_Visual receive this manager before any Start
 * runs. The sort must come before the deal because the tiles copy the serial numbers.
 */
using UnityEngine;
using System.Collections.Generic;

public class PiecesManager : MonoBehaviour
{
    public GameObject piecePrefab;
    public int PiecesCount;
    public Camera mainCamera;
    public GameObject PiecesParent;
    public GameObject AseembledPiecesArea;

    private List<Piece> _piecesList = new List<Piece>();
    public List<Piece> PieceList { get { return _piecesList; } }

    private Piece_Visual piece_visual;

    private void Awake()
    {
        SpawnPieces();
        piece_visual = AseembledPiecesArea.GetComponent<Piece_Visual>();
        piece_visual.piecesMgr = this;
    }
    void Start ()
    {
        SortPiece();
        piece_visual.UI_SpawnPiece();
    }

    void Update ()
    {
	
	}

    private void SpawnPieces()
    {
        for (int i = 0; i < PiecesCount; i++)
        {
            var go = new GameObject("Piece" + i);
            go.transform.SetParent(PiecesParent.transform);
            Instantiate(piecePrefab, go.transform);
            _piecesList.Add(go.GetComponentInChildren<Piece>());
            SpawnPiecePosition(i);
            // transform.GetChild(i) is the marker made just above only while this object has no
            // other children ahead of the markers.
            go.transform.position = transform.GetChild(i).position;
        }
    }

    /// <summary>
    /// color排序
    /// </summary>
    private  void SortPiece()
    {
        _piecesList.Sort(delegate(Piece piece1,Piece piece2)
        {
            return piece1.GetPieceHue().CompareTo(piece2.GetPieceHue());
        });
        for (int i = 0; i < _piecesList.Count; i++)
        {
            // Numbers start at 1, so the piece with the lowest hue is number 1.
            _piecesList[i].SerialNumber = i + 1;
        }
    }

    private void SpawnPiecePosition(int positionNum)
    {
        var go = new GameObject("PiecePosition" + positionNum);
        go.transform.SetParent(this.transform);
        // The side is the square root rounded up: 10 pieces give 3.16, so the side is 4 and six
        // cells of the 4 by 4 grid stay empty.
        var row = (int)Mathf.Sqrt(PiecesCount);
        var sqrt = Mathf.Sqrt(PiecesCount);
        if (row<sqrt)
        {
            row++;
        }
        // An odd side centres the grid on whole units and an even side shifts it by half a unit;
        // for example 9 pieces on side 3 put index 0 at (-1, 1, 1).
        if (row%2!=0)
        {
             go.transform.localPosition = new Vector3(positionNum % row - row/2, 1, -positionNum / row + row/2);
        }
        else
        {
             // With side 4, index 5 is column 1 and row 1, since -5 / 4 truncates to -1, giving
             // (-0.5, 1, 0.5).
             go.transform.localPosition = new Vector3(positionNum % row - row / 2+0.5f, 1, -positionNum / row + row / 2-0.5f);
        }
      
    }
}
