/*
 * Blends two fixed colors by t, clamped to 0..1: from at 0, to at 1.
 */
using UnityEngine;

public class ColorFader
{
    private Color _from;
    private Color _to;

    public ColorFader(Color from, Color to)
    {
        _from = from;
        _to = to;
    }

    public Color proc(float t)
    {
        return Color.Lerp(_from, _to, t);
    }
}
