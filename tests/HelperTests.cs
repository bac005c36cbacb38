/*
 * Exercises small helpers: collider radius by shape, 2D vector rotation and signed angle,
 * quaternion axis-angle construction, counting set bits in a BitArray, byte-file round trips, and
 * Vector2 JSON reading and writing. Inputs are chosen so each expected value can be checked by
 * hand.
 */
using System.Collections;
using System.IO;
using SimpleJson;
using UnityEngine;
using Xunit;

public class HelperTests
{
    /// <summary>
    /// A Collider2D subclass that matches none of the shape cases, used to reach the fallback
    /// radius of 1.
    /// </summary>
    class OtherCollider : Collider2D { }

    [Fact]
    public void ColliderRadiusByShapeWithFallback()
    {
        GameObject go = new GameObject("colliders");
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = 3f;
        PolygonCollider2D polygon = go.AddComponent<PolygonCollider2D>();
        // The points lie 1, 5 and 2 from the origin, and the expected radius is 5, the farthest of
        // them.
        polygon.points = new[] { new Vector2(1, 0), new Vector2(3, 4), new Vector2(-2, 0) };
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        // A box of size 2 by 4 is expected to give a radius of 2.
        box.size = new Vector2(2, 4);

        Assert.Equal(3f, ((Collider2D)circle).GetRadius());
        Assert.Equal(5f, ((Collider2D)polygon).GetRadius(), 4);
        Assert.Equal(2f, ((Collider2D)box).GetRadius());
        Assert.Equal(1f, go.AddComponent<OtherCollider>().GetRadius());
    }

    [Fact]
    public void Vector2RotateAndAngleTo()
    {
        Vector2 r = new Vector2(1, 0).Rotate(90);
        Assert.Equal(0f, r.x, 4);
        Assert.Equal(1f, r.y, 4);
        // AngleTo is signed: +90 counter-clockwise and -90 clockwise, whatever the second vector's
        // length.
        Assert.Equal(90f, new Vector2(1, 0).AngleTo(new Vector2(0, 2)), 3);
        Assert.Equal(-90f, new Vector2(1, 0).AngleTo(new Vector2(0, -1)), 3);
    }

    [Fact]
    public void QuaternionRotationAxisAndAxis()
    {
        Vector3 axis = new Vector3(0, 0, 5);
        Quaternion q;
        // The axis (0,0,5) is not unit length, yet a half-turn still yields z 1 and w 0, so the
        // axis is normalized.
        QuaternionHelper.RotationAxis(ref axis, (float)System.Math.PI, out q);
        Assert.Equal(1f, q.z, 4);
        Assert.Equal(0f, q.w, 4);

        // A 90-degree turn about z has the unit z axis; no rotation falls back to right.
        QuaternionHelper.RotationAxis(ref axis, (float)System.Math.PI / 2f, out q);
        Assert.Equal(new Vector3(0f, 0f, 1f), q.Axis());
        // The identity has no turn to take an axis from, so Axis falls back to Vector3.right.
        Assert.Equal(Vector3.right, Quaternion.identity.Axis());
    }

    [Fact]
    public void BitCount()
    {
        // GetValidCount counts the true entries: two out of three.
        Assert.Equal(2, new BitArray(new[] { true, false, true }).GetValidCount());
    }

    [Fact]
    public void FileBytesRoundTripAndMissingFile()
    {
        string path = Path.Combine(Path.GetTempPath(), "bytes-" + System.Guid.NewGuid());
        FileBinaryConvertHelper.Bytes2File(new byte[] { 1, 2, 3 }, path);
        // The second write replaces the file rather than appending to it.
        FileBinaryConvertHelper.Bytes2File(new byte[] { 4, 5 }, path);
        Assert.Equal(new byte[] { 4, 5 }, FileBinaryConvertHelper.File2Bytes(path));
        File.Delete(path);
        // Reading a missing file gives an empty array instead of throwing.
        Assert.Empty(FileBinaryConvertHelper.File2Bytes(path));
    }

    [Fact]
    public void Vector2JsonHelperReadsAndWrites()
    {
        JsonObject o = (JsonObject)SimpleJson.SimpleJson.DeserializeObject("{\"x\": 3, \"y\": 1.5}");
        Vector2 v = Vector2JsonHelper.FromJson(o);
        Assert.Equal(3f, v.x);
        Assert.Equal(1.5f, v.y);

        // Vec3ToJson keeps two decimals and drops z.
        Assert.Equal("1.23, 5.00", Vector2JsonHelper.Vec3ToJson(new Vector3(1.234f, 5f, 9f)));

        JsonArray ja = Vector2JsonHelper.Vec3ArrayToJson(new[] { new Vector3(1, 2, 3) });
        Vector2JsonHelper.AppendVec3ArrayToJsonArray(ja, new[] { new Vector3(0.5f, -1, 7) });
        // Appending extends the same array, and only x and y reach the JSON.
        Assert.Equal("[{\"x\":1,\"y\":2},{\"x\":0.5,\"y\":-1}]", ja.ToString());
    }
}
