/*
 * Drives a horizontally scrolling strip of the player's equipped items. On Awake a coroutine waits
 * for the user's item list, then Init collects the equipped items, builds one prefab per item with
 * level, use-count digits and rarity art, sizes the InfiniteScroll and calls its ItemSet. A swipe
 * released in Update, or a button tap through MoveItem, advances calIndex, scrollIndex (wrapped
 * over scrollItemList) and selectItemIndex (wrapped over itemList), then starts WaitMove. WaitMove
 * slides the strip to -180 * calIndex, enlarges the newly centred item and shrinks the previous
 * one, while isMove blocks Update and the parent ScrollRect stays disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class ItemScrollController : MonoBehaviour
{	
	[SerializeField]
	public RectTransform _prefab;

	[SerializeField]
	public float interval;
	private RectTransform rt;
	/// <summary>
	/// Running total of steps taken; the strip's target x is always -180 times this value.
	/// </summary>
	private int calIndex = 0;
	[HideInInspector]
	public int selectItemIndex = 0;
	[HideInInspector]
	public int scrollIndex = 0;
	/// <summary>
	/// Index in scrollItemList of the item centred before the latest move; WaitMove restores its
	/// frame and shrinks it.
	/// </summary>
	private int scrollIndex_temp = 0;
	private float startPos;
	private bool isMove = false;
	private bool isTouch = false;
	private Coroutine coroutine;
	[HideInInspector]
	public List<RectTransform> scrollItemList = new List<RectTransform> ();
	[HideInInspector]
	public List<RectTransform> itemList = new List<RectTransform> ();
	[HideInInspector]
	public List<ItemInfo> equipList = new List<ItemInfo> ();
	[HideInInspector]
	public List<int> useCountList = new List<int> ();
	private Sprite[] itemNumbers;
	/// <summary>
	/// Holds level - 1 of the item selected before the latest move, so WaitMove can give the item
	/// being left its normal frame.
	/// </summary>
	private int nextItemRare;
	
	/// <summary>
	/// Polls once per frame until gm.uData.item is non-null, then runs Init once and ends.
	/// </summary>
	public IEnumerator Wait4FirstInit()
	{
		GameManager gm = GameManager.sharedInstance;
		while(true)
		{
			if(gm.uData.item != null)
			{
				Init();
				break;
			}
			yield return null;
		}
	}
	private void Init()
	{
		GameManager gm = GameManager.sharedInstance;
		// Number of equipped items, counted before equipList is rotated; it sets the base width,
		// the clone count and the starting indices.
		int count = 0;
		
		SoundManager.Instance.ReleaseAllSE ();

		for(int i=0; i<gm.uData.item.Count; i++)
		{
			if(gm.uData.item[i].isEquip)
			{
				count ++;
				equipList.Add(gm.uData.item[i]);

				if( GoogleAnalyticsV3.instance ) GoogleAnalyticsV3.instance.LogEvent( "ゲーム", "プレイ", gm.uData.item[i].id.ToString(), 1 );
			}
		}

		int preloadDiffCount = 0;
		// Moves up to the first two entries to the end: A,B,C,D becomes A,B,C,D,A,B, and
		// RemoveRange(0,2) leaves C,D,A,B. With one or two items the order ends up unchanged.
		for(int i=0; i<2; i++)
		{
			if(i < equipList.Count)
			{
				equipList.Add( equipList[i]);
				preloadDiffCount ++;
			}
		}

		equipList.RemoveRange (0, preloadDiffCount);

		

		for (int i = 0; i < equipList.Count; ++i) {
			SoundManager.Instance.PreserveSE("Item/se/"+equipList[i].se);
		}

		itemNumbers = Resources.LoadAll<Sprite>("Item/texture/number");

		rt = transform.GetComponent<RectTransform> ();
		rt.FindChild ("ItemBase").GetComponent<RectTransform> ().sizeDelta = new Vector2 (180 * count, 163);

		// Fewer equipped items give InfiniteScroll more copies to instantiate: 1 gives 7, 2 gives
		// 5, 3 gives 4, otherwise 3.
		if (count == 1) {
			GetComponent<InfiniteScroll> ().m_instantateItemCount = 7;
			
		} else if (count == 2) {
			
			GetComponent<InfiniteScroll> ().m_instantateItemCount = 5;
		} else if (count == 3) {
			
			GetComponent<InfiniteScroll> ().m_instantateItemCount = 4;
		} else {
			GetComponent<InfiniteScroll>().m_instantateItemCount = 3;
		}
		

		
		
		for(int i=0; i<count; i++)
		{
			RectTransform item = Instantiate (_prefab);
			item.SetParent (transform.FindChild ("ItemBase"), false);
			// First item sits at x -360, each next one interval units further right, all at y 54.
			item.anchoredPosition = new Vector2 (-360 + interval * i, 54);
			ItemController ic = item.GetComponent<ItemController>();
			//画像をセットする
			item.transform.FindChild("Img_Item").GetComponent<Image>().sprite = Resources.Load<Sprite>(equipList[i].texturePath);
			item.transform.FindChild("Txt_Lv").GetComponent<Text>().text = "Lv." + equipList[i].level;
			item.transform.FindChild("Txt_Count").GetComponent<Text>().text = equipList[i].useCount.ToString();

			// Splits the count into two digit sprites, e.g. 37 gives tens 3 and ones 7; 123 shows
			// as 2 and 3. Under 10 the tens image is hidden and the ones digit moves to x 0.
			int useCount = equipList[i].useCount;
			int ones = useCount % 10;
			useCount = useCount/10;
			int tens = useCount % 10;
			item.transform.FindChild("Num_1").GetComponent<Image>().sprite = ExtendSprite.LoadSprite(itemNumbers, "Num_" + tens);
			item.transform.FindChild("Num_2").GetComponent<Image>().sprite = ExtendSprite.LoadSprite(itemNumbers, "Num_" + ones);

			//桁数によって座標かえる
			if(10 > equipList[i].useCount)
			{
				item.transform.FindChild("Num_1").gameObject.SetActive(false);

				item.transform.FindChild("Num_2").GetComponent<RectTransform>().SetPositionX( 0.0f );
			}
			
			//台座の画像
			int rareIndex = equipList[i].level - 1;
			// Level 1 maps to index 0, so level must be at least 1 and within the length of
			// nomalBase and nomalFrame.
			item.FindChild("Img_Base").GetComponent<Image>().sprite = ic.nomalBase[rareIndex];
			item.FindChild("Img_Frame").GetComponent<Image>().sprite = ic.nomalFrame[rareIndex];
			ic.id = equipList[i].id;
			useCountList.Add(equipList[i].useCount);
			itemList.Add(item);
			
			Debug.Log(i);
			Debug.Log(equipList[i].name);
		}

	   
		
		// With three or more items, index 2 is the first equipped item after the rotation above;
		// with one or two, that item is at index 0.
		if (count == 1) {
			selectItemIndex = 0;
			scrollIndex = 2;
		} else if (count == 2) {
			selectItemIndex = 0;
			scrollIndex = 2;
		}else {
			selectItemIndex = 2;
			scrollIndex = 2;
		}
		transform.GetComponent<InfiniteScroll> ().ItemSet ();
	}
	// Use this for initialization
	void Awake () {
		StartCoroutine (Wait4FirstInit ());
	}  
	//使用回数を更新
	public void UpdateUseCount(int id)
	{
		// Clones are matched by id, but the shown count comes from useCountList[selectItemIndex],
		// so every match gets the selected item's count. Num_1 is only ever hidden here, never
		// shown again.
		for(int i=0; i<scrollItemList.Count; i++)
		{
			if(scrollItemList[i].GetComponent<ItemController>().id == id)
			{
					scrollItemList[i].transform.FindChild("Txt_Count").GetComponent<Text>().text = useCountList[selectItemIndex].ToString();

					int useCount = useCountList[selectItemIndex];
					int ones = useCount % 10;
					useCount = useCount/10;
					int tens = useCount % 10;
					scrollItemList[i].transform.FindChild("Num_1").GetComponent<Image>().sprite = ExtendSprite.LoadSprite(itemNumbers, "Num_" + tens);
					scrollItemList[i].transform.FindChild("Num_2").GetComponent<Image>().sprite = ExtendSprite.LoadSprite(itemNumbers, "Num_" + ones);

					//桁数によって座標かえる
					if(10 > useCountList[selectItemIndex])
					{
						scrollItemList[i].transform.FindChild("Num_1").gameObject.SetActive(false);

						scrollItemList[i].transform.FindChild("Num_2").GetComponent<RectTransform>().SetPositionX( 0.0f );
					}
					
					
					//「もう使ってない」画像を表示する
					if(useCountList[selectItemIndex] == 0)
					{
						scrollItemList[i].transform.FindChild("Img_NotUse").gameObject.SetActive(true);
						scrollItemList[i].GetComponent<ItemController>().isUse = false;
					}
			}
		}
	}
	
	void Update () 
	{
		if (isMove) {
			return;
		}

		//もう使うアイテムがないか
		bool useZero = useCountList.Count > 0;
		foreach(int count in useCountList)
		{
			if(count != 0)
			{
				useZero = false;
				break;
			}
		}
		if(useZero)
		{
			var maingame = GameObject.Find("MainGame/MainGameScript").GetComponent<MainGameDirector>();
			//アイテムなしで始まる
			maingame.NoItem();
		}
		
		// A default Touch has phase Began, so with no finger down only a mouse release can end the
		// drag below.
		Touch touch;
		touch = new Touch();
		if(Input.touchCount == 1)
		{
			touch = Input.GetTouch(0);
			if(touch.phase == TouchPhase.Began)
			{
				startPos = rt.anchoredPosition.x;
				isTouch = true;
			}
		}
		if (!isTouch) {
			return;
		}
		// Positive when the strip was dragged left. Under 90 units either way snaps back with
		// index 0. With interval 180: diff 100 gives (10/180)+1 = 1, diff 300 gives 1+1 = 2, and
		// diff -100 truncates to 0 then gives -1.
		float diff = startPos - rt.anchoredPosition.x;
		int index = 0;

		if (diff >= 0) {
			if(diff >= (90)){
				index = (int)((diff-interval/2) / interval) + 1;
			}
		} else {
			if (diff <= -(90)){
				index = (int)((diff+interval/2) / interval) - 1;
			}
		}
		if (Input.GetMouseButtonUp (0) || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
			calIndex += index;
			scrollIndex_temp = scrollIndex;
			scrollIndex+= index;
			

			// Wraps into 0..Count-1; with six items, 8 becomes 2 and -1 becomes 5.
			if(scrollIndex >= scrollItemList.Count)
			{
				while(true)
				{
					scrollIndex -= scrollItemList.Count;
					if(scrollIndex <= scrollItemList.Count -1)
					{
						break;
					}
				}
			}
			else if(scrollIndex <= -1)
			{
				while(true)
				{
					scrollIndex += scrollItemList.Count;
					if(scrollIndex >= 0)
					{
						break;
					}
				}
			}
			// Read before selectItemIndex changes, so it refers to the item being left.
			nextItemRare = equipList[selectItemIndex].level -1; 
			selectItemIndex += index;
			if(selectItemIndex >= itemList.Count)
			{
				while(true)
				{
					selectItemIndex -= itemList.Count;
					if(selectItemIndex <= itemList.Count -1)
					{
						break;
					}
				}
			}
			else if(selectItemIndex <= -1)
			{
				while(true)
				{
					selectItemIndex += itemList.Count;
					if(selectItemIndex >= 0)
					{
						break;
					}
				}
			}

			// A release during an animation stops the running WaitMove and starts a new one from
			// the current position.
			if(isMove){
				StopCoroutine(coroutine);
			}
			isMove = true;
			// The ScrollRect stays off while WaitMove drives the position; WaitMove turns it back
			// on at the end.
			transform.parent.GetComponent<ScrollRect>().enabled = false;

			coroutine =  StartCoroutine (WaitMove (new Vector2 (-180 * calIndex,0)));
			isTouch = false;
		}
	}
	/// <summary>
	/// First lerps the strip 20% of the remaining distance per frame until within 3 units, then
	/// scales the new and old centred items, then snaps to the exact target.
	/// </summary>
	private IEnumerator WaitMove(Vector2 pos)
	{
		//枠画像を元に戻す
		scrollItemList[scrollIndex_temp].transform.FindChild("Img_Frame").GetComponent<Image>().sprite = scrollItemList[scrollIndex_temp].GetComponent<ItemController>().nomalFrame[nextItemRare];

		while(true)
		{
			// y is always set to 0; pos.y is not read.
			rt.anchoredPosition = new Vector2(Mathf.Lerp(rt.anchoredPosition.x, pos.x, 0.2f),0);
			if(pos.x > rt.anchoredPosition.x)
			{
				if(pos.x - 3 <= rt.anchoredPosition.x)
				{
					break;
				}
			}
			else
			{
				if(pos.x + 3 >= rt.anchoredPosition.x)
				{
					break;
				}
			}
			yield return null;
		}
		Vector2 targetScale = new Vector2(1.2f, 1.2f);
		bool isScaleUp = false;
		bool isScaleDown = false;
		// The new item grows toward 1.2 (x by 0.3, y by 0.2 per frame) and gets activeFrame once x
		// is within 0.05; the old one shrinks toward 0.8 until x is at most 0.85.
		while(true)
		{
			//中央くるやつ
			scrollItemList[scrollIndex].localScale = new Vector2(Mathf.Lerp(scrollItemList[scrollIndex].localScale.x, targetScale.x, 0.3f),Mathf.Lerp(scrollItemList[scrollIndex].localScale.y, targetScale.y, 0.2f));

			//サイズが最大になって明るい枠に変更
			if(scrollItemList[scrollIndex].localScale.x >= targetScale.x - 0.05f)
			{
				isScaleUp = true;
				scrollItemList[scrollIndex].transform.FindChild("Img_Frame").GetComponent<Image>().sprite = scrollItemList[scrollIndex].GetComponent<ItemController>().activeFrame;
			}
				

			//もう下がるやつ
			scrollItemList[scrollIndex_temp].localScale = new Vector2(Mathf.Lerp(scrollItemList[scrollIndex_temp].localScale.x, 0.8f, 0.3f),Mathf.Lerp(scrollItemList[scrollIndex_temp].localScale.y, 0.8f, 0.2f));
			// When the move wraps back to the same index, the shrink wait is skipped so the item
			// ends up enlarged.
			if(scrollIndex == scrollIndex_temp || scrollItemList[scrollIndex_temp].localScale.x <= 0.85f)
			{
				isScaleDown = true;
			}

			if(isScaleUp && isScaleDown)
			{
				break;
			}
			yield return null;
		}

		rt.SetPositionX(pos.x);
		scrollItemList[scrollIndex].localScale = targetScale;
		isMove = false;
		transform.parent.GetComponent<ScrollRect>().enabled = true;
	}
	
	
	public void OnTapLeftButton()
	{
		MoveItem (-1);
	}
	public void OnTapRightButton()
	{
		MoveItem (1);
	}
	
	/// <summary>
	/// Same index and wrap steps as a swipe release in Update, but by a fixed step; moveCount is -1
	/// or 1 from the buttons.
	/// </summary>
	public void MoveItem(int moveCount)
	{
		calIndex += moveCount;
		scrollIndex_temp = scrollIndex;
		scrollIndex+= moveCount;
		
		
		if(scrollIndex >= scrollItemList.Count)
		{
			while(true)
			{
				scrollIndex -= scrollItemList.Count;
				if(scrollIndex <= scrollItemList.Count -1)
				{
					break;
				}
			}
		}
		else if(scrollIndex <= -1)
		{
			while(true)
			{
				scrollIndex += scrollItemList.Count;
				if(scrollIndex >= 0)
				{
					break;
				}
			}
		}
		nextItemRare = equipList[selectItemIndex].level -1;
		selectItemIndex += moveCount;
		if(selectItemIndex >= itemList.Count)
		{
			while(true)
			{
				selectItemIndex -= itemList.Count;
				if(selectItemIndex <= itemList.Count -1)
				{
					break;
				}
			}
		}
		else if(selectItemIndex <= -1)
		{
			while(true)
			{
				selectItemIndex += itemList.Count;
				if(selectItemIndex >= 0)
				{
					break;
				}
			}
		}
		
		// An interrupted animation leaves scales part-way, so every clone is reset to 1 before the
		// old coroutine is stopped.
		if(isMove){
			for(int i=0; i<scrollItemList.Count; i++)
			{
				scrollItemList[i].localScale = new Vector2(1,1);
			}
			StopCoroutine(coroutine);
		}
		isMove = true;
		transform.parent.GetComponent<ScrollRect>().enabled = false;
		
		coroutine =  StartCoroutine (WaitMove (new Vector2 (-180 * calIndex,54)));
		isTouch = false;
	}
}
