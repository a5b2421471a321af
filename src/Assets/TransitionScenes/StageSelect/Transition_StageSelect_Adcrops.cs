/*
 * Runs the ad header popup: it finds the Img_Black overlay and a button under the director's
 * adcrops header canvas. It shows the overlay while active, hides it when halted, and closes when
 * the button is tapped.
 */
using UnityEngine;
using UnityEngine.UI;

public class Transition_StageSelect_Adcrops : TransitionCommon
{
	private StageSelectDirector _director;
	internal CustomCanvas _adcropsHeader;

	private CustomGameObj _black;
	private CustomButton _btn;
	
	public Transition_StageSelect_Adcrops(StageSelectDirector director)
	{
		_director = director;
		_adcropsHeader = new CustomCanvas (_director._adcropsHeader);
		_black = new CustomGameObj(_adcropsHeader.findChild("Img_Black"));
		_btn = new CustomButton(_adcropsHeader.findChild("Button"));
		_btn.OnClick = OnTapOK;
	}
	
	protected override void onReset(TransitionField prev)
	{
		_black.Visible = true;
	}
	
	protected override void onHalt(TransitionField next)
	{
		_black.Visible = false;
	}

	private bool OnTapOK()
	{
		close();
		return false;
	}

}
