/*
 * Distances on the x-y plane that ignore z. The squared form serves comparisons without a square
 * root.
 */
using UnityEngine;

public static class AIUtils
{
    public static float Distance2D(Vector3 a, Vector3 b) => Mathf.Sqrt(Distance2DSqr(a, b));

    public static float Distance2DSqr(Vector3 a, Vector3 b)
    {
        float dx = a.x - b.x;
        float dy = a.y - b.y;
        return dx * dx + dy * dy;
    }
}
