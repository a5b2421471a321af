/*
 * Wraps a UI Button so that each click first passes through an optional OnClick gate, and the
 * button's original listeners run only after that.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomButton : UncustomButton
{
    public delegate bool OnClickFunc();
    public OnClickFunc OnClick;
    public bool ClickOnce;
    public Button.ButtonClickedEvent OriginalOnClick;

    public CustomButton(GameObject obj, string label = null) : base(obj, label)
    {
        if (Broken)
            return;

        // The original event is saved and swapped out, so its listeners fire only when the gate
        // allows them.
        OriginalOnClick = _ctrl.onClick;
        _ctrl.onClick = new Button.ButtonClickedEvent();
        _ctrl.onClick.AddListener(onClick);

        if (label != null)
            _label = new CustomText(findChild(label));
    }

    protected virtual void onClick()
    {
        if (ClickOnce)
            Enabled = false;

        var f = OnClick == null ? true : OnClick();

        if (f)
            OriginalOnClick.Invoke();
    }
}
