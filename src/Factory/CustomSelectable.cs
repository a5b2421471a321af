/*
 * Generic wrapper for any UI Selectable: it finds the T component at construction and maps Enabled
 * onto that component's interactable flag. It also calls the onEnable or onDisable hooks, which
 * subclasses override.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomSelectable<T> : CustomGameObj where T : Selectable
{
    protected T _ctrl;

    public CustomSelectable(GameObject obj) : base(obj)
    {
        if (Broken)
            return;

        _ctrl = getComponent<T>();
    }

    public bool Enabled
    {
        get
        {
            if (Broken)
                return false;

            return _ctrl.interactable;
        }

        set
        {
            if (Broken)
                return;

            // Returning early when nothing changes means the hooks fire only on real transitions,
            // never twice in a row for the same state.
            if (value == _ctrl.interactable)
                return;

            // The flag is set before the hook runs, so an override already sees the new state.
            _ctrl.interactable = value;
            if (value)
                onEnable();
            else
                onDisable();
        }
    }
    public void enable()
    {
        Enabled = true;
    }
    public void disable()
    {
        Enabled = false;
    }

    protected virtual void onEnable()
    { }
    protected virtual void onDisable()
    { }

    public bool Interactive
    {
        get
        {
            if (!Busy)
                return false;
            if (!Enabled)
                return false;

            return true;
        }
    }

    protected override void onRelease()
    {
        _ctrl = null;
        base.onRelease();
    }
}
