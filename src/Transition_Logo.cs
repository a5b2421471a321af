using UnityEngine;
#if UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif

public class Transition_Logo :TransitionCommon {
	// ============================================================================================================================== //
	// inner.
	// ============================================================================================================================== //
	internal LogoDirector		_director;
	internal CustomGameObj		_mainCanvas;

	#region	implement	

	/// <summary>
	/// 遷移が始まったときに呼ばれる.
	/// </summary>
	protected override void onReset( TransitionField prev ) {
		fadeIn(false);
	}

	#endregion	//////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Constructor.
	/// </summary>
	public Transition_Logo( LogoDirector director ) {
		_director		= director;

		_mainCanvas	= new CustomGameObj( _director._mainCanvas );
	}
}
