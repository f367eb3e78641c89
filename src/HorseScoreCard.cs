/*
 * Fills one score-card row from its HorseCode whenever it is enabled: "5" picks HorseImages[4],
 * and static lookups give the colour and name. Position starts as the sibling index, which
 * HorseRace then keeps in race order. Any exception, such as a non-numeric code, is only logged.
 */
using Assets.scripts.Utility;
using System;
using UnityEngine;
using UnityEngine.UI;
using static Static.Static_Function;

public class HorseScoreCard : MonoBehaviour
{
    [SerializeField] private Sprite[] HorseImages;
    [SerializeField] private Image HorseImage;
    [SerializeField] private Text txtHorseCode;
    [SerializeField] private Text txtHorseName;
    [SerializeField] private Image horseColor;

    public string HorseCode;
    public int Position;

    private void OnEnable()
    {
        try
        {
            HorseImage.sprite = HorseImages[Convert.ToInt16(HorseCode) - 1];
            horseColor.color = LCHorseColorByResult(HorseCode);
            txtHorseName.text = GetHorseNameByResult(HorseCode);
            txtHorseCode.text = HorseCode;
            Position = this.transform.GetSiblingIndex();
        }
        catch (Exception)
        {
            Debug.Log("scorecard issue");
        }
    }
}
