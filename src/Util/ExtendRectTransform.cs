/*
 * Extension methods that overwrite one axis of a RectTransform's anchored position, size delta,
 * local scale or euler rotation, or add to it, leaving the other axes unchanged. MovePositionX and
 * MovePositionY build on ChangePosition and SetPosition: each call steps toward a target and
 * reports arrival, so a caller can repeat them until they return true.
 */
using UnityEngine;

public static class ExtendRectTransform
{
    public static void SetPositionX(this RectTransform rt, float x)
    {
        rt.anchoredPosition = new Vector2(x, rt.anchoredPosition.y);
    }
    public static void SetPositionY(this RectTransform rt, float y)
    {
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, y);
    }
    /// <summary>
    /// Writing sizeDelta sets the real width only when the anchors coincide; with stretched anchors
    /// it is the amount added to the span between the anchors.
    /// </summary>
    public static void SetWidth(this RectTransform rt, float width)
    {
        rt.sizeDelta = new Vector2(width, rt.sizeDelta.y);
    }
    public static void SetHeight(this RectTransform rt, float height)
    {
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, height);
    }
    public static void ChangePositionX(this RectTransform rt, float x)
    {
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x + x, rt.anchoredPosition.y);
    }
    public static void ChangePositionY(this RectTransform rt, float y)
    {
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y + y);
    }

    /// <summary>
    /// Steps first, then checks. With mode up, x at 90, a step of 15 and a target of 100, x becomes
    /// 105, which is clamped to 100, and the method returns true; a step of 5 gives 95 and returns
    /// false.
    /// </summary>
    public static bool MovePositionX(this RectTransform rt, float x, float target, moveMode mode)
    {
        rt.ChangePositionX(x);

        switch (mode)
        {
            case moveMode.up:
                if (rt.anchoredPosition.x >= target)
                {
                    rt.SetPositionX(target);
                    return true;
                }

                break;

            // Every mode other than up is checked as downward movement: arrival means reaching the
            // target or passing below it.
            default:
                if (rt.anchoredPosition.x <= target)
                {
                    rt.SetPositionX(target);
                    return true;
                }

                break;
        }

        return false;
    }
    /// <summary>
    /// Same stepping and clamping as MovePositionX, on the y axis.
    /// </summary>
    public static bool MovePositionY(this RectTransform rt, float y, float target, moveMode mode)
    {
        rt.ChangePositionY(y);

        switch (mode)
        {
            case moveMode.up:
                if (rt.anchoredPosition.y >= target)
                {
                    rt.SetPositionY(target);
                    return true;
                }

                break;

            default:
                if (rt.anchoredPosition.y <= target)
                {
                    rt.SetPositionY(target);
                    return true;
                }

                break;
        }

        return false;
    }

    public static void SetScaleX(this RectTransform rt, float x)
    {
        rt.localScale = new Vector3(x, rt.localScale.y, rt.localScale.z);
    }
    public static void SetScaleY(this RectTransform rt, float y)
    {
        rt.localScale = new Vector3(rt.localScale.x, y, rt.localScale.z);
    }
    public static void SetScaleZ(this RectTransform rt, float z)
    {
        rt.localScale = new Vector3(rt.localScale.x, rt.localScale.y, z);
    }
    public static void ChangeScaleX(this RectTransform rt, float x)
    {
        rt.localScale = new Vector3(rt.localScale.x + x, rt.localScale.y, rt.localScale.z);
    }
    public static void ChangeScaleY(this RectTransform rt, float y)
    {
        rt.localScale = new Vector3(rt.localScale.x, rt.localScale.y + y, rt.localScale.z);
    }
    public static void ChangeScaleZ(this RectTransform rt, float z)
    {
        rt.localScale = new Vector3(rt.localScale.x, rt.localScale.y, rt.localScale.z + z);
    }

    /// <summary>
    /// eulerAngles is the world-space rotation, so these set rotation relative to the world, not
    /// the parent. Each one reads the other two angles back, and Unity may report them normalized
    /// to the 0 to 360 range.
    /// </summary>
    public static void SetRotationX(this RectTransform rt, float x)
    {
        rt.eulerAngles = new Vector3(x, rt.eulerAngles.y, rt.eulerAngles.z);
    }
    public static void SetRotationY(this RectTransform rt, float y)
    {
        rt.eulerAngles = new Vector3(rt.eulerAngles.x, y, rt.eulerAngles.z);
    }
    public static void SetRotationZ(this RectTransform rt, float z)
    {
        rt.eulerAngles = new Vector3(rt.eulerAngles.x, rt.eulerAngles.y, z);
    }

    /// <summary>
    /// Same writes as SetWidth and SetHeight.
    /// </summary>
    public static void SetSizeDeltaX(this RectTransform rt,float x)
    {
        rt.sizeDelta=new Vector2(x,rt.sizeDelta.y);
    }
    public static void SetSizeDeltaY(this RectTransform rt, float y)
    {
        rt.sizeDelta = new Vector2(rt.sizeDelta.x,y);
    }
}
