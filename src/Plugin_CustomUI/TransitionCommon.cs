/*
 * Adds helpers shared by transition fields: random values from UnityEngine.Random, a parent-chain
 * check that only logs warnings, a callback wrapper that ignores calls while this field is
 * inactive, and fade transitions added as modal or modeless children.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransitionCommon:TransitionField
{
	protected HeRaycastor		_raycast = new HeRaycastor(null);

	public TransitionCommon()
	{
	}

	protected override void onEnabled()
	{
		base.onEnabled();
	}
	
	protected override void onDisabled()
	{
		base.onDisabled();
	}

	public static bool randBool(float prob = 0.5f)
	{
		return (Random.value < prob);
	}
	public static float randFloat(float min,float max)
	{
		return Random.Range(min,max);
	}
	public static float randFloat(float max = 1f)
	{
		return randFloat(0f,max);
	}
	public static int randInt(int min,int max)
	{
		// The int Random.Range excludes max, so randInt(3) gives 0, 1 or 2; the float overload
		// includes max.
		return Random.Range(min,max);
	}
	public static int randInt(int max)
	{
		return randInt(0,max);
	}

	/// <summary>
	/// 指定した階層の親がTransitionSceneかを確認する
	/// </summary>
	/// <param name="traceback">遡る階層数</param>
	/// <param name="head">Head.</param>
	/// <param name="foot">Foot.</param>
	public void refHeadFoot(int traceback,bool head,bool foot)
	{
		// Climbs traceback parents, warning and stopping early at a null; nothing is returned or
		// changed.
		TransitionField layer = this;
		for(int i = 0;i < traceback;i++)
		{
			layer = layer.Parent;
			if(layer != null)continue;
			
			Debug.LogWarning(this.ToString() + " cannot traceback " + traceback);
			break;
		}
		if(layer != null)
		{
			TransitionScene lr = layer as TransitionScene;
			if(lr == null)
			{
				Debug.LogWarning(layer.ToString() + " is not TransitionScene");
			}
		}
	}
	
	public delegate void UserCallbackFunc();
	public void setCallback(HeUguiLongPress btn,UserCallbackFunc cb)
	{
		btn.setLongPressCallback(delegate
		{
			// Active is checked when the callback fires, so calls made while a modal is open or a
			// step is pending are dropped.
			if(checkActive() == false) return;
			cb();
		});
	}

	
	public void fadeOut(bool modal)
	{
		var tr = new Transition_Fadeout(2.5f);
		if(modal)
		{
			// Weight 0 leaves _modal_total unchanged, so the fade adds nothing to Progress, though
			// it still holds this field in Wait until it ends.
			addModal(tr,0f);
		}
		else
		{
			addModeless(tr);
		}
	}
	
	public void fadeIn(bool modal)
	{
		var tr = new Transition_Fadein(2.5f);
		if(modal)
		{
			addModal(tr,0f);
		}
		else
		{
			addModeless(tr);
		}
	}
}
