/*
 * Looks up the Canvas component on the wrapped object at construction and drops that reference on
 * release, before the base release runs.
 */
using UnityEngine;

public class CustomCanvas : CustomGameObj
{
    protected Canvas _canvas;

    public CustomCanvas(GameObject obj) : base(obj)
    {
        if (Broken)
            return;

        _canvas = getComponent<Canvas>();
    }

    protected override void onRelease()
    {
        _canvas = null;
        base.onRelease();
    }
}
