/*
 * Drives the draw countdown on screen and the game events tied to it, and saves two retailer
 * settings to the server. StartTimer seeds the remaining time from the draw time and the given
 * current time, resets the one-shot flags and starts a once-per-second clock. Update then
 * decrements the time every frame, moves the progress visuals, fires each timer event once inside
 * its one-second window, and locks or unlocks input through a shared static flag. Two counters run
 * side by side: _TimeLeft measures time to the draw, while _TimeLeftFalse drives the displays and
 * wraps back to the time span after reaching zero.
 */
using System;
using System.Collections;
using System.Text;
using Assets.scripts.Utility;
using Models;
using Newtonsoft.Json;
using Static;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


namespace Assets.scripts.Timer
{
    /// <summary>
    /// RequireComponent guarantees the AudioSource that Start fetches and that every countdown
    /// sound plays through.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class HealthBar : MonoBehaviour
    {
        [SerializeField]
        private Text BrandName;

        [SerializeField]
        private Text BrandName1;

        public Text txtRetailerName;
        public Text txtDrawTime;
        public Text txtGameID;
        public Text txtDrawTime2;
        public Text txtGameID2;

        public Text txtRetailerBalance;
        public Text txtRetailerBalance2;
        public Text txtTimeLeft;
        public Text txtCurrentTime;
        /// <summary>
        /// Local copy of the clock, advanced one second per UpdateCurrentTime call rather than read
        /// from the device.
        /// </summary>
        private DateTime _CurrentTimeLocal;
        public ProgressBar progressBar;
        public GameObject TimerItem;
        public Assets.scripts.Games.GameEventHandler EventCompleteListener;

        [SerializeField] public AudioClip ClipNoMore;
        [SerializeField] public AudioClip ClipLastChance;
        [SerializeField] public AudioClip ClipPlaceBet;
        [SerializeField] public AudioClip ClipTimerTick;

        [SerializeField]
        private Image CircularProgress;
        [SerializeField]
        private bool MoveProgress, ReverseFill, StepProgress, MinuteSeconds;

        [SerializeField]
        private Color GreenColor, RedColor, YellowColor;

        /// <summary>
        /// Upper bound in seconds: input is unlocked only while the time left is below this value.
        /// Above it, the display shows "00".
        /// </summary>
        [SerializeField]
        private float FixedDrawTime = 92;

        [SerializeField]
        private bool ChangeTimeTextColor = true;

        /// <summary>
        /// Seconds until the draw. The -100 start value is below the -30 floor that Update
        /// requires, so nothing counts down or fires until StartTimer runs. Counting stops again 30
        /// seconds after the draw.
        /// </summary>
        private float _TimeLeft = -100;
        /// <summary>
        /// Display countdown that restarts at _timeSpan each time it drops below zero. It feeds the
        /// progress bar, the circular fill and the remaining-time text.
        /// </summary>
        private float _TimeLeftFalse = 0f;

        private int _timeSpan;
        /// <summary>
        /// Divisor for the fill and movement fractions. It is set to the time span in StartTimer
        /// and on each wrap, so it is expected to be non-zero.
        /// </summary>
        private float _CountdownStartedFrom = 0;
        /// <summary>
        /// One-shot guards for the timer events, all cleared in StartTimer so each event fires once
        /// per countdown.
        /// </summary>
        private bool _LastChanceTriggered, _NoMoreBetTriggered, _TimerSoundTriggered, _CollectResultTriggered, _CollectResultSecondTriggered, _StartSpinTriggered;

        /// <summary>
        /// Seconds since the time text last refreshed. Passing one second both refreshes the text
        /// and allows step-mode fill updates in that same frame, before it is reset.
        /// </summary>
        private float _frameTimer = 0;

        private Vector3 _startPositionTimerBg;
        private Vector3 _targetPositionTimerBg;
        private float _movementTimeTimerBg;

        private AudioSource audioSource;

        [SerializeField]
        private ToggleButton CheckPrintTicket, CheckAutoClaim;

        [SerializeField] public popupScript _PopupMessageBox;
        [SerializeField] public ErrorMessageBox _ErrorDialog;

        public DateTime DrawTime { get; set; }

        // Use this for initialization
        private void Start()
        {
            // Without retailer data the component skips all setup, including fetching the
            // AudioSource.
            if (Static_RuntimeVariable.Retailer_Data == null)
            {
                return;
            }

            // Start and end positions for the timer background slide, used only when MoveProgress
            // is set.
            _startPositionTimerBg = new Vector3(-43.5f, 0.0f, 0.0f);
            _targetPositionTimerBg = new Vector3(-380f, 0.0f, 00f);

            txtRetailerName.text = Static_RuntimeVariable.Retailer_Data.Code;
            txtRetailerBalance.text = Static_RuntimeVariable.Retailer_Data.Balance.ToString();
            if (txtRetailerBalance2 != null)
            {
                txtRetailerBalance2.text = Static_RuntimeVariable.Retailer_Data.Balance.ToString();
            }

            audioSource = GetComponent<AudioSource>();

            if (BrandName != null)
                BrandName.text = Static_BrandVariable.BrandName;

            if (BrandName1 != null)
                BrandName1.text = Static_BrandVariable.BrandName;

            // Toggles are filled from retailer data only when the print toggle is wired;
            // CheckAutoClaim is then read without its own check.
            if (CheckPrintTicket != null)
                RetrieveSettingsData();
        }

        private void RetrieveSettingsData()
        {
            CheckPrintTicket.IsOn = Static_RuntimeVariable.Retailer_Data.IsPrintTicket;
            CheckAutoClaim.IsOn = Static_RuntimeVariable.Retailer_Data.AutoClaim;
        }

        public void RefreshGameID()
        {
            txtGameID.text = Static_RuntimeVariable.Draw_Data.GameID.ToString();

            if (txtGameID2 != null)
            {
                txtGameID2.text = Static_RuntimeVariable.Draw_Data.GameID.ToString();
            }

        }


        /// <summary>
        /// Starts a new countdown toward drawTime; timeSpan is the length of one wrapping cycle of
        /// the display counter.
        /// </summary>
        public void StartTimer(DateTime drawTime, DateTime CurrentTime, int timeSpan)
        {
            _timeSpan = timeSpan;

            // Enable Draw Time On screen
            txtDrawTime.enabled = true;
            if (txtDrawTime2 != null)
                txtDrawTime2.enabled = true;

            // Draw Time
            txtDrawTime.text = drawTime.ToString("hh:mm");
            if (txtDrawTime2 != null)
                txtDrawTime2.text = drawTime.ToString("hh:mm");

            //Game Id
            if (txtGameID != null)
            {
                txtGameID.text = Static_RuntimeVariable.Draw_Data.GameID.ToString();
            }

            if (txtGameID2 != null)
            {
                txtGameID2.text = Static_RuntimeVariable.Draw_Data.GameID.ToString();
            }

            // Example: drawTime 10:00:30 and CurrentTime 10:00:00 give a local clock of 09:59:59
            // and a time left of ceil(31) = 31 seconds. The immediate first UpdateCurrentTime tick
            // adds the second back, so the clock reads 10:00:00.
            _CurrentTimeLocal = CurrentTime.AddSeconds(-1);
            _TimeLeft = Mathf.Ceil(Convert.ToSingle((drawTime - _CurrentTimeLocal).TotalSeconds));
            _TimeLeftFalse = _TimeLeft;

            // Cancelling first keeps repeated StartTimer calls from stacking several clocks that
            // would each add a second.
            CancelInvoke("UpdateCurrentTime");
            InvokeRepeating("UpdateCurrentTime", 0.0f, 1.0f);

            // The display cycle restarts with the full span, and the slide progress returns to
            // zero.
            _CountdownStartedFrom = timeSpan;
            _movementTimeTimerBg = 0.0f;

            if (progressBar != null)
            { progressBar.Maximum = (int)_CountdownStartedFrom; }
            if (progressBar != null)
            { progressBar.Minimum = 0; };

            // The circular fill starts full when filling in reverse, and empty otherwise.
            if (CircularProgress != null)
            {
                if (ReverseFill)
                {
                    CircularProgress.fillAmount = 1;
                }
                else
                {
                    CircularProgress.fillAmount = 0;
                }
            }

            if (MoveProgress)
            {
                TimerItem.transform.localPosition = _startPositionTimerBg;
            }

            // Clearing the guards re-arms every timer event for this countdown.
            _LastChanceTriggered = false;
            _NoMoreBetTriggered = false;
            _TimerSoundTriggered = false;
            _CollectResultTriggered = false;
            _CollectResultSecondTriggered = false;
            _StartSpinTriggered = false;

            //play start audio            
            audioSource.PlayOneShot(ClipPlaceBet);
        }

        private void UpdateCurrentTime()
        {
            _CurrentTimeLocal = _CurrentTimeLocal.AddSeconds(1);
            txtCurrentTime.text = _CurrentTimeLocal.ToString("dd-MM-yyyy hh:mm:ss tt");
        }

        // Update is called once per frame
        private void Update()
        {
            // Countdown work runs only while the time left is above -30 seconds.
            if (_TimeLeft > -30)
            {
                _TimeLeft -= 1 * Time.deltaTime;
                _TimeLeftFalse -= 1 * Time.deltaTime;

                // When the display counter drops below zero it jumps back to the full span, so the
                // bar and fill begin a new cycle while _TimeLeft keeps falling.
                if (_TimeLeftFalse < 0)
                {
                    _TimeLeftFalse = _timeSpan;
                    _CountdownStartedFrom = _timeSpan;
                }

                // Slide progress reaches 1 after _CountdownStartedFrom seconds. Vector3.Lerp
                // clamps values beyond that, so the background then rests at the target position.
                // Progress is reset only in StartTimer.
                _movementTimeTimerBg += Time.deltaTime / _CountdownStartedFrom;

                if (MoveProgress)
                {
                    TimerItem.transform.localPosition = Vector3.Lerp(_startPositionTimerBg, _targetPositionTimerBg, _movementTimeTimerBg);
                }

                if (progressBar != null)
                {
                    progressBar.Current = (int)_TimeLeftFalse;
                }

                // Fill is (_TimeLeftFalse - 1) / _CountdownStartedFrom, or one minus that in
                // reverse. With a span of 90 and 31 on the display counter, that is 30/90, about
                // 0.33, or 0.67 reversed. StepProgress limits updates to frames where _frameTimer
                // has passed one second.
                if (CircularProgress != null)
                {
                    if (ReverseFill)
                    {
                        if (!StepProgress)
                        {
                            CircularProgress.fillAmount = (1) - (_TimeLeftFalse - 1f) / _CountdownStartedFrom;
                        }
                        else
                        {
                            if (_frameTimer > 1.0f)
                            {
                                CircularProgress.fillAmount = (1) - (_TimeLeftFalse - 1f) / _CountdownStartedFrom;
                            }
                        }

                    }
                    else
                    {
                        if (!StepProgress)
                        {
                            CircularProgress.fillAmount = (_TimeLeftFalse - 1f) / _CountdownStartedFrom;
                        }
                        else
                        {
                            if (_frameTimer > 1.0f)
                                CircularProgress.fillAmount = (_TimeLeftFalse - 1f) / _CountdownStartedFrom;
                        }
                    }
                }

                // Each event fires once, only on a frame where _TimeLeft lands inside its open
                // one-second window. Last chance fires between 15 and 16 seconds; no more bets and
                // the tick sound between 5 and 6; result collection between 2 and 3. Start spin
                // fires between -1 and 0, and the second collection between -2 and -1, which comes
                // after the spin because time is falling.
                if (_LastChanceTriggered == false && _TimeLeft > 15.0f && _TimeLeft < 16.0f)
                {
                    audioSource.PlayOneShot(ClipLastChance);
                    EventCompleteListener.Event_OnTimer_LastChance();
                    _LastChanceTriggered = true;
                }

                if (_NoMoreBetTriggered == false && _TimeLeft > 5.0f && _TimeLeft < 6.0f)
                {
                    audioSource.PlayOneShot(ClipNoMore);
                    EventCompleteListener.Event_OnTimer_NoMoreBet();
                    _NoMoreBetTriggered = true;
                }

                if (_TimerSoundTriggered == false && _TimeLeft > 5.0f && _TimeLeft < 6.0f)
                {
                    audioSource.PlayOneShot(ClipTimerTick);
                    _TimerSoundTriggered = true;
                }

                if (_CollectResultTriggered == false && _TimeLeft > 2.0f && _TimeLeft < 3.0f)
                {
                    EventCompleteListener.Event_OnTimer_CollectResult();
                    Debug.Log("pre result called ");
                    _CollectResultTriggered = true;
                }

                if (_CollectResultSecondTriggered == false && _TimeLeft > -2.0f && _TimeLeft < -1.0f)
                {
                    EventCompleteListener.Event_OnTimer_CollectResultSecond();
                    _CollectResultSecondTriggered = true;
                }

                // Stopping the audio source cuts any clip still playing, such as the tick sound,
                // before the spin starts.
                if (_StartSpinTriggered == false && _TimeLeft > -1.0f && _TimeLeft < 0f)
                {
                    audioSource.Stop();
                    EventCompleteListener.Event_OnTimer_StartSpin();
                    _StartSpinTriggered = true;
                }
            }

            // About once a second the text shows floor(_TimeLeftFalse) - 1, so 45.7 gives 44; a
            // result of zero or less shows empty text. MinuteSeconds selects mm:ss instead of
            // plain seconds.
            if (_frameTimer > 1.0f)
            {
                var _tsec = Convert.ToDouble(Math.Floor(_TimeLeftFalse) - 1);

                txtTimeLeft.text = _tsec > 0 ? SecongToMinSec(_tsec, !MinuteSeconds).ToString() : string.Empty;
                _frameTimer = 0;
            }
            _frameTimer += Time.deltaTime;

            // Input is unlocked only while more than 5 seconds remain and the time left is below
            // FixedDrawTime; otherwise the shared flag locks it. The flag is written only when its
            // value changes.
            if (_TimeLeft > 5f && _TimeLeft < FixedDrawTime)
            {
                if (Static_RuntimeVariable.LockUserInput)
                {
                    Static_RuntimeVariable.LockUserInput = false;
                }
            }
            else
            {
                if (!Static_RuntimeVariable.LockUserInput)
                {
                    Static_RuntimeVariable.LockUserInput = true;
                }
            }


            if (_TimeLeft < FixedDrawTime && ChangeTimeTextColor)
            {
                txtTimeLeft.color = Color.green;
            }

            if (_TimeLeft < 16 && _TimeLeft > 5 && ChangeTimeTextColor)
            {
                txtTimeLeft.color = Color.yellow;
            }

            // The frame's text color comes from this chain: yellow between 5 and 16 seconds, red
            // above 1 up to 5, and green elsewhere. The time-over block below can still override
            // it with red.
            if (_TimeLeft < 16 && _TimeLeft > 5)
            {
                if (ChangeTimeTextColor)
                {
                    txtTimeLeft.color = Color.yellow;
                }
            }
            else if (_TimeLeft < 7 && _TimeLeft > 1)
            {
                if (ChangeTimeTextColor)
                {
                    txtTimeLeft.color = Color.red;
                }
            }
            else
            {
                if (ChangeTimeTextColor)
                {
                    txtTimeLeft.color = Color.green;
                }
            }

            //Time Over
            if (_TimeLeft < 0 || _TimeLeft > FixedDrawTime)
            {
                // Before the draw window opens or after the draw, the text reads "00" and the
                // circular fill is shown full.
                txtTimeLeft.text = "00";

                if (ChangeTimeTextColor)
                {
                    txtTimeLeft.color = Color.red;
                }

                if (CircularProgress != null)
                {
                    CircularProgress.fillAmount = 1;
                }
            }
        }

        /// <summary>
        /// Formats a second count. With onlySeconds it returns the plain number; otherwise it
        /// returns minutes and seconds, so 75 gives "01:15". Minutes come from TotalMinutes, so
        /// spans of an hour or more show 60 or more minutes.
        /// </summary>
        private string SecongToMinSec(double seconds, bool onlySeconds)
        {
            if (onlySeconds)
                return seconds.ToString();

            var timestep = new TimeSpan(0, 0, Convert.ToInt32(seconds));

            return string.Format("{0:00}:{1:00}", (int)timestep.TotalMinutes, timestep.Seconds);
        }

        /// <summary>
        /// True only while time remains before the draw; before StartTimer, the -100 start value
        /// makes it false.
        /// </summary>
        public bool IsTimerRunning()
        {
            return _TimeLeft > 0;
        }

        /// <summary>
        /// Betting is allowed while the time left exceeds the configured cut-off in
        /// Static_SettingsVariable.
        /// </summary>
        public bool AllowBet()
        {
            return _TimeLeft > Static_SettingsVariable.LastBetBeforeDrawTime;
        }

        public void RequestBalanceClick()
        {
            _ = Static_RuntimeVariable.LockUserInput;
        }

        public void TimeSpanChangeClick()
        {
            _ = Static_RuntimeVariable.LockUserInput;
        }

        /// <summary>
        /// Shows the balance after subtracting the points on the board, clamped to "0" when
        /// negative. The "0.####" format keeps up to four decimals, so 100 - 12.5 shows "87.5".
        /// </summary>
        public void RefreshBalance(decimal boardPoint)
        {
            txtRetailerBalance.text = (Static_RuntimeVariable.Retailer_Data.Balance - boardPoint) >= 0 ?
                                            (Static_RuntimeVariable.Retailer_Data.Balance - boardPoint).ToString("0.####") : "0";

            if (txtRetailerBalance2 != null)
            {
                txtRetailerBalance2.text = (Static_RuntimeVariable.Retailer_Data.Balance - boardPoint) >= 0 ?
                                           (Static_RuntimeVariable.Retailer_Data.Balance - boardPoint).ToString("0.####") : "0";
            }
        }

        /// <summary>
        /// Only print-ticket and auto-claim come from the toggles; print cancel, print claim,
        /// AutoBet and AutoBetLocal are always sent as false.
        /// </summary>
        public void SaveRetailerSettings()
        {
            StartCoroutine(SaveSettingsToDB(Static_RuntimeVariable.Common_Request, CheckPrintTicket.IsOn, false, false, CheckAutoClaim.IsOn, false, false));
        }

        private IEnumerator SaveSettingsToDB(Common_Request Common_Request, bool IsPrintTicket, bool IsPrintCancel, bool IsPrintClaim, bool AutoClaim, bool AutoBet, bool AutoBetLocal)
        {
            // ShowAllDraw is set on the shared request object before it is serialized into the raw
            // request body.
            Common_Request.ShowAllDraw = AutoBet;
            var jsonLogin = (new UTF8Encoding()).GetBytes(JsonConvert.SerializeObject(Common_Request));

            // The flag values fill the service URL template in this order. The JSON body travels
            // through the raw upload handler on a GET request.
            var url = string.Format(Static_ServiceVariable.ServiceURL_RetailerSettUpdate, IsPrintTicket, IsPrintCancel, IsPrintClaim, AutoClaim, AutoBetLocal);

            using (var www = UnityWebRequest.Get(url))
            {
                www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
                www.downloadHandler = new DownloadHandlerBuffer();
                www.uploadHandler = new UploadHandlerRaw(jsonLogin);
                www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);

                yield return www.SendWebRequest();

                // A null error means a response arrived; its Status decides between updating local
                // retailer data and showing a warning popup.
                if (www.error == null)
                {
                    var response = JsonConvert.DeserializeObject<ResponseBase>(www.downloadHandler.text);

                    if (response.Status)
                    {
                        // Local retailer data takes the toggle states as they are when the
                        // response arrives. The remaining flags are set to false or to the
                        // AutoBetLocal value that was sent.
                        Static_RuntimeVariable.Retailer_Data.IsPrintTicket = CheckPrintTicket.IsOn;
                        Static_RuntimeVariable.Retailer_Data.IsPrintCancel = false;
                        Static_RuntimeVariable.Retailer_Data.IsPrintClaim = false;
                        Static_RuntimeVariable.Retailer_Data.AutoClaim = CheckAutoClaim.IsOn;
                        Static_RuntimeVariable.Retailer_Data.ShowAllDraw = false;
                        Static_RuntimeVariable.Common_Request.ShowAllDraw = false;
                        Static_RuntimeVariable.Retailer_Data.AutoBet = AutoBetLocal;

                        _PopupMessageBox.ShowPopup(response.Message, ErrorSeverity.Success);
                    }
                    else
                    {
                        _PopupMessageBox.ShowPopup(response.Message, ErrorSeverity.Warning);
                    }
                }
                else
                {
                    // Network errors and other request errors map to different error codes,
                    // severities and button labels in the dialog.
                    if (www.isNetworkError)
                    {
                        _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Login", ErrorCategory.Ethernet, false);
                    }
                    else
                    {
                        _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_InternalSystemError, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Warning, "Reload", ErrorCategory.Warning, false);
                    }
                }
            }
        }
    }
}
