/*
 * Handles scene changes. On reset, Transition_Interscene sets NowLoading and Exclusive and can
 * fade out. In onCont it clears both flags and, if the static Abort flag is set, redirects to the
 * Title scene. Transition_LoadScene adds the load itself: when a Pro license exists it starts an
 * async load with activation held back, and in onCont it releases that load or loads
 * synchronously.
 */
using UnityEngine;

public class Transition_Interscene : TransitionCommon
{
	/// <summary>
	/// Abort is static, so every interscene transition shares it, and it is cleared only once the
	/// redirect has reached Title.
	/// </summary>
	public static bool Abort;
	public static bool NowLoading;

	protected ScenesManager.Scenes	_scene;
	protected ScenesManager.Menues	_menu;
	protected bool					_fade;
	
	public Transition_Interscene(ScenesManager.Scenes scene,ScenesManager.Menues menu,bool fade)
	{
		_scene = scene;
		_menu = menu;
		_fade = fade;
	}
	
	public override string ToString()
	{
		string scene = _scene.ToString();
		if(_menu != ScenesManager.Menues.None)
		{
			scene = scene + "-" + _menu;
		}
		return base.ToString() + "(" + scene + ")";
	}

	protected override void onReset(TransitionField prev)
	{
		NowLoading = true;
		Exclusive = true;

		if(_fade)fadeOut(true);
	}
	
	protected override void onCont()
	{
		NowLoading = false;
		Exclusive = false;
		if(Abort)
		{
			if(_scene != ScenesManager.Scenes.Title)
			{
				stepTo(new Transition_LoadScene(ScenesManager.Scenes.Title,ScenesManager.Menues.None,true));
			}
			else
			{
				Abort = false;
			}
		}
	}
}

public class Transition_LoadScene : Transition_Interscene
{
	AsyncOperation _async;
	
	public Transition_LoadScene(ScenesManager.Scenes scene,ScenesManager.Menues menu,bool fade) : base(scene,menu,fade)
	{
		ProgressWeight = 1f;
	}
	
	protected override void onReset(TransitionField prev)
	{
		base.onReset(prev);
		
		if(Application.HasProLicense())
		{
			_async = Application.LoadLevelAsync(_scene.ToString("G"));
			_async.allowSceneActivation = false;
		}
	}
	
	protected override void onCont()
	{
		base.onCont();
		
		if(_async != null)
		{
			_async.allowSceneActivation = true;
		}
		else if(Transition_Interscene.Abort == false)
		{
			Application.LoadLevel(_scene.ToString("G"));
		}
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	protected override float onDetectProgress()
	{
		// Reports 0 whenever no async load was started, as on the synchronous path.
		if(_async == null) return 0f;
		if(_async.isDone) return 1f;
		return _async.progress;
	}
}
