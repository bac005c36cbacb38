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
        float num = angle * 0.5f;
        float num2 = (float)System.Math.Sin((double)num);
        float w = (float)System.Math.Cos((double)num);
        result.x = normalized.x * num2;
        result.y = normalized.y * num2;
        result.z = normalized.z * num2;
        result.w = w;
    }

    /// <summary>
    /// The unit axis of the rotation: xyz over its length; Vector3.right when that length is
    /// under epsilon (no rotation).
    /// </summary>
    public static Vector3 Axis(this Quaternion value)
    {
        float num = (float)System.Math.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z);
        float epsilon = 0.00001f;
        if (num < epsilon)
        {
            return Vector3.right;
        }
        else
        {
            return new Vector3(value.x / num, value.y / num, value.z / num);
        }
    }
}
