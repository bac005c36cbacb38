using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SphereTests
{
    PolyGameSample_Sphere sphere;
    Transform cube, pieces;

    // The sphere scene as the example builds it, after its first frame (pieces scattered, cube turned).
    void Load()
    {
        GameHost.Frames(0);
        Engine.ClearScene(true);
        SceneManager.LoadScene("SphereLevel");
        GameHost.Frames(1);
        sphere = Object.FindObjectOfType<PolyGameSample_Sphere>();
        cube = sphere.transform.Find("StartCube");
        pieces = sphere.transform.Find("MeshPieces");
    }

    // Presses Next for a frame; true when the second target was built (its transform is reset).
    bool PressNext()
    {
        sphere.polyMeshTargets[1].transform.position = Vector3.one;
        GUILayout.Press("Next");
        GameHost.Frames(1);
        return sphere.polyMeshTargets[1].transform.position == Vector3.zero;
    }

    // Each visible piece back on its triangle's centre (x, y; z is the random depth).
    void AssertPiecesOnTheirTriangles()
    {
        foreach (PolyMeshGenerator.Triangle t in sphere.polyMeshTargets[0].polyMeshGenerator._triangles)
        {
            Vector3 p = pieces.Find("Preview" + t.index).position;
            Assert.Equal(t.GetTriangleCentre().x, p.x, 3);
            Assert.Equal(t.GetTriangleCentre().y, p.y, 3);
        }
    }

    [Fact]
    public void DragAndArrowKeysLineUpTheCubeThenNextBuildsTheNextTarget()
    {
        Load();
        Assert.Equal(16, pieces.childCount);
        // The start turn is X about right, then Y about up: up gives X, and the rest is Y.
        Vector3 up = cube.up;
        float x = Mathf.Atan2(up.z, up.y) * Mathf.Rad2Deg;
        float y = (Quaternion.Euler(-x, 0, 0) * cube.rotation).eulerAngles.y;
        Assert.True(Vector3.Angle(cube.forward, Vector3.forward) > 1);

        // A drag of y pixels turns it back by y (60 degrees a second at 60 frames); Down undoes x.
        Input.mousePosition = Vector3.zero;
        Input.SetMouseButton(0, true);
        GameHost.Frames(1);
        Input.mousePosition = new Vector3(y, 0, 0);
        GameHost.Frames(1);
        Input.SetMouseButton(0, false);
        Input.SetKey(KeyCode.DownArrow, true);
        GameHost.Frames((int)System.Math.Round(x));
        Input.SetKey(KeyCode.DownArrow, false);

        Assert.True(GameHost.RunUntil(PressNext));
        GameHost.Frames(1);
        Assert.Equal(16, pieces.childCount);
        Assert.True(Vector3.Angle(cube.forward, Vector3.forward) > 1);
    }

    [Fact]
    public void TheCubeCountsAsAlignedOnlyWithinMinDegree()
    {
        Load();
        cube.rotation = Quaternion.Euler(2 * sphere.minDegree, 0, 0);
        GameHost.Frames(90);
        Assert.False(PressNext());

        cube.rotation = Quaternion.Euler(sphere.minDegree / 2, 0, 0);
        GameHost.Frames(90);
        Assert.True(PressNext());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RevertedPiecesLandOnTheirTrianglesAndUpsideDownTheShapeIsTurned(bool upsideDown)
    {
        Load();
        // Each piece's start place, its random depth included.
        System.Reflection.FieldInfo start = typeof(PolyPiecePreview_Sphere).GetField("_startPosition", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Transform piece = pieces.Find("Preview0");
        Vector3 startPosition = (Vector3)start.GetValue(piece.GetComponent<PolyPiecePreview_Sphere>());
        cube.rotation = Quaternion.Euler(0, 0, upsideDown ? 180 : 0);
        // Frames of 0.3 s: the revert's last step lands on the target.
        Engine.Frames(5, 0.3f);
        if (!upsideDown) Assert.Equal(startPosition, piece.position);
        GameHost.Frames(150);
        Assert.Equal(upsideDown ? 180 : 0, pieces.eulerAngles.z, 0);
        AssertPiecesOnTheirTriangles();
        Assert.Equal(startPosition.z, piece.position.z, 3);
        Assert.True(PressNext());
    }

    [Fact]
    public void NextShowsOnceRevertReportsReachThePieceCount()
    {
        Load();
        Assert.False(PressNext());
        // R snaps every visible piece back and each reports once: 8 reports, one a triangle.
        Input.SetKey(KeyCode.R, true);
        GameHost.Frames(1);
        Input.SetKey(KeyCode.R, false);
        AssertPiecesOnTheirTriangles();
        Assert.True(PressNext());
    }
}
