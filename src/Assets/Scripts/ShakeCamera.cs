/*
 * Shake starts or restarts a 0.3 second random jitter around a stored position; Update puts the
 * object back when the time runs out.
 */
using UnityEngine;

/// <summary>
/// カメラを少しの間揺らして元の位置に戻す
/// </summary>
public class ShakeCamera : MonoBehaviour
{
	private const float SHAKE_TIME = 0.3f;							// 揺れる時間
	private const float SHAKE_RANGE = 0.05f;						// 揺れ幅
	private float time;												// 残りの揺れ時間
	private Vector3 basePos;										// 元の位置

	public void Shake(){
		// Calling again mid-shake keeps the first base, not the jittered position.
		if( time <= 0f ){
			basePos = transform.localPosition;
		}
		time = SHAKE_TIME;
	}

	void Update(){
		if( time <= 0f ){
			return;
		}
		time -= Time.deltaTime;
		if( time <= 0f ){
			transform.localPosition = basePos;
		} else {
			transform.localPosition = basePos + new Vector3( Random.Range( -SHAKE_RANGE, SHAKE_RANGE ), Random.Range( -SHAKE_RANGE, SHAKE_RANGE ), 0f );
		}
	}
}
