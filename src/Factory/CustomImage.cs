/*
 * Wraps a UI Image, exposing its color and sprite with defaults when Broken, plus a two-step fade:
 * setFader fixes the start and end colors, then fade applies the fader's output for a given t.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomImage : CustomGameObj
{
    protected Image _ctrl;
    private ColorFader _fader;

    public CustomImage(GameObject obj) : base(obj)
    {
        if (Broken)
            return;

        _ctrl = getComponent<Image>();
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
    public Sprite Sprite
    {
        get
        {
            if (Broken)
                return null;

            return _ctrl.sprite;
        }
        set
        {
            if (Broken)
                return;

            _ctrl.sprite = value;
        }
    }

    protected override void onRelease()
    {
        _ctrl = null;
        base.onRelease();
    }

    public void repaint()
    {
        // Switching the component off and on makes the Image run its enable handling again, which
        // marks it to be redrawn.
        _ctrl.enabled = false;
        _ctrl.enabled = true;
    }

    public void setFader(Color c)
    {
        if (Broken)
            return;

        // The start color is captured here, so later changes to Color do not move the fade's
        // origin.
        _fader = new ColorFader(_ctrl.color, c);
    }

    public void fade(float t)
    {
        if (_fader == null)
            return;

        _ctrl.color = _fader.proc(t);
    }
}
