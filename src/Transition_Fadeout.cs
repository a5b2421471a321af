/*
 * Raises the shared black fader image's alpha from zero to one, then closes and leaves the screen
 * covered, in the opposite direction to the fade-in.
 */
using UnityEngine;
using UnityEngine.UI;

public class Transition_Fadeout : TransitionCommon
{
	float			_speed;
	float			_depth = 0f;
	CustomCanvas	_faderObj;
	CustomImage		_faderImg;

	public Transition_Fadeout(float speed)
	{
		_faderObj = new CustomCanvas(ScenesManager.Instance._goFader);
		_faderImg = new CustomImage(_faderObj.findChild("Image",true));
		_speed = speed;
	}
	
	protected override void onReset(TransitionField prev)
	{
		// Each reset restarts at fully transparent and shows the canvas, whatever alpha an earlier
		// fade left behind.
		_depth = 0f;
		_faderObj.Visible = true;
	}
	
	protected override void onHalt(TransitionField next)
	{
	}
	
	protected override void onWork(int dt)
	{
		onWait(dt);
	}
	
	protected override void onWait(int dt)
	{
		if(30 < dt) dt = 30;
		
		_depth += (_speed * dt) * 0.001f;
		if(1f <= _depth)
		{
			_depth = 1f;
			close();
		}
		_faderImg.Color = new Color(0f,0f,0f,_depth);
	}
}
