/*
 * Asks whether to unlock a scenario for stars. It keeps the star cost and the scenario's Immediate
 * number and writes the cost into the prompt each time it is shown. On OK it compares the
 * director's totalStar with the cost, then pushes either the success or the failure popup. onCont
 * closes it, so dismissing either result also closes this prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class Transition_StageSelect_ConfirmStageOpen : TransitionCommon
{
    
    private StageSelectDirector _director;

    private CustomGameObj _menu;
    private CustomButton _btn_Cancel;
    private CustomButton _btn_OK;
    private int _needStar;
    private int _num;

    public Transition_StageSelect_ConfirmStageOpen(StageSelectDirector director, int needStar, int num)
    {
        _director = director;

        _menu = new CustomGameObj(_director._popupCanvas.transform.FindChild("ConfirmStageOpen").gameObject);
        _btn_Cancel = new CustomButton(_menu.findChild("Btn_Cancel"));
        _btn_Cancel.OnClick = OnTapCancel;
        _btn_OK = new CustomButton(_menu.findChild("Btn_OK"));
        _btn_OK.OnClick = OnTapOK;
        _needStar = needStar;
        _num = num;
    }

    protected override void onReset(TransitionField prev)
    {
        // The text is rebuilt on every reset from _needStar, so a cost of 5 reads "☆5個で開放しますか？".
        _menu.findChild("Txt").GetComponent<Text>().text = "☆" + _needStar + "個で開放しますか？";
        _menu.Visible = true;
    }

    protected override void onHalt(TransitionField next)
    {
        _menu.Visible = false;
    }
    protected override void onCont()
    {
        base.onCont();

        close();
    }

    private bool OnTapOK()
    {
        // An equal count is enough: totalStar 10 with needStar 10 opens the stage. _num is passed
        // through unchanged, still in the Immediate numbering.
        if (_director.totalStar >= _needStar)
        {
            _director.OpenStage(_num);
            addModal(new Transition_StageSelect_SuccessStageOpen(_director));
        }
        else
        {
            addModal(new Transition_StageSelect_FailedStageOpen(_director));
        }
        return false;
    }

    private bool OnTapCancel()
    {
        close();

        return false;
    }
}
