/*
 * Swaps the menu within StageSelect. On reset a child loader transition is added as a modal. In
 * onCont the old menu object is destroyed before the base clears its flags, and then the loader's
 * prefab is instantiated unless Abort was raised.
 */
using UnityEngine;

public class Transition_ReplaceMenu : Transition_Interscene
{
	GameObject						_old;
	Transition_ReplaceMenu_Load		_loader;
	
	public Transition_ReplaceMenu(GameObject old,ScenesManager.Menues menu,bool fade) : base(ScenesManager.Scenes.StageSelect,menu,fade)
	{
		_old = old;
	}
	
	protected override void onReset(TransitionField prev)
	{
		base.onReset(prev);
		
		_loader = new Transition_ReplaceMenu_Load(_menu);
		
		addModal(_loader);
	}
	
	protected override void onCont()
	{
		if(_old != null)
		{
			GameObject.Destroy(_old);
			_old = null;
		}
		
		base.onCont();
		
		// A null prefab skips creating the new menu object.
		if(Transition_Interscene.Abort == false && _loader._prefab != null)
		{
			GameObject.Instantiate(_loader._prefab);
		}
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}

public class Transition_ReplaceMenu_Load : TransitionCommon
{
	ScenesManager.Menues _menu;
	internal GameObject _prefab;
	
	public Transition_ReplaceMenu_Load(ScenesManager.Menues menu)
	{
		_menu = menu;
		ProgressWeight = 1f;
	}

	protected override void onInit(TransitionField prev)
	{
		base.onInit(prev);
	}
}
