/*
 * Shows the result on a spinning ball. StartSpin clears the last result and sets the animator's
 * PrepareResult flag. StopSpin and SetLastResult then show the result as a sprite when CenterImage
 * is assigned, or as text otherwise, and show a jackpot multiplier sprite when the retailer's
 * ShowJackpot flag is on. Each of them also clears Rotate one frame later. Result sprites are
 * chosen by the result's position in the selected game type's result list. Win effects are
 * animator triggers fired after a delay, and ExecuteInEditMode lets OnEnable run in the editor as
 * well.
 */
using Assets.scripts.Common;
using Assets.scripts.Games;
using Static;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


[ExecuteInEditMode()]
[RequireComponent(typeof(AudioSource))]
public class BallSphere : MonoBehaviour
{
    [SerializeField]
    public float RotateSpeed = 4;

    /// <summary>
    /// Fetched in OnEnable and may be null; most calls below skip the animator when it is missing.
    /// </summary>
    Animator m_Animator;

    [SerializeField] public Text ResultText;

    /// <summary>
    /// Set true by StartSpin and false by StopSpin; MultiplyTextSpin keeps waiting while it is
    /// true.
    /// </summary>
    [SerializeField] public bool RotateBall;

    [SerializeField] public AudioClip ClipWinSfx;
    [SerializeField] public AudioClip ClipWinSfxMultiply;

    /// <summary>
    /// Passed to Static_ResultList.XMultiplyText to choose which set of multiplier labels fills
    /// XText.
    /// </summary>
    [SerializeField]
    bool TenXShow = false;
    string[] XText;

    [SerializeField]
    Image CenterImage;

    [SerializeField]
    public Image JackpotImage;

    /// <summary>
    /// JackpotImageByIndex reads indexes 0 to 9, so this needs at least ten sprites.
    /// </summary>
    [SerializeField]
    Sprite[] JackpotImageSprite;

    /// <summary>
    /// When assigned, these are used in place of the scene OldResultCard's resultImages, indexed
    /// the same way.
    /// </summary>
    [SerializeField]
    Sprite[] ResultImages;


    /// <summary>
    /// Starts at 0, so the first GetNextElement call returns XText[1] when XText has more than one
    /// entry.
    /// </summary>
    int _CurrentIndexX = 0;

    AudioSource audioSource;

    void OnEnable()
    {
        // Rebuilt on each enable, so changing TenXShow only takes effect the next time the object
        // is enabled.
        XText = Static_ResultList.XMultiplyText(TenXShow);

        m_Animator = this.gameObject.GetComponent<Animator>();

        // ResultText is not null-checked here or elsewhere, so it must be assigned.
        ResultText.text = "";

        if (CenterImage != null)
        {
            CenterImage.gameObject.SetActive(false);
        }

        if (JackpotImage != null)
        {
            JackpotImage.gameObject.SetActive(false);
        }

        // RequireComponent guarantees this AudioSource exists, which StopSpin relies on to play
        // sounds.
        audioSource = this.GetComponent<AudioSource>();
    }

    void Update()
    {
    }

    public void StartSpin()
    {

        RotateBall = true;
        ResultText.text = "";

        if (CenterImage != null)
        {
            CenterImage.gameObject.SetActive(false);
        }

        if (m_Animator != null)
            m_Animator.SetBool("PrepareResult", true);

        if (JackpotImage != null)
        {
            JackpotImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Polls every 0.05 seconds until RotateBall turns false, and does nothing else.
    /// </summary>
    IEnumerator MultiplyTextSpin()
    {
        while (RotateBall == true)
        {
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Advances before reading and wraps to 0 after the last entry. With 3 entries, an index of 2
    /// becomes 0 and one of 0 becomes 1. XText must not be empty.
    /// </summary>
    public string GetNextElement()
    {
        if (_CurrentIndexX == XText.Length - 1)
        {
            _CurrentIndexX = 0;
        }
        else
        {
            _CurrentIndexX++;
        }
        return XText[_CurrentIndexX];
    }

    /// <summary>
    /// Shows a result without touching rotation, the jackpot image or the animator.
    /// </summary>
    public void SetResult(string Result)
    {
        if (CenterImage != null)
        {
            CenterImage.sprite = FindSprite(Result);
            CenterImage.gameObject.SetActive(true);
        }
        else
        {
            ResultText.text = Result;
        }
    }

    /// <summary>
    /// Same display and jackpot handling as StopSpin, but with no sound, no ResultFlash trigger and
    /// RotateBall left unchanged.
    /// </summary>
    public void SetLastResult(string Result, string Multiply)
    {
        if (CenterImage != null)
        {
            CenterImage.sprite = FindSprite(Result);
            CenterImage.gameObject.SetActive(true);
        }
        else
        {
            ResultText.text = Result;
        }

        if (Static_RuntimeVariable.Retailer_Data.ShowJackpot == false)
        {
            if (JackpotImage != null)
            {
                JackpotImage.gameObject.SetActive(false);
            }
        }
        else
        {
            if (JackpotImage != null)
            {
                JackpotImage.gameObject.SetActive(true);
            }

            if (JackpotImage != null)
            {
                JackpotImage.sprite = JackpotImageByIndex(Multiply);
            }
        }


        StartCoroutine(ResetBallRotation());

        if (m_Animator != null)
            m_Animator.SetBool("PrepareResult", false);

    }

    public void ClearResult()
    {
        ResultText.text = "";

        if (CenterImage != null)
        {
            CenterImage.gameObject.SetActive(false);
        }

        if (m_Animator != null)
            m_Animator.SetBool("PrepareResult", false);
    }

    /// <summary>
    /// Ends a spin: clears RotateBall, shows the result and jackpot, flashes the result and plays a
    /// win sound chosen by the jackpot value.
    /// </summary>
    public void StopSpin(string Result, string Jackpot)
    {
        RotateBall = false;

        if (CenterImage != null)
        {
            CenterImage.sprite = FindSprite(Result);
            CenterImage.gameObject.SetActive(true);
        }
        else
        {
            ResultText.text = Result;
        }

        if (Static_RuntimeVariable.Retailer_Data.ShowJackpot == false)
        {
            if (JackpotImage != null)
            {
                JackpotImage.gameObject.SetActive(false);
            }
        }
        else
        {
            if (JackpotImage != null)
            {
                JackpotImage.gameObject.SetActive(true);
            }

            if (JackpotImage != null)
            {
                JackpotImage.sprite = JackpotImageByIndex(Jackpot);
            }
        }


        if (m_Animator != null)
            m_Animator.SetBool("PrepareResult", false);

        if (m_Animator != null)
            m_Animator.SetTrigger("ResultFlash");

        // An empty or "N" jackpot plays the plain win clip, and any other value plays the
        // multiplier clip.
        if ((Jackpot == "" | Jackpot == "N"))
        {
            audioSource.PlayOneShot(ClipWinSfx);
        }
        else
        {
            audioSource.PlayOneShot(ClipWinSfxMultiply);
        }
        StartCoroutine(ResetBallRotation());
    }

    /// <summary>
    /// Waits for the end of the frame before clearing Rotate, after the PrepareResult change made
    /// by the caller.
    /// </summary>
    IEnumerator ResetBallRotation()
    {
        yield return new WaitForEndOfFrame();

        if (m_Animator != null)
            m_Animator.SetBool("Rotate", false);
    }

    /// <summary>
    /// The Coin trigger fires 3 seconds after the call, and Animate_BigWin fires BigWin after 2
    /// seconds.
    /// </summary>
    public void Animate_Win()
    {
        StartCoroutine(Animate_WinAfterSec(3f));
    }

    IEnumerator Animate_WinAfterSec(float time)
    {
        yield return new WaitForSeconds(time);
        m_Animator.SetTrigger("Coin");
    }

    public void Animate_BigWin()
    {

        StartCoroutine(Animate_BigWinAfterSec(2f));
    }

    IEnumerator Animate_BigWinAfterSec(float time)
    {
        yield return new WaitForSeconds(time);
        m_Animator.SetTrigger("BigWin");
    }


    public void Animate_Fire()
    {
        
    }

    /// <summary>
    /// Needs an OldResultCard in the scene even when ResultImages is set, and returns null without
    /// one.
    /// </summary>
    Sprite FindSprite(string Result)
    {
        OldResultCard _OldResultCard = FindObjectOfType<OldResultCard>();
        if (_OldResultCard == null || _OldResultCard.resultImages == null)
        {
            return null;
        }

        // Game types that are not listed, and results not found, both end up at index 0.
        int _index = 0;
        switch (Static_RuntimeVariable.SelectedGameType)
        {
            case GameType.Spin_to_Win:
            case GameType.Spin2WinTwist:
                _index = Static_ResultList.ResultList_SC.IndexOf(Result);
                break;
            case GameType.Card_Joker:
                _index = Static_ResultList.ResultList_12.IndexOf(Result);
                break;
            case GameType.Card_16:
            case GameType.Card16Twist:
                _index = Static_ResultList.ResultList_16.IndexOf(Result);
                break;
            case GameType.Card_24:
                _index = Static_ResultList.ResultList_24.IndexOf(Result);
                break;
            case GameType.Card_12Twist:
                _index = Static_ResultList.ResultList_12Twist.IndexOf(Result);
                break;
            case GameType.Card52:
                _index = Static_ResultList.ResultList_52.IndexOf(Result);
                break;
            case GameType.LC10:
                _index = Static_ResultList.ResultList_LC10.IndexOf(Result);
                break;
            case GameType.LC12:
                _index = Static_ResultList.ResultList_LC12.IndexOf(Result);
                break;
            case GameType.Card_20:
                _index = Static_ResultList.ResultList_20.IndexOf(Result);
                break;
            case GameType.Rashi:
                _index = Static_ResultList.ResultList_Rashi.IndexOf(Result);
                break;
            default:
                break;
        }
        // IndexOf returns -1 for a result missing from the list, so for example an unknown result
        // shows the first sprite instead of throwing.
        if (_index < 0)
        {
            _index = 0;
        }
        if (ResultImages != null)
        {
            return ResultImages[_index];
        }
        else
        {
            return _OldResultCard.resultImages[_index];
        }
    }

    /// <summary>
    /// "N", "1X" and "K" map to sprite 0, and the forms "nX", "n" and "nK" map to sprite n-1 for n
    /// from 2 to 10. For example, "3K" gives sprite 2, and any other string falls back to sprite 0.
    /// </summary>
    Sprite JackpotImageByIndex(string Multiply)
    {
        if (Multiply == "N" || Multiply == "1X" || Multiply == "K")
        {
            return JackpotImageSprite[0];
        }
        else if (Multiply == "2X" || Multiply == "2" || Multiply == "2K")
        {
            return JackpotImageSprite[1];
        }
        else if (Multiply == "3X" || Multiply == "3" || Multiply == "3K")
        {
            return JackpotImageSprite[2];
        }
        else if (Multiply == "4X" || Multiply == "4" || Multiply == "4K")
        {
            return JackpotImageSprite[3];
        }
        else if (Multiply == "5X" || Multiply == "5" || Multiply == "5K")
        {
            return JackpotImageSprite[4];
        }
        else if (Multiply == "6X" || Multiply == "6" || Multiply == "6K")
        {
            return JackpotImageSprite[5];
        }
        else if (Multiply == "7X" || Multiply == "7" || Multiply == "7K")
        {
            return JackpotImageSprite[6];
        }
        else if (Multiply == "8X" || Multiply == "8" || Multiply == "8K")
        {
            return JackpotImageSprite[7];
        }
        else if (Multiply == "9X" || Multiply == "9" || Multiply == "9K")
        {
            return JackpotImageSprite[8];
        }
        else if (Multiply == "10X" || Multiply == "10" || Multiply == "10K")
        {
            return JackpotImageSprite[9];
        }

        return JackpotImageSprite[0];
    }
}
