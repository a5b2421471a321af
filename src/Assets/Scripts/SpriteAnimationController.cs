/*
 * Steps an Image through the sprites list in a coroutine, holding each sprite for animSpeed
 * seconds. Playback starts in Awake only when onAwake is set, and Update restarts it after each
 * pass when isLoop is set, with isPlaying keeping a second coroutine from starting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// コルーチンを利用したスプライト画像のパラパラアニメです。
/// 指定した画像をアニメーションします。
/// </summary>
public class SpriteAnimationController : MonoBehaviour {
	/// <summary>
	///アニメーションさせるスプライトを指定
	///</summary> 
	[SerializeField,Tooltip("アニメーションさせるスプライトを指定")]
	public List<Sprite> sprites = new List<Sprite>();


	/// <summary>
	/// アニメーションの速度 1.0f = 1秒
	/// </summary>
	[SerializeField,Tooltip("アニメーションの速度 1.0f = 1秒")]
	public float animSpeed;


	/// <summary>
	///オブジェクトのインスタンス直後に自動で再生を開始するか？
	///</summary> 
	[SerializeField,Tooltip("オブジェクトのインスタンス直後に自動で再生を開始するか？")]
	public bool onAwake;

	/// <summary>
	/// ループさせるか？
	/// </summary>
	[SerializeField,Tooltip("ループさせるか？")]
	public bool isLoop;


	bool enable;
	bool isPlaying;

	void Awake () {
		enable = onAwake;
		if( onAwake ){
			StartCoroutine(StepAnimation());
			isPlaying = true;
		}
	}
    
    void Update(){
        if(enable&&isLoop&&!isPlaying){
    	    StartCoroutine(StepAnimation());		
    	    isPlaying = true;
        }
    }
    
    IEnumerator StepAnimation()
    {
    	for (int i=0;i< sprites.Count;i++){
    		// Needs an Image on this same object, looked up again for every sprite.
    		transform.GetComponent<Image>().sprite = sprites[i];
    		yield return new WaitForSeconds(animSpeed);
    	}
    	isPlaying = false;
    }
	
}
