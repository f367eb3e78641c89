/*
 * Animates a result display so it stops on a result string, in one of six layouts: one, two or
 * three rotating wheels, a roulette wheel with a ball, or vertically scrolling slot strips.
 * StartSpin reads the result from Static_RuntimeVariable, clears highlighters, prepares the
 * roulette ball and starts RotateWheelAnimation. That coroutine turns each result part into an
 * angle or offset through Static_ResultList.GetWheelAngle, eases every wheel or strip along
 * WheelAnimationCurve, then notifies EventCompleteListener and fills the preview board.
 * SetLastResult puts the same parts at their resting positions with no animation. OnEnable must
 * run first, because it derives the stop times, the total rotation and the ball's original size.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using Static;
using Assets.scripts.Games;

namespace Assets.scripts.Wheel
{
    /// <summary>
    /// OnEnable fetches this AudioSource and keeps its assigned clip as the spin sound, so the clip
    /// must be set in the inspector.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class SpinWheel : MonoBehaviour
    {
        // animation curve used for wheel stop lerp control
        [SerializeField] private AnimationCurve WheelAnimationCurve;
        /// <summary>
        /// Maps spin progress from 0 to 1 to the fraction of HeightReduceRltBall taken off the
        /// ball's height by scaleOverTime.
        /// </summary>
        [SerializeField] private AnimationCurve RltBallAnimation;

        /// <summary>
        /// Passed with every result part to Static_ResultList.GetWheelAngle.
        /// </summary>
        public GameType WheelType;
        /// <summary>
        /// Copied from Static_RuntimeVariable at each StartSpin; TripleWheel needs at least three
        /// characters, SplitSlot four, and the DoubleWheel highlighters two.
        /// </summary>
        [HideInInspector] public string Result;
        public DateTime Drawtime;
        /// <summary>
        /// Becomes the third slot strip's target in both slot styles; SetLastResult may replace its
        /// own copy with "N".
        /// </summary>
        [HideInInspector] public string Multiply;
        /// <summary>
        /// Receives Event_OnNoResultFoundError for an empty result and Event_OnResultSpinCompleted
        /// when the animation ends.
        /// </summary>
        public GameEventHandler EventCompleteListener;

        /// <summary>
        /// SecondWheel turns the opposite way to the main wheel; ThirdWheel turns the same way as
        /// the main wheel.
        /// </summary>
        public Image SecondWheel;
        public Image ThirdWheel;
        
        public enum WheelStyle
        {
            SingleWheel,
            DoubleWheel,
            TripleWheel,
            RouletteWheel,
            IndividualSlot,
            SplitSlot
        }

        public WheelStyle wheelStyle;

        [SerializeField] private float NoOfRotation = 10; // number of 360 degress rotation

        [SerializeField] private float RotationTime = 5; // must greater or equal then 5 for animation purpsoe
        // for animation sake
        private float RotationTime_2 = 4f; // RotationTime -1
        private float RotationTime_3 = 3f; // RotationTime -2;

        // internal
        private bool _IsSpin;
        /// <summary>
        /// Target angle, or slot offset, that GetWheelAngle returns for each wheel, ball or strip;
        /// for roulette the second value is fixed at 360.
        /// </summary>
        private int _resultAngle;
        private int _resultAngleSecond;
        private int _resultAngleThird;
        /// <summary>
        /// This is a field, not a local: a StartSpin during a running spin sets it back to 0 for
        /// that loop too, and every running loop adds its own deltaTime to it.
        /// </summary>
        private float timer; // for animation sake

        // Audio Source for change sound when wheel rotation
        private AudioSource audioSource;

        /// <summary>
        /// Optional; every use checks for null first.
        /// </summary>
        [SerializeField] private RoulettePreview RltPreviewBoard;
        // roulette ball
        [SerializeField] private GameObject RouletteBall;
        /// <summary>
        /// While true, Update turns both ball and wheel. It is cleared when a spin starts, set 0.5
        /// s after a roulette spin ends, and set at once by SetLastResult.
        /// </summary>
        private bool RouletteRotateAlways;
        /// <summary>
        /// Subtracted from the ball's height at the end of a spin and in SetLastResult.
        /// </summary>
        [SerializeField] private float HeightReduceRltBall;

        [SerializeField] private GameObject SlotRotate1;
        [SerializeField] private GameObject SlotRotate2;
        [SerializeField] private GameObject SlotRotateX;
        /// <summary>
        /// Scroll distance per rotation for slot strips; the start offset is -(SlotImageLength ×
        /// NoOfRotation / 2).
        /// </summary>
        [SerializeField] private int SlotImageLength;
        private AudioClip MainAudioClip;
        [SerializeField] private AudioClip BallDropSound;

        #region Result Highlighter
        // highlighter
        [SerializeField] public Text ResultHighlight_T1;
        [SerializeField] public Text ResultHighlight_T2;
        [SerializeField] public Text ResultHighlight_T3;

        [SerializeField] public Image ResultHighlight_Bg1;
        [SerializeField] public Image ResultHighlight_Bg2;
        [SerializeField] public Image ResultHighlight_Bg3;

        /// <summary>
        /// Each flag is set the first time its highlighter is shown, so the checks made every frame
        /// show it only once; HideSelectorAll clears them.
        /// </summary>
        bool bool_ShowHighlighter_1;
        bool bool_ShowHighlighter_2;
        bool bool_ShowHighlighter_3;
        #endregion

        /// <summary>
        /// Full turns the wheel makes before it lands on the result angle, in degrees.
        /// </summary>
        float RotateTotalAngle;
        /// <summary>
        /// Blocks a second scale coroutine while one is running.
        /// </summary>
        private bool isScaling;
        /// <summary>
        /// Read only for roulette; the ball is sized from this value rather than from its current
        /// size.
        /// </summary>
        private Vector2 BallOriginalSize;

        #region UNITY DEF
        private void OnEnable()
        {
            _IsSpin = false;
            // The derived stop times are where earlier wheels reach the end of the curve; with the
            // default RotationTime of 5 they are 4 and 3 seconds.
            RotationTime_2 = RotationTime - 1;
            RotationTime_3 = RotationTime - 2;
            audioSource = GetComponent<AudioSource>();
            MainAudioClip = audioSource.clip;
            // For example, 10 rotations give 3600 degrees.
            RotateTotalAngle = NoOfRotation * 360;

            if (wheelStyle == WheelStyle.RouletteWheel)
            {
                // Captured at enable time; StartSpin restores this size, and both scaleOverTime
                // and SetLastResult shrink the ball from it.
                BallOriginalSize = RouletteBall.GetComponent<RectTransform>().sizeDelta;
            }
            // Starts with every highlighter empty and hidden, and with their flags cleared.
            HideSelectorAll();
        }
        private void Update()
        {
            if (RouletteRotateAlways)
            {
                // Ball and wheel turn at the same rate and in the same direction, 50 degrees per
                // second clockwise, scaled by the frame time.
                RouletteBall.transform.Rotate(0f, 0f, -50f * Time.deltaTime, Space.Self);
                transform.transform.Rotate(0f, 0f, -50f * Time.deltaTime, Space.Self);
            }
        }

        #endregion UNITY DEF

        #region Event Function
        public void StartSpin()
        {
            // Result and Multiply are read fresh on every spin.
            Result = Static_RuntimeVariable.Result_Data.Result;
            Multiply = Static_RuntimeVariable.Result_Data.JackpotMultiply;
            // With an empty result nothing animates; only the listener is told.
            if (string.IsNullOrEmpty(Result))
            {
                _IsSpin = false;
                EventCompleteListener.Event_OnNoResultFoundError();
                Debug.Log("No pre result");
                return;
            }

            timer = 0;
            _IsSpin = true;
            if (wheelStyle == WheelStyle.RouletteWheel)
            {
                if (RltPreviewBoard != null)
                {
                    RltPreviewBoard.HidePreview(); // reset preview after each spin
                }
                // Idle rotation is turned off so Update does not add to the angles the animation
                // sets.
                RouletteRotateAlways = false;
                RouletteBall.gameObject.SetActive(true);
                // Restores full size, then shrinks the height by HeightReduceRltBall over
                // RotationTime, so the shrink ends when the spin does.
                RouletteBall.GetComponent<RectTransform>().sizeDelta = BallOriginalSize;
                StartCoroutine(scaleOverTime(RouletteBall, BallOriginalSize - new Vector2(0, HeightReduceRltBall), RotationTime));
            }
            if (wheelStyle == WheelStyle.SplitSlot || wheelStyle == WheelStyle.IndividualSlot)
            {
                if (RltPreviewBoard != null)
                {
                    RltPreviewBoard.HidePreview();
                }
            }
            // Old highlighters are cleared so the new spin can show them again.
            HideSelectorAll();
            StartCoroutine(RotateWheelAnimation());
        }

        /// <summary>
        /// Acts only for roulette: clears the preview, stops idle rotation and hides the ball; for
        /// other styles it does nothing.
        /// </summary>
        public void HideRouletteBall()
        {
            if (wheelStyle == WheelStyle.RouletteWheel)
            {
                if (RltPreviewBoard != null)
                {
                    RltPreviewBoard.HidePreview(); // reset preview after each spin
                }
                RouletteRotateAlways = false;
                RouletteBall.gameObject.SetActive(false);
            }
        }

        private IEnumerator scaleOverTime(GameObject objectToScale, Vector2 toScale, float duration)
        {
            // A call made while scaling is in progress returns at once and changes nothing.
            if (isScaling)
            {
                yield break;
            }
            isScaling = true;
            float counter = 0;
            while (counter < duration)
            {
                counter += Time.deltaTime;
                // The curve decides how much of the shrink applies at each moment.
                objectToScale.GetComponent<RectTransform>().sizeDelta = Vector2.Lerp(BallOriginalSize, toScale, RltBallAnimation.Evaluate(counter / duration));
                yield return null;
            }
            isScaling = false;
        }
        private IEnumerator RotateWheelAnimation()
        {
            // Plays the main clip as a one-shot; this is stopped after the loop if the source is
            // still playing.
            audioSource.PlayOneShot(MainAudioClip);
            // The stop values are distances added to the start value, not final positions.
            float startAngle = 0;
            float stopAngle = 0;
            float StartAngleSecondWheel = 0;
            float StopAngleSecondWheel = 0;
            float StartAngleThirdWheel = 0;
            float StopAngleThirdWheel = 0;
            switch (wheelStyle)
            {
                case WheelStyle.SingleWheel:
                    startAngle = transform.eulerAngles.z;
                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, Result, WheelPosition.Single);
                    // The total includes -startAngle, so the end angle is RotateTotalAngle +
                    // result. Example: 10 rotations, start 45, result 90 gives stop 3645; 45 +
                    // 3645 = 3690, which is the same as 90.
                    stopAngle = RotateTotalAngle - startAngle + _resultAngle;
                    break;

                case WheelStyle.DoubleWheel:
                    startAngle = transform.eulerAngles.z;
                    StartAngleSecondWheel = SecondWheel.transform.eulerAngles.z;

                    // The main wheel gets every character but the last; SecondWheel gets the last
                    // one.
                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, Result.Substring(0, Result.Length - 1), WheelPosition.Double);
                    _resultAngleSecond = Static_ResultList.GetWheelAngle(WheelType, Result.Substring(Result.Length - 1, 1), WheelPosition.Single);

                    stopAngle = RotateTotalAngle - startAngle + _resultAngle;
                    // The negative distance spins SecondWheel the other way. It ends at result −
                    // RotateTotalAngle: with 3600, start 30 and result 72, the distance is −3558
                    // and the end is −3528, which is the same as 72.
                    StopAngleSecondWheel = -(RotateTotalAngle + StartAngleSecondWheel - _resultAngleSecond);
                    break;

                case WheelStyle.TripleWheel:
                    startAngle = transform.eulerAngles.z;
                    StartAngleSecondWheel = SecondWheel.transform.eulerAngles.z;
                    StartAngleThirdWheel = ThirdWheel.transform.eulerAngles.z;

                    // Characters 0, 1 and 2 go to the main wheel, SecondWheel and ThirdWheel,
                    // using the Triple, Double and Single positions.
                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, Result.Substring(0, 1), WheelPosition.Triple);
                    _resultAngleSecond = Static_ResultList.GetWheelAngle(WheelType, Result.Substring(1, 1), WheelPosition.Double);
                    _resultAngleThird = Static_ResultList.GetWheelAngle(WheelType, Result.Substring(2, 1), WheelPosition.Single);

                    stopAngle = RotateTotalAngle - startAngle + _resultAngle;
                    StopAngleSecondWheel = -(RotateTotalAngle + StartAngleSecondWheel - _resultAngleSecond);
                    // ThirdWheel uses the same forward formula as the main wheel.
                    StopAngleThirdWheel = RotateTotalAngle - StartAngleThirdWheel + _resultAngleThird;
                    break;

                case WheelStyle.RouletteWheel:
                    // For roulette the ball is the first element, and this wheel's own transform
                    // is the second.
                    startAngle = RouletteBall.transform.eulerAngles.z;
                    StartAngleSecondWheel = transform.eulerAngles.z;
                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, Result, WheelPosition.Single);
                    _resultAngleSecond = 360;

                    stopAngle = RotateTotalAngle - startAngle + _resultAngle;
                    // The wheel turns backwards by 180° per rotation and ends at 360 − 180 ×
                    // NoOfRotation. With 10 rotations that is −1440, the same as 0, which matches
                    // SetLastResult setting 0.
                    StopAngleSecondWheel = -(180 * NoOfRotation + StartAngleSecondWheel - _resultAngleSecond);

                    break;

                case WheelStyle.IndividualSlot:
                    // The strips are moved on local y, not rotated. Example: SlotImageLength 100
                    // and 10 rotations give a start of −500.
                    startAngle = (SlotImageLength * NoOfRotation / 2) * -1; // dont change
                    StartAngleSecondWheel = startAngle;
                    StartAngleThirdWheel = startAngle;

                    SlotRotate1.transform.localPosition = new Vector2(SlotRotate1.transform.localPosition.x, startAngle); // set at start angle
                    if (SlotRotate2 != null)
                        SlotRotate2.transform.localPosition = new Vector2(SlotRotate2.transform.localPosition.x, StartAngleSecondWheel); // set at start angle
                    if (SlotRotateX != null)
                        SlotRotateX.transform.localPosition = new Vector2(SlotRotateX.transform.localPosition.x, StartAngleThirdWheel); // set at start angle

                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, Result, WheelPosition.Single);
                    // In this style the first two strips both show Result, and the third shows
                    // Multiply.
                    _resultAngleSecond = Static_ResultList.GetWheelAngle(WheelType, Result, WheelPosition.Single); ;
                    _resultAngleThird = Static_ResultList.GetWheelAngle(WheelType, Multiply, WheelPosition.Single);

                    // Continuing the example, the distance is 900 + result, so the strip ends at
                    // 400 + result. That is the same resting offset SetLastResult computes.
                    stopAngle = SlotImageLength * (NoOfRotation - 1) + _resultAngle;
                    StopAngleSecondWheel = SlotImageLength * (NoOfRotation - 1) + _resultAngleSecond;
                    StopAngleThirdWheel = SlotImageLength * (NoOfRotation - 1) + _resultAngleThird;
                    break;

                case WheelStyle.SplitSlot:
                    startAngle = (SlotImageLength * NoOfRotation / 2) * -1; // dont change
                    StartAngleSecondWheel = startAngle;
                    StartAngleThirdWheel = startAngle;

                    SlotRotate1.transform.localPosition = new Vector2(SlotRotate1.transform.localPosition.x, startAngle); // set at start angle
                    if (SlotRotate2 != null)
                        SlotRotate2.transform.localPosition = new Vector2(SlotRotate2.transform.localPosition.x, StartAngleSecondWheel); // set at start angle
                    if (SlotRotateX != null)
                        SlotRotateX.transform.localPosition = new Vector2(SlotRotateX.transform.localPosition.x, StartAngleThirdWheel); // set at start angle

                    // Characters 0–1 and 2–3 go to the first two strips, so Result needs at least
                    // four characters.
                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, Result.Substring(0, 2), WheelPosition.Single);
                    _resultAngleSecond = Static_ResultList.GetWheelAngle(WheelType, Result.Substring(2, 2), WheelPosition.Single);
                    _resultAngleThird = Static_ResultList.GetWheelAngle(WheelType, Multiply, WheelPosition.Single);

                    stopAngle = SlotImageLength * (NoOfRotation - 1) + _resultAngle;
                    StopAngleSecondWheel = SlotImageLength * (NoOfRotation - 1) + _resultAngleSecond;
                    StopAngleThirdWheel = SlotImageLength * (NoOfRotation - 1) + _resultAngleThird;
                    break;
            }




            timer = 0; // reset animation for each click

            // animation
            while (_IsSpin & timer < RotationTime)
            {
                // The loop ends on the first frame where timer reaches RotationTime. That frame
                // still evaluates the curve and runs the highlighter checks below.
                timer += Time.deltaTime;
                switch (wheelStyle)
                {
                    case WheelStyle.SingleWheel:
                        // The curve should end at 1 for the wheel to land exactly on the result
                        // angle.
                        float angle = stopAngle * WheelAnimationCurve.Evaluate(timer / RotationTime); // move by fraction.
                        transform.eulerAngles = new Vector3(0, 0, startAngle + angle);
                        if (timer >= RotationTime && !bool_ShowHighlighter_1)
                        {
                            ShowSelector_1(Result, wheelStyle);
                        }
                        break;

                    case WheelStyle.DoubleWheel:
                        // The main wheel reaches the end of the curve at RotationTime_3 but keeps
                        // being evaluated past 1 until RotationTime, so it stays still only if the
                        // curve holds its last value.
                        float angle1 = stopAngle * WheelAnimationCurve.Evaluate(timer / RotationTime_3); // move by fraction.
                        transform.eulerAngles = new Vector3(0, 0, startAngle + angle1);

                        float angle2 = StopAngleSecondWheel * WheelAnimationCurve.Evaluate(timer / RotationTime);
                        SecondWheel.transform.eulerAngles = new Vector3(0, 0, StartAngleSecondWheel + angle2);

                        // wheels highlighter

                        if (timer >= RotationTime_3 && !bool_ShowHighlighter_2)
                        {
                            // ShowSelector_2 shows character 0 when the main wheel stops;
                            // ShowSelector_1 later shows character 1 for SecondWheel.
                            ShowSelector_2(Result, wheelStyle);
                        }
                        if (timer >= RotationTime && !bool_ShowHighlighter_1)
                        {
                            ShowSelector_1(Result, wheelStyle);
                        }
                        break;

                    case WheelStyle.TripleWheel:
                        float angle3 = stopAngle * WheelAnimationCurve.Evaluate(timer / RotationTime_3); // move by fraction.
                        transform.eulerAngles = new Vector3(0, 0, startAngle + angle3);

                        float angle4 = StopAngleSecondWheel * WheelAnimationCurve.Evaluate(timer / RotationTime_2);
                        SecondWheel.transform.eulerAngles = new Vector3(0, 0, StartAngleSecondWheel + angle4);

                        float angle5 = StopAngleThirdWheel * WheelAnimationCurve.Evaluate(timer / RotationTime);
                        ThirdWheel.transform.eulerAngles = new Vector3(0, 0, StartAngleThirdWheel + angle5);

                        // wheels highlighter
                        if (timer >= RotationTime_3 && !bool_ShowHighlighter_3)
                        {
                            // Highlighters follow the stop order: 3 shows character 0 at
                            // RotationTime_3, 2 shows character 1 at RotationTime_2, and 1 shows
                            // character 2 at RotationTime.
                            ShowSelector_3(Result, wheelStyle);
                        }
                        if (timer >= RotationTime_2 && !bool_ShowHighlighter_2)
                        {
                            ShowSelector_2(Result, wheelStyle);
                        }
                        if (timer >= RotationTime && !bool_ShowHighlighter_1)
                        {
                            ShowSelector_1(Result, wheelStyle);
                        }

                        break;

                    case WheelStyle.RouletteWheel:
                        float angle6 = stopAngle * WheelAnimationCurve.Evaluate(timer / RotationTime); // move by fraction.
                        // Only z changes for the ball and the wheel, so any x and y tilt set in
                        // the scene stays.
                        RouletteBall.transform.eulerAngles = new Vector3(RouletteBall.transform.eulerAngles.x, RouletteBall.transform.eulerAngles.y, startAngle + angle6);

                        float angle7 = StopAngleSecondWheel * WheelAnimationCurve.Evaluate(timer / RotationTime);
                        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, StartAngleSecondWheel + angle7);

                        break;

                    case WheelStyle.IndividualSlot:
                    case WheelStyle.SplitSlot:

                        // The slot styles share this branch, and all strips finish together at
                        // RotationTime; missing optional strips are skipped.
                        float angle8 = stopAngle * WheelAnimationCurve.Evaluate(timer / RotationTime); // move by fraction.
                        SlotRotate1.transform.localPosition = new Vector2(SlotRotate1.transform.localPosition.x, startAngle + angle8);

                        float angle9 = StopAngleSecondWheel * WheelAnimationCurve.Evaluate(timer / RotationTime);
                        if (SlotRotate2 != null)
                            SlotRotate2.transform.localPosition = new Vector2(SlotRotate2.transform.localPosition.x, StartAngleSecondWheel + angle9);

                        float angle10 = StopAngleThirdWheel * WheelAnimationCurve.Evaluate(timer / RotationTime);
                        if (SlotRotateX != null)
                            SlotRotateX.transform.localPosition = new Vector2(SlotRotateX.transform.localPosition.x, StartAngleThirdWheel + angle10);

                        break;
                }
                // Waits one frame.
                yield return 0;
            }
            // Fires before the previews and sounds, including after a spin cut short when _IsSpin
            // is false.
            EventCompleteListener.Event_OnResultSpinCompleted();
            // animation completed actions
            if (wheelStyle == WheelStyle.RouletteWheel)
            {
                // The preview appears at once, and idle rotation resumes half a second later.
                StartCoroutine(ExecuteAfterTime(0.5f));
                if (RltPreviewBoard != null)
                {
                    RltPreviewBoard.PreviewResult(Result, Multiply, Drawtime); // preview at last
                }
            }
            if (wheelStyle == WheelStyle.IndividualSlot || wheelStyle == WheelStyle.SplitSlot)
            {
                if (RltPreviewBoard != null)
                {
                    RltPreviewBoard.PreviewResult(Result, Multiply, Drawtime); // preview at last
                }
            }

            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }

            if (wheelStyle == WheelStyle.RouletteWheel)
            {
                // Played after Stop so the stop does not cut off the ball drop.
                audioSource.PlayOneShot(BallDropSound);
            }
        }

        private IEnumerator ExecuteAfterTime(float time)
        {
            yield return new WaitForSeconds(time);
            RouletteRotateAlways = true;
        }

        /// <summary>
        /// Sets every wheel, ball or strip straight to its resting position for a given result,
        /// with no animation and no completion event.
        /// </summary>
        public void SetLastResult(string LastResult, string multiply)
        {

            // A multiplier other than "N" is replaced by "N" when the retailer's ShowJackpot is
            // off, and only this replaced value reaches the strips and preview.
            if (multiply != "N")
            {
                if (!Static_RuntimeVariable.Retailer_Data.ShowJackpot)
                {
                    multiply = "N";
                }
            }

            switch (wheelStyle)
            {
                case WheelStyle.SingleWheel:

                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, LastResult, WheelPosition.Single);
                    // These are absolute angles here, unlike the distances used in
                    // RotateWheelAnimation.
                    transform.eulerAngles = new Vector3(0, 0, _resultAngle);

                    break;

                case WheelStyle.DoubleWheel:
                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, LastResult.Substring(0, LastResult.Length - 1), WheelPosition.Double);
                    _resultAngleSecond = Static_ResultList.GetWheelAngle(WheelType, LastResult.Substring(LastResult.Length - 1, 1), WheelPosition.Single);

                    transform.eulerAngles = new Vector3(0, 0, _resultAngle);
                    SecondWheel.transform.eulerAngles = new Vector3(0, 0, _resultAngleSecond);
                    break;

                case WheelStyle.TripleWheel:

                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, LastResult.Substring(0, 1), WheelPosition.Triple);
                    _resultAngleSecond = Static_ResultList.GetWheelAngle(WheelType, LastResult.Substring(1, 1), WheelPosition.Double);
                    _resultAngleThird = Static_ResultList.GetWheelAngle(WheelType, LastResult.Substring(2, 1), WheelPosition.Single);


                    transform.eulerAngles = new Vector3(0, 0, _resultAngle);
                    SecondWheel.transform.eulerAngles = new Vector3(0, 0, _resultAngleSecond);
                    ThirdWheel.transform.eulerAngles = new Vector3(0, 0, _resultAngleThird);
                    break;

                case WheelStyle.RouletteWheel:


                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, LastResult, WheelPosition.Single);
                    RouletteBall.transform.eulerAngles = new Vector3(RouletteBall.transform.eulerAngles.x, RouletteBall.transform.eulerAngles.y, _resultAngle);
                    // The wheel is set to 0, the angle a spin leaves it at when NoOfRotation is
                    // even.
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
                    break;


                case WheelStyle.IndividualSlot:

                    // Example: SlotImageLength 100 and 10 rotations give 500 − 100 = 400, the same
                    // base a spin ends on.
                    float ErrorPreventAngle1 = SlotImageLength * NoOfRotation / 2 - SlotImageLength;

                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, LastResult, WheelPosition.Single);
                    // Here the first two strips both take LastResult, and the third strip takes
                    // the multiplier.
                    _resultAngleSecond = Static_ResultList.GetWheelAngle(WheelType, multiply, WheelPosition.Single);

                    if (SlotRotate1 != null)
                        SlotRotate1.transform.localPosition = new Vector2(SlotRotate1.transform.localPosition.x, ErrorPreventAngle1 + _resultAngle);
                    if (SlotRotate2 != null)
                        SlotRotate2.transform.localPosition = new Vector2(SlotRotate2.transform.localPosition.x, ErrorPreventAngle1 + _resultAngle);
                    if (SlotRotateX != null)
                        SlotRotateX.transform.localPosition = new Vector2(SlotRotateX.transform.localPosition.x, ErrorPreventAngle1 + _resultAngleSecond);

                    break;

                case WheelStyle.SplitSlot:

                    float ErrorPreventAngle = SlotImageLength * NoOfRotation / 2 - SlotImageLength;

                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, LastResult.Substring(0, 2), WheelPosition.Single);
                    _resultAngleSecond = Static_ResultList.GetWheelAngle(WheelType, LastResult.Substring(2, 2), WheelPosition.Single);
                    _resultAngleThird = Static_ResultList.GetWheelAngle(WheelType, multiply, WheelPosition.Single);
                    if (SlotRotate1 != null)
                        SlotRotate1.transform.localPosition = new Vector2(SlotRotate1.transform.localPosition.x, ErrorPreventAngle + _resultAngle);
                    if (SlotRotate2 != null)
                        SlotRotate2.transform.localPosition = new Vector2(SlotRotate2.transform.localPosition.x, ErrorPreventAngle + _resultAngleSecond);
                    if (SlotRotateX != null)
                        SlotRotateX.transform.localPosition = new Vector2(SlotRotateX.transform.localPosition.x, ErrorPreventAngle + _resultAngleThird);
                    break;

            }
            if (wheelStyle == WheelStyle.RouletteWheel)
            {
                if (RltPreviewBoard != null)
                {
                    RltPreviewBoard.PreviewResult(LastResult, multiply, Drawtime); // preview first
                }
                // Leaves the ball at the shrunk size a spin ends with, and starts idle rotation at
                // once.
                RouletteBall.GetComponent<RectTransform>().sizeDelta = BallOriginalSize - new Vector2(0, HeightReduceRltBall);
                RouletteRotateAlways = true;
            }

            if (wheelStyle == WheelStyle.SplitSlot || wheelStyle == WheelStyle.IndividualSlot)
            {
                if (RltPreviewBoard != null)
                {
                    RltPreviewBoard.PreviewResult(LastResult, multiply, Drawtime); // preview first
                }
            }
        }

        #region Res Highlight
        /// <summary>
        /// Empties the texts and hides the backgrounds of all three highlighters, skipping any that
        /// are not assigned, and resets their flags.
        /// </summary>
        void HideSelectorAll()
        {
            if (ResultHighlight_T1 != null)
                ResultHighlight_T1.text = string.Empty;
            if (ResultHighlight_T2 != null)
                ResultHighlight_T2.text = string.Empty;
            if (ResultHighlight_T3 != null)
                ResultHighlight_T3.text = string.Empty;
            if (ResultHighlight_Bg1 != null)
                ResultHighlight_Bg1.enabled = false;
            if (ResultHighlight_Bg2 != null)
                ResultHighlight_Bg2.enabled = false;
            if (ResultHighlight_Bg3 != null)
                ResultHighlight_Bg3.enabled = false;
            bool_ShowHighlighter_1 = false;
            bool_ShowHighlighter_2 = false;
            bool_ShowHighlighter_3 = false;
        }

        /// <summary>
        /// Marks the last wheel to stop: the whole result for SingleWheel, character 1 for
        /// DoubleWheel, character 2 for TripleWheel.
        /// </summary>
        void ShowSelector_1(string result, WheelStyle wheelStyle)
        {
            if (bool_ShowHighlighter_1) return;
            // The flag is set before any checks, so the highlighter is shown only once even when
            // no text applies.
            bool_ShowHighlighter_1 = true;
            if (wheelStyle == WheelStyle.SingleWheel && ResultHighlight_T1 != null)
            {
                ResultHighlight_T1.text = result;
            }
            if (wheelStyle == WheelStyle.DoubleWheel && ResultHighlight_T1 != null)
            {
                ResultHighlight_T1.text = result.Substring(1, 1); ;
            }
            if (wheelStyle == WheelStyle.TripleWheel && ResultHighlight_T1 != null)
            {
                ResultHighlight_T1.text = result.Substring(2, 1); ;
            }
            // The background appears for any style, even one that writes no text.
            if (ResultHighlight_Bg1 != null)
                ResultHighlight_Bg1.enabled = true;
        }

        /// <summary>
        /// Marks the wheel that stops second to last: character 0 for DoubleWheel, character 1 for
        /// TripleWheel.
        /// </summary>
        void ShowSelector_2(string result, WheelStyle wheelStyle)
        {
            if (bool_ShowHighlighter_2) return;

            bool_ShowHighlighter_2 = true;

            if (wheelStyle == WheelStyle.DoubleWheel && ResultHighlight_T2 != null)
            {
                ResultHighlight_T2.text = result.Substring(0, 1);
            }
            if (wheelStyle == WheelStyle.TripleWheel && ResultHighlight_T2 != null)
            {
                ResultHighlight_T2.text = result.Substring(1, 1);
            }
            if (ResultHighlight_Bg2 != null)
                ResultHighlight_Bg2.enabled = true;
        }

        /// <summary>
        /// Used only by TripleWheel to mark the main wheel's character 0 when it stops first.
        /// </summary>
        void ShowSelector_3(string result, WheelStyle wheelStyle)
        {
            if (bool_ShowHighlighter_3) return;
            bool_ShowHighlighter_3 = true;
            if (wheelStyle == WheelStyle.TripleWheel && ResultHighlight_T3 != null)
            {
                ResultHighlight_T3.text = result.Substring(0, 1);
            }
            if (ResultHighlight_Bg3 != null)
                ResultHighlight_Bg3.enabled = true;
        }
        #endregion

        #endregion Event Function
    }
}
