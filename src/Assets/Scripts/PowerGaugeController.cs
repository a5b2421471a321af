/*
 * Update swings the gauge between 0 and 1 at 2 per second, so one sweep takes half a second, and
 * mirrors it in the Image fill.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 時間とともに上下するパワーゲージ。削った時のゲージ量で威力の倍率が決まる
/// </summary>
public class PowerGaugeController : MonoBehaviour
{
	private const float SPEED = 2f;									// 1秒あたりのゲージの増減量
	private float gauge;											// ゲージ量（0～1）
	private float sign = 1f;										// 増減の向き

	void Update(){
		gauge += SPEED * sign * Time.deltaTime;
		if( gauge >= 1f ){
			gauge = 1f;
			sign = -1f;
		} else if( gauge <= 0f ){
			gauge = 0f;
			sign = 1f;
		}
		GetComponent<Image>().fillAmount = gauge;
	}

	/// <summary>
	/// 威力の倍率（1:クリティカル、0.6:グッド、それ以外）
	/// </summary>
	public float GetPowerRate(){
		// For example, 0.5 gives 0.6 and 0.39 gives 0.3.
		if( gauge >= 0.8f ){
			return 1f;
		} else if( gauge >= 0.4f ){
			return 0.6f;
		}
		return 0.3f;
	}
}
