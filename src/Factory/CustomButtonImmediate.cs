/*
 * Gives the same click gating as CustomButton, but the gate receives a value of type T that is
 * held on the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomButtonImmediate<T> : UncustomButton
{
    public delegate bool OnClickFunc(T val);
    public OnClickFunc OnClick;
    public T Immediate;
    public bool ClickOnce;
    public Button.ButtonClickedEvent OriginalOnClick;

    public CustomButtonImmediate(GameObject obj, string label = null) : base(obj, label)
    {
        if (Broken)
            return;

        OriginalOnClick = _ctrl.onClick;
        _ctrl.onClick = new Button.ButtonClickedEvent();
        // The lambda reads Immediate at click time, not at construction, so assigning Immediate
        // later changes what OnClick receives.
        _ctrl.onClick.AddListener(() => onClick(Immediate));

        if (label != null)
            _label = new CustomText(findChild(label));
    }

    protected virtual void onClick(T val)
    {
        if (ClickOnce)
            Enabled = false;

        // A null OnClick counts as approval, so in that case the saved listeners always run.
        var f = OnClick == null ? true : OnClick(val);

        if (f)
            OriginalOnClick.Invoke();
    }
}
