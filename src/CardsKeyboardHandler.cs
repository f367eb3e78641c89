/*
 * Highlights a card or a row/column cell and names it through RowColName. Cards use
 * "Item/ChanceType" from their PlayCards component, and rows or columns use the GameObject name.
 * SetFocus tracks focus and shows the highlight. Pointer enter and exit only toggle the highlight,
 * so leaving a focused cell hides it while IsFocused stays true.
 */
using Assets.scripts.Common;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CardsKeyboardHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [HideInInspector]
    public bool IsFocused = false;
    public bool IsRowOrCol;

    [SerializeField]
    private Image imageHover;

    [HideInInspector]
    public string RowColName;

    [HideInInspector]
    public int TempQnty;
    // Start is called before the first frame update
    void Start()
    {

        if (IsRowOrCol == false)
        {
            PlayCards _PlayCards = this.gameObject.GetComponent<PlayCards>();
            if (_PlayCards != null)
            {
                // The name is the PlayCards Item, a slash, then the name of the ChanceType enum
                // value. It stays null if there is no PlayCards component.
                RowColName = _PlayCards.Item + "/" + _PlayCards.ChanceType.ToString();

            }
        }
        else
        {
            RowColName = this.gameObject.name;
        }
    }


    public void SetFocus(bool value)
    {

        this.IsFocused = value;
        // The highlight is toggled only when its active state differs from the requested value.
        if (imageHover != null && (imageHover.gameObject.activeInHierarchy != value))
        {
            imageHover.gameObject.SetActive(value);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (imageHover != null && imageHover.gameObject.activeInHierarchy == false)
        {
            imageHover.gameObject.SetActive(true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (imageHover != null && imageHover.gameObject.activeInHierarchy == true)
        {
            imageHover.gameObject.SetActive(false);
        }
    }
}
