//-----------------------------------------------
//  SEController
//
//-----------------------------------------------
using UnityEngine;

/// <summary>
///  SE再生制御クラス
/// </summary>
public class SEController : AudioSourceController
{
    public int priority;
    public float vol;

    public SEController(GameObject gameObject) : base(gameObject)
    {
    }

    public void Play(float delaySec, float vol)
    {
        // The clip check comes first, so a rejected call leaves the source volume unchanged.
        if(CurPhase < Phase.READY)
        {
            Debug.LogError("クリップが設定されていません");
            return;
        }
        // The volume is set before Play(delaySec), which runs Rewind and then starts from sample 0
        // after the delay.
        _source.volume = vol;
        Play(delaySec);
    }

    public AudioSource GetAudioSource()
    {
        // This gives direct access to the underlying component. It is null after Destroy.
        return _source;
    }

}
