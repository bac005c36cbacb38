/*
 * Plays the colour number level. Its grid cells are numbered by hue, tiles carrying those numbers
 * are dragged onto their cells to colour them, and the grid is laid out around its centre. Load
 * clears the scene, registers the build list again and loads a scene by name. Drag presses a tile,
 * moves the mouse to the screen point over a world position, lets two frames run and then releases
 * the tile. The layout test builds a PiecesManager by hand, using the Piece view from Resources.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ColorNumberTests
{
    static void Load(string scene)
    {
        Engine.ClearScene(true);
        Scenes.RegisterAll();
        SceneManager.LoadScene(scene);
    }

    // Drags as the example's :drag does: down, move with a drag event, two frames, up unless gone.
    static void Drag(GameObject tile, Vector3 world)
    {
        PointerEventData data = new PointerEventData();
        Piece_Button button = tile.GetComponent<Piece_Button>();
        button.OnPointerDown(data);
        // The level's camera looks straight down on the grid from above its centre.
        float k = Screen.height / (2f * Camera.main.orthographicSize);
        Input.mousePosition = new Vector3(Screen.width / 2f + world.x * k, Screen.height / 2f + world.z * k, 0);
        button.OnDrag(data);
        Engine.Frames(2);
        // A tile dropped on its cell is destroyed during those frames, so it is released only if
        // it still exists.
        if (tile) button.OnPointerUp(data);
        Engine.Frame();
    }

    [Fact]
    public void DraggingEachTileOntoItsCellColoursTheWholeGrid()
    {
        Load("ColorNumberLevel");
        Engine.Frame();
        Piece[] cells = GameObject.Find("Pieces").GetComponentsInChildren<Piece>();
        Transform tiles = GameObject.Find("Tiles").transform, slots = GameObject.Find("Slots").transform;
        Assert.Equal(9, cells.Length);
        Assert.Equal(3, tiles.childCount);

        GameObject tile = tiles.GetChild(0).gameObject;
        // The point (0, 1, −4) is off the grid, so the tile stays visible, nothing is assembled
        // and every cell stays white.
        Drag(tile, new Vector3(0, 1, -4));
        Assert.True(tile.GetComponent<Image>().enabled);
        Assert.Null(UnityEngine.Object.FindObjectOfType<AseembledPieces>());
        Assert.All(cells, c => Assert.Equal(Color.white, c.GetComponent<MeshRenderer>().material.color));

        for (int placed = 1; placed <= 9; placed++)
        {
            tile = tiles.GetChild(0).gameObject;
            // The number in the first waiting tile's text picks out the cell with that
            // SerialNumber.
            Piece cell = cells.Single(c => c.SerialNumber.ToString() == tile.GetComponentInChildren<Text>().text);
            Drag(tile, cell.transform.position);
            // A destroyed object tests false, so this checks that the placed tile is gone.
            Assert.False(tile);
            Assert.Equal(cell.RGBColor, cell.GetComponent<MeshRenderer>().material.color);
            // At most three tiles wait at a time: after n of the 9 are placed, min(3, 9 − n)
            // remain, each at its slot's position.
            Assert.Equal(Math.Min(3, 9 - placed), tiles.childCount);
            for (int i = 0; i < tiles.childCount; i++)
                Assert.True(tiles.GetChild(i).position == slots.GetChild(i).position);
        }
    }

    [Fact]
    public void CellsAreNumberedFromOneInHueOrder()
    {
        Color[] byHue =
        {
            new Color(1, 0, 0), new Color(1, 0.5f, 0), new Color(1, 1, 0), new Color(0, 1, 0), new Color(0, 1, 1),
            new Color(0, 0, 1), new Color(0.5f, 0, 1), new Color(1, 0, 1), new Color(1, 0, 0.5f),
        };
        Load("ColorNumberLevel");
        Piece[] cells = UnityEngine.Object.FindObjectOfType<PiecesManager>().PieceList.ToArray();
        // Cell i gets hue i × 4 mod 9; for example, cell 1 gets cyan (index 4) and cell 2 gets
        // index 8. Because 4 and 9 share no factor, each hue is used exactly once, and each cell's
        // serial number is its hue rank plus 1.
        for (int i = 0; i < 9; i++) cells[i].RGBColor = byHue[i * 4 % 9];
        Engine.Frame();
        for (int i = 0; i < 9; i++) Assert.Equal(i * 4 % 9 + 1, cells[i].SerialNumber);
    }

    /// <summary>
    /// Ten cells span x from −1.5 to 1.5, which means four columns. The last cell, index 9, sits at
    /// row 2, column 1: x = −1.5 + 1 and z = 1.5 − 2.
    /// </summary>
    [Theory]
    [InlineData(9, -1f, 1f, 1f, -1f)]
    [InlineData(4, -0.5f, 0.5f, 0.5f, -0.5f)]
    [InlineData(10, -1.5f, 1.5f, -0.5f, -0.5f)]
    public void GridIsCentredOnWholeUnitsForOddCountsAndHalfUnitsForEven(int count, float x0, float z0, float xLast, float zLast)
    {
        Engine.ClearScene(true);
        GameObject grid = new GameObject("Grid");
        // The object stays inactive until the fields are set, so the manager lays out the grid
        // with them already in place when it is activated.
        grid.SetActive(false);
        PiecesManager manager = grid.AddComponent<PiecesManager>();
        manager.PiecesCount = count;
        manager.piecePrefab = Resources.Load<GameObject>("ColorNumber/Piece");
        manager.PiecesParent = new GameObject("Cells");
        manager.AseembledPiecesArea = new GameObject("Area");
        manager.AseembledPiecesArea.AddComponent<Piece_Visual>();
        grid.SetActive(true);

        // The cells are expected as children of Grid at a height of y = 1.
        Assert.True(grid.transform.GetChild(0).localPosition == new Vector3(x0, 1, z0));
        Assert.True(grid.transform.GetChild(count - 1).localPosition == new Vector3(xLast, 1, zLast));
        // Grid sits at the origin, so the last cell's world position matches its local position.
        Assert.True(manager.PieceList[count - 1].transform.position == new Vector3(xLast, 1, zLast));
    }
}
