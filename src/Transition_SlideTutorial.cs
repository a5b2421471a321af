using UnityEngine;
#if UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif

public class Transition_SlideTutorial : TransitionCommon {
	// ============================================================================================================================== //
	// inner.
	// ============================================================================================================================== //
	internal TutorialDirector	_director;
	internal CustomGameObj				_slideTutorialCanvas;

	#region	input	
	private void OnTapBack() {
	}

	#endregion //////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Constructor.
	/// </summary>
	public Transition_SlideTutorial( TutorialDirector director ) {
		_director			= director;
		_slideTutorialCanvas = new CustomGameObj( _director._slideTutorialCanvas );
	}
}
