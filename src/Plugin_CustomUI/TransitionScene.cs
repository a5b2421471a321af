/*
 * Scene-level transition tied to a root GameObject. Its helpers request a step to a scene-load or
 * menu-replace field, which replaces this one on the next update. The menu overload of ChangeScene
 * always loads StageSelect.
 */
using UnityEngine;

public class TransitionScene : TransitionCommon
{
	protected GameObject			_root;

	public TransitionScene(GameObject root)
	{
		_root = root;
	}

	public void ChangeScene(ScenesManager.Scenes next,bool fade = true)
	{
		stepTo(new Transition_LoadScene(next,ScenesManager.Menues.None,fade));
	}
	
	public void ChangeScene(ScenesManager.Menues menu,bool fade = true)
	{
		stepTo(new Transition_LoadScene(ScenesManager.Scenes.StageSelect,menu,fade));
	}
	
	public void ReplaceMenu(ScenesManager.Menues next,bool fade = false)
	{
		stepTo(new Transition_ReplaceMenu(_root,next,fade));
	}
}
