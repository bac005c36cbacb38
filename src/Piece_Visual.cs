/*
 * Keeps a row of Piece_Button tiles filled from PiecesManager's list. For each free slot under
 * uipiecesPosition, it draws a random remaining Piece, copies its colour, serial number and
 * position into a new tile, and moves that Piece from the manager's list to a waiting list. When a
 * tile reports assembled, its slot is freed and refilled, and the matching waiting Piece shows its
 * colour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Piece_Visual : MonoBehaviour
{
    private PiecesManager _piecesMgr;
    public PiecesManager piecesMgr{set{_piecesMgr = value;} }

    public GameObject uipiecePrefab;
    public GameObject uipiecesPosition;
    private List<GameObject> uipiecesList=new List<GameObject>();
    private List<Piece> waitingAseembledPiecesList=new List<Piece>();
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    /// <summary>
    /// 生成色块UI
    /// </summary>
    public void UI_SpawnPiece()
    {
        if (_piecesMgr.PieceList.Count<=0)
        {
            UpdateUIPiecesPosition();
            return;
        }
        // Free slots are the slot markers minus the tiles on screen: with 5 markers and 2 tiles
        // left, 3 tiles are made, or fewer if the list runs out.
        var length = uipiecesPosition.transform.childCount - uipiecesList.Count;
        for (int i = 0; i < length; i++)
        {
            if (_piecesMgr.PieceList.Count <= 0) break;
            var go = Instantiate(uipiecePrefab,transform);
            var index = UnityEngine.Random.Range(0,_piecesMgr.PieceList.Count);
           
            go.GetComponent<Image>().color  = _piecesMgr.PieceList[index].RGBColor;
            go.GetComponentInChildren<Text>().text = _piecesMgr.PieceList[index].SerialNumber.ToString();
            var uipiece = go.GetComponent<Piece_Button>();
            uipiece.TargetPosition = _piecesMgr.PieceList[index].transform.position;
            uipiece.onPieceAssembled += OnPieceAseembledPiece;
            uipiecesList.Add(go);
            waitingAseembledPiecesList.Add(_piecesMgr.PieceList[index]);
            _piecesMgr.PieceList.Remove(_piecesMgr.PieceList[index]);
        }

        UpdateUIPiecesPosition();
    }

    private void UpdateUIPiecesPosition()
    {
        for (int i = 0; i < uipiecesList.Count; i++)
        {
            // Tile i goes to marker i, so after a removal the remaining tiles slide down to close
            // the gap.
            uipiecesList[i].transform.position = uipiecesPosition.transform.GetChild(i).position;
        }
    }

    private void OnPieceAseembledPiece(GameObject go)
    {
        uipiecesList.Remove(go);
        var serialNumber = Convert.ToInt32(go.GetComponentInChildren<Text>().text);
        UI_SpawnPiece();
        foreach (var piece in waitingAseembledPiecesList)
        {
            // After PiecesManager's sort, serial numbers run from 1 to n without repeats, so this
            // finds the one Piece the tile stood for.
            if (piece.SerialNumber == serialNumber)
            {
                piece.ShowColor();
            }
        }
    }
}
