/*
 * Button wrapper with an optional label. This constructor never sets _label, so Label reads null
 * and ignores writes unless a subclass fills it in.
 */
using UnityEngine;
using UnityEngine.UI;

public class UncustomButton : CustomSelectable<Button>
{
    protected CustomText _label;
    public UncustomButton(GameObject obj, string label = null): base(obj)
    {
    }

    public string Label
    {
        get
        {
            if (_label == null)
                return null;

            return _label.Content;
        }
        set
        {
            if (_label == null)
                return;

            _label.Content = value;
        }
    }

    public bool action()
    {
        if (!Interactive)
            return false;

        // Invoking the event runs whatever listeners it holds at that moment, including a
        // replacement gate that a subclass installed.
        _ctrl.onClick.Invoke();
        return true;
    }
}
