/*
 * Runs a one-stage version of the same deal: a spin animation plays until a result arrives, then
 * the center card and a row of cards with one match are dealt. StartPreSpin clears the result and
 * starts the spin. SetResult must supply the result before SpinCard checks it one second in.
 * SpinCard then stops the spin, shows the center card, fills the row with non-matching cards,
 * places a matching card at a random slot on the side given by the result's last character, waits,
 * restores the dealer image and raises the completion event. SetLastResult shows a previous
 * result's center card without dealing.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.scripts.Games;
using Assets.scripts;

public class AndarBaharResult : MonoBehaviour
{
    [SerializeField] private GameEventHandler EventCompleteListener;
    [SerializeField] private Animator SpinAnimator;
    [SerializeField] private Animator DealAnimator;
    [SerializeField] private Image Card_Center;
    [SerializeField] private Sprite[] resultImages;
    [SerializeField] private Image[] CardsStack;
    [SerializeField] private AudioClip SpinSound;
    [SerializeField] private AudioClip DealSound;
    [SerializeField] private Image WomenDealer;
    /// <summary>
    /// Captured in Start before anything changes the dealer image, so ResetCards and the end of
    /// SpinCard can put it back.
    /// </summary>
    private Sprite defaultWomen;

    private List<int> positions_Bahar = new List<int>() { 4, 6, 8, 10, 12 };
    private List<int> positions_Andar = new List<int>() { 5, 7, 9, 11, 13 };
    private List<int> positions_AB = new List<int>() { 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 };
    /// <summary>
    /// Waits per slot, in 0.25 s steps from 1 s at slot 4 to 3.25 s at slot 13; these are half the
    /// waits used in ABOnlySpin.
    /// </summary>
    private KeyValuePair<int, float>[] StopTimes = new KeyValuePair<int, float>[]
    {
        new KeyValuePair<int,float>(4,1f),
        new KeyValuePair<int,float>(5,1.25f),
        new KeyValuePair<int,float>(6,1.5f),
        new KeyValuePair<int,float>(7,1.75f),
        new KeyValuePair<int,float>(8,2f),
        new KeyValuePair<int,float>(9,2.25f),
        new KeyValuePair<int,float>(10,2.5f),
        new KeyValuePair<int,float>(11,2.75f),
        new KeyValuePair<int,float>(12,3f),
        new KeyValuePair<int,float>(13,3.25f)
    };
    private AudioSource DealingSound;

    private string _Result;

    void Start()
    {
        DealingSound = GetComponent<AudioSource>();
        // Must come before ResetCards, which writes defaultWomen back into the dealer image.
        defaultWomen = WomenDealer.sprite;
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

    public void ResetCards()
    {
        SpinAnimator.gameObject.SetActive(false);
        SpinAnimator.SetBool("Animate", false);
        DealAnimator.SetInteger("Animate", 0);
        Card_Center.gameObject.SetActive(false);
        CardsStack.ToList().ForEach(x =>
        {
            x.sprite = null;
        });
        CardsStack.ToList().ForEach(x =>
        {
            x.gameObject.SetActive(false);
        });
        WomenDealer.sprite = defaultWomen;
    }

    public void SetLastResult(string lastResult)
    {
        // Trimmed the same way as in SpinCard: the last two characters are dropped and the rest
        // must be an exact list entry to get a sprite index.
        var subResult = lastResult.Substring(0, lastResult.Length - 2);
        var indexFromRL = Static.Static_ResultList.ResultList_LCAB_52.IndexOf(subResult);
        Card_Center.sprite = resultImages[indexFromRL];
        Card_Center.gameObject.SetActive(true);
    }

    public void StartPreSpin()
    {
        // Because the result is cleared here, SetResult must be called after StartPreSpin for the
        // following SpinCard to deal.
        _Result = string.Empty;
        DealingSound.PlayOneShot(SpinSound);
        SpinAnimator.gameObject.SetActive(true);
        StartCoroutine(privateSpin());
    }

    IEnumerator privateSpin()
    {
        yield return new WaitForEndOfFrame();
        SpinAnimator.SetBool("Animate", true);
        yield return new WaitForSeconds(5f);
    }

    public IEnumerator SpinCard()
    {
        // The result is checked only after this one-second wait, so a SetResult call made during
        // that second still counts.
        yield return new WaitForSeconds(1f);
        if (string.IsNullOrEmpty(_Result))
        {
            EventCompleteListener.Event_OnNoResultFoundError();
            ResetCards();
            yield break;
        }
        SpinAnimator.SetBool("Animate", false);
        DealingSound.Stop();
        yield return new WaitForEndOfFrame();
        SpinAnimator.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.2f);
        var subResult = _Result.Substring(0, _Result.Length - 2);
        // The center card needs the trimmed result to be an exact entry, while the row match below
        // needs only a prefix.
        var indexFromRL = Static.Static_ResultList.ResultList_LCAB_52.IndexOf(subResult);
        Card_Center.sprite = resultImages[indexFromRL];
        Card_Center.gameObject.SetActive(true);
        DealAnimator.SetInteger("Animate",0);
        DealAnimator.gameObject.SetActive(true);
        var stopPosition = 0;
        // A result ending in "B" picks an even slot, and any other result picks an odd slot.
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
        DealingSound.PlayOneShot(DealSound);
        // Entries sharing the trimmed result's prefix are kept out of the filler cards so that
        // only the stop slot matches.
        var getResultParts = Static.Static_ResultList.ResultList_LCAB_52.Where(x => x.StartsWith(subResult.Substring(0, subResult.Length - 1))).ToList();
        var demoCards = Static.Static_ResultList.ResultList_LCAB_52.Except(getResultParts).ToList();
        var rd2 = new System.Random();
        CardsStack.ToList().ForEach(x =>
        {
            x.sprite = resultImages[Static.Static_ResultList.ResultList_LCAB_52.IndexOf(demoCards[rd2.Next(demoCards.Count)])];
        });

        // GUID ordering picks one prefix match at random; if none match, the sprite lookup below
        // gets no valid index.
        var resultPart = Static.Static_ResultList.ResultList_LCAB_52
      .Where(x => x.StartsWith(subResult.Substring(0, subResult.Length - 1)))
      .OrderBy(q => System.Guid.NewGuid())
      .FirstOrDefault();
        // Example: slot 6 is index 2 in positions_AB, so CardsStack[2] gets the matching card.
        CardsStack[positions_AB.IndexOf(stopPosition)].sprite = resultImages[Static.Static_ResultList.ResultList_LCAB_52.IndexOf(resultPart)];
        yield return new WaitForSeconds(0.2f);
        yield return new WaitForEndOfFrame();
        DealAnimator.SetInteger("Animate", stopPosition);
        // Slot 6 waits 1.5 s. After the sound stops, 3 s pass before the dealer image is restored
        // and 2 s more before completion.
        yield return new WaitForSeconds(StopTimes.Where(x => x.Key == stopPosition).FirstOrDefault().Value);
        DealingSound.Stop();
        yield return new WaitForSeconds(3f);
        WomenDealer.sprite = defaultWomen;
        yield return new WaitForSeconds(2f);
        EventCompleteListener.Event_OnResultSpinCompleted();
    }

}
