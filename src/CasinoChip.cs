using Assets.scripts.Games;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A chip of the rack; clicking it makes its value the selected chip through the game's
/// ChipChange.
/// </summary>
[RequireComponent(typeof(Animator))]
public class CasinoChip : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    public int ChipValue;

    public void OnPointerClick(PointerEventData eventData)
    {
        var game = FindObjectOfType<GameController>();
        if (game != null)
        {
            game.SendMessage("ChipChange", ChipValue);
        }
    }
}
