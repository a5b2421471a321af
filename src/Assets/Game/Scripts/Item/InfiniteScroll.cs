/*
 * Clones every item that ItemScrollController lists, m_instantateItemCount rounds over, into the
 * same parent, scales the selected copy up and hides the originals. Each frame Update moves any
 * copy that drifts more than half the loop width from the container's position to the opposite
 * end, so the row wraps around.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ItemScrollController が並べたアイテムを m_instantateItemCount 周分複製して並べ、
/// スクロールで端から出たものを反対の端へ回す
/// </summary>
public class InfiniteScroll : MonoBehaviour
{
	[HideInInspector]
	public int m_instantateItemCount;

	public void ItemSet()
	{
		ItemScrollController con = GetComponent<ItemScrollController>();
		int count = con.itemList.Count;
		// With 3 items and 2 rounds this makes 6 copies; copy 4 clones item 1 and is shifted by
		// interval times 3, one round further along.
		for(int i=0; i<count * m_instantateItemCount; i++)
		{
			RectTransform item = Instantiate (con.itemList[i % count]);
			item.SetParent (con.itemList[0].parent, false);
			item.ChangePositionX (con.interval * (i - i % count));
			// 選択中（中央）のアイテムは WaitMove の後と同じく大きく明るい枠に、他は小さく
			if(i == con.scrollIndex)
			{
				item.localScale = new Vector3(1.2f, 1.2f, 1f);
				item.FindChild("Img_Frame").GetComponent<Image>().sprite = item.GetComponent<ItemController>().activeFrame;
			}
			else
			{
				item.localScale = new Vector3(0.8f, 0.8f, 1f);
			}
			con.scrollItemList.Add(item);
		}
		// 元のアイテムは複製の元としてだけ使う
		foreach(RectTransform item in con.itemList)
		{
			item.gameObject.SetActive(false);
		}
	}

	void Update ()
	{
		ItemScrollController con = GetComponent<ItemScrollController>();
		float length = con.interval * con.scrollItemList.Count;
		float x = GetComponent<RectTransform>().anchoredPosition.x;
		foreach(RectTransform item in con.scrollItemList)
		{
			// 表示の中心から半周より離れたら反対の端へ
			if(item.anchoredPosition.x + x < -length / 2)
			{
				item.ChangePositionX (length);
			}
			else if(item.anchoredPosition.x + x >= length / 2)
			{
				item.ChangePositionX (-length);
			}
		}
	}
}
