/*
 * Runs the item list screen. Awake makes sure save data exists, then instantiates one icon per
 * entry of GameManager's item list under _content. Each icon's frames, use-count digits, exp
 * gauge, level digits and name art come from its ItemInfo, and equipped items are counted into
 * selectItem. Tap, pagination and flick input all start WaitMove, which slides every page 600
 * units per step and updates nowPage and the arrow buttons. UpdatePagination then redraws the dots
 * from nowPage, and UpdateSelectItem keeps an icon's frame and the equipped count in step after
 * its equip flag changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ItemDirector : MonoBehaviour, IFlickReceiver
{
	const int SCREEN_ITEM_MAX = 9;

	[SerializeField]
	public GameObject _mainCanvas;
	[SerializeField]
	public GameObject _adcropsHeader;
	[SerializeField]
	public RectTransform _itemPrefab;
	[SerializeField]
	public RectTransform _itemLine;
	[SerializeField]
	public RectTransform _itemDummy;
	[SerializeField]
	public RectTransform _pagePrefab;
	[SerializeField]
	public RectTransform _pagination;
	[SerializeField]
	public Sprite[] _paginationIcon;
	[SerializeField]
	public Sprite[] _expGauge;
	[SerializeField]
	public RectTransform _content;

	/// <summary>
	/// Both page counters are 1-based; WaitMove hides the right arrow on reaching maxPage and the
	/// left arrow on reaching 1.
	/// </summary>
	[HideInInspector]
	public int nowPage = 1;
	[HideInInspector]
	public int maxPage = 1;
	private int tempPage = 1;
	[HideInInspector]
	public int selectItem;
	/// <summary>
	/// isMove is true while a WaitMove coroutine runs; coroutine keeps its handle so a new tap can
	/// stop it first.
	/// </summary>
	private bool isMove = false;
	private Sprite[] numbers;
	private Sprite[] itemNumbers;
	private Transition_Item _transition;
	private Coroutine coroutine;

	[SerializeField]
	public GameObject _ios_adcrops_ntinfeed;
	private AdsManager _adsManager;

	public List<ItemInfo> itemList = new List<ItemInfo>();
	private List<RectTransform> pageList = new List<RectTransform>();
	/// <summary>
	/// Stores each page's destination X rather than its live position, so successive moves add up
	/// from the last target.
	/// </summary>
	private List<float> pagePosXList = new List<float>();
	/// <summary>
	/// One dot per page; index i is page i+1.
	/// </summary>
	[HideInInspector]
	public List<RectTransform> paginationList = new List<RectTransform>();

	void Awake()
	{
		GameManager gm = GameManager.sharedInstance;

		GlobalRoot.create();
		if( SoundManager.Instance == null ){
			Instantiate( Resources.Load<GameObject>( "Prefab/SoundManager" ) );
		}

		// When LoadData returns false, items, stages and scenarios are built from their sources
		// before anything reads gm.uData.
		if( !DataManager.LoadData() ){
			GameManager.sharedInstance.uData.item = ItemController.InitData();
			GameManager.sharedInstance.uData.stage = ReadStageInfo.InitData();
			GameManager.sharedInstance.uData.scenario = ReadScenarioInfo.InitData();
			GameManager.InitData();
		}

		TouchManager.sharedInstance.SetEnable( true );
		// Registers this object so flicks arrive through OnFlickReceive.
		TouchManager.sharedInstance.SetFlickObject( transform.gameObject );

		numbers = Resources.LoadAll<Sprite>("StageSelect/number");
		itemNumbers = Resources.LoadAll<Sprite>("Item/texture/number");
		
		// itemList refers to the same list as gm.uData.item, so flag changes below, such as
		// clearing isNew, land in the user data.
		itemList = gm.uData.item;
		
		_adsManager =this.transform.GetComponent<AdsManager>();
		_adsManager.ShowBanner();
	
		int selectItemCnt = 0;
		int spawnItemCnt  = 0;
		for(int i=0; i < itemList.Count; i++){
			RectTransform item = Instantiate( _itemPrefab );
			item.SetParent( _content, false );
			// The name carries the list index plus one; UpdateSelectItem finds an icon by
			// rebuilding this name from the index.
			item.name = "ItemIcon_" + (i + 1);

			Transform iconImg = item.FindChild("Icon");
			Transform selectImg = item.FindChild("Img_Status");
			ItemController itemCon = item.GetComponent<ItemController>();

			// Level 1 maps to sprite slot 0, so level must lie between 1 and the length of
			// nomalBase, nomalFrame and _expGauge.
			int index = itemList[i].level-1;
			iconImg.FindChild("Img_Base").GetComponent<Image>().sprite = itemCon.nomalBase[index];
			iconImg.FindChild("Img_Frame").GetComponent<Image>().sprite = itemCon.nomalFrame[index];
			selectImg.FindChild("Img_Gauge").GetComponent<Image>().sprite = _expGauge[index];

			int useCount = itemList[i].useCount;
			// Splits the use count into two digits, so 47 gives tens 4 and ones 7. Only the last
			// two digits are shown, so 123 displays as 23.
			int ones = useCount % 10;
			useCount /= 10;
			int tens = useCount % 10;
			iconImg.FindChild("Num_1").GetComponent<Image>().sprite = ExtendSprite.LoadSprite( itemNumbers, "Num_"+ tens );
			iconImg.FindChild("Num_2").GetComponent<Image>().sprite = ExtendSprite.LoadSprite( itemNumbers, "Num_"+ ones );
			// Below 10 the tens digit is hidden and the ones digit moves to X 0 to sit alone; the
			// level digits below do the same at X 9.
			if( itemList[i].useCount < 10 ){
				iconImg.FindChild("Num_1").gameObject.SetActive( false );
				iconImg.FindChild("Num_2").GetComponent<RectTransform>().SetPositionX( 0 );
			}
			
			float gauge = 0;
			// The gauge fills by the exp fraction, so nowExp 30 of nextExp 120 fills 0.25. Without
			// a positive nextExp, entries whose id is a multiple of 3 show full and others empty.
			if( itemList[i].nextExp > 0 ){
				gauge = (float)itemList[i].nowExp / itemList[i].nextExp;
			}else if( itemList[i].id % 3 == 0 ){
				gauge = 1f;
			}
			selectImg.FindChild("Img_Gauge").GetComponent<Image>().fillAmount = gauge;
			int itemLV = itemList[i].level;
			int levelOnes = itemLV % 10;
			itemLV /= 10;
			int levelTens = itemLV % 10;
			selectImg.FindChild("Num_1").GetComponent<Image>().sprite = ExtendSprite.LoadSprite( itemNumbers, "Num_"+ levelTens );
			selectImg.FindChild("Num_2").GetComponent<Image>().sprite = ExtendSprite.LoadSprite( itemNumbers, "Num_"+levelOnes );
			if( itemList[i].level < 10 ){
				selectImg.FindChild("Num_1").gameObject.SetActive( false );
				selectImg.FindChild("Num_2").GetComponent<RectTransform>().SetPositionX( 9 );
			}

			// Unowned items keep their slot but show the disabled base, a non-interactable button
			// and no details.
			if( !itemList[i].isHave ){
				iconImg.GetComponent<Button>().interactable = false;
				iconImg.FindChild("Img_Base" ).GetComponent<Image>().sprite = itemCon.disabledBase;
				iconImg.FindChild("Img_Exp" ).gameObject.SetActive( false );
				iconImg.FindChild("Img_Item" ).gameObject.SetActive( false );
				iconImg.FindChild("Img_Frame" ).gameObject.SetActive( false );
				iconImg.FindChild("Num_1" ).gameObject.SetActive( false );
				iconImg.FindChild("Num_2" ).gameObject.SetActive( false );

				selectImg.FindChild("Img_Gauge" ).gameObject.SetActive( false );
				selectImg.FindChild("Txt_Lv" ).gameObject.SetActive( false );
				selectImg.FindChild("Num_1" ).gameObject.SetActive( false );
				selectImg.FindChild("Num_2" ).gameObject.SetActive( false );
				item.FindChild("Img_Status/Txt" ).gameObject.SetActive( false );
				item.FindChild("Img_Status/Img_Title" ).gameObject.SetActive( false );
				item.FindChild("Img_Status/Text" ).gameObject.SetActive( false );

			}
			
			// The new badge shows only once because the flag is cleared and the data saved
			// straight away, one save per new item.
			if( itemList[i].isNew ){
				iconImg.FindChild("Img_New" ).gameObject.SetActive( true );
				itemList[i].isNew = false;
				DataManager.SaveData();
			}

			// Equipped icons run the set animation at speed 100 so they appear already selected;
			// UpdateSelectItem restores speed 1 for later changes.
			if( itemList[i].isEquip ){
				selectItemCnt++;
				iconImg.GetComponent<Animator>().speed = 100;
				iconImg.GetComponent<Animator>().SetTrigger( "TrigSet" );
				iconImg.FindChild("Img_Frame").GetComponent<Image>().sprite = itemCon.activeFrame;
			}

			// The name art path combines commonID and level, so commonID 3 at level 2 loads
			// "Item/texture/03_2_name".
			item.FindChild( "Img_Status/Txt" ).GetComponent<Image>().sprite = Resources.Load<Sprite>("Item/texture/0"+itemList[i].commonID+"_"+itemList[i].level+"_name");
			item.FindChild( "Img_Status/Text" ).GetComponent<NumberSprite>().Value = itemList[i].attack;
			item.GetComponent<ItemController>().SetTexture( itemList[i].texturePath, "Icon/Img_Item" );

			spawnItemCnt++;
			// After every third icon a line and two dummies are appended, so _content's children
			// run in groups of six: three icons, one line, two dummies.
			if( spawnItemCnt % 3 == 0 ){
				RectTransform line = Instantiate( _itemLine );
				line.SetParent( _content, false );

				// 見えないやつを2つ生成
				for( int j=0; j < 2; j++ ){
					RectTransform dmy = Instantiate( _itemDummy );
					dmy.SetParent( _content, false );
				}
			}
		}

		// Shows the equipped count as one digit sprite "Num_n"; the same count seeds selectItem.
		_mainCanvas.transform.FindChild("Img_Select/Select").GetComponent<Image>().sprite = ExtendSprite.LoadSprite( numbers, "Num_"+selectItemCnt );
		selectItem = selectItemCnt;

		_transition = new Transition_Item( this );
		ScenesManager.Instance.SetFirstTransition( _transition );

		// Drops previously kept sound effects and keeps only the two this screen plays.
		SoundManager.Instance.ReleaseAllSE();
		SoundManager.Instance.PreserveSE("MainGame/se/select" );
		SoundManager.Instance.PreserveSE("MainGame/se/back" );

		ScenesManager.Instance.switchMusicChannel(ScenesManager.MusicChannel.Item);
		ScenesManager.Instance.setMusicLoop(true);
		ScenesManager.Instance.playMusic(ScenesManager.MusicChannel.Item, "MainGame/bgm/faq");

		StartCoroutine(ShowInterstitial());
	}

	public void HideBanner(){
		_adsManager.HideBanner();
	}

	IEnumerator ShowInterstitial(){
		// The interstitial ad appears 3 seconds after Awake.
		yield return new WaitForSeconds(3.0f);
		_adsManager.ShowInterstitial();
	}
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Reads the item's current isEquip, so call it once after each flag change. True swaps in the
	/// active frame, plays TrigSet and raises selectItem; false restores the level frame, plays
	/// TrigRemove and lowers it.
	/// </summary>
	public void UpdateSelectItem( int num ){
		Transform item = _content.transform.FindChild( "ItemIcon_"+(num+1));
		Transform iconImg = item.FindChild("Icon");
		iconImg.GetComponent<Animator>().speed = 1;

		if( itemList[num].isEquip ){
			iconImg.FindChild("Img_Frame").GetComponent<Image>().sprite = item.GetComponent<ItemController>().activeFrame;
			iconImg.GetComponent<Animator>().SetTrigger( "TrigSet" ); 
			selectItem++;
		}else{
			int index = itemList[num].level-1;
			iconImg.FindChild("Img_Frame").GetComponent<Image>().sprite = item.GetComponent<ItemController>().nomalFrame[index];
			iconImg.GetComponent<Animator>().SetTrigger( "TrigRemove" ); 
			selectItem--;
		}

		_mainCanvas.transform.FindChild("Img_Select/Select").GetComponent<Image>().sprite = ExtendSprite.LoadSprite( numbers, "Num_"+selectItem );
	}

	public void OnTapRight()
	{
		// Stops a running slide before starting another. Targets were already written to
		// pagePosXList, so the new slide continues from the old destination: a second right tap
		// mid-slide aims at -1200 instead of -600.
		if( isMove ){
			StopCoroutine(coroutine);
		}

		isMove = true;
		// StartCoroutine runs WaitMove up to its first yield before returning, so nowPage is
		// already updated when UpdatePagination reads it.
		coroutine = StartCoroutine( WaitMove( true ) );
		UpdatePagination();
	}

	public void OnTapLeft()
	{
		if( isMove ){
			StopCoroutine(coroutine);
		}

		isMove = true;
		coroutine = StartCoroutine( WaitMove( false ) );
		UpdatePagination();
	}

	public void OnTapPagination( bool isRight, int moveCount )
	{
		if( isMove ){
			StopCoroutine(coroutine);
		}

		isMove = true;
		// Jumps moveCount pages in one slide, so moving 2 pages right shifts every page 1200 units
		// left.
		coroutine = StartCoroutine( WaitMove( isRight, moveCount ) );
		UpdatePagination();
	}

	IEnumerator WaitMove( bool isRight, int moveCount = 1)
	{
		bool isComp = false;

		float[] targetPos = new float[ pageList.Count ];

		for( int i=0; i < pageList.Count; i++ ){
			if( isRight ){
				// Moving right shifts pages left: each target is the stored X minus 600 times
				// moveCount, written back at once.
				targetPos[i] = pagePosXList[i]-600*moveCount;
				pagePosXList[i] = targetPos[i];
			}else{
				targetPos[i] = pagePosXList[i]+600*moveCount;
				pagePosXList[i] = targetPos[i];
			}
		}

		if( isRight ){
			nowPage+=moveCount;
			// The end checks use ==, so only landing exactly on an end page hides an arrow.
			if( nowPage == maxPage  ){
				_mainCanvas.transform.FindChild("Btn_Right").gameObject.SetActive( false );
				_mainCanvas.transform.FindChild("Btn_Left").gameObject.SetActive( true );
			}else{
				_mainCanvas.transform.FindChild("Btn_Right").gameObject.SetActive( true );
				_mainCanvas.transform.FindChild("Btn_Left").gameObject.SetActive( true );
			}
		}else{
			nowPage-=moveCount;
			if( nowPage == 1 ){
				_mainCanvas.transform.FindChild("Btn_Right").gameObject.SetActive( true );
				_mainCanvas.transform.FindChild("Btn_Left").gameObject.SetActive( false );
			}else{
				_mainCanvas.transform.FindChild("Btn_Right").gameObject.SetActive( true );
				_mainCanvas.transform.FindChild("Btn_Left").gameObject.SetActive( true );
			}
		}

		// Each frame every page covers 20% of its remaining distance. Completion is judged by page
		// 0 alone, within 1 unit of its target, after which all pages snap exactly to their
		// targets.
		while(true){
			for( int i=0; i < pageList.Count; i++ ){
				pageList[i].SetPositionX( Mathf.Lerp( pageList[i].anchoredPosition.x, targetPos[i], 0.2f));

				if ( isRight )
				{
					if( targetPos[0] + 1 >= pageList[0].anchoredPosition.x){
						isComp = true;
						break;
					}
				}
				else
				{
					if( targetPos[0] - 1 <= pageList[0].anchoredPosition.x){
						isComp = true;
						break;
					}
				}
			}

			if( isComp ){
				break;
			}

			yield return null;
		}

		isMove = false;
		for( int i=0; i < pageList.Count; i++ ){
			pageList[i].SetPositionX( targetPos[i] );
		}

		yield break;
	}

	void UpdatePagination()
	{
		for( int i=0; i < paginationList.Count; i++ ){
			// The dot whose 1-based position equals nowPage gets the selected icon; every other
			// dot gets the unselected one.
			if( i+1 == nowPage ){
				paginationList[i].GetComponent<Image>().sprite = _paginationIcon[(int)Pagination.select];
			}else{
				paginationList[i].GetComponent<Image>().sprite = _paginationIcon[(int)Pagination.unselect];
			}
		}
	}

	/// <summary>
	/// Adapts the touch manager callback to OnFlick, passing only the direction.
	/// </summary>
	public void OnFlickReceive(GameObject obj, Vector2 startPos, Vector2 endPos, TouchManager.flickDir dir) { OnFlick(new flickEvent { dir = dir }); }
	public void OnFlick(flickEvent e)
	{
		// A rightward flick goes to the previous page and a leftward flick to the next, each
		// ignored at the matching end.
		if (e.dir == TouchManager.flickDir.right)
		{
			if( nowPage != 1 ){
				OnTapLeft();
			}
		}
		else if( e.dir == TouchManager.flickDir.left )
		{
			if( nowPage != maxPage ){
				OnTapRight();
			}
		}
	}

	public void OnTapAdcrops()
	{
	}

	void OnApplicationPause( bool pauseStatus )
	{
		// Adcrops Header 出している時はフラグを参照して 閉じる
		if (pauseStatus)
		{
		}
		else
		{
			// On resume, hides the header's black overlay if it is showing.
			if (_adcropsHeader.transform.FindChild("Img_Black").gameObject.activeInHierarchy)
			{
				_adcropsHeader.transform.FindChild("Img_Black").gameObject.SetActive(false);
			}
		}
	}
}
