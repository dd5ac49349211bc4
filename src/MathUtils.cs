/*
 * Holds a 2D angle helper that the shape recognizer uses.
 */
using UnityEngine;

public class MathUtils
{
    public MathUtils(){}

    public static float GetAngleBetween2Vectors2D(Vector2 u, Vector2 v)
    {
        // Unsigned angle from 0 to 180 degrees, taken from the dot product; the clamp keeps
        // rounding just past ±1 out of Acos.
        return Mathf.Rad2Deg * Mathf.Acos(Mathf.Clamp((u.x * v.x + u.y * v.y) / (u.magnitude * v.magnitude), -1f, 1f));
    }
}
