/*
 * Asks whether to get one rice ball and drives the rewarded-ad flow. It shows the
 * ConfirmHeartRecovery panel. OK pushes the UnityAds modal and logs an analytics event, and Cancel
 * closes the popup. onCont closes it too, so once the ad chain hands control back, the whole stack
 * unwinds to the stage select.
 */
using UnityEngine;
using UnityEngine.UI;

public class Transition_StageSelect_ConfirmHeartRecovery : TransitionCommon
{

    private StageSelectDirector _director;

    private CustomGameObj _menu;
    private CustomButton _btn_Cancel;
    private CustomButton _btn_OK;

    public Transition_StageSelect_ConfirmHeartRecovery(StageSelectDirector director, bool isEmpty = false)
    {
        _director = director;

        _menu = new CustomGameObj(_director._popupCanvas.transform.FindChild("ConfirmHeartRecovery").gameObject);
        _btn_Cancel = new CustomButton(_menu.findChild("Btn_Cancel"));
        _btn_Cancel.OnClick = OnTapCancel;
        _btn_OK = new CustomButton(_menu.findChild("Btn_OK"));
        _btn_OK.OnClick = OnTapOK;

        // isEmpty is true only when opened from a stage tap without hearts. In that case the
        // prompt gets an extra first line saying there are not enough rice balls.
        if (isEmpty)
        {
            _menu.findChild("Txt", false).GetComponent<Text>().text = "おにぎりが足りません\nおにぎりを1個獲得しますか？";
        }
        else
        {
            _menu.findChild("Txt", false).GetComponent<Text>().text = "おにぎりを1個獲得しますか？";  
        }
    }

    protected override void onReset(TransitionField prev)
    {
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
		SoundManager.Instance.PlaySE2(TapSounds.NORMAL_BUTTON);

        addModal(new Transition_StageSelect_UnityAds(_director), 1);

        // The analytics event is sent only when a GoogleAnalyticsV3 instance exists; without one
        // the ad still proceeds.
        if (GoogleAnalyticsV3.instance)
        {
            GoogleAnalyticsV3.instance.LogEvent("広告", "動画視聴", "おにぎり回復", 1);
        }

        return false;
    }

    private bool OnTapCancel()
    {
        close();

        return false;
    }
}
