/*
 * Holds one stroke segment by its two ends; GetVector gives end minus start.
 */
using UnityEngine;

public class Line
{
    public Vector2 startPoint;
    public Vector2 endPoint;

    public Line(){}

    public Vector2 GetVector(){
        return endPoint - startPoint;
    }
}
