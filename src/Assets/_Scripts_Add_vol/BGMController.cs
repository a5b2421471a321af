//-----------------------------------------------
//  BGMController
//
//-----------------------------------------------
using UnityEngine;

/// ====================================================================================================
/// <summary>
///  BGM再生制御クラス
/// </summary>
/// ====================================================================================================
public class BGMController : AudioSourceController
{

    public BGMController(GameObject gameObject) : base(gameObject)
    {
    }

    public float GetTime()
    {
        // Unlike Time, this returns the source's raw time. It has no calibrator offset, no
        // forward-only clamp, and no check for a destroyed source.
        return _source.time;
    }
}
