/*
 * Transform extensions that replace one component of local position or scale, or shift local y;
 * SetRotationY alone works in world Euler angles.
 */
using UnityEngine;

public static class ExtendTransform
{
    public static void SetPositionX(this Transform t, float x)
    {
        t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z);
    }
    public static void SetPositionY(this Transform t, float y)
    {
        t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z);
    }
    public static void ChangePositionY(this Transform t, float y)
    {
        // This adds to y rather than replacing it: a local y of 2 after ChangePositionY(3) becomes
        // 5.
        t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y + y, t.localPosition.z);
    }

    public static void SetScaleY(this Transform t, float y)
    {
        t.localScale = new Vector3(t.localScale.x, y, t.localScale.z);
    }

    public static void SetRotationY(this Transform t, float y)
    {
        t.eulerAngles = new Vector3(t.eulerAngles.x, y, t.eulerAngles.z);
    }
}
