/*
 * Holds the GameType, set in the Inspector, for a rules tab.
 */
using Static;
using UnityEngine;

public class Rules : MonoBehaviour
{
    [SerializeField]
    public GameType rulesTabType;
}
