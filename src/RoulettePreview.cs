/*
 * Shows one drawn result on a preview panel whose layout follows the gameType chosen in the
 * Inspector. For the three roulette types, PreviewResult finds the result in that wheel's ordered
 * list. It fills six slots with the two entries before it, the result and the three after it,
 * wrapping at the list ends, and colors each slot. For LC10, LC12 and LCHorse, it picks a sprite
 * by the result's list position and shows the result with the multiplier; LCHorse also shows a
 * horse name and the draw time. HidePreview turns the panel off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Static;
using UnityEngine;
using UnityEngine.UI;

public class RoulettePreview : MonoBehaviour
{
    /// <summary>
    /// Picks which branch of PreviewResult runs. Any other type only activates the panel.
    /// </summary>
    [SerializeField] private GameType gameType;

    [SerializeField] private Image image1;
    [SerializeField] private Image image2;
    [SerializeField] private Image image3;
    [SerializeField] private Image image4;
    [SerializeField] private Image image5;
    [SerializeField] private Image image6;

    [SerializeField] private Text Text1;
    [SerializeField] private Text Text2;
    [SerializeField] private Text Text3;
    [SerializeField] private Text Text4;
    [SerializeField] private Text Text5;
    [SerializeField] private Text Text6;
    [SerializeField] private Text ResultText;

    private GameObject ThisObject;

    /// <summary>
    /// Sprites are indexed by a result's position in the matching result list, so they must follow
    /// that list's order.
    /// </summary>
    [SerializeField]
    public Sprite[] resultImages;

    public Text txtDrawTime;

    // Use this for initialization
    void Start()
    {
        ThisObject = gameObject;
        if (!ThisObject.activeInHierarchy)
        {
            ThisObject.SetActive(true);
        }
    }

    public void PreviewResult(string result,string multiply, DateTime drawTime)
    {
        // Set here too: Start has not run while the object has never been active.
        ThisObject = gameObject;
        if (!ThisObject.activeInHierarchy)
        {
            ThisObject.SetActive(true);
        }

        List<string> ResultList = new List<string>();
        bool _isMini = false;
        // Only the three roulette cases fill ResultList. The following condition names the same
        // three types, so the empty list is never indexed.
        switch (gameType)
        {
            case GameType.Amerikan_Roulette:
                ResultList = Static_ResultList.ResultList_AR;
                break;
            case GameType.European_Roulette:
                ResultList = Static_ResultList.ResultList_ER;
                break;
            case GameType.Mini_Roulette:
                _isMini = true;
                ResultList = Static_ResultList.ResultList_MR;
                break;

        }

        if (gameType == GameType.Amerikan_Roulette || gameType == GameType.European_Roulette || gameType == GameType.Mini_Roulette)
        { 

            // Each Next is the entry after the previous one, wrapping to the first. With A, B, C,
            // D and result C: Next1 is D, Next2 wraps to A, Next3 is B. A result not in the list
            // also gives the first entry, and a repeated entry matches at its first position.
            string Next1 = ResultList
                            .SkipWhile(x => x != result) //Skip until match
                            .Skip(1)                     //Get the Next
                            .DefaultIfEmpty(ResultList[0])      //if nothing found, fallback to first item
                            .FirstOrDefault();           //Get the first item

            string Next2 = ResultList
                            .SkipWhile(x => x != Next1) //Skip until match
                            .Skip(1)                     //Get the Next
                            .DefaultIfEmpty(ResultList[0])      //if nothing found, fallback to first item
                            .FirstOrDefault();           //Get the first item

            string Next3 = ResultList
                            .SkipWhile(x => x != Next2) //Skip until match
                            .Skip(1)                     //Get the Next
                            .DefaultIfEmpty(ResultList[0])      //if nothing found, fallback to first item
                            .FirstOrDefault();           //Get the first item

            // TakeWhile keeps the entries before the match, and the last of them is the nearest.
            // With A, B, C, D and result C: Prev1 is B, Prev2 is A. With result A nothing precedes
            // it, so Prev1 falls back to D and Prev2 to C.
            string Prev1 = ResultList
                            .TakeWhile(x => x != result) //Take until match
                            .DefaultIfEmpty(ResultList[ResultList.Count - 1])      //if nothing found, fallback to last item
                            .LastOrDefault();           //Get the last item

            string Prev2 = ResultList
                            .TakeWhile(x => x != Prev1) //Take until match
                            .DefaultIfEmpty(ResultList[ResultList.Count - 1])      //if nothing found, fallback to last item
                            .LastOrDefault();           //Get the last item

            ///txt1,txt2 = pre-pre,pre
            ///txt3 = result
            ///txt4,txt5,txt6 = next,next-next,next-next-next

            //Text
            if (Text1 != null)
            {
                // Unassigned Text and Image slots are skipped, so a panel may show fewer than six
                // entries.
                Text1.text = Prev2;
            }
            if (Text2 != null)
            {
                Text2.text = Prev1;
            }
            if (Text3 != null)
            {
                Text3.text = result;
            }
            if (ResultText != null)
            {
                ResultText.text = result;
            }

            if (Text4 != null)
            {
                Text4.text = Next1;
            }
            if (Text5 != null)
            {
                Text5.text = Next2;
            }
            if (Text6 != null)
            {
                Text6.text = Next3;
            }

            //Image
            if (image1 != null)
            {
                // The second argument is true only for the mini wheel; the third is always false
                // here.
                image1.color = Static_Function.RouletteColorByResult(Prev2, _isMini ? true : false, false);
            }
            if (image2 != null)
            {
                image2.color = Static_Function.RouletteColorByResult(Prev1, _isMini ? true : false, false);
            }
            if (image3 != null)
            {
                image3.color = Static_Function.RouletteColorByResult(result, _isMini ? true : false, false);
            }

            if (image4 != null)
            {
                image4.color = Static_Function.RouletteColorByResult(Next1, _isMini ? true : false, false);
            }
            if (image5 != null)
            {
                image5.color = Static_Function.RouletteColorByResult(Next2, _isMini ? true : false, false);
            }
            if (image6 != null)
            {
                image6.color = Static_Function.RouletteColorByResult(Next3, _isMini ? true : false, false);
            }

        }

        if (gameType == GameType.LC10)
        {
            // The result must be in ResultList_LC10, since its position there picks the sprite.
            // resultImages therefore needs at least as many entries as that list.
            int index = Static_ResultList.ResultList_LC10.IndexOf(result);

            if (image1 != null)
            {
                image1.sprite = resultImages[index];
            }
            if (Text1 != null)
            {
                Text1.text = result;
            }

            if (Text2 != null)
            {
                Text2.text =multiply;
            }
        }
        if (gameType == GameType.LC12)
        {
            // Same as LC10, but positions come from ResultList_LC12 and the result text is tinted
            // by LC12ColorByResult.
            int index = Static_ResultList.ResultList_LC12.IndexOf(result);

            if (image1 != null)
            {
                image1.sprite = resultImages[index];
            }
            if (Text1 != null)
            {
                Text1.text = result;
            }
            if (Text1 != null)
            {
                Text1.color = Static_Function.LC12ColorByResult(result);
            }
            if (Text2 != null)
            {
                Text2.text =multiply;
            }
        }
        if (gameType == GameType.LCHorse)
        {
            // The sprite position comes from ResultList_LC12 here too. Text2 gets the horse name
            // and Text3 the multiplier.
            int index = Static_ResultList.ResultList_LC12.IndexOf(result);

            if (image1 != null)
            {
                image1.sprite = resultImages[index];
            }
            if (Text1 != null)
            {
                Text1.text = result;
            }
            if (Text1 != null)
            {
                Text1.color = Static_Function.LCHorseColorByResult(result);
            }
            if (Text2 != null)
            {
                Text2.text = Static_Function.GetHorseNameByResult(result);
            }
            if (Text3 != null)
            {
                Text3.text = multiply;
            }
            // 12-hour time with an AM/PM marker: 14:05:09 shows as 02:05:09 PM. txtDrawTime must
            // be assigned, since it is written without a check.
            txtDrawTime.text = drawTime.ToString("hh:mm:ss tt");
        }
    }
    /// <summary>
    /// Only deactivates the panel; the slots keep their values until the next PreviewResult.
    /// </summary>
    public void HidePreview()
    {
        ThisObject = gameObject;
        if (ThisObject.activeInHierarchy)
        {
            ThisObject.SetActive(false);
        }
    }
}
