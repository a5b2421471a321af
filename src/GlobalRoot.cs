/*
 * Lazily builds the objects that outlive scene loads. ScenesManager.Instance calls this, and
 * AddComponent runs ScenesManager's Awake at once, so the instance is set before that getter
 * returns.
 */
using UnityEngine;
using UnityEngine.UI;

public static class GlobalRoot
{
	static GameObject _root;

	// シーンをまたいで残るルート（ScenesManager, RealDateTime, フェーダー）を一度だけ作る
	public static void create()
	{
		if(_root != null) return;

		_root = new GameObject("GlobalRoot");
		Object.DontDestroyOnLoad(_root);

		// 最初のシーンがフェードインするよう黒で表示しておく
		GameObject fader = new GameObject("Fader");
		fader.transform.SetParent(_root.transform, false);
		fader.AddComponent<Canvas>();
		GameObject image = new GameObject("Image");
		image.transform.SetParent(fader.transform, false);
		image.AddComponent<Image>().color = Color.black;

		_root.AddComponent<RealDateTime>();
		// The fader is assigned after Awake has run, so Awake cannot use it.
		_root.AddComponent<ScenesManager>()._goFader = fader;
	}
}
