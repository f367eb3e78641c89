/*
 * Shows one past draw result on a card, with the visual chosen by gameType. ShowResult stores the
 * result, draw time and multiplier, hides the card when the result is empty, and sets the jackpot
 * badge. It then writes text, colour or sprites depending on the game. Most sprite games look up
 * the result's position in a list in Static_ResultList and use that index into resultImages, so
 * the sprite arrays must follow the same order. Start only sets the background and animator state.
 */
using UnityEngine;
using UnityEngine.UI;
using Static;

public class OldResultCard : MonoBehaviour
{
    /// <summary>
    /// Indexed in the same order as the result list for the card's game type. CrownAnchor instead
    /// uses the index from GetImageIndexByName_CrownAnchor.
    /// </summary>
    [SerializeField]
    public Sprite[] resultImages;
    /// <summary>
    /// Alternate sprites at the same indices, used by Card_Joker, Card_16, Card16Twist and
    /// Card_12Twist when a jackpot multiplier is shown.
    /// </summary>
    [SerializeField]
    public Sprite[] resultImages_Snd;
    [SerializeField]
    public Image imgResult;
    [SerializeField]
    public Image imgResult1;
    [SerializeField]
    public Image imgResult2;
    [SerializeField]
    public Text txtDrawTime;
    [SerializeField]
    public Text txtMultiply; //  2K , 3K , N K, N
    [SerializeField]
    public bool CurrentResult;
    [SerializeField]
    public Text ResultText;
    [SerializeField]
    public Text ResultTextHorse;
    [SerializeField]
    public bool ShowBackground;
    private string Result;
    private string DrawTime;
    private string Multiply;
    public GameType gameType;

    [SerializeField] private Image jackpotImage;
    /// <summary>
    /// Needs nine entries, for "2K" through "10K" in order.
    /// </summary>
    [SerializeField] public Sprite[] jackpotSprites;

    [SerializeField] public Text ResultText2;
    [SerializeField] public Text ResultText3;

    /// <summary>
    /// The card's own Image, if present, is shown only when ShowBackground is set. When
    /// CurrentResult is true an Animator must be on the same object.
    /// </summary>
    public void Start()
    {
        Image thisImg = GetComponent<Image>();
        if (thisImg != null)
        {
            thisImg.enabled = ShowBackground;
        }

        if (CurrentResult)
        {
            GetComponent<Animator>().SetBool("CurrentResult", true);
        }
    }

    public void ShowResult(string _Result, string _DrawTime, string _Multiply)
    {
        Result = _Result;
        // A null or empty time is kept as is. Otherwise the first five characters are kept, so
        // "14:30:00" becomes "14:30", and the value must be at least five characters long.
        if (string.IsNullOrEmpty(_DrawTime) || _DrawTime == "")
        {
            DrawTime = _DrawTime;
        }
        else
        {
            DrawTime = _DrawTime.Substring(0, 5);
        }

        Multiply = _Multiply;

        // An empty result hides the whole card and skips every update below.
        if (string.IsNullOrEmpty(Result))
        {
            gameObject.SetActive(false);
            return;
        }
        else
        {
            gameObject.SetActive(true);

            txtDrawTime.text = DrawTime;

            int index;

            //Jackpot image update
            if (Multiply == "N" || string.IsNullOrEmpty(Multiply) || Multiply == "K" || !Static_RuntimeVariable.Retailer_Data.ShowJackpot)
            {
                if (jackpotImage != null) { jackpotImage.gameObject.SetActive(false); }
            }
            else
            {
                if (jackpotImage != null) { jackpotImage.gameObject.SetActive(true); }

                // Each label maps to the index of its number minus two, so "5K" selects
                // jackpotSprites[3]. Any unlisted label hides the badge again.
                switch (Multiply)
                {
                    case "2K":
                        if (jackpotImage != null) { jackpotImage.sprite = jackpotSprites[0]; }
                        break;
                    case "3K":
                        if (jackpotImage != null) { jackpotImage.sprite = jackpotSprites[1]; }
                        break;
                    case "4K":
                        if (jackpotImage != null) { jackpotImage.sprite = jackpotSprites[2]; }
                        break;
                    case "5K":
                        if (jackpotImage != null) { jackpotImage.sprite = jackpotSprites[3]; }
                        break;
                    case "6K":
                        if (jackpotImage != null) { jackpotImage.sprite = jackpotSprites[4]; }
                        break;
                    case "7K":
                        if (jackpotImage != null) { jackpotImage.sprite = jackpotSprites[5]; }
                        break;
                    case "8K":
                        if (jackpotImage != null) { jackpotImage.sprite = jackpotSprites[6]; }
                        break;
                    case "9K":
                        if (jackpotImage != null) { jackpotImage.sprite = jackpotSprites[7]; }
                        break;
                    case "10K":
                        if (jackpotImage != null) { jackpotImage.sprite = jackpotSprites[8]; }
                        break;
                    default:
                        if (jackpotImage != null) { jackpotImage.gameObject.SetActive(false);  }
                        break;
                }
            }

            switch (gameType)
            {
                case GameType.Spin_to_Win:
                case GameType.Spin2WinTwist:
                    // IndexOf returns -1 when the result is not in the list, so the result must be
                    // one of the list's entries for the sprite lookup to succeed.
                    index = Static_ResultList.ResultList_SC.IndexOf(Result);
                    imgResult.sprite = resultImages[index];
                    break;
                case GameType.Andar_Bahar:
                case GameType.DoubleTwist:
                    // Needs at least two characters. The first two characters go to separate
                    // fields and the whole result to the third.
                    ResultText.text = _Result[0].ToString();
                    ResultText2.text = _Result[1].ToString();
                    ResultText3.text = _Result;
                    // Unlike the badge check, "K" is not treated as no multiplier here and is
                    // shown as is.
                    if (Multiply == "N" || string.IsNullOrEmpty(Multiply) || !Static_RuntimeVariable.Retailer_Data.ShowJackpot)
                    {
                        txtMultiply.text = "N";
                    }
                    else
                    {
                        txtMultiply.text = Multiply;
                    }
                    break;
                case GameType.Triple_Chance:
                case GameType.TripleTwist:
                    // Produces three lines: the whole result, characters 1 and 2, and character 2.
                    // For example "123" gives "123", "23" and "3".
                    ResultText.text = _Result + System.Environment.NewLine + _Result.Substring(1, 2) + System.Environment.NewLine + _Result[2];
                    break;
                case GameType.Amerikan_Roulette:
                case GameType.European_Roulette:
                    ResultText.text = _Result;
                    // American and European roulette pass (false, true) for the colour, and Mini
                    // roulette passes (true, false).
                    ResultText.color = Static_Function.RouletteColorByResult(_Result, false, true);
                    break;
                case GameType.Mini_Roulette:
                    ResultText.text = _Result;
                    ResultText.color = Static_Function.RouletteColorByResult(_Result, true, false);
                    break;
                case GameType.Card_Joker:
                    index = Static_ResultList.ResultList_12.IndexOf(Result);
                    // The same no-jackpot test as the badge decides between the normal sprite and
                    // the resultImages_Snd sprite at the same index.
                    if (Multiply == "N" || string.IsNullOrEmpty(Multiply) || Multiply == "K" || !Static_RuntimeVariable.Retailer_Data.ShowJackpot)
                    {
                        imgResult.sprite = resultImages[index];
                    }
                    else
                    {
                        imgResult.sprite = resultImages_Snd[index];
                    }
                    break;
                case GameType.Card_16:
                case GameType.Card16Twist:
                    index = Static_ResultList.ResultList_16.IndexOf(Result);
                    if (Multiply == "N" || string.IsNullOrEmpty(Multiply) || Multiply == "K" || !Static_RuntimeVariable.Retailer_Data.ShowJackpot)
                    {
                        imgResult.sprite = resultImages[index];
                    }
                    else
                    {
                        imgResult.sprite = resultImages_Snd[index];
                    }
                    break;
                case GameType.Card_24:
                    index = Static_ResultList.ResultList_24.IndexOf(Result);
                    imgResult.sprite = resultImages[index];
                    break;
                case GameType.Card_20:
                    index = Static_ResultList.ResultList_20.IndexOf(Result);
                    imgResult.sprite = resultImages[index];
                    break;
                case GameType.Card_12Twist:
                    index = Static_ResultList.ResultList_12Twist.IndexOf(Result);
                    if (Multiply == "N" || string.IsNullOrEmpty(Multiply) || Multiply == "K" || !Static_RuntimeVariable.Retailer_Data.ShowJackpot)
                    {
                        imgResult.sprite = resultImages[index];
                    }
                    else
                    {
                        imgResult.sprite = resultImages_Snd[index];
                    }
                    break;
                case GameType.Card52:
                    index = Static_ResultList.ResultList_52.IndexOf(Result);
                    imgResult.sprite = resultImages[index];
                    break;
                case GameType.LC10:
                    index = Static_ResultList.ResultList_LC10.IndexOf(Result);
                    imgResult.sprite = resultImages[index];
                    ResultText.text = _Result;
                    break;
                case GameType.LC12:
                    index = Static_ResultList.ResultList_LC12.IndexOf(Result);
                    imgResult.sprite = resultImages[index];
                    ResultText.text = _Result;
                    ResultText.color = Static_Function.LC12ColorByResult(_Result);
                    break;
                case GameType.Card120:
                    ResultText.text = _Result;
                    break;
                case GameType.LCHorse:
                    index = Static_ResultList.ResultList_LCHR.IndexOf(Result);
                    imgResult.sprite = resultImages[index];
                    ResultText.text = _Result;
                    ResultTextHorse.text = Static_Function.GetHorseNameByResult(_Result);
                    ResultText.color = Static_Function.LCHorseColorByResult(_Result);
                    break;
                case GameType.CrownAnchor:

                    // The result must hold at least three '-' separated names, for example
                    // "x-y-z", which fill the three images in order.
                    string[] arrSplit = _Result.Split('-');

                    imgResult.sprite = resultImages[Static_Function.GetImageIndexByName_CrownAnchor(arrSplit[0])];
                    imgResult1.sprite = resultImages[Static_Function.GetImageIndexByName_CrownAnchor(arrSplit[1])];
                    imgResult2.sprite = resultImages[Static_Function.GetImageIndexByName_CrownAnchor(arrSplit[2])];

                    break;
                case GameType.Rashi:
                    index = Static_ResultList.ResultList_Rashi.IndexOf(Result);
                    imgResult.sprite = resultImages[index];
                    ResultText.text = _Result;
                    break;
                case GameType.LCAB:
                    // LCAB and LCard both index into ResultList_LCAB_104.
                    index = Static_ResultList.ResultList_LCAB_104.IndexOf(Result);
                    imgResult.sprite = resultImages[index];
                    break;
                case GameType.LCard:
                    index = Static_ResultList.ResultList_LCAB_104.IndexOf(Result);
                    imgResult.sprite = resultImages[index];
                    break;
                // For any other game type only the draw time and the jackpot badge are updated.
                default:
                    break;
            }
        }
    }
}
