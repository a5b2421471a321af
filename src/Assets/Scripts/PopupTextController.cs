/*
 * After a 0.2 second pause the popup rises 2 units and loses 0.025 alpha each frame, then destroys
 * itself; from alpha 1 that takes about 40 frames.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 削り判定のポップアップテキスト。上がりながら消える
/// </summary>
public class PopupTextController : MonoBehaviour
{
	public void StartMove(){
		StartCoroutine( Move() );
	}

	IEnumerator Move(){
		RectTransform rt = GetComponent<RectTransform>();
		CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
		yield return new WaitForSeconds( 0.2f );
		while( canvasGroup.alpha > 0f ){
			rt.ChangePositionY( 2f );
			canvasGroup.alpha -= 0.025f;
			yield return null;
		}
		Destroy( gameObject );
	}
}
