/*
 * Draws an IMGUI button that writes to a UI Text, logs pause and resume, and offers two public
 * handlers that capture the whole screen into a texture and pass it with a fixed message to
 * SPShareUtility.
 */
using UnityEngine;
using System.Collections;

public class TestDirector : MonoBehaviour {


	void Awake(){
	}

	void Start () {

	}

	// Update is called once per frame
	void Update () {
	}

	void OnGUI() {

		Rect rect = new Rect(10, 10, 400, 500);

		bool button = GUI.Button(rect, "adcrops");
		if (button) {
			OnTapAdcrops();
		}

	}


	void OnTapAdcrops () {
		// The Text is found by path on each line; the second write overwrites the first, leaving
		// "tap".
		GameObject.Find("Canvas_2/Text").GetComponent<UnityEngine.UI.Text>().text = "tap2";
		GameObject.Find("Canvas_2/Text").GetComponent<UnityEngine.UI.Text>().text = "tap";
	}

	void OnApplicationPause(bool pauseStatus){
		if(pauseStatus == true){
			Debug.Log("applicationWillResignActive or onPause");
		}else{
			Debug.Log("applicationDidBecomeActive or onResume");
		}
	}	


	public void OnTapShareToTwitter(){
		StartCoroutine(ShareToTwitter());

	}

	public void OnTapShareToFacebook(){
		StartCoroutine(ShareToFacebook());
	}
	
	IEnumerator ShareToTwitter() {
		
		// Waiting for the end of the frame lets ReadPixels copy the fully rendered screen rather
		// than a partly drawn one.
		yield return new WaitForEndOfFrame();

		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();

		SPShareUtility.TwitterShare("てすとめっせーじ_TW", tex);
	}

	IEnumerator ShareToFacebook() {
		
		yield return new WaitForEndOfFrame();
		
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		
		
		SPShareUtility.FacebookShare("てすとめっせーじ_FB", tex);
	}



}
