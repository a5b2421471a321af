/*
 * Wraps a UI Text found on the object at construction, exposing its string, color and font size.
 * When Broken, the getters return null, a default Color and 0, and the setters do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomText : CustomGameObj
{
    protected Text _ctrl;

    public CustomText(GameObject obj) : base(obj)
    {
        if (Broken)
            return;

        _ctrl = getComponent<Text>();
    }

    public string Content
    {
        get
        {
            if (Broken)
                return null;

            return _ctrl.text;
        }
        set
        {
            if (Broken)
                return;

            _ctrl.text = value;
        }
    }
    public Color Color
    {
        get
        {
            if (Broken)
                return new Color();

            return _ctrl.color;
        }
        set
        {
            if (Broken)
                return;

            _ctrl.color = value;
        }
    }
    public int FontSize
    {
        get
        {
            if (Broken)
                return 0;

            return _ctrl.fontSize;
        }
        set
        {
            if (Broken)
                return;

            _ctrl.fontSize = value;
        }
    }

    /// <summary>
    /// The Text reference is cleared before the base release, so this wrapper no longer holds the
    /// component afterward.
    /// </summary>
    protected override void onRelease()
    {
        _ctrl = null;
        base.onRelease();
    }
}
