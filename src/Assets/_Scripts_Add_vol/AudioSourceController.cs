//-----------------------------------------------
//  AudioSourceController
//
//-----------------------------------------------
using UnityEngine;

public class AudioSourceController
{
    // クラス共通変数
    private static int s_globalNumber = 0;

    // 定数
    private const bool LOG_SE = false;
    private const bool LOG_TRANSIT = false;

    public enum Phase
    {
        ABANDON = -1,
        EMPTY = 0,
        READY,
        DELAY,
        PLAY,
        PAUSE,
        SLEEP,
        END,
    };

    // 参照
    protected AudioSource _source;

    // 変数
    private Phase _curPhase;

    /// <summary>
    /// The lead-in delay in seconds, set by Rewind. It is held so that every position reset can
    /// start at -_delaySec.
    /// </summary>
    private float _delaySec;
    /// <summary>
    /// This offset in seconds is added to Time and EndTime. _calibrateLoc is the same offset in
    /// samples, added to TimeSample and Samples.
    /// </summary>
    private float _calibrateSec;
    private int _calibrateLoc;
    /// <summary>
    /// The delay still to wait, in milliseconds, counted down by Update. A value above zero makes
    /// PlayLow enter DELAY instead of starting the source.
    /// </summary>
    private int _delaying;

    /// <summary>
    /// The last known position in samples. It is negative while a delay is pending and only moves
    /// forward while in PLAY.
    /// </summary>
    private int _curLoc;
    private float _curSec;

    /// <summary>
    /// The clip length, taken from the clip's sample count in SetClip. Update copies it into
    /// _curLoc when playback ends.
    /// </summary>
    private int _endLoc;
    private float _endSec;

    /// <summary>
    /// Allocation flag. While it is false, the clip is released as soon as playback ends in Update,
    /// and Release does nothing.
    /// </summary>
    protected bool _isAllocated;

    private int localNumber;


    /// <summary>
    /// The 44100 defaults are replaced by the clip's rate in SetClip. _rfreq is kept as the
    /// reciprocal so sample-to-second conversions can multiply.
    /// </summary>
    private int _frequency = 44100;
    private float _ffreq = 44100.0f;
    private float _rfreq = 1.0f / 44100.0f;

    private GameObject _gameObject;

    // プロパティ
    public Phase CurPhase { get { return _curPhase; } set { _curPhase = value; } }
    /// <summary>
    /// IsEnd also counts ABANDON and EMPTY as ended, so a controller without a source or clip
    /// reports itself as finished.
    /// </summary>
    public bool IsPlaying { get { return ((_curPhase == Phase.PLAY) ? true : false); } }
    public bool IsBusy { get { return ((_curPhase == Phase.DELAY || _curPhase == Phase.PLAY) ? true : false); } }
    public bool IsEnd { get { return ((_curPhase == Phase.ABANDON || _curPhase == Phase.EMPTY || _curPhase == Phase.END) ? true : false); } }
    public bool IsAllocated { get { return _isAllocated; } set { _isAllocated = value; } }
    public bool IsMute { set { if (_source == null) { return; } _source.mute = value; } }

    // ボリューム
    public float Volume
    {
        get
        {
            if (_source == null)
            {
                return 0.0f;
            }
            return _source.volume;
        }
        set
        {
            if (_source == null)
            {
                return;
            }
            _source.volume = value;
        }
    }

    public int Frequency
    {
        get
        {
            return _frequency;
        }
    }
    public int Samples
    {
        get
        {
            // Example: a clip of 88200 samples with a calibrator of 0.5 s at 44100 Hz gives 88200
            // + 22050 = 110250.
            return _endLoc + _calibrateLoc;
        }
    }

    // 現在の再生時間
    public float Time
    {
        get
        {
            float newloc;
            if (_curPhase == Phase.PLAY) {
                newloc = _source.time;
                // The cached time only ever increases, so a backward jump reported by the source
                // while playing is ignored.
                if (newloc > _curSec) { _curSec = newloc; }
            }
            return _curSec + _calibrateSec;
        }
    }
    public float EndTime
    {
        get
        {
            return _endSec + _calibrateSec;
        }
    }

    public float GetCalibrator()
    {
        return _calibrateSec;
    }
    public void SetCalibrator(float val)
    {
        _calibrateSec = val;
        // The offset is converted with the current clip's rate. If SetClip later loads a clip with
        // a different rate, this sample offset is not recomputed.
        _calibrateLoc = (int)(_calibrateSec * _ffreq);
    }

    // 現在の再生位置
    public int TimeSample
    {
        get
        {
            if (_curPhase == Phase.PLAY)
            {
                int newloc = _source.timeSamples;
                if (newloc > _curLoc) { _curLoc = newloc; }
            }
            return _curLoc + _calibrateLoc;
        }
    }

    // 終了
    public void Destroy()
    {
        // The clip is released before the component is destroyed, because ReleaseLow stops
        // playback through _source.
        ReleaseLow();
        if (_source != null)
        {
            Object.Destroy(_source);
        }
        _source = null;

        // ABANDON is the only phase below EMPTY. After this, Stop and Release log errors until
        // Reset adds a new source.
        _curPhase = Phase.ABANDON;
    }

    // 構築と初期化
    public AudioSourceController(GameObject gameObject)
    {
        _gameObject = gameObject;
        // On a new instance _source is still null, so Reset's call to Destroy only resets the
        // counters. _delaySec is 0, so the position starts at 0.
        Reset();

        localNumber = s_globalNumber;
        s_globalNumber++;
    }
    
    // AudioComponent の追加
    public void Reset()
    {
        Destroy();
        // A new AudioSource component is added to the same GameObject each time Reset runs. The
        // previous one was destroyed just before.
        _source = _gameObject.AddComponent<AudioSource>();
        _source.playOnAwake = false;
        _curPhase = Phase.EMPTY;

        _curSec = -_delaySec;
        _curLoc = (int)(_curSec * _ffreq);
    }

    // 破棄
    private void ReleaseLow()
    {
        if (_source == null)
        {
        }
        else if (_source.clip != null) {
            // The source is stopped only when a clip is loaded. The counters below are reset in
            // every case, leaving the phase at EMPTY.
            Stop();
            _source.clip = null;
        }
        _endLoc = 0;
        _endSec = 0f;
        _curSec = -_delaySec;
        _curLoc = (int)(_curSec * _ffreq);
        _curPhase = Phase.EMPTY;
    }
    public void Release()
    {
        if (_source == null)
        {
            Debug.LogError("破棄されたオブジェクト");
            return;
        }
        // The allocation flag makes Release act once: later calls return before anything is
        // cleared.
        if (_isAllocated == false)
        {
            return;
        }
        _isAllocated = false;
        ReleaseLow();
    }

    // クリップ設定
    public void SetClip(AudioClip clip)
    {
        ReleaseLow();

        // With a null clip the phase stays EMPTY from ReleaseLow, so Play will log an error.
        if (clip == null)
        {
            Debug.LogWarning("AudioClip is null");
            return;
        }
        _source.clip = clip;
        _frequency = clip.frequency;
        _ffreq = _frequency;
        _rfreq = 1.0f / _ffreq;
        _endLoc = clip.samples;
        // Example: 96000 samples at 48000 Hz give _endSec = 96000 × (1/48000) = 2.0 seconds.
        _endSec = _endLoc * _rfreq;

        _curPhase = Phase.READY;

        _curSec = -_delaySec;
        _curLoc = (int)(_curSec * _ffreq);
    }


    // 準備（＝＞開始）
    public void Rewind(float delaySec = 0.0f)
    {
        Stop();
        // Stop sets the phase to END, so READY is set again here. This lets Play and Cont accept
        // the call.
        _curPhase = Phase.READY;

        _delaySec = delaySec;
        _curSec = -_delaySec;
        // Example: a delay of 0.5 s at 44100 Hz gives _curSec = -0.5 and _curLoc = -22050.
        _curLoc = (int)(_curSec * _ffreq);
    }

    // 演奏時間をセットします
    public void SetTime(float loc)
    {
        if (_source == null)
        {
            return;
        }
        _source.Stop();
        _curSec = loc;
        _curLoc = (int)(_curSec * _ffreq);
        if (_curLoc < 0) {
            // A negative time becomes a wait in milliseconds before starting at sample 0. Example:
            // loc = -0.25 gives _delaying = 250.
            _delaying = (int)(-loc * 1000.0f);
            _source.timeSamples = 0;
        }
        else
        {
            _delaying = 0;
            _source.timeSamples = _curLoc;
        }

        // Playback restarts only when the controller was waiting, playing or finished. In READY,
        // PAUSE or SLEEP, only the new position is stored.
        switch (_curPhase)
        {
            case Phase.DELAY:
            case Phase.PLAY:
            case Phase.END:
                PlayLow();
                break;
        }
    }

    /// 制御
    // プレイヤーの更新
    public void Update(int dt)
    {
        switch (_curPhase)
        {
            case Phase.DELAY:
                // dt is in milliseconds, matching the units of _delaying.
                _delaying -= dt;
                if (_delaying <= 0)
                {
                    _curPhase = Phase.PLAY;
                    _delaying = 0;
                    _curLoc = _source.timeSamples;
                    _curSec = _curLoc * _rfreq;
                    _source.Play();
                }
                else
                {
                    // While waiting, the position is reported as negative. Example: 100 ms left at
                    // 44100 Hz with timeSamples 0 gives -4410.
                    _curLoc = _source.timeSamples - (int)(_delaying * 0.001f * _ffreq);
                    _curSec = _curLoc * _rfreq;
                }
                break;
            case Phase.PLAY:
                // When the source stops on its own, the controller enters END and its position is
                // pinned to the clip end.
                if (_source.isPlaying == false)
                {
                    _curPhase = Phase.END;
                    _curLoc = _endLoc;
                    _curSec = _endSec;
                    if (_isAllocated == false)
                    {
                        ReleaseLow();
                    }
                }
                break;
        }
    }
    // 再生
    private void PlayLow()
    {
        if (_delaying > 0)
        {
            _curPhase = Phase.DELAY;
        }
        else
        {
            _curPhase = Phase.PLAY;
            _source.Play();
        }
    }
    public void Play()
    {
        if (_curPhase < Phase.READY)
        {
            Debug.LogError("クリップが設定されていません");
            return;
        }
        // Play always starts from sample 0 after the delay stored by the last Rewind. Cont and
        // Resume continue from _curLoc instead.
        _delaying = (int)(_delaySec * 1000.0f);
        _source.timeSamples = 0;
        PlayLow();
    }
    public void Play(float delaySec)
    {
        Rewind(delaySec);
        Play();
    }
    public void Cont()
    {
        // Only READY and END can continue. The source is seeked to the stored position, clamped at
        // 0, unless a delay is still pending.
        if (_curPhase != Phase.READY && _curPhase != Phase.END)
        {
            return;
        }
        if (_delaying <= 0)
        {
            _source.timeSamples = ((_curLoc <= 0) ? 0 : _curLoc);
        }
        PlayLow();
    }

    // スリープ
    public void Sleep()
    {
        if (_curPhase != Phase.DELAY && _curPhase != Phase.PLAY)
        {
            return;
        }
        // Sleep stops the source rather than pausing it. StopLow first records the position
        // through PauseLow, so Resume can seek back to it.
        StopLow();
        _curPhase = Phase.SLEEP;
    }
    // スリープから復帰
    public void Resume()
    {
        if (_curPhase != Phase.SLEEP)
        {
            return;
        }
        if (_delaying <= 0)
        {
            _source.timeSamples = ((_curLoc <= 0) ? 0 : _curLoc);
        }
        PlayLow();
    }

    // 一時停止
    private void PauseLow()
    {
        if (_source.isPlaying)
        {
            _source.Pause();
        }
        // The position is recorded only in PLAY. In any other phase, the values already stored are
        // kept.
        if (_curPhase == Phase.PLAY)
        {
            _curLoc = _source.timeSamples;
            _curSec = _source.time;
        }
    }
    public void Pause()
    {
        switch (_curPhase)
        {
            // DELAY and SLEEP change only the phase. _delaying is left as it was, so Unpause
            // returns to DELAY if the wait was not over.
            case Phase.DELAY:
                _curPhase = Phase.PAUSE;
                return;
            case Phase.PLAY:
                break;
            case Phase.SLEEP:
                _curPhase = Phase.PAUSE;
                return;
            default:
                return;
        }
        PauseLow();
        _curPhase = Phase.PAUSE;
    }
    // 一時停止解除
    public void Unpause()
    {
        if (_curPhase != Phase.PAUSE)
        {
            return;
        }
        if (_delaying <= 0)
        {
            _source.timeSamples = ((_curLoc <= 0) ? 0 : _curLoc);
        }
        PlayLow();
    }

    // 停止
    private void StopLow()
    {
        PauseLow();
        _source.Stop();
    }
    public void Stop()
    {
        // Stop needs a live source. After Destroy it logs an error and leaves the phase as
        // ABANDON.
        if (_source == null)
        {
            Debug.LogError("破棄されたオブジェクト");
            return;
        }
        StopLow();
        _curPhase = Phase.END;
    }

}
