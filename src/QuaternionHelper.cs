using System;
using UnityEngine;

public static class QuaternionHelper
{
    /// <summary>
    /// Angle is in radians, not degrees. The axis is normalized here, so its length does not
    /// matter.
    /// </summary>
    public static void RotationAxis(ref Vector3 axis, float angle, out Quaternion result)
    {
        Vector3 normalized = axis.normalized;
        float halfAngle = angle * 0.5f;
        float sin = (float)System.Math.Sin(halfAngle);
        float w = (float)System.Math.Cos(halfAngle);
        result.x = normalized.x * sin;
        result.y = normalized.y * sin;
        result.z = normalized.z * sin;
        result.w = w;
    }

    /// <summary>
    /// The unit axis of the rotation: xyz over its length; Vector3.right when that length is
    /// under epsilon (no rotation).
    /// </summary>
    public static Vector3 Axis(this Quaternion value)
    {
        float length = (float)System.Math.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z);
        float epsilon = 0.00001f;
        if (length < epsilon)
        {
            return Vector3.right;
        }
        else
        {
            return new Vector3(value.x / length, value.y / length, value.z / length);
        }
    }
}
