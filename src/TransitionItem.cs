using UnityEngine;
#if UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif
using System.Collections.Generic;


public class Transition_Item :TransitionScene {
	// ============================================================================================================================== //
	// inner.
	// ============================================================================================================================== //
	internal ItemDirector		_director;
	internal CustomCanvas		_canvas;
	internal CustomCanvas		_adcropsHeader;

	private CustomButton								_btn_back;
	private CustomButton								_btn_right;
	private CustomButton								_btn_left;
	private CustomButton								_btn_adcrops;
	private CustomButtonImmediate<int> [ ]				_btn_item			= new CustomButtonImmediate<int>[36];
	private List<CustomButtonImmediate<int>>			_btn_pagination		= new List<CustomButtonImmediate<int>>();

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


	private bool OnTapItemIcon( int num ) {
		if ( !checkActive() ) return false;


		List<ItemInfo> itemList = _director.itemList;
		if ( itemList[num].isEquip && _director.selectItem == 1 ) {
			return false;
		} else if ( !itemList[num].isEquip && _director.selectItem == 5 ) {
			return false;
		}

		SoundManager.Instance.PlaySE2( TapSounds.NORMAL_BUTTON, 0.0f );
		itemList[num].isEquip = !itemList[num].isEquip;
		_director.UpdateSelectItem( num );

		DataManager.SaveData();

		return false;
	}


	private bool OnTapPaginationIcon( int num ) {
		if ( !checkActive() ) return false;

		if ( _director.nowPage == num + 1 ) return false;


		int moveCount = 0;
		bool isRight = false;
		if ( _director.nowPage > num ) {
			moveCount = _director.nowPage - ( num + 1 );
		} else {
			moveCount = ( num + 1 ) - _director.nowPage;
			isRight = true;
		}


		_director.OnTapPagination( isRight, moveCount );
		return false;
	}

	private bool OnTapBack() {
		if ( !checkActive() ) return false;

		SoundManager.Instance.PlaySE2( 1, 0.0f );
		_director.HideBanner();
		ScenesManager.Instance.ChangeScene( ScenesManager.Scenes.StageSelect, ScenesManager.Menues.None, true );
		return false;
	}


	private bool OnTapRight() {
		if ( !checkActive() ) return false;

		_director.OnTapRight();
		return false;
	}


	private bool OnTapLeft() {
		if ( !checkActive() ) return false;

		_director.OnTapLeft();
		return false;
	}


	private bool OnTapAdcrops() {
		if ( !checkActive() ) return false;

		_director.OnTapAdcrops();
		return false;
	}

	#endregion //////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Constructor.
	/// </summary>
	public Transition_Item( ItemDirector director )
		: base( director.gameObject.transform.parent.gameObject )	{
		_director	= director;
		_canvas		= new CustomCanvas( _director._mainCanvas );
		_adcropsHeader	= new CustomCanvas( _director._adcropsHeader );

		CustomGameObj content	= new CustomGameObj( _director._content.gameObject );

		for( int i = 0; i < 36; i++ ) {
			_btn_item[i] = new CustomButtonImmediate<int>( content.findChild("ItemIcon_"+(i+1)+"/Icon", false ), null );
			_btn_item[i].Immediate = i;
			_btn_item[i].OnClick = new CustomButtonImmediate<int>.OnClickFunc( OnTapItemIcon );

		}


		_btn_back = new CustomButton( _canvas.findChild("Btn_Back", true ), null );
		_btn_back.OnClick = new CustomButton.OnClickFunc( OnTapBack );

		_btn_right = new CustomButton( _canvas.findChild("Btn_Right", true ), null );
		_btn_right.OnClick = new CustomButton.OnClickFunc( OnTapRight );

		_btn_left = new CustomButton( _canvas.findChild("Btn_Left", true ), null );
		_btn_left.OnClick = new CustomButton.OnClickFunc( OnTapLeft );

	}
}
