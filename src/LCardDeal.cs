/*
 * Deals child cards in sibling order. StartDeal locks input, resets the cards, shuffles them and
 * pushes cards matching the played item toward the end, then starts PreDealCard. After one second,
 * PreDealCard deals ten cards alternating between piles 1 and 2. It then moves the result card to
 * a random even or odd slot between 10 and 25 and deals up to that slot. It fires the win
 * animation for results ending in "B" and reports completion to GameEventHandler.
 */
using Assets.scripts.Games;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System;

public class LCardDeal : MonoBehaviour
{
    /// <summary>
    /// Even indexes land on pile 1 in the deal loops (i % 2 == 0) and odd ones on pile 2, so the
    /// result's last letter picks its pile.
    /// </summary>
    private List<int> positions_Bahar = new List<int> { 10, 12, 14, 16, 18, 20, 22, 24 };
    private List<int> positions_Andar = new List<int> { 11, 13, 15, 17, 19, 21, 23, 25 };

    [SerializeField] private GameEventHandler EventCompleteListener;

    [SerializeField] private Animator winAnimator;
    [SerializeField] private UnityEngine.AudioSource DealingSound;


    public bool IsReset { get; set; } = false;
    public void StartDeal(string playedItem)
    {
        if (string.IsNullOrEmpty(playedItem)) return;

        // Input is locked here and nothing in this class unlocks it.
        Static.Static_RuntimeVariable.LockUserInput = true;

        ResetCards();

        var children = GetComponentsInChildren<Transform>().ToList();

        // Each entry is moved to a random sibling index, which shuffles the dealing order.
        for (int j = 0; j < children.Count; j++)
        {
            int i = UnityEngine.Random.Range(0, children.Count);
            children[j].SetSiblingIndex(i);
        }

        var _winList = GetComponentsInChildren<LuckyCardResult>().Where(x => x.CardNo.StartsWith(playedItem)).ToList();

        foreach (var item in _winList)
        {
            // Sibling index 51 is the last slot of a 52-card order, which keeps cards starting
            // with the played item out of the first ten dealt.
            item.transform.SetSiblingIndex(51);
        }

        StartCoroutine(PreDealCard());
    }

    public IEnumerator PreDealCard()
    {
        yield return new WaitForSeconds(1f);
        yield return new WaitForEndOfFrame();
        // Animators are re-read and sorted by sibling index after the frame ends, so the shuffle
        // decides the dealing order.
        var _cards = GetComponentsInChildren<Animator>().OrderBy(x => x.transform.GetSiblingIndex()).ToList();

        // Deals the first ten cards one per second, with index 0 to pile 1, index 1 to pile 2, and
        // so on.
        for (int i = 0; i < 10; i++)
        {
            if (i % 2 == 0)
            {
                _cards[i].SetInteger("position", 1);
            }
            else
            {
                _cards[i].SetInteger("position", 2);
            }
            DealingSound.Play();
            yield return new WaitForSeconds(1);

        }

        string Result = string.Empty;
        if (Static.Static_RuntimeVariable.Result_Data != null)
        {
            Result = Static.Static_RuntimeVariable.Result_Data.Result;
        }
        // With no result, the error event is raised and the coroutine stops without the completion
        // event.
        if (string.IsNullOrEmpty(Result))
        {
            EventCompleteListener.Event_OnNoResultFoundError();
            yield break;
        }
        
        int stopPosition = 51;

        if (Result.EndsWith("B"))
        {
            var rand = new System.Random();
            stopPosition = positions_Bahar[rand.Next(positions_Bahar.Count)];
        }
        else
        {
            var rand = new System.Random();
            stopPosition = positions_Andar[rand.Next(positions_Andar.Count)];
        }
        Debug.Log(Result);
        Debug.Log(stopPosition);

        // Removes the last two characters of Result and moves the first card whose CardNo starts
        // with the rest to stopPosition, so Result needs at least two characters.
        GetComponentsInChildren<LuckyCardResult>().Where(x => x.CardNo.StartsWith(Result.Substring(0, Result.Length - 2))).FirstOrDefault().transform.SetSiblingIndex(stopPosition);

        _cards = GetComponentsInChildren<Animator>().OrderBy(x => x.transform.GetSiblingIndex()).ToList();


        // Deals from index 10 through stopPosition inclusive. For example, a stop position of 14
        // deals cards 10 to 14, and the result card lands last on pile 1.
        for (int i = 10; i <= stopPosition; i++)
        {
            if (i % 2 == 0)
            {
                _cards[i].SetInteger("position", 1);
            }
            else
            {
                _cards[i].SetInteger("position", 2);
            }
            DealingSound.Play();
            yield return new WaitForSeconds(1);
        }

        if (Result.EndsWith("B"))
        {
            winAnimator.SetTrigger("win");
        }

        EventCompleteListener.Event_OnResultSpinCompleted();

        // Marks the deal as finished; ResetCards sets this back to true.
        IsReset = false;
    }

    public void ResetCards()
    {
        winAnimator.ResetTrigger("win");
        // Position 0 sends every card back to the animator's starting state before the next deal.
        GetComponentsInChildren<Animator>().ToList().ForEach(x => x.SetInteger("position", 0));
        IsReset = true;
    }
}
