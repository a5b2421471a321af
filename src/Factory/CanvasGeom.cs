/*
 * Plain value holder for five 2D vectors describing a UI element's placement, which ToString
 * prints labelled on one line.
 */
using UnityEngine;

public struct CanvasGeom
{
    public Vector2 global;
    public Vector2 local;
    public Vector2 pivot;
    public Vector2 size;
    public Vector2 scale;

    public override string ToString()
    {
        return "g:" + global + " l:" + local + " p:" + pivot + " s:" + size + " x:" + scale;
    }
}
