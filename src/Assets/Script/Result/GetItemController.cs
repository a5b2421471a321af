/*
 * Popup that removes itself. Awake hides it and starts Move, which rises and fades in together,
 * holds for 1.5 seconds, then fades out and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GetItemController : MonoBehaviour {
	RectTransform rt;
	CanvasGroup canvasGroup;

	void Awake()
	{
		rt = transform.GetComponent<RectTransform>();
		canvasGroup = transform.GetComponent<CanvasGroup>();
		
		canvasGroup.alpha = 0;
		StartCoroutine( Move() );
	}

	IEnumerator Move()
	{
		bool isAlpha = false;
		bool isMove = false;

		while (true)
		{

		    if( rt.MovePositionY( 3.0f, 80,moveMode.add) ){
		        isMove = true;
		    }

		    canvasGroup.alpha += 0.05f;

		    if (canvasGroup.alpha >= 1)
		    {
		        canvasGroup.alpha = 1;
		        isAlpha = true;
		    }
		    
		    // Leaves only once both the rise (MovePositionY returned true) and the 20-frame
		    // fade-in to 1 are done.
		    if( isMove && isAlpha ){
		        isMove = false;
		        isAlpha = false;
		        break;
		    }
			yield return null;
		}

		yield return new WaitForSeconds( 1.5f );

		while (true)
		{
			// Fades out at 0.05 per frame, about 20 frames, before destroying.
			canvasGroup.alpha -= 0.05f;

			if (canvasGroup.alpha <= 0)
			{
			    break;
			}
			
			yield return null;
		}

		Destroy( transform.gameObject );
		yield break;
	}
}
