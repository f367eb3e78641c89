/*
 * Labels a card with a CardNo that LCardDeal matches by prefix.
 */
using UnityEngine;

public class LuckyCardResult : MonoBehaviour
{
    public string CardNo;

}
