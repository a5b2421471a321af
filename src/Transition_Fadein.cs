/*
 * Fades the shared black fader image from its alpha at reset down to zero, then closes. onWork and
 * onWait run the same step routine, and onHalt hides the fader canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class Transition_Fadein : TransitionCommon
{
	float			_speed;
	float			_depth;
	CustomCanvas	_faderObj;
	CustomImage		_faderImg;

	public Transition_Fadein(float speed)
	{
		_faderObj = new CustomCanvas(ScenesManager.Instance._goFader);
		_faderImg = new CustomImage(_faderObj.findChild("Image",true));
		_speed = speed;
	}
	
	protected override void onReset(TransitionField prev)
	{
		_depth = _faderImg.Color.a;
	}
	
	protected override void onHalt(TransitionField next)
	{
		_faderObj.Visible = false;
	}
	
	protected override void onWork(int dt)
	{
		onWait(dt);
	}
	
	protected override void onWait(int dt)
	{
		if(30 < dt) dt = 30;
		
		// For example, with speed 2 and dt 16 the alpha drops by 0.032 per tick, so from 1 it
		// reaches zero in 32 ticks.
		_depth -= (_speed * dt) * 0.001f;
		if(_depth <= 0f)
		{
			_depth = 0f;
			close();
		}
		_faderImg.Color = new Color(0f,0f,0f,_depth);
	}
}
