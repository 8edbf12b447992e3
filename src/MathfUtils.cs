/*
 * Computes a point on a circle from its centre, its radius and an angle in radians.
 */
using UnityEngine;

public static class MathfUtils
{
    /// <summary>
    /// 指定圆心，半径，角度的圆上面一个点的坐标
    /// </summary>
    public static Vector2 PointOnCircle(Vector2 a_center, float a_radius, float a_angle)
    {
        // Example: centre (1,2), radius 3 and angle π/2 give about (1,5).
        return new Vector2(a_center.x + a_radius * Mathf.Cos(a_angle), a_center.y + a_radius * Mathf.Sin(a_angle));
    }
}
