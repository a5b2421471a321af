/*
 * Ends or advances a transition by watching an Animation: on each work tick, a missing animation
 * asks onTrapEmpty and a stopped one asks onReady for the next field, and this field closes when
 * the answer is null.
 */
using UnityEngine;

public class TransitionAnimation : TransitionCommon
{
	Animation _animation;

	public TransitionAnimation()
	{
		// Progress then reflects only onDetectProgress and not modal children.
		ProgressWeight = 1f;
	}
	
	public Animation Animation
	{
		get{return _animation;}
		protected set{_animation = value;}
	}
	
	protected override void onWork(int dt)
	{
		if(_animation == null)
		{
			TransitionField next = onTrapEmpty();
			if(next == null)
			{
				close();
			}
			else
			{
				stepTo(next);
			}
			return;
		}
		
		if(_animation.isPlaying == false)
		{
			TransitionField next = onReady();
			if(next == null)
			{
				close();
			}
			else
			{
				stepTo(next);
			}
			return;
		}
	}
	
	protected virtual TransitionField onTrapEmpty()
	{
		return null;
	}
	
	protected virtual TransitionField onReady()
	{
		return null;
	}
}
