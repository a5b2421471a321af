/*
 * Plays a rewarded video to recover a heart. On reset it shows the block image on the
 * ConfirmHeartRecovery panel and requests the ad, and the result callback pushes either the failed
 * or the complete recovery popup. When that popup returns control through onCont, the block is
 * hidden and this modal closes, which in turn closes the confirmation popup.
 */
using UnityEngine;
using UnityEngine.Advertisements;


public class Transition_StageSelect_UnityAds : TransitionCommon
{
    private StageSelectDirector _director;

    private CustomGameObj _menu;
    private CustomGameObj _block;

    public Transition_StageSelect_UnityAds(StageSelectDirector director)
    {
        _director = director;

        // Reuses the ConfirmHeartRecovery panel only to reach its Img_Block child, which blocks
        // input while the ad runs.
        _menu = new CustomGameObj(_director._popupCanvas.transform.FindChild("ConfirmHeartRecovery").gameObject);
        _block = new CustomGameObj(_menu.findChild("Img_Block"));
    }

    protected override void onReset(TransitionField prev)
    {
        _block.Visible = true;

        Debug.Log("再生");

        ShowAds();
    }

    protected override void onHalt(TransitionField next)
    {
        _block.Visible = false;
    }

    protected override void onCont()
    {
        base.onCont();

        _block.Visible = false;

        close();
    }


    private void ShowAds()
    {
        if (Advertisement.IsReady("rewardedVideoZone"))
        {
            var option = new ShowOptions();
            option.resultCallback = resAds;
            Advertisement.Show("rewardedVideoZone", option);
        }
        else
        {
            // When no ad is ready, the callback runs at once with Failed, so the failure popup
            // opens without a video.
            resAds(ShowResult.Failed);
        }

    }

    /// <summary>
    /// Failed and Skipped both lead to the failed popup; only Finished leads to the completed
    /// recovery. Any other result adds no modal.
    /// </summary>
    private void resAds(ShowResult res)
    {
        if (res == ShowResult.Failed)
        {
            Debug.Log("再生失敗");

            addModal(new Transition_StageSelect_FailedHeartRecovery(_director));

        }
        else if (res == ShowResult.Skipped)
        {
            Debug.Log("途中でスキップした");
            
            addModal(new Transition_StageSelect_FailedHeartRecovery(_director));

        }
        else if (res == ShowResult.Finished)
        {
            Debug.Log("最後まで再生した");

            addModal(new Transition_StageSelect_CompHeartRecovery(_director));
        }
    }



}
