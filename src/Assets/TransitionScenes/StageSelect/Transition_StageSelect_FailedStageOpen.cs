/*
 * Reports that a scenario could not be unlocked. It shows the FailedStageOpen panel while active,
 * hides it when halted, and closes when OK is tapped, which returns control to the confirmation
 * popup that pushed it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Transition_StageSelect_FailedStageOpen : TransitionCommon
{
    private StageSelectDirector _director;

    private CustomGameObj _menu;
    private CustomButton _btn_OK;

    public Transition_StageSelect_FailedStageOpen(StageSelectDirector director)
    {
        _director = director;

        _menu = new CustomGameObj(_director._popupCanvas.transform.FindChild("FailedStageOpen").gameObject);
        _btn_OK = new CustomButton(_menu.findChild("Btn_OK"));
        _btn_OK.OnClick = OnTapOK;
    }

    protected override void onReset(TransitionField prev)
    {
        _menu.Visible = true;
    }

    protected override void onHalt(TransitionField next)
    {
        _menu.Visible = false;
    }

    private bool OnTapOK()
    {
        close();
        return false;
    }

}
