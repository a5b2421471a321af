/*
 * Drives the tutorial page viewer. Buttons on the director's canvases forward taps to the
 * TutorialDirector, which holds the current page and moves between pages. One pagination icon is
 * built for each entry in the director's paginationList, and every handler checks checkActive
 * first. Both back buttons leave for StageSelect.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Transition_Tutorial : TransitionScene
{
	internal TutorialDirector				_director;
	internal CustomCanvas					_canvas;
	CustomButton 							_btn_back;
	CustomButton 							_btn_back_to_main;
	CustomButton 							_btn_right;
	CustomButton 							_btn_left;
	CustomButton 							_btn_tutorial;
	List<CustomButtonImmediate<int>>		_btn_pagination = new List<CustomButtonImmediate<int>>();

	public Transition_Tutorial(TutorialDirector director) : base(director.gameObject.transform.parent.gameObject)
	{
		_director = director;
		_canvas = new CustomCanvas(_director._mainCanvas);

		/* スライドチュートリアル前のイメージのボタンを押したときの遷移*/
		_btn_back = new CustomButton(_director._slideTutorialCanvas.transform.FindChild("Popup/Img_Back").gameObject);
		// The slide-tutorial popup image and the Page_6 back button share this handler.
		_btn_back.OnClick = OnTapBack;

		_btn_back_to_main = new CustomButton(_canvas.findChild("Page/Page_6/Btn_Back",true));
		_btn_back_to_main.OnClick = OnTapBack;
		_btn_right = new CustomButton(_canvas.findChild("Btn_Right",true));
		_btn_right.OnClick = OnTapRight;
		_btn_left = new CustomButton(_canvas.findChild("Btn_Left",true));
		_btn_left.OnClick = OnTapLeft;

		_btn_tutorial = new CustomButton(_canvas.findChild("Page/Page_6/Stage_Tutorial/Img_Base",true));
		_btn_tutorial.OnClick = OnTapTutorial;

		/* 何枚目のページかが表示されてるやつ、規定値:_pagination.Count == Pagenation数*/
		for(int i = 0;i < _director.paginationList.Count;i++)
		{
			// Icons are named from 1 (Btn_Pagination_1 and so on), while Immediate carries the
			// zero-based index that is passed to OnTapPaginationIcon.
			var img = new CustomButtonImmediate<int>(_canvas.findChild("Btn_Pagination_" + (i + 1)));
			img.Immediate = i;
			img.OnClick = OnTapPaginationIcon;
			_btn_pagination.Add(img);
		}
	}

	protected override void onReset(TransitionField prev)
	{
		base.onReset(prev);
		fadeIn(false);
	}
	protected override void onBreak()
	{
		base.onBreak();
	}
	protected override void onCont()
	{
		base.onCont();
	}

	#region button event
	/// <summary>
	/// ページネーションのアイコンを押したときに処理
	/// </summary>
	/// <param name="num">Number.</param>
	bool OnTapPaginationIcon(int num)
	{
		if(checkActive() == false) return false;
		// nowPage is one-based, so num + 1 is the tapped page, and tapping the current page does
		// nothing.
		if(_director.nowPage == (num + 1)) return false;

		int moveCount = 0;
		bool isRight = false;

		// Because the equal case was already ruled out, nowPage > num means the target lies to the
		// left. For example, on page 4, icon 1 (page 2) moves left by 2, and icon 5 (page 6) moves
		// right by 2.
		if(_director.nowPage > num)
		{
			moveCount = _director.nowPage - (num + 1);
		}
		else
		{
			moveCount = (num + 1) - _director.nowPage;
			isRight = true;
		}

		_director.OnTapPagination(isRight,moveCount);

		return false;
	}

	//チュートリアルから戻る時
	bool OnTapBack()
	{
		if(checkActive() == false) return false;
		ScenesManager.Instance.ChangeScene(ScenesManager.Scenes.StageSelect);

		return false;
	}

	bool OnTapRight()
	{
		if(checkActive() == false) return false;
		_director.OnTapRight();

		return false;
	}

	bool OnTapLeft()
	{
		if(checkActive() == false) return false;

		_director.OnTapLeft();

		return false;
	}

	bool OnTapTutorial()
	{
		if(checkActive() == false) return false;

		_director.GotoSlideTutorial();

		return false;
	}
	#endregion
}
