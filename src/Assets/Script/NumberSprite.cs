/*
 * Draws an integer as digit sprites across the child Images.
 */
using UnityEngine;
using UnityEngine.UI;

// 子のImageに数字スプライト（Num_0～Num_9）で数値を表示する。子0が一の位
public class NumberSprite : MonoBehaviour {
	Sprite[] numbers;

	void Awake()
	{
		numbers = Resources.LoadAll<Sprite>( "StageSelect/number" );
	}

	public int Value {
		set {
			int num = value;
			for( int i=0; i < transform.childCount; i++ ){
				Transform digit = transform.GetChild( i );
				digit.GetComponent<Image>().sprite = ExtendSprite.LoadSprite( numbers, "Num_"+(num % 10) );
				// Leading zeros stay hidden: 305 on four children shows 5, 0 and 3 and hides child
				// 3, while zero still shows child 0.
				digit.gameObject.SetActive( i == 0 || num > 0 );
				num /= 10;
			}
		}
	}
}
