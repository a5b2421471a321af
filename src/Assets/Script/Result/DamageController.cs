/*
 * Floating damage number. Awake places it at a random X and loads digit sprites. Once damage is
 * set, StartMove draws up to three digits and centres them for their count, then fades the object
 * out and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DamageController : MonoBehaviour {
	RectTransform rt;
	CanvasGroup canvasGroup;

	[HideInInspector]
	public int damage;

	Sprite[] numbers;

	void Awake()
	{
		rt = transform.GetComponent<RectTransform>();
		canvasGroup = transform.GetComponent<CanvasGroup>();

		numbers = Resources.LoadAll<Sprite>( "StageSelect/number" ); 
		// The float overload of Random.Range is inclusive, so X lies from -120 to 120.
		rt.SetPositionX( Random.Range( -120.0f, 120.0f ) );
	}

	public void StartMove()
	{
		// damage must be set before this call. Values of 1000 or more show only their last three
		// digits, so 1234 shows 234.
		int num = damage;

		int[] dig = new int[3]; // 0が一の位、1は10の位、2は100の位

		for( int i=0; i < 3; i++ ){
			dig[i] = num % 10;
			num /= 10;

			transform.FindChild((i+1).ToString()).GetComponent<Image>().sprite= ExtendSprite.LoadSprite( numbers, "Num_"+dig[i] );
		} 

		// Two-digit values place the ones at +20 and the tens at -20; one-digit values centre the
		// ones at 0. Three digits keep prefab positions.
		if( damage >= 100 ){
		}else if( damage >= 10 ){
			transform.FindChild("1").GetComponent<RectTransform>().SetPositionX( 20 );
			transform.FindChild("2").GetComponent<RectTransform>().SetPositionX( -20 );
			transform.FindChild("3").gameObject.SetActive( false );
		}else{
			transform.FindChild("1").GetComponent<RectTransform>().SetPositionX( 0 );
			transform.FindChild("2").gameObject.SetActive( false );
			transform.FindChild("3").gameObject.SetActive( false );
		}

		StartCoroutine( Move() );
	}

	IEnumerator Move()
	{
		bool isAlpha = false;
		// After a 0.2 second pause, alpha drops 0.025 per frame and reaches 0 after 40 frames.
		yield return new WaitForSeconds( 0.2f );

		while (true)
		{
			canvasGroup.alpha -= 0.025f;

			if (canvasGroup.alpha <= 0)
			{
			    canvasGroup.alpha = 0;
			    isAlpha = true;
			}

			if (isAlpha)
			{
			    break;
			}

			yield return null;
		}
		
		Destroy( transform.gameObject );
		yield break;
	}
}
