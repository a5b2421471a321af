/*
 * Swaps this object's Image sprite for the inspector-listed sprite at the given index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExtendButton : MonoBehaviour
{
    [SerializeField]
    List<Sprite> _sprites;

    public void SwitchSprite(int index)
    {
        GetComponent<Image>().sprite = _sprites[index];
    }
}
