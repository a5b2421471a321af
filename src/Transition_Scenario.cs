using UnityEngine;
#if UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif

public class Transition_Scenario :TransitionScene {
	// ============================================================================================================================== //
	// inner.
	// ============================================================================================================================== //
	internal ScenarioDirector	_director;
	internal CustomCanvas		_canvas;

	private CustomButton	_btn_back;
	private CustomButton	_btn_twitter;
	private CustomButton	_btn_line;

	#region	implement	

	/// <summary>
	/// 遷移が始まったときに呼ばれる.
	/// </summary>
	protected override void onReset( TransitionField prev ) {
		base.onReset(prev);
		fadeIn(false);
	}
	/// <summary>
	/// 遷移登録キャンセルされたときに呼ばれる.
	/// </summary>
	protected override void onBreak()	{
		base.onBreak();
	}
	/// <summary>
	/// halt，fade遷移から復帰したときに呼ばれる.
	/// </summary>
	protected override void onCont()	{
		base.onCont();
	}

	#endregion	//////////////////////////////////////////////////////////////////////////

	#region	input	


	private bool OnTapBack() {
		if ( !checkActive() ) return false;

		SoundManager.Instance.PlaySE2( TapSounds.NORMAL_BUTTON, 0.0f );
		_director.HideBanner();

		GameManager gameManager = GameManager.sharedInstance;
		if ( gameManager.selectScenario == 0 && !gameManager.uData.scenario[0].isRead ) {
			ScenesManager.Instance.ChangeScene( ScenesManager.Scenes.Tutorial, ScenesManager.Menues.None, true );
		} else {
			ScenesManager.Instance.ChangeScene( ScenesManager.Scenes.StageSelect, ScenesManager.Menues.None, true );


			if (gameManager.selectScenario != 0 && gameManager.selectScenario != 7) {
				gameManager.uData.stage[ ( ( gameManager.selectScenario - 1 ) * 8 ) ].isOpen = true;

				//今回読んだストーリー考慮版スクロール位置の記録.
				if ( gameManager.selectScenario > 1 ) {
					int tempTextureHeight = 0;
					int result = 0;
					for ( int i = 0; i < gameManager.selectScenario; i++ ) {
						Texture2D texture = Resources.Load<Texture2D>( "StageSelect/" + ( i + 1 ) );

						tempTextureHeight += texture.height;
						if ( i < gameManager.selectScenario - 1 ) {
							result += texture.height;
						}
					}

					gameManager.uData.stageSelectScrollPlace = ( ( float ) result / tempTextureHeight );
				}
			}
		}

		gameManager.uData.scenario[gameManager.selectScenario].isRead = true;

		DataManager.SaveData();

		return false;
	}

	private bool OnShareTwitter() {
		_director.OnShareTwitter();
		return false;
	}
	private bool OnShareLine() {
		_director.OnShareLine();
		return false;
	}


	#endregion //////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Constructor.
	/// </summary>
	public Transition_Scenario( ScenarioDirector director )
		: base( director.gameObject.transform.parent.gameObject )	{
		_director	= director;
		_canvas		= new CustomCanvas( _director._mainCanvas );
		_btn_back	= new CustomButton( _canvas.findChild("Btn_Back", true ), null );
		_btn_back.OnClick = new CustomButton.OnClickFunc( OnTapBack );


		_btn_twitter	= new CustomButton( _canvas.findChild("Btn_ShareTwitter", true ), null );
		_btn_twitter.OnClick = new CustomButton.OnClickFunc( OnShareTwitter );
		_btn_line	= new CustomButton( _canvas.findChild("Btn_ShareLine", true ), null );
		_btn_line.OnClick = new CustomButton.OnClickFunc( OnShareLine );
	}

}
