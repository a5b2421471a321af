/*
 * isEnable is static, so SetEnable affects every instance; Update toggles the child Trail each
 * frame and moves it to a single touch.
 */
using UnityEngine;

/// <summary>
/// 指の軌跡（子の Trail）を表示する。有効な間はタッチ位置に追従する
/// </summary>
public class TrailManager : MonoBehaviour
{
	private static bool isEnable;									// 軌跡を表示するかどうか

	public static void SetEnable( bool value ){
		isEnable = value;
	}

	void Update(){
		Transform trail = transform.FindChild("Trail");
		trail.gameObject.SetActive( isEnable );
		if( isEnable && Input.touchCount == 1 ){
			// 画面座標を 640x1136 の Canvas 座標（中心が原点）にする
			Vector2 pos = Input.GetTouch(0).position;
			// On a 1080-wide screen, touch x 540 maps to 0.
			trail.GetComponent<RectTransform>().anchoredPosition = new Vector2( pos.x * 640f / Screen.width - 320f, pos.y * 1136f / Screen.height - 568f );
		}
	}
}
