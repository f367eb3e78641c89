/*
 * Shows a two-stage card deal: a center card is revealed first, then a row of filler cards is
 * dealt and one matching card is placed at a random slot on the side that the result names.
 * CenterDealBeforeResult stores the center entry and reveals its sprite. StartPreSpin then clears
 * the stored result, shows the dealer and deals pre-cards that leave that entry out. SetResult
 * must supply the result before StartSpin, whose coroutine places the matching card, animates the
 * deal to its slot and raises the completion event. Sprites are found by an entry's index in
 * Static.Static_ResultList.ResultList_LCAB_52, so resultImages must follow that order.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.scripts.Games;
using Assets.scripts;

public class ABOnlySpin : MonoBehaviour
{
    [SerializeField] private GameEventHandler EventCompleteListener;
    [SerializeField] private Animator SpinAnimator;
    [SerializeField] private Animator DealAnimator;
    [SerializeField] private Image Card_Center;
    [SerializeField] private Sprite[] resultImages;
    [SerializeField] private Image[] PreCardsStack;
    [SerializeField] private Image[] CardsStack;
    [SerializeField] private AudioClip SpinSound;
    [SerializeField] private AudioClip DealSound;
    [SerializeField] private Image WomenDealer;

    /// <summary>
    /// Slot numbers double as DealAnimator "Animate" values. A result ending in "B" stops on an
    /// even slot from positions_Bahar, and any other result stops on an odd slot from
    /// positions_Andar.
    /// </summary>
    private List<int> positions_Bahar = new List<int>() { 4, 6, 8, 10, 12 };
    private List<int> positions_Andar = new List<int>() { 5, 7, 9, 11, 13 };
    /// <summary>
    /// Maps a slot number to a CardsStack index: slot 4 is index 0 and slot 13 is index 9, so
    /// CardsStack needs at least ten images.
    /// </summary>
    private List<int> positions_AB = new List<int>() { 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 };
    /// <summary>
    /// Seconds to wait after the deal animation starts for each slot. The wait rises by 0.5 s per
    /// slot, from 2 s at slot 4 to 6.5 s at slot 13.
    /// </summary>
    private KeyValuePair<int, float>[] StopTimes = new KeyValuePair<int, float>[]
    {
        new KeyValuePair<int,float>(4,2f),
        new KeyValuePair<int,float>(5,2.5f),
        new KeyValuePair<int,float>(6,3f),
        new KeyValuePair<int,float>(7,3.5f),
        new KeyValuePair<int,float>(8,4f),
        new KeyValuePair<int,float>(9,4.5f),
        new KeyValuePair<int,float>(10,5f),
        new KeyValuePair<int,float>(11,5.5f),
        new KeyValuePair<int,float>(12,6f),
        new KeyValuePair<int,float>(13,6.5f)
    };
    private AudioSource DealingSound;

    /// <summary>
    /// Set by SetResult and cleared by StartPreSpin, so a result given before StartPreSpin is lost
    /// and SpinCard reports that no result was found.
    /// </summary>
    private string _Result;
    /// <summary>
    /// Center entry from CenterDealBeforeResult; privateSpin leaves it out of the pre-cards and
    /// CenterDealBeforeResultIE looks up its sprite.
    /// </summary>
    private string _resultPart;

    void Start()
    {
        DealingSound = GetComponent<AudioSource>();
        ResetCards();
    }

    public bool IsReset { get; set; }

    public void SetResult(string Result)
    {
        _Result = Result;
    }

    public void StartSpin()
    {
        StartCoroutine(SpinCard());
    }

    /// <summary>
    /// Clears and hides both card rows, the dealer and both animators; Card_Center is left as it
    /// is, so CenterDealBeforeResultIE hides it itself.
    /// </summary>
    public void ResetCards()
    {
        SpinAnimator.gameObject.SetActive(false);
        SpinAnimator.SetBool("Animate", false);
        DealAnimator.SetInteger("Animate", 0);
        DealAnimator.gameObject.SetActive(false);
        PreCardsStack.ToList().ForEach(x =>
        {
            x.sprite = null;
        });
        PreCardsStack.ToList().ForEach(x =>
        {
            x.gameObject.SetActive(false);
        });
        CardsStack.ToList().ForEach(x =>
        {
            x.sprite = null;
        });
        CardsStack.ToList().ForEach(x =>
        {
            x.gameObject.SetActive(false);
        });
        WomenDealer.gameObject.SetActive(false);

        Debug.Log("reset deal fired");
    }

    public void StartPreSpin()
    {
        _Result = string.Empty;
        WomenDealer.gameObject.SetActive(true);
        StartCoroutine(privateSpin());
    }

    IEnumerator privateSpin()
    {
        DealAnimator.SetInteger("Animate", 0);
        DealAnimator.gameObject.SetActive(true);
        // Every entry equal to the center entry is excluded, and each pre-card draws a random
        // remaining entry on its own, so pre-cards can repeat one another.
        var getResultParts = Static.Static_ResultList.ResultList_LCAB_52.Where(x => x == _resultPart).ToList();
        var demoCards = Static.Static_ResultList.ResultList_LCAB_52.Except(getResultParts).ToList();
        var rd = new System.Random();
        PreCardsStack.ToList().ForEach(x =>
        {
            x.sprite = resultImages[Static.Static_ResultList.ResultList_LCAB_52.IndexOf(demoCards[rd.Next(demoCards.Count)])];
        });
        DealingSound.PlayOneShot(DealSound);
        DealAnimator.SetInteger("Animate", 1);
        yield return new WaitForSeconds(5f);
    }

    public IEnumerator SpinCard()
    {
        // Without a result the error event fires and the table resets instead of dealing.
        if (string.IsNullOrEmpty(_Result))
        {
            EventCompleteListener.Event_OnNoResultFoundError();
            ResetCards();
            yield break;
        }
        // Drops the last two characters of the result; the final character chooses the side below.
        // A five-character result keeps three characters here, and the match below uses only the
        // first two of those, so the result needs at least three characters.
        var subResult = _Result.Substring(0, _Result.Length - 2);
        var stopPosition = 0;
        if (_Result.EndsWith("B"))
        {
            var rd = new System.Random();
            stopPosition = positions_Bahar[rd.Next(positions_Bahar.Count)];
        }
        else
        {
            var rd = new System.Random();
            stopPosition = positions_Andar[rd.Next(positions_Andar.Count)];
        }
        // Entries sharing that prefix are kept out of the filler cards so that only the stop slot
        // shows a match.
        var getResultParts = Static.Static_ResultList.ResultList_LCAB_52.Where(x => x.StartsWith(subResult.Substring(0, subResult.Length - 1))).ToList();
        var demoCards = Static.Static_ResultList.ResultList_LCAB_52.Except(getResultParts).ToList();
        var rd2 = new System.Random();
        CardsStack.ToList().ForEach(x =>
        {
            x.sprite = resultImages[Static.Static_ResultList.ResultList_LCAB_52.IndexOf(demoCards[rd2.Next(demoCards.Count)])];
        });

        // Ordering by fresh GUIDs shuffles the matching entries and takes one at random; at least
        // one entry must match, or the sprite lookup below gets no valid index.
        var resultPart = Static.Static_ResultList.ResultList_LCAB_52
      .Where(x => x.StartsWith(subResult.Substring(0, subResult.Length - 1)))
      .OrderBy(q => System.Guid.NewGuid())
      .FirstOrDefault();
        // Example: stop slot 9 is index 5 in positions_AB, so CardsStack[5] has its filler sprite
        // replaced by the matching card.
        CardsStack[positions_AB.IndexOf(stopPosition)].sprite = resultImages[Static.Static_ResultList.ResultList_LCAB_52.IndexOf(resultPart)];
        DealAnimator.SetInteger("Animate", stopPosition);
        // Slot 9 waits 4.5 s from StopTimes. A further 3 s then passes before the dealer and
        // animator are hidden and completion is raised.
        yield return new WaitForSeconds(StopTimes.Where(x => x.Key == stopPosition).FirstOrDefault().Value);
        DealingSound.Stop();
        yield return new WaitForSeconds(3f);
        WomenDealer.gameObject.SetActive(false);
        DealAnimator.SetInteger("Animate", 0);
        DealAnimator.gameObject.SetActive(false);
        EventCompleteListener.Event_OnResultSpinCompleted();
    }

    public void CenterDealBeforeResult(string resultPart)
    {
        _resultPart = resultPart;
        // Resetting first hides the previous round's cards while the spin animation plays.
        ResetCards();
        StartCoroutine(CenterDealBeforeResultIE());
    }

    IEnumerator CenterDealBeforeResultIE()
    {
        Card_Center.gameObject.SetActive(false);
        DealingSound.PlayOneShot(SpinSound);
        SpinAnimator.gameObject.SetActive(true);
        SpinAnimator.SetBool("Animate", true);
        yield return new WaitForSeconds(3f);
        SpinAnimator.SetBool("Animate", false);
        SpinAnimator.gameObject.SetActive(false);
        DealingSound.Stop();
        // After the 3 s spin, the center sprite is the resultImages entry at _resultPart's index
        // in the list, so _resultPart must be one of its entries.
        var indexFromRL = Static.Static_ResultList.ResultList_LCAB_52.IndexOf(_resultPart);
        Card_Center.sprite = resultImages[indexFromRL];
        Card_Center.gameObject.SetActive(true);
    }
}
