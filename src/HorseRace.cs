/*
 * Runs one animated horse race whose winner is fixed in advance by the draw result. StartRace
 * resets the track and horses and shows the window, and EntryWindowShow plays the intro before
 * calling HorseRun. HorseRun shuffles the pace curves and starts HorseMovement, which moves every
 * horse for BeginSpinTime seconds, then steers the Result horse to the finish and the rest short
 * of it for EndSpinTime seconds. While the horses move, ScoreUpdate runs every half second to
 * reorder the score cards. The race ends by raising a completion or no-result event on
 * EventCompleteListener and hiding the window after HideWindowAfterSec.
 */
using Assets.scripts.Games;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Static.Static_RuntimeVariable;

[RequireComponent(typeof(AudioSource))]
public class HorseRace : MonoBehaviour
{
    [SerializeField] private List<Horses> HorseList;
    [SerializeField] private List<Animator> HorseList_Front;
    [SerializeField] private Animator RaceTrack;
    [SerializeField] private List<AnimationCurve> horseAnimationCurves;
    [SerializeField] private GameEventHandler EventCompleteListener;
    [SerializeField] private HorseFinishCapture horseFinishCapture;
    [SerializeField] private List<HorseScoreCard> ScoreCards;
    [SerializeField] private Animator EntryWindow;
    [SerializeField] private List<Sprite> HorseHeadImg;
    [SerializeField] private Image WinHorseImg;
    [SerializeField] private Text WinHorseName;
    [SerializeField] private Text WinHorseCode;
    [SerializeField] private Text DrawTimeLabel;
    [SerializeField] private GameObject WinnerPanel;

    [SerializeField] private float BeginSpinTime = 10;
    [SerializeField] private float EndSpinTime = 5;
    [SerializeField] private float HideWindowAfterSec = 3;

    [HideInInspector]
    public string Result;
    [HideInInspector]
    public string Multiply;

    private GameObject horseRaceWindow;

    private bool _IsSpin;
    private float timer;

    private AudioSource audioSource;

    private List<Vector3> HorsesBeginPosition = new List<Vector3>();

    private Vector3 raceTrackBeginPosition;

    /// <summary>
    /// Per-horse lane endpoints keyed by index in HorseList. The x comes from StartPosition or
    /// FinishPosition and the y from the horse's own lane, so horses move only horizontally;
    /// stopPositionTemp holds each horse's final x for the second phase.
    /// </summary>
    private Dictionary<int, Vector2> startPosition;
    private Dictionary<int, Vector2> stopPosition;
    private Dictionary<int, Vector2> stopPositionTemp;

    /// <summary>
    /// Horses run from x = 625 toward x = -625 in local space, so a smaller x means further ahead.
    /// </summary>
    private int FinishPosition = -625;
    private int StartPosition = 625;

    private CanvasGroup entryWindowCanvasG;

    private void OnEnable()
    {
        _IsSpin = false;
        // OnEnable runs before Start, so these caches exist when Start hides the window and clears
        // the canvas alpha.
        audioSource = GetComponent<AudioSource>();
        entryWindowCanvasG = EntryWindow.GetComponent<CanvasGroup>();
    }

    private void Start()
    {
        horseRaceWindow = gameObject;
        horseRaceWindow.SetActive(false);
        entryWindowCanvasG.alpha = 0;
        raceTrackBeginPosition = RaceTrack.transform.localPosition;

        HorsesBeginPosition.Clear();
        HorseList.ForEach(x => HorsesBeginPosition.Add(x.transform.localPosition));

        startPosition = new Dictionary<int, Vector2>();
        stopPosition = new Dictionary<int, Vector2>();
        stopPositionTemp = new Dictionary<int, Vector2>();

        for (int i = 0; i < HorseList.Count; i++)
        {
            startPosition[i] = new Vector2(StartPosition, HorseList[i].transform.localPosition.y);
            stopPosition[i] = new Vector2(FinishPosition, HorseList[i].transform.localPosition.y);
            stopPositionTemp[i] = new Vector2(FinishPosition, HorseList[i].transform.localPosition.y);
        }
    }

    //Hide Win Window
    public IEnumerator HideWindow()
    {
        yield return new WaitForSeconds(HideWindowAfterSec);
        horseRaceWindow.SetActive(false);
        horseFinishCapture.HidePreview();
    }

    //Start Win Window
    public void StartRace()
    {
        if (horseRaceWindow == null)
        {
            horseRaceWindow = gameObject;
        }

        RaceTrack.gameObject.SetActive(false);

        HorseList.ForEach(x => x.gameObject.SetActive(false));
        RaceTrack.gameObject.transform.localPosition = raceTrackBeginPosition;
        int i = 0;
        if (DrawTimeLabel != null)
        {
            DrawTimeLabel.text = "Draw Time: " + Draw_Data.DrawTime.ToString("hh:mm:ss tt");
        }
        // The captured counter walks HorsesBeginPosition in list order, so it needs one saved
        // position per horse, as Start records.
        HorseList.ForEach(x => x.transform.localPosition = HorsesBeginPosition[i++]);
        WinnerPanel.SetActive(false);
        horseRaceWindow.SetActive(true);
        StartCoroutine(EntryWindowShow());
    }

    //Entry Window Show
    private IEnumerator EntryWindowShow()
    {
        EntryWindow.gameObject.SetActive(true);
        entryWindowCanvasG.alpha = 1;
        EntryWindow.SetTrigger("start");
        yield return new WaitForSeconds(5);
        HorseList_Front.ForEach(x => x.SetBool("run", true));
        // The fade lasts 1.5 s but the race starts after 1 s, so the intro is still fading during
        // the first half second of running.
        StartCoroutine(FadeOut(entryWindowCanvasG, 1.5f));
        yield return new WaitForSeconds(1);
        HorseList_Front.ForEach(x => x.SetBool("run", false));
        HorseRun();
    }

    //Initial Horse Run
    private void HorseRun()
    {
        RaceTrack.gameObject.SetActive(true);
        HorseList.ForEach(x => x.gameObject.SetActive(true));
        RaceTrack.SetTrigger("start");
        HorseList.ForEach(x => x.Run());
        horseFinishCapture.gameObject.SetActive(true);
        horseFinishCapture.ResetPreview();

        // Random sort keys give each horse a different pace curve every race; there must be at
        // least as many curves as horses.
        horseAnimationCurves = horseAnimationCurves.OrderBy(x => UnityEngine.Random.value).ToList();

        for (int i = 0; i < HorseList.Count; i++)
        {
            stopPosition[i] = new Vector2(FinishPosition, HorseList[i].transform.localPosition.y);
            stopPositionTemp[i] = new Vector2(FinishPosition, HorseList[i].transform.localPosition.y);
        }
        timer = 0f;
        _IsSpin = true;
        // The draw's result as collected; if it is empty when the first phase ends, the race
        // reports an error.
        Result = Result_Data?.Result;
        StartCoroutine(HorseMovement());
        InvokeRepeating("ScoreUpdate", 0.5f, 0.5f);
    }

    //Horse Movement Run
    private IEnumerator HorseMovement()
    {
        audioSource.PlayOneShot(audioSource.clip);
        float Totaltime = BeginSpinTime + EndSpinTime;

        while (_IsSpin && timer < BeginSpinTime)
        {
            timer += Time.deltaTime;

            for (int i = 0; i < HorseList.Count; i++)
            {
                // The curve is sampled at timer over the full time, so with the defaults of 10 and
                // 5 seconds this phase only reaches 10/15 ≈ 0.67 on it; a curve value of 0.5 puts
                // a horse at x = 0, midway between 625 and -625.
                HorseList[i].transform.localPosition = Vector2.Lerp(startPosition[i], stopPosition[i], horseAnimationCurves[i].Evaluate(timer / (Totaltime)));
            }
            yield return 0;
        }

        // Result is a public field and is checked only when the first phase ends.
        if (string.IsNullOrEmpty(Result))
        {
            _IsSpin = false;
            EventCompleteListener.Event_OnNoResultFoundError();
            CancelInvoke("ScoreUpdate");
            StartCoroutine(HideWindow());
            yield break;
        }
        else
        {
            for (int i = 0; i < HorseList.Count; i++)
            {
                // Only the horse whose HorseID equals Result aims at the finish line; each other
                // horse gets a random x around -250 to -350, short of -625, so it finishes behind.
                if (HorseList[i].HorseID == Result)
                    stopPositionTemp[i] = new Vector2(FinishPosition, HorseList[i].transform.localPosition.y);
                else
                    stopPositionTemp[i] = new Vector2(UnityEngine.Random.Range(-250, -350), HorseList[i].transform.localPosition.y);
            }
        }
        // The clock restarts, so the curves are sampled again from 0 up to 5/15 ≈ 0.33 with the
        // defaults.
        timer = 0f;

        while (_IsSpin && timer < EndSpinTime)
        {
            timer += Time.deltaTime;
            for (int i = 0; i < HorseList.Count; i++)
            {
                // The target slides from the horse's current x to its final x as timer/EndSpinTime
                // grows, and the horse then covers the curve's fraction of the remaining gap each
                // frame, so it settles gradually.
                stopPosition[i] = new Vector2(Mathf.Lerp(HorseList[i].transform.localPosition.x, stopPositionTemp[i].x, timer / EndSpinTime), HorseList[i].transform.localPosition.y);
                HorseList[i].transform.localPosition = Vector2.Lerp(HorseList[i].transform.localPosition, stopPosition[i], horseAnimationCurves[i].Evaluate((timer / (Totaltime))));
            }
            yield return 0;
        }
        EventCompleteListener.Event_OnResultSpinCompleted();
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
        CancelInvoke("ScoreUpdate");
        RaceTrack.ResetTrigger("start");
        HorseList.ForEach(x => x.Idle());
        // Result must be a numeric horse code starting at 1: "3" selects HorseHeadImg[2].
        WinHorseImg.sprite = HorseHeadImg[Convert.ToInt16(Result) - 1];
        WinHorseName.text = Static.Static_Function.GetHorseNameByResult(Result);
        WinHorseCode.text = Result;
        WinnerPanel.SetActive(true);
        StartCoroutine(HideWindow());
    }

    //Update Position
    private void ScoreUpdate()
    {
        // Ascending world x puts the horse furthest toward the finish first, so index 0 is the
        // leader.
        List<Horses> horsePosition = HorseList.OrderBy(h => h.transform.position.x).ToList();
        horsePosition.ForEach(x => x.SetGreenColor(false));
        horsePosition[0].SetGreenColor(true);
        for (int i = 0; i < horsePosition.Count; i++)
        {
            HorseScoreCard card = ScoreCards.Where(x => x.HorseCode == horsePosition[i].HorseID).FirstOrDefault();
            // Moving a card to sibling index i reorders the score list to match the ranking, and
            // the cached Position skips cards already in place.
            if (card != null && card.Position != i)
            {
                card.transform.SetSiblingIndex(i);
                card.Position = i;
            }
        }
    }

    #region Coroutine
    /// <summary>
    /// Yields before the first change, then lowers alpha from 1 to 0 over fadeTime; the clamp makes
    /// the last step land exactly at 0.
    /// </summary>
    private IEnumerator FadeOut(CanvasGroup canvasGroup, float fadeTime)
    {
        float elapsedTime = 0f;
        while (elapsedTime < fadeTime)
        {
            yield return null;
            elapsedTime += Time.deltaTime;
            canvasGroup.alpha = 1f - Mathf.Clamp01(elapsedTime / fadeTime);
        }
    }
    #endregion
}
