/*
 * Runs one betting game scene: the player places chip points on cards, the bet is checked against
 * balance and per-chance limits, posted as a ticket and printed, and then timer events carry each
 * round through spin, result fetch, win display and the next draw. State is shared through
 * Static_RuntimeVariable: Draw_Data comes from GetDrawtimeDetails, Result_Data from the result
 * requests, RepeatCardData from each bet, and LockUserInput is set by Event_OnTimer_NoMoreBet and
 * cleared by a successful draw fetch. After the spin-completed event, HideResultWindow waits, then
 * fetches the next draw, which clears the board and unlocks input. When ManualSpinGame is set, the
 * bet is posted to a spin service and the reply is dealt straight away.
 */
using Assets.scripts.Common;
using Assets.scripts.Print;
using Assets.scripts.Timer;
using Assets.scripts.Utility;
using Assets.scripts.Wheel;
using Models;
using Newtonsoft.Json;
using QRCode;
using Static;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Models.GetRecentResult_Response;

namespace Assets.scripts.Games
{
    /// <summary>
    /// Overrides GameEventHandler's Event_ callbacks to follow the round, and exposes the
    /// ButtonClick_ and ToolsBtnClick_ methods that UI buttons call; many of those return early
    /// while LockUserInput is true, so nothing can change between the no-more-bet point and the
    /// next draw.
    /// </summary>
    public class GameController : GameEventHandler
    {
        #region --Instance Variable--
        [SerializeField]
        public List<PlayCards> _CardList;
        [SerializeField]
        public SpinWheel _ResultWheel;
        [SerializeField]
        public HealthBar _HealthBar;
        [SerializeField]
        public OldResultCard[] _OldResultList;
        [SerializeField]
        public popupScript _PopupMessageBox;
        [SerializeField]
        public ErrorMessageBox _ErrorDialog;
        [SerializeField]
        public WinMsgBox _WinMsgBox;
        [SerializeField]
        public BallSphere _BallSphere;
        [SerializeField]
        public Text _TotalPlacedText;
        /// <summary>
        /// Optional; when unassigned, tab-filtered selections treat tab 0 as selected and the jump
        /// to the winning card's tab is skipped.
        /// </summary>
        [SerializeField]
        public TabController tabControl;

        /// <summary>
        /// PlayButtonVisibility leaves all buttons untouched unless Bet, Clear, DoubleUp and Repeat
        /// are all assigned; Info and Advance are switched on and off directly by the round events.
        /// </summary>
        [Header("Play Buttons")]
        [SerializeField]
        Button BetButton;
        [SerializeField]
        Button ClearButton;
        [SerializeField]
        Button DoubleUpButton;
        [SerializeField]
        Button RepeatButton;
        [SerializeField]
        Button InfoButton;
        [SerializeField]
        Button AdvanceButton;

        /// <summary>
        /// Seconds HideResultWindow waits after the spin completes before closing the result window
        /// and loading the next draw.
        /// </summary>
        float WaitTimeForNextDraw = 3f;
        #endregion

        [HideInInspector]
        public PrintHandler printController;

        [HideInInspector]
        public int _SelectedChip = Static_RuntimeVariable.DefaultChip;

        /// <summary>
        /// Its checked state is copied into EraseModeEnabled; it is unchecked again after each draw
        /// load, successful bet and completed spin.
        /// </summary>
        public CheckButton _EraseButton;

        public Text txtRetailerName,
            txtDrawTime,
            txtdraw,
            txtWinPoint,
            lblWintext;

        /// <summary>
        /// Activated when a spin starts and deactivated WaitTimeForNextDraw seconds after the spin
        /// completes.
        /// </summary>
        public GameObject _ResultWindow;

        [SerializeField]
        Animator lightBulb;

        [SerializeField]
        public ClaimWindow _claimWindow;
        [SerializeField]
        public Animator _ResultStageAnimator;

        /// <summary>
        /// Shows the first entry of the old result list between rounds and is hidden while a spin
        /// runs.
        /// </summary>
        [SerializeField]
        RoulettePreview LastResultPreview;
        [SerializeField]
        HorseRace HorseRaceWindow;
        /// <summary>
        /// Used only when assigned and the game type is LCAB; ABOnlySpinWindow below is likewise
        /// used only for LCard.
        /// </summary>
        [SerializeField]
        AndarBaharResult FunABResultWindow;
        [SerializeField]
        ABOnlySpin ABOnlySpinWindow;

        /// <summary>
        /// Supplies SelectedAdvance, the list of draws a multi-draw ticket is bought for; its count
        /// is read through AdvanceSelectedCount.
        /// </summary>
        [SerializeField]
        AdvanceController advanceController;

        [SerializeField]
        public Animator _IndicatorAnimation;

        //Manual Spin Variables
        [SerializeField]
        public bool ManualSpinGame = false;

        /// <summary>
        /// Set before a bet coroutine starts and cleared at the end of PostBetDetails, so a second
        /// bet tap while a post is running is refused.
        /// </summary>
        bool _BetInProgress = false;

        /// <summary>
        /// Ticket number typed for a claim; ToolsBtnClick_Claim empties it whether or not the
        /// number parses.
        /// </summary>
        [SerializeField]
        public InputField _txtTicketNo;
        [SerializeField]
        public Toggle checkFamily;

        #region --Unity Functions--
        #region --Normal Game Event functions--
        /// <summary>
        /// Hides the bet button for auto-bet retailers, starts the first draw fetch, wires up the
        /// printer and leaves all play buttons disabled until GetDrawtimeDetails succeeds.
        /// </summary>
        private void Start()
        {
            Debug.Log(SceneManager.GetActiveScene().name + "started.");

            // With AutoBet on, bets are submitted by Event_OnTimer_NoMoreBet, so no manual bet
            // button is shown.
            if (BetButton != null && Static_RuntimeVariable.Retailer_Data != null)
            {
                BetButton.gameObject.SetActive(!Static_RuntimeVariable.Retailer_Data.AutoBet);
            }

            // The true flag marks a first run, which lets RefreshOldResultList set the roulette
            // wheel's last result.
            StartCoroutine(GetDrawtimeDetails(true));

            // Resources.FindObjectsOfTypeAll also returns inactive objects, which lets a message
            // box that starts hidden be found and switched on.
            var FlashMsgBoxResources = Resources.FindObjectsOfTypeAll<FlashMsgBox>().FirstOrDefault();
            if (FlashMsgBoxResources != null)
            {
                // The flash box is shown only when the game type differs from the last one opened,
                // so coming back to the same game does not show it again.
                if (Static_RuntimeVariable.LastOpenedGame != Static_RuntimeVariable.Common_Request.GameTypeID)
                {
                    FlashMsgBoxResources.gameObject.SetActive(true);
                }
                Static_RuntimeVariable.LastOpenedGame = Static_RuntimeVariable.Common_Request.GameTypeID;
            }

            //Connect Printer
            printController = FindObjectOfType<PrintHandler>();
            // The printer handler is given this scene's popup box before ConnectPrinter is called.
            if (printController != null)
            {
                printController.popupMsg = this._PopupMessageBox;
                printController.ConnectPrinter();
            }

            #region --Animation check and ready for start--
            // Result visuals stay hidden until Event_OnTimer_StartSpin opens them.
            if (HorseRaceWindow != null) { HorseRaceWindow.gameObject.SetActive(false); }
            if (_ResultWindow != null) { _ResultWindow.gameObject.SetActive(false); }
            #endregion
            // Buttons stay disabled until GetDrawtimeDetails receives a draw and switches them to
            // the repeat layout.
            PlayButtonVisibility(Static_Function.PlayButtonVisibility.AllDisableWithDouble);
        }
        /// <summary>
        /// Unity calls Awake before Start. Without retailer data the scene shows a network error
        /// whose Ethernet category OnSystemError_Handler maps to loading the login scene.
        /// </summary>
        private void Awake()
        {
            if (Static_RuntimeVariable.Retailer_Data == null)
            {
                _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_FixedVariable.Error_Code_NetworkIssue, Utility.ErrorSeverity.Warning, "Reload", Utility.ErrorCategory.Ethernet);
            }
            else
            {
                // Stops the device screen from dimming while the game scene is open.
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
        }
        #endregion


        #endregion

        #region --Click Functions--
        /// <summary>
        /// Checks the placed bet and builds a ticket request, then starts PostBetDetails.
        /// Event_OnTimer_NoMoreBet also calls it when AutoBet is on.
        /// </summary>
        public void ButtonClick_Bet()
        {
            if (Static_RuntimeVariable.LockUserInput)
            {
                return;
            }

            // The HealthBar decides whether the current draw still accepts bets; once it refuses,
            // only a popup is shown.
            if (!_HealthBar.AllowBet())
            {
                _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_BetTimeOver, Utility.ErrorSeverity.Info);
                return;
            }

            bool AdvanceExist = false;
            int advanceItemCount = 1;
            // With advance draws selected the same board is bought once per draw, so the balance
            // check scales by that count: 30 points placed on 4 draws needs a balance of at least
            // 120.
            if (Static_RuntimeVariable.AdvanceSelectedCount > 0)
            {
                AdvanceExist = true;
                advanceItemCount = Static_RuntimeVariable.AdvanceSelectedCount;
            }
            // Cards with zero or negative quantity are left out of the total, so a board holding
            // only such cards counts as empty.
            int TotalAmount = _CardList.Where(x => x.Quantity > 0).Sum(s => s.Quantity);

            if (TotalAmount < 1)
            {
                _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_PlaceYourBetPlz, Utility.ErrorSeverity.Warning);
                return;
            }

            //Check with balance by multiplying the advance count
            if ((TotalAmount * advanceItemCount) > Static_RuntimeVariable.Retailer_Data.Balance)
            {
                _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_LowBalance, Utility.ErrorSeverity.Warning);
                return;
            }

            // Limits are looked up per chance type and checked only on cards that hold points; one
            // card outside its range is enough to refuse the whole bet.
            if (_CardList.Where(d => d.Quantity > 0).ToList().Exists(x => x.Quantity < Static_SettingsVariable.MinBetQuantiy(x.ChanceType)))
            {
                _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_LimitLow, Utility.ErrorSeverity.Warning);
                return;
            }

            if (_CardList.Where(d => d.Quantity > 0).ToList().Exists(x => x.Quantity > Static_SettingsVariable.MaxBetQuantiy(x.ChanceType)))
            {
                _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_LimitExceeded, Utility.ErrorSeverity.Warning);
                return;
            }

            // For an advance ticket GameID is sent as 0 and the draws go in GameIDLists sorted by
            // GameID. PostBetDetails pairs the returned ticket IDs with this list by index when
            // printing.
            var poObj = new TicketPost_Request
            {
                AccessCode = Static_RuntimeVariable.Common_Request.AccessCode,
                AuthToken = Static_RuntimeVariable.Common_Request.AuthToken,
                AutoClaim = Static_RuntimeVariable.Retailer_Data.AutoClaim,
                GameID = (AdvanceExist ? 0 : Static_RuntimeVariable.Draw_Data.GameID),
                GameTypeID = Static_RuntimeVariable.Draw_Data.GameTypeID,
                RetailerID = Static_RuntimeVariable.Retailer_Data.ID,
                Details = _CardList
                        .Where(x => x.Quantity > 0)
                        .ToList()
                        .Select(y => new TicketPost_Request.TicketDetails
                        { ChanceID = y.ChanceType, Item = y.Item, Point = y.Quantity })
                        .ToList(),
                TotalAmount = TotalAmount,
                GameIDLists = AdvanceExist ? advanceController.SelectedAdvance
                        .OrderBy(x => x.GameID)
                        .Select(item => new TicketPost_Request.GameIDList
                        { ID = item.GameID, DrawTime = item.DrawTime })
                        .ToList() : null

            };

            // Fresh TicketDetails objects are stored for Repeat, so the item renaming
            // PostBetDetails applies to poObj.Details before printing does not reach the repeat
            // data.
            Static_RuntimeVariable.RepeatCardData.Clear();
            Static_RuntimeVariable.RepeatCardData.AddRange(
                poObj.Details
                    .Select(p => new TicketPost_Request.TicketDetails
                    {
                        Item = p.Item,
                        ChanceID = p.ChanceID,
                        Point = p.Point
                    })
                    .ToList());

            // Buttons are disabled during the post; ButtonClick_Clear, which runs on a successful
            // post, switches them again through UpdateTotalText.
            PlayButtonVisibility(Static_Function.PlayButtonVisibility.AllDisableWithDouble);

            // Card_Joker writes its win text directly; the other games go through WinMsgChanging,
            // which also resets the label colours to black.
            if (Static_RuntimeVariable.SelectedGameType != GameType.Card_Joker)
            {
                WinMsgChanging(string.Empty);
            }
            else { txtWinPoint.text = string.Empty; }

            // A second tap while a post is still running ends here, after the buttons and repeat
            // data above have already been updated.
            if (_BetInProgress)
            {
                _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_BetInProgress, Utility.ErrorSeverity.Danger);
                return;
            }
            _BetInProgress = true;
            StartCoroutine(PostBetDetails(poObj, AdvanceExist));
        }

        /// <summary>
        /// Clears the board and also resets any advance draw selection.
        /// </summary>
        public void ButtonClick_Clear()
        {
            BoadClear();
            if (advanceController != null)
            {
                advanceController.ResetAdvance();
            }
        }
        /// <summary>
        /// Sets every card holding points back to zero and refreshes the total; it does nothing
        /// while input is locked.
        /// </summary>
        private void BoadClear()
        {
            if (Static_RuntimeVariable.LockUserInput)
            {
                return;
            }
            _CardList.Where(x => x.Quantity > 0).ToList().ForEach(x => x.SetQuantity(0));
            UpdateTotalText();
        }

        /// <summary>
        /// Erase mode is on only when the erase check button exists and is checked.
        /// </summary>
        public void ButtonClick_Erase()
        {
            if (Static_RuntimeVariable.LockUserInput)
            {
                return;
            }

            Static_RuntimeVariable.EraseModeEnabled = _EraseButton != null ? _EraseButton.IsChecked : false;
        }

        /// <summary>
        /// The argument is "count_chanceType": "5_1" puts the selected chip on 5 random cards of
        /// chance type 1 after zeroing that chance's existing bets.
        /// </summary>
        public void ButtonClick_Random(string RandomAndChance)
        {
            // The string is split before the lock check, so an argument without an underscore or
            // with non-numeric parts throws even while input is locked.
            var strA = RandomAndChance.Split('_');
            var ChanceType = Convert.ToInt32(strA[1]);
            var iRandom = Convert.ToInt32(strA[0]);

            if (Static_RuntimeVariable.LockUserInput)
            {
                return;
            }

            int selectedTab = 0;
            if (tabControl != null)
            {
                selectedTab = tabControl.selectedIndex;
            }

            // Chance type 3 is limited to the tab on screen, so both the clearing and the random
            // pick touch only that tab's cards.
            if (ChanceType == 3)
            {
                _CardList
                    .Where(x => x.Quantity > 0 && x.ChanceType == ChanceType && x.TabLocation == selectedTab)
                    .ToList()
                    .ForEach(x => x.SetQuantity(0));

                // Sorting by a new Guid per card shuffles the candidates; Take then keeps the
                // first iRandom of them, or all of them if fewer exist.
                _CardList
                    .Where(x => x.ChanceType == ChanceType && x.TabLocation == selectedTab)
                    .OrderBy(a => Guid.NewGuid())
                    .Take(iRandom)
                    .ToList()
                    .ForEach(b => b.SetQuantity(Static_RuntimeVariable.SelectedChip));
            }
            else
            {
                _CardList
                    .Where(x => x.Quantity > 0 && x.ChanceType == ChanceType)
                    .ToList()
                    .ForEach(x => x.SetQuantity(0));

                _CardList
                    .Where(x => x.ChanceType == ChanceType)
                    .OrderBy(a => Guid.NewGuid())
                    .Take(iRandom)
                    .ToList()
                    .ForEach(b => b.SetQuantity(Static_RuntimeVariable.SelectedChip));
            }

            UpdateTotalText();
        }

        /// <summary>
        /// The argument is "group_chanceType", with group one of l, h, o, e, r or b; the selected
        /// chip is added on top of each chosen card's current quantity. Any other group letter
        /// changes nothing but still refreshes the total.
        /// </summary>
        public void ButtonClick_EvenOdd_Left(string RandomAndChance)
        {
            var strA = RandomAndChance.Split('_');
            var ChanceType = Convert.ToInt32(strA[1]);

            if (strA[0] == "l" || strA[0] == "h" || strA[0] == "e" || strA[0] == "o" || strA[0] == "r" || strA[0] == "b")
            {
                // Low takes the first half of that chance's cards in list order: with 36 cards,
                // the first 18.
                if (strA[0] == "l") //Low
                {//Low = 1 to 18 = 36/2
                    _CardList
                        .Where(x => x.ChanceType == ChanceType)
                        .Take(_CardList.Where(d => d.ChanceType == ChanceType).ToList().Count / 2)
                        .ToList().ForEach(b => b.SetQuantity(b.Quantity + Static_RuntimeVariable.SelectedChip));
                }
                // High skips that first half of the chance's cards and then takes up to half of
                // the whole card list, so with 36 cards of the chance it reaches cards 19 to 36.
                if (strA[0] == "h") //High
                {//High = 1 to 18 = 36/2
                    _CardList
                        .Where(x => x.ChanceType == ChanceType)
                        .Skip(_CardList.Where(d => d.ChanceType == ChanceType).ToList().Count / 2)
                        .Take(_CardList.Count / 2)
                        .ToList()
                        .ForEach(b => b.SetQuantity(b.Quantity + Static_RuntimeVariable.SelectedChip));
                }
                // Odd and even count positions within the filtered list from zero: odd picks the
                // 2nd, 4th, 6th cards and even picks the 1st, 3rd, 5th.
                if (strA[0] == "o") //Odd
                {
                    _CardList
                        .Where(x => x.ChanceType == ChanceType)
                        .Where((c, i) => i % 2 != 0)
                        .ToList()
                        .ForEach(b => b.SetQuantity(b.Quantity + Static_RuntimeVariable.SelectedChip));
                }
                if (strA[0] == "e") //Even
                {
                    _CardList
                        .Where(x => x.ChanceType == ChanceType)
                        .Where((c, i) => i % 2 == 0)
                        .ToList()
                        .ForEach(b => b.SetQuantity(b.Quantity + Static_RuntimeVariable.SelectedChip));
                }
                // Red and black are picked by each card's customTag, not by position.
                if (strA[0] == "r") //Red
                {
                    _CardList
                        .Where(x => x.ChanceType == ChanceType)
                        .Where((c, i) => c.customTag == "r")
                        .ToList()
                        .ForEach(b => b.SetQuantity(b.Quantity + Static_RuntimeVariable.SelectedChip));
                }
                if (strA[0] == "b") //Black
                {
                    _CardList
                        .Where(x => x.ChanceType == ChanceType)
                        .Where((c, i) => c.customTag == "b")
                        .ToList()
                        .ForEach(b => b.SetQuantity(b.Quantity + Static_RuntimeVariable.SelectedChip));
                }
            }

            UpdateTotalText();
        }
        /// <summary>
        /// This is to Reduce the value 
        /// </summary>
        /// <param name="RandomAndChance"></param>
        public void ButtonClick_EvenOdd_Right(string RandomAndChance)
        {
            // Uses the same groups as ButtonClick_EvenOdd_Left but subtracts the selected chip;
            // the lowered value is passed to SetQuantity as it is, so how a result below zero is
            // handled rests with PlayCards.
            var strA = RandomAndChance.Split('_');
            var ChanceType = Convert.ToInt32(strA[1]);

            if (strA[0] == "l" || strA[0] == "h" || strA[0] == "e" || strA[0] == "o" || strA[0] == "r" || strA[0] == "b")
            {
                if (strA[0] == "l") //Low
                {//Low = 1 to 18 = 36/2
                    _CardList
                        .Where(x => x.ChanceType == ChanceType)
                        .Take(_CardList.Where(d => d.ChanceType == ChanceType).ToList().Count / 2)
                        .ToList().ForEach(b => b.SetQuantity(b.Quantity - Static_RuntimeVariable.SelectedChip));
                }
                if (strA[0] == "h") //High
                {//High = 1 to 18 = 36/2
                    _CardList
                        .Where(x => x.ChanceType == ChanceType)
                        .Skip(_CardList.Where(d => d.ChanceType == ChanceType).ToList().Count / 2)
                        .Take(_CardList.Count / 2)
                        .ToList()
                        .ForEach(b => b.SetQuantity(b.Quantity - Static_RuntimeVariable.SelectedChip));
                }
                if (strA[0] == "o") //Odd
                {
                    _CardList
                        .Where(x => x.ChanceType == ChanceType)
                        .Where((c, i) => i % 2 != 0)
                        .ToList()
                        .ForEach(b => b.SetQuantity(b.Quantity - Static_RuntimeVariable.SelectedChip));
                }
                if (strA[0] == "e") //Even
                {
                    _CardList
                        .Where(x => x.ChanceType == ChanceType)
                        .Where((c, i) => i % 2 == 0)
                        .ToList()
                        .ForEach(b => b.SetQuantity(b.Quantity - Static_RuntimeVariable.SelectedChip));
                }
                if (strA[0] == "r") //Red
                {
                    _CardList
                        .Where(x => x.ChanceType == ChanceType)
                        .Where((c, i) => c.customTag == "r")
                        .ToList()
                        .ForEach(b => b.SetQuantity(b.Quantity - Static_RuntimeVariable.SelectedChip));
                }
                if (strA[0] == "b") //Black
                {
                    _CardList
                        .Where(x => x.ChanceType == ChanceType)
                        .Where((c, i) => c.customTag == "b")
                        .ToList()
                        .ForEach(b => b.SetQuantity(b.Quantity - Static_RuntimeVariable.SelectedChip));
                }
            }

            UpdateTotalText();
        }

        /// <summary>
        /// Left click adds the selected chip to a whole row or column; the right-click version
        /// below subtracts it.
        /// </summary>
        public void ButtonClickLeft_SelectRowCol(string senderName)
        {
            RowColMultiValueChange(senderName, Static_RuntimeVariable.SelectedChip, Static_Function.MathAction.Add);
        }

        public void ButtonClickRight_SelectRowCol(string senderName)
        {
            RowColMultiValueChange(senderName, Static_RuntimeVariable.SelectedChip, Static_Function.MathAction.Substract);
        }

        /// <summary>
        /// senderName is "kind_index_chanceType": "r_3_1" selects row 3 of chance type 1, and any
        /// kind other than "r" selects a column. Fixed sets every chosen card to the value instead
        /// of adding or subtracting it.
        /// </summary>
        public void RowColMultiValueChange(string senderName, int value, Static_Function.MathAction action)
        {
            if (Static_RuntimeVariable.LockUserInput)
            {
                return;
            }

            var Dat = senderName.Split('_');
            bool IsRow = Dat[0] == "r";
            int? Index = Convert.ToInt32(Dat[1]);
            int? ChanceType = Convert.ToInt32(Dat[2]);
            int selectedTab = 0;
            if (tabControl != null)
            {
                selectedTab = tabControl.selectedIndex;
            }

            List<PlayCards> cardsToUpdate = new List<PlayCards>();

            // For chance type 3 in TripleTwist and Triple_Chance, only the tab on screen is
            // changed.
            if (ChanceType == 3 && (Static_RuntimeVariable.SelectedGameType == GameType.TripleTwist | Static_RuntimeVariable.SelectedGameType == GameType.Triple_Chance))
            {
                if (IsRow)
                {
                    cardsToUpdate = _CardList
                    .Where(a => a.RowPosition == Index && a.ChanceType == ChanceType && a.TabLocation == selectedTab)
                    .ToList();
                }
                else
                {
                    cardsToUpdate = _CardList
                    .Where(a => a.ColPosition == Index && a.ChanceType == ChanceType && a.TabLocation == selectedTab)
                    .ToList();
                }
            }
            else
            {
                // In the other cases the row or column is matched across all tabs.
                if (IsRow)
                {
                    cardsToUpdate = _CardList
                    .Where(a => a.RowPosition == Index && a.ChanceType == ChanceType)
                    .ToList();
                }
                else
                {
                    cardsToUpdate = _CardList
                    .Where(a => a.ColPosition == Index && a.ChanceType == ChanceType)
                    .ToList();
                }
            }

            switch (action)
            {
                case Static_Function.MathAction.Add:
                    cardsToUpdate.ForEach(b => b.SetQuantity(b.Quantity + value));
                    break;
                case Static_Function.MathAction.Substract:
                    cardsToUpdate.ForEach(b => b.SetQuantity(b.Quantity - value));
                    break;
                case Static_Function.MathAction.Fixed:
                    cardsToUpdate.ForEach(b => b.SetQuantity(value));
                    break;
                default:
                    break;
            }

            UpdateTotalText();
        }

        /// <summary>
        /// Doubles each card that holds points, so 25 becomes 50; cards at zero stay at zero.
        /// </summary>
        public void ButtonClick_Double()
        {
            if (Static_RuntimeVariable.LockUserInput)
            {
                return;
            }
            _CardList.Where(x => x.Quantity > 0).ToList().ForEach(x => x.SetQuantity(x.Quantity * 2));
            UpdateTotalText();
        }

        /// <summary>
        /// Sets, rather than adds, each stored card back to the points of the last bet, matching by
        /// Item and chance type together.
        /// </summary>
        public void ButtonClick_Repeat()
        {
            if (Static_RuntimeVariable.LockUserInput)
            {
                return;
            }

            Static_RuntimeVariable.RepeatCardData.ForEach(item =>
            {
                _CardList
                    .Where(x => x.Item == item.Item && x.ChanceType == item.ChanceID)
                    .FirstOrDefault().SetQuantity(Convert.ToInt32(item.Point));
            });
            UpdateTotalText();
        }

        /// <summary>
        /// Shows the board total multiplied by the number of selected advance draws: 50 points on 3
        /// draws shows 150 and passes 150 to the HealthBar.
        /// </summary>
        public void UpdateTotalText()
        {
            int quantityMultiply = Static_RuntimeVariable.AdvanceSelectedCount;
            int amountSum = _CardList.Sum(x => x.Quantity);

            if (quantityMultiply == 0)
            {
                _TotalPlacedText.text = amountSum.ToString();
                _HealthBar.RefreshBalance(amountSum);
            }
            else
            {
                _TotalPlacedText.text = (amountSum * quantityMultiply).ToString();
                _HealthBar.RefreshBalance(amountSum * quantityMultiply);
            }

            // Points on the board enable bet, clear and double; an empty board with a previous bet
            // stored enables only repeat; otherwise everything is disabled.
            if (amountSum > 0)
            {
                PlayButtonVisibility(Static_Function.PlayButtonVisibility.AllEnableWithDouble);
            }
            else if (Static_RuntimeVariable.RepeatCardData.Count > 0)
            {
                PlayButtonVisibility(Static_Function.PlayButtonVisibility.OnlyRepeatEnable);
            }
            else
            {
                PlayButtonVisibility(Static_Function.PlayButtonVisibility.AllDisableWithRepeat);
            }
        }
        #endregion

        #region --Fetch Function--
        /// <summary>
        /// This function will use to get the Game Details and last draw values.
        /// </summary>
        /// <referencefrom>This is called from start function</referencefrom>
        private IEnumerator GetDrawtimeDetails(bool FirstTimeRun)
        {
            //Transforming to Byte Code
            var jsonPO = JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request);
            // The shared request object is sent as a UTF-8 JSON body on a GET; the same pattern is
            // used by the other fetches in this class.
            byte[] postData = new UTF8Encoding().GetBytes(jsonPO);

            //sending request
            string PostString = string.Format(Static_ServiceVariable.ServiceURL_GetGameDetails, FirstTimeRun);
            // FirstTimeRun is formatted into the service URL, so the server also learns whether
            // this is the scene's first fetch.
            using (UnityWebRequest www = UnityWebRequest.Get(PostString))
            {
                www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
                www.downloadHandler = new DownloadHandlerBuffer();
                www.uploadHandler = new UploadHandlerRaw(postData);
                www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
                yield return www.SendWebRequest();
                // A null error means the request completed, but the reply's Status still decides
                // whether a draw was received.
                if (www.error == null)
                {
                    var DrawTimeResult = JsonConvert.DeserializeObject<GetGameDetails_Response>(www.downloadHandler.text);
                    if (DrawTimeResult.Status)
                    {
                        // The new GameID is copied into Common_Request, which the result,
                        // pre-result, temp result and claim requests serialize, so they all refer
                        // to this draw.
                        Static_RuntimeVariable.Draw_Data = DrawTimeResult;
                        Static_RuntimeVariable.Common_Request.GameID = DrawTimeResult.GameID;

                        if (!ManualSpinGame)
                        {
                            // In manual spin games no countdown runs. When the retailer's
                            // ShowAllDraw is off the timer is given twice the draw's TimeSpan.
                            _HealthBar.StartTimer(
                        Static_RuntimeVariable.Draw_Data.DrawTime,
                        Static_RuntimeVariable.Draw_Data.CurrentTime,
                        Static_RuntimeVariable.Retailer_Data.ShowAllDraw ?
                        Static_RuntimeVariable.Draw_Data.TimeSpan
                        : Static_RuntimeVariable.Draw_Data.TimeSpan * 2);
                        }
                        

                        // From here on the scene is reset for a new round: prompt shown, pending
                        // amount zeroed, erase mode off and any leftover board points cleared.
                        _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_PlaceYourBetPlz, Utility.ErrorSeverity.Info);
                        _HealthBar.RefreshBalance(0);

                        if (_EraseButton != null) { _EraseButton.IsChecked = false; }

                        //Clear Board for Next Game
                        if (_CardList.Exists(x => x.Quantity > 0))
                        {
                            _CardList.Where(x => x.Quantity > 0).ToList().ForEach(x => x.SetQuantity(0));
                            UpdateTotalText();
                        }

                        // Old results are refreshed on every draw load; the flag only controls
                        // whether the roulette wheel takes the last result.
                        RefreshOldResultList(FirstTimeRun);
                        // For LCard a temporary result is fetched as well, so the deal window can
                        // show its centre card before the real result comes in.
                        if (Static_RuntimeVariable.SelectedGameType == GameType.LCard)
                        {
                            StartCoroutine(GetTempResult(Static_RuntimeVariable.Common_Request));
                        }

                        //Draw Detail is available, so everything set and enable the Screen
                        Static_RuntimeVariable.LockUserInput = false;
                        // Input is unlocked only after the new draw is stored, so no bet can be
                        // placed against the previous GameID.
                        PlayButtonVisibility(Static_Function.PlayButtonVisibility.AllDisableWithRepeat);
                        InfoButton.interactable = true;
                        AdvanceButton.interactable = true;
                    }
                    else
                    {
                        // A reply with a failed Status uses the Server category, which reloads the
                        // current scene.
                        _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_UnableToGetDrawDetails, Static_FixedVariable.Error_Code_UnableToGetDrawDetails, Utility.ErrorSeverity.Warning, "Reload", Utility.ErrorCategory.Server);
                    }
                }
                else if (www.isNetworkError)
                {
                    // A network error uses the Ethernet category, which OnSystemError_Handler maps
                    // to the login scene; other request errors reload the current scene.
                    _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Danger, "Login", Utility.ErrorCategory.Ethernet);
                }
                else
                {
                    _ErrorDialog.ShowError(Static_FixedVariable.Message_TicketPostError, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Warning, "Reload", Utility.ErrorCategory.Server);
                }
            }
        }

        /// <summary>
        /// Posts the ticket or manual spin request and handles the reply: a manual spin stores the
        /// result and deals it, and a normal ticket updates the balance, clears the board and
        /// prints one ticket per returned ticket ID.
        /// </summary>
        private IEnumerator PostBetDetails(TicketPost_Request objReqData, bool advanceExist)
        {
            //Transforming to Byte Code
            var jsonPO = JsonConvert.SerializeObject(objReqData);

            // The advance service takes priority over manual spin; because ButtonClick_ManualSpin
            // passes false for advanceExist, manual spins always reach the manual spin service.
            string PostString = string.Empty;
            if (advanceExist)
            {
                PostString = Static_ServiceVariable.ServiceURL_TicketPostAdvance;
            }
            else if (ManualSpinGame)
            {
                PostString = Static_ServiceVariable.ServiceURL_ManualSpin;
            }
            else
            {
                PostString = Static_ServiceVariable.ServiceURL_TicketPost;
            }


            //sending request
            using (UnityWebRequest www = UnityWebRequest.Post(PostString, jsonPO))
            {
                // UnityWebRequest.Post form-encodes the string it is given; replacing the upload
                // handler sends the raw JSON bytes instead.
                www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
                www.downloadHandler = new DownloadHandlerBuffer();
                byte[] postData = new UTF8Encoding().GetBytes(jsonPO);
                www.uploadHandler = new UploadHandlerRaw(postData);
                www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
                yield return www.SendWebRequest();
                if (www.error == null)
                {
                    if (ManualSpinGame)
                    {
                        // The manual spin reply is turned into a GetResult_Response, so the
                        // spin-completed logic reads it the same way as a timer-driven result.
                        var spinResult = JsonConvert.DeserializeObject<ManualSpin_Response>(www.downloadHandler.text);
                        if (spinResult.Status)
                        {
                            Static_RuntimeVariable.Result_Data = new GetResult_Response()
                            {
                                Result = spinResult.Result,
                                GameID = spinResult.GameID,
                                JackpotMultiply = spinResult.JackpotMultiply,
                                Balance = Convert.ToDouble(spinResult.Balance),
                                WinPoint = spinResult.WinPoint
                            };
                            // LCard skips Event_OnTimer_StartSpin when the spin is requested, so
                            // its pre-spin starts here, just before the result is dealt.
                            if (ABOnlySpinWindow != null && Static_RuntimeVariable.SelectedGameType == GameType.LCard)
                            {
                                ABOnlySpinWindow.StartPreSpin();
                            }
                            DealResult();
                        }
                        else
                        {
                            // A spin already started ends on the empty result and reloads the draw;
                            // LCard starts none, so its input is unlocked here.
                            Static_RuntimeVariable.Result_Data_clear();
                            if (Static_RuntimeVariable.SelectedGameType == GameType.LCard)
                            {
                                Static_RuntimeVariable.LockUserInput = false;
                            }
                            _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_TicketPostError + spinResult.Message, Utility.ErrorSeverity.Danger);
                        }
                    }
                    else
                    {
                        var postResult = JsonConvert.DeserializeObject<TicketPost_Response>(www.downloadHandler.text);
                        if (postResult.Status)
                        {
                            // Clearing the board also resets advance selections and refreshes the
                            // buttons; the balance from the reply then replaces the local one.
                            ButtonClick_Clear();
                            Static_RuntimeVariable.Retailer_Data.Balance = postResult.Balance;
                            _HealthBar.RefreshBalance(0);
                            if (_EraseButton != null) { _EraseButton.IsChecked = false; }

                            // Advance tickets report how many tickets were created; single tickets
                            // report the ticket ID.
                            _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_TicketPostSucceded + (advanceExist ? " Count#" + postResult.TicketIDList.Count : postResult.TicketID.ToString()), Utility.ErrorSeverity.Info);

                            #region --Print Ticket--
                            bool removeHorseName = true;
                            // For LCHorse each printed item becomes "item-name", and
                            // removeHorseName is passed as false to the printer.
                            if (Static_RuntimeVariable.SelectedGameType == GameType.LCHorse)
                            {
                                //Send Horse name to Printer
                                objReqData.Details.ForEach(x => { x.Item = x.Item + "-" + Static_Function.GetHorseNameByResult(x.Item); });
                                removeHorseName = false;
                            }

                            // For Andar_Bahar the board name for each chance is put in front of
                            // the item before printing.
                            if (Static_RuntimeVariable.SelectedGameType == GameType.Andar_Bahar)
                            {
                                //Send Board name to Printer
                                objReqData.Details.ForEach(x => { x.Item = Static_Function.GetBoardNameByChance(x.ChanceID) + x.Item; });
                            }

                            if (advanceExist)
                            {
                                // One ticket is printed per returned ID, taking draw ID and draw
                                // time from the same index of GameIDLists, which ButtonClick_Bet
                                // sorted by GameID.
                                for (int i = 0; i < postResult.TicketIDList.Count; i++)
                                {
                                    var TID = postResult.TicketIDList[i];
                                    var DID = objReqData.GameIDLists[i].ID;
                                    var DTI = objReqData.GameIDLists[i].DrawTime;
                                    // Any exception thrown while printing is caught and ignored,
                                    // so the loop moves on to the next ticket and the bet is still
                                    // treated as posted.
                                    try
                                    {
                                        if (printController != null)
                                        {
                                            printController.PrintTicket(
                                            Static_RuntimeVariable.Draw_Data.GameName,
                                            DID,
                                            DTI,
                                            postResult.TicketTime,
                                            objReqData.TotalAmount,
                                            objReqData.Details,
                                            TID.ToString(),
                                            false, removeHorseName,
                                            (Static.GameType)objReqData.GameTypeID);
                                        }
                                    }
                                    catch (Exception) { }
                                }
                            }
                            else
                            {
                                try
                                {
                                    if (printController != null)
                                    {
                                        printController.PrintTicket(
                                        Static_RuntimeVariable.Draw_Data.GameName,
                                        Static_RuntimeVariable.Draw_Data.GameID,
                                        Static_RuntimeVariable.Draw_Data.DrawTime,
                                        postResult.TicketTime,
                                        objReqData.TotalAmount,
                                        objReqData.Details,
                                        postResult.TicketID.ToString(),
                                        false, removeHorseName,
                                        (Static.GameType)objReqData.GameTypeID);
                                    }
                                }
                                catch (Exception) { }
                            }
                            #endregion
                        }
                        else
                        {
                            // A failed Status leaves the board and balance as they are and shows
                            // the server's message.
                            _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_TicketPostError + postResult.Message, Utility.ErrorSeverity.Danger);
                        }
                    }
                }
                else if (www.isNetworkError)
                {
                    _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Danger, "Login", Utility.ErrorCategory.Ethernet);
                }
                else
                {
                    _ErrorDialog.ShowError(Static_FixedVariable.Message_TicketPostError, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Warning, "Reload", Utility.ErrorCategory.Server);
                }
                // Runs after every finished request, success or error, so a new bet can be placed.
                _BetInProgress = false;
            }
        }

        #endregion


        /// <summary>
        /// Marks the animator of each chip whose value matches as selected and clears the rest,
        /// then stores the value the board actions place.
        /// </summary>
        void ChipChange(int value)
        {
            var Chips = FindObjectsOfType<CasinoChip>();
            foreach (var item in Chips)
            {
                if (item.ChipValue == value)
                {
                    item.GetComponent<Animator>().SetBool("Selected", true);
                }
                else
                {
                    item.GetComponent<Animator>().SetBool("Selected", false);
                }
            }
            Static_RuntimeVariable.SelectedChip = value;
        }


        /// <summary>
        /// This Function to Reload Old Pass
        /// </summary>
        void RefreshOldResultList(bool FirstTimeRun)
        {
            // Without an old result list nothing is refreshed, including the wheel, ball and
            // preview.
            if (Static_RuntimeVariable.Draw_Data.OldResultList == null)
            {
                return;
            }

            var rCount = Static_RuntimeVariable.Draw_Data.OldResultList.Count;
            // Each display slot takes the result at its own index: with 5 slots and 3 results,
            // slots 0 to 2 are filled and slots 3 and 4 are blanked.
            for (int i = 0, len = _OldResultList.Length; i < len; ++i)
            {
                if (i + 1 <= rCount)
                {
                    var obj = Static_RuntimeVariable.Draw_Data.OldResultList[i];
                    // With ShowAllDraw off the draw time shows hours, minutes and AM/PM; with it
                    // on, hours, minutes and seconds.
                    if (!Static_RuntimeVariable.Retailer_Data.ShowAllDraw)
                    {
                        _OldResultList[i].ShowResult
                            (obj.Result, obj.DrawTime.ToString("hh:mm tt"), obj.Multiply);
                    }
                    else
                    {
                        _OldResultList[i].ShowResult
                            (obj.Result, obj.DrawTime.ToString("hh:mm:ss"), obj.Multiply);
                    }
                }
                else
                {
                    _OldResultList[i].ShowResult
                       ("", "", "");
                }
            }

            if (_ResultWheel != null && Static_RuntimeVariable.Draw_Data.OldResultList.Count > 0)
            {
                // The four roulette types set the wheel's last result only on the first run; every
                // other game with a wheel sets it on each draw load.
                if (Static_RuntimeVariable.SelectedGameType == GameType.Amerikan_Roulette
                    || Static_RuntimeVariable.SelectedGameType == GameType.European_Roulette
                    || Static_RuntimeVariable.SelectedGameType == GameType.Mini_Roulette
                    || Static_RuntimeVariable.SelectedGameType == GameType.RouletteSpin)
                {
                    if (FirstTimeRun)
                    {
                        _ResultWheel.SetLastResult(Static_RuntimeVariable.Draw_Data.OldResultList[0].Result, Static_RuntimeVariable.Draw_Data.OldResultList[0].Multiply);
                    }
                }
                else
                {
                    _ResultWheel.SetLastResult(Static_RuntimeVariable.Draw_Data.OldResultList[0].Result, Static_RuntimeVariable.Draw_Data.OldResultList[0].Multiply);
                }
            }

            //When there is result, passing to ball replay
            if (_BallSphere != null && Static_RuntimeVariable.Draw_Data.OldResultList.Count > 0)
            {
                // The ball sphere gets the first result with its multiplier on each draw load.
                _BallSphere.SetLastResult(Static_RuntimeVariable.Draw_Data.OldResultList[0].Result, Static_RuntimeVariable.Draw_Data.OldResultList[0].Multiply);
            }

            //Notify Preview about result
            if (LastResultPreview != null)
            {
                // An empty list hides the preview instead of leaving a stale result on screen.
                if (Static_RuntimeVariable.Draw_Data.OldResultList.Count > 0)
                {
                    LastResultPreview.PreviewResult(
                        Static_RuntimeVariable.Draw_Data.OldResultList[0].Result
                        , Static_RuntimeVariable.Draw_Data.OldResultList[0].Multiply
                        , Static_RuntimeVariable.Draw_Data.OldResultList[0].DrawTime);
                }
                else
                {
                    LastResultPreview.HidePreview();
                }
            }
        }

        /// <summary>
        /// Ends a round: stops the light and ball, takes the new balance, plays win or result
        /// animations, shows the win amount, then starts HideResultWindow, which loads the next
        /// draw.
        /// </summary>
        public override void Event_OnResultSpinCompleted()
        {
            if (lightBulb != null)
            {
                // The bulb's Play flag is the same one Event_OnTimer_StartSpin sets to true.
                lightBulb?.SetBool("Play", false);
            }

            if (_BallSphere != null)
            {
                _BallSphere.StopSpin(Static_RuntimeVariable.Result_Data.Result, Static_RuntimeVariable.Result_Data.JackpotMultiply);
            }

            // The balance from the result is taken only when a result string exists, so an empty
            // or cleared result keeps the stored balance.
            if (!string.IsNullOrEmpty(Static_RuntimeVariable.Result_Data.Result))
            {
                Static_RuntimeVariable.Retailer_Data.Balance = (decimal)Static_RuntimeVariable.Result_Data.Balance;
            }
            //Updating Balance
            _HealthBar.RefreshBalance(0);

            if (_EraseButton != null) { _EraseButton.IsChecked = false; }

            #region --Winning Animation Setup--
            // Card_Joker shows the win box for any win point of zero or more; the block below
            // shows it again when the win is above zero.
            if (Static_RuntimeVariable.SelectedGameType == GameType.Card_Joker && Static_RuntimeVariable.Result_Data.WinPoint >= 0)
            {
                _WinMsgBox.ShowWinMsg(Static_RuntimeVariable.Result_Data.WinPoint.ToString());
            }

            if (Static_RuntimeVariable.Result_Data.WinPoint > 0)
            {
                if (tabControl != null)
                {
                    // The view switches to the tab holding the card whose Item equals the result.
                    var selectedTab = _CardList
                        .Where(x => x.Item == Static_RuntimeVariable.Result_Data.Result)
                        .FirstOrDefault().TabLocation;

                    tabControl.ButtonMouseClick(selectedTab);
                }


                // Static_ResultList picks the cards that match the result for this game type; they
                // play the winner animation here and the plain result animation when nothing was
                // won.
                Static_ResultList.SearchWinningCards(Static_RuntimeVariable.SelectedGameType, _CardList, Static_RuntimeVariable.Result_Data.Result)
                    .ForEach(x => x.Animate_Winner());

                _WinMsgBox.ShowWinMsg(Static_RuntimeVariable.Result_Data.WinPoint.ToString());

                if (_BallSphere != null)
                {
                    // A win of 500 points or more plays the big-win animation on the ball sphere;
                    // smaller wins play the normal one.
                    if (Static_RuntimeVariable.Result_Data.WinPoint >= 500)
                    {
                        //Jackpot
                        _BallSphere.Animate_BigWin();
                    }
                    else
                    {
                        _BallSphere.Animate_Win();
                    }
                }
            }
            else
            {
                if (tabControl != null)
                {
                    var selectedTab = _CardList
                        .Where(x => x.Item == Static_RuntimeVariable.Result_Data.Result)
                        .FirstOrDefault().TabLocation;

                    tabControl.ButtonMouseClick(selectedTab);
                }

                Static_ResultList.SearchWinningCards(Static_RuntimeVariable.SelectedGameType, _CardList, Static_RuntimeVariable.Result_Data.Result)
                    .ForEach(x => x.Animate_Result());

                if (_BallSphere != null)
                {
                    _BallSphere.Animate_Fire();
                }
            }
            #endregion

            #region --Win Indication Lable--
            // The win label shows the amount in green, or is blanked and set to black when the
            // amount is "0".
            if (Static_RuntimeVariable.SelectedGameType != GameType.Card_Joker)
            {
                WinMsgChanging(Static_RuntimeVariable.Result_Data.WinPoint.ToString());
            }
            else
            {
                txtWinPoint.text = Static_RuntimeVariable.Result_Data.WinPoint.ToString();
            }
            #endregion

            #region --Result Window Close--
            // Resetting the trigger first clears any "start" still pending from earlier, so the
            // animator receives exactly one.
            if (_ResultStageAnimator != null) { _ResultStageAnimator.ResetTrigger("start"); }
            if (_ResultStageAnimator != null) { _ResultStageAnimator.SetTrigger("start"); }
            //Actvating BlueIndicator
            if (_IndicatorAnimation != null)
            {
                // The indicator stays on until the next Event_OnTimer_StartSpin turns it off.
                _IndicatorAnimation.gameObject.SetActive(true);
                _IndicatorAnimation.SetTrigger("blink");
            }
            #endregion

            //Wait for winning announement
            StartCoroutine(HideResultWindow(WaitTimeForNextDraw));

            #region --Disable Unwanted features--
            // Info and Advance are re-enabled here, having been disabled at no-more-bet time.
            if (InfoButton != null)
            {
                InfoButton.interactable = true;
            }

            if (AdvanceButton != null)
            {
                AdvanceButton.interactable = true;
            }
            #endregion
        }

        /// <summary>
        /// After the wait, the next draw is fetched with FirstTimeRun false, which clears the
        /// board, resets buttons and unlocks input.
        /// </summary>
        IEnumerator HideResultWindow(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            if (_ResultWindow != null) { _ResultWindow.SetActive(false); }

            //Getting Next Draw After Congo Show has been Completed.
            StartCoroutine(GetDrawtimeDetails(false));
        }

        /// <summary>
        /// Stops the ball and shows an error with the Server category, so its action reloads the
        /// scene.
        /// </summary>
        public override void Event_OnNoResultFoundError()
        {
            if (_BallSphere != null)
            {
                _BallSphere.RotateBall = false;
            }
            _ErrorDialog.ShowError(Static_FixedVariable.Message_TicketPostError, Static_FixedVariable.Message_TicketPostError, Utility.ErrorSeverity.Warning, "Reload", Utility.ErrorCategory.Server);
        }

        public override void Event_OnTimer_LastChance()
        {
            _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_LastChance, Utility.ErrorSeverity.Info);
        }

        /// <summary>
        /// Betting closes: with AutoBet a board holding points is submitted, without it the board
        /// is cleared; then input is locked, repeat data dropped and Info and Advance disabled
        /// until the round ends.
        /// </summary>
        public override void Event_OnTimer_NoMoreBet()
        {
            if (Static_RuntimeVariable.Retailer_Data.AutoBet)
            {
                if (_CardList.Where(x => x.Quantity > 0).Sum(s => s.Quantity) > 0)
                {
                    // This call comes before LockUserInput is set further down, so the lock check
                    // at the top of ButtonClick_Bet lets it through; the other bet checks still
                    // apply.
                    ButtonClick_Bet();
                }
                else
                {
                    var popData = Static_FixedVariable.Message_NoMoreBet;
                    _PopupMessageBox.ShowPopup(popData, Utility.ErrorSeverity.Warning);
                }
            }
            else
            {
                if (_CardList.Where(x => x.Quantity > 0).Sum(s => s.Quantity) > 0)
                {
                    // Bets that were placed but not submitted are discarded when betting closes.
                    BoadClear(); 
                }
                else
                {
                    var popData = Static_FixedVariable.Message_NoMoreBet;
                    _PopupMessageBox.ShowPopup(popData, Utility.ErrorSeverity.Warning);
                }
            }

            // Hides the roulette ball and resets the LCAB cards before the next spin starts.
            if (_ResultWheel != null)
            {
                _ResultWheel.HideRouletteBall();
            }

            if (FunABResultWindow != null && Static_RuntimeVariable.SelectedGameType == GameType.LCAB)
            {
                FunABResultWindow.ResetCards();
            }

            // Repeat data is dropped here, so after this point Repeat can only bring back the bet
            // posted in this round.
            Static_RuntimeVariable.RepeatCardData.Clear();
            // Stays locked until GetDrawtimeDetails succeeds for the next draw.
            Static_RuntimeVariable.LockUserInput = true;

            if (Static_RuntimeVariable.SelectedGameType != GameType.Card_Joker)
            {
                WinMsgChanging(string.Empty);
            }
            else { txtWinPoint.text = string.Empty; }

            PlayButtonVisibility(Static_Function.PlayButtonVisibility.AllDisableWithRepeat);

            InfoButton.interactable = false;
            AdvanceButton.interactable = false;
        }

        /// <summary>
        /// Starts the first of two result requests; Result_Data is set to null first, so a value
        /// from an earlier round is not reused.
        /// </summary>
        public override void Event_OnTimer_CollectResult()
        {
            // GameID 0 means no draw is loaded, so no result is requested.
            if (Static_RuntimeVariable.Draw_Data.GameID != 0)
            {
                Static_RuntimeVariable.Result_Data = null;
                StartCoroutine(GetPreResult());
            }
        }

        /// <summary>
        /// Starts the second result request, which stores the result and hands it to the deal
        /// windows.
        /// </summary>
        public override void Event_OnTimer_CollectResultSecond()
        {
            if (Static_RuntimeVariable.Draw_Data.GameID != 0)
            {
                StartCoroutine(GetCurrentResult());
            }
        }

        /// <summary>
        /// This function will use to get the Game current result.
        /// </summary>
        /// <referencefrom>This is called from DrawTime finished</referencefrom>
        private IEnumerator GetCurrentResult()
        {
            //Transforming to Byte Code
            var jsonPO = JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request);
            // Sends Common_Request, whose GameID was set by the last draw fetch, so the result is
            // fetched for that draw.
            byte[] postData = new UTF8Encoding().GetBytes(jsonPO);

            //sending request
            string PostString = Static_ServiceVariable.ServiceURL_GetResult;
            using (UnityWebRequest www = UnityWebRequest.Get(PostString))
            {
                www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
                www.downloadHandler = new DownloadHandlerBuffer();
                www.uploadHandler = new UploadHandlerRaw(postData);
                www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
                yield return www.SendWebRequest();
                if (www.error == null)
                {
                    var GetResult = JsonConvert.DeserializeObject<GetResult_Response>(www.downloadHandler.text);
                    // A failed Status clears Result_Data instead of keeping the pre-result, and
                    // DealResult still runs with the cleared data.
                    if (GetResult.Status)
                    {
                        Static_RuntimeVariable.Result_Data = GetResult;
                    }
                    else
                    {
                        Static_RuntimeVariable.Result_Data_clear();
                    }
                    DealResult();
                }
                else if (www.result == UnityWebRequest.Result.ConnectionError)
                {
                    _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Danger, "Login", Utility.ErrorCategory.Ethernet);
                }
                else
                {
                    _ErrorDialog.ShowError(Static_FixedVariable.Message_TicketPostError, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Warning, "Reload", Utility.ErrorCategory.Server);
                }
            }
        }

        /// <summary>
        /// Hands the result to the card dealing windows, which started their pre-spin at the draw,
        /// and starts their deal.
        /// </summary>
        private void DealResult()
        {
            // Only LCAB and LCard have deal windows; for other game types this does nothing.
            if (FunABResultWindow != null && Static_RuntimeVariable.SelectedGameType == GameType.LCAB)
            {
                FunABResultWindow.SetResult(Static_RuntimeVariable.Result_Data.Result);
                FunABResultWindow.StartSpin();
            }

            if (ABOnlySpinWindow != null && Static_RuntimeVariable.SelectedGameType == GameType.LCard)
            {
                ABOnlySpinWindow.SetResult(Static_RuntimeVariable.Result_Data.Result);
                ABOnlySpinWindow.StartSpin();
            }
        }

        /// <summary>
        /// This function will use to get the Pre-Game result.
        /// </summary>
        /// <referencefrom>This is called from Some time BEFORE result snapt</referencefrom>
        private IEnumerator GetPreResult()
        {
            //Transforming to Byte Code
            var jsonPO = JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request);
            // Fetches the result before the spin ends and only stores it; DealResult is not called
            // here.
            byte[] postData = new UTF8Encoding().GetBytes(jsonPO);

            //sending request
            string PostString = string.Format(Static_ServiceVariable.ServiceURL_GetPreResult,
                Static_RuntimeVariable.Retailer_Data.ShowJackpot);
            // The retailer's ShowJackpot setting is formatted into the URL.
            using (UnityWebRequest www = UnityWebRequest.Get(PostString))
            {
                www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
                www.downloadHandler = new DownloadHandlerBuffer();
                www.uploadHandler = new UploadHandlerRaw(postData);
                www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
                yield return www.SendWebRequest();
                if (www.error == null)
                {
                    var GetResult = JsonConvert.DeserializeObject<GetResult_Response>(www.downloadHandler.text);
                    if (GetResult.Status)
                    {
                        Static_RuntimeVariable.Result_Data = GetResult;
                    }
                    else
                    {
                        Static_RuntimeVariable.Result_Data_clear();
                    }
                    Debug.Log("pre result received : " + Static_RuntimeVariable.Result_Data.Result);
                }
                else if (www.result == UnityWebRequest.Result.ConnectionError)
                {
                    _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Danger, "Login", Utility.ErrorCategory.Ethernet);
                }
                else
                {
                    _ErrorDialog.ShowError(Static_FixedVariable.Message_TicketPostError, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Warning, "Reload", Utility.ErrorCategory.Server);
                }
            }
        }

        /// <summary>
        /// Opens the result visuals and starts every spin element that is assigned.
        /// ButtonClick_ManualSpin also calls it directly for every game type except LCard.
        /// </summary>
        public override void Event_OnTimer_StartSpin()
        {
            if (_ResultWindow != null)
            {
                _ResultWindow.SetActive(true);
            }

            if (_ResultWheel != null)
            {
                _ResultWheel.StartSpin();
            }

            if (FunABResultWindow != null && Static_RuntimeVariable.SelectedGameType == GameType.LCAB)
            {
                FunABResultWindow.StartPreSpin();
            }

            if (ABOnlySpinWindow != null && Static_RuntimeVariable.SelectedGameType == GameType.LCard)
            {
                ABOnlySpinWindow.StartPreSpin();
            }

            if (HorseRaceWindow != null)
            {
                HorseRaceWindow.StartRace();
            }

            if (lightBulb != null)
            {
                lightBulb.SetBool("Play", true);
            }

            if (_BallSphere != null)
            {
                // Any earlier result is cleared from the ball sphere before the new spin starts.
                _BallSphere.ClearResult();
            }
            if (_BallSphere != null)
            {
                _BallSphere.StartSpin();
            }

            //Closing BlueIndicator from Previous Round
            if (_IndicatorAnimation != null)
            {
                // Turns off the indicator the previous round's spin-completed event switched on.
                _IndicatorAnimation.gameObject.SetActive(false);
            }

            //Notify Preview that result score
            if (LastResultPreview != null)
            {
                LastResultPreview.HidePreview();
            }
        }

        public override void Event_OnTimer_StartNextDraw()
        {

        }

        #region --Error Handling--
        /// <summary>
        /// This Function will handle all OSD Dialog System while error happens
        /// </summary>
        /// <param name="errorCategory">Use to get Error Category</param>
        public void OnSystemError_Handler(Utility.ErrorCategory errorCategory)
        {
            // Ethernet loads the login scene, and Server and Danger reload the current scene;
            // every other category only closes the dialog.
            switch (errorCategory)
            {
                case Utility.ErrorCategory.Ethernet:
                    SceneManager.LoadScene(Static_FixedVariable.SceneName_Login);
                    break;
                case Utility.ErrorCategory.Server:
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    break;
                case Utility.ErrorCategory.Danger:
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    break;
                case Utility.ErrorCategory.Warning:
                    break;
                case Utility.ErrorCategory.Printer:
                    break;
                case Utility.ErrorCategory.Password:
                    break;
                case Utility.ErrorCategory.Update:
                    break;
                case Utility.ErrorCategory.Gift:
                    break;
                case Utility.ErrorCategory.Settings:
                    break;
                default:
                    break;
            }
            // SceneManager.LoadScene finishes loading on a later frame, so the dialog is still
            // open and gets closed here in every case.
            _ErrorDialog.CloseError();
        }
        #endregion

        /// <summary>
        /// Leaving the game scene is blocked while input is locked, that is, between no-more-bet
        /// and the next draw load.
        /// </summary>
        public void Event_BackToSelectionScene()
        {
            if (Static_RuntimeVariable.LockUserInput)
            {
                return;
            }
            SceneManager.LoadScene(Static_FixedVariable.SceneName_GameSelection);
        }

        public void ToolsBtnClick_Ticket()
        {
            if (Static_RuntimeVariable.LockUserInput)
            {
                return;
            }
            SceneManager.LoadScene(Static_FixedVariable.SceneName_TicketDetails);
        }

        public void ToolsBtnClick_Settings()
        {
            if (Static_RuntimeVariable.LockUserInput)
            {
                return;
            }
            // The flag tells the settings scene that it was opened from a game and not from the
            // lobby.
            Static_RuntimeVariable.SettingsFromLobby = false;
            SceneManager.LoadScene(Static_FixedVariable.SceneName_Settings);
        }

        public void ToolsBtnClick_Log()
        {
            if (Static_RuntimeVariable.LockUserInput)
            {
                return;
            }
            SceneManager.LoadScene(Static_FixedVariable.SceneName_LogReport);
        }

        public void ToolsBtnClick_Password()
        {
            if (Static_RuntimeVariable.LockUserInput)
            {
                return;
            }
            // As with settings, the password scene is told it was opened from a game.
            Static_RuntimeVariable.ChangePassFromLobby = false;
            SceneManager.LoadScene(Static_FixedVariable.SceneName_ChangePassword);
        }

        /// <summary>
        /// Opens the same ticket details scene as ToolsBtnClick_Ticket.
        /// </summary>
        public void ToolsBtnClick_Reports()
        {
            if (Static_RuntimeVariable.LockUserInput)
            {
                return;
            }
            SceneManager.LoadScene(Static_FixedVariable.SceneName_TicketDetails);
        }

        public void ToolsBtnClick_Claim()
        {
            if (Static_RuntimeVariable.LockUserInput)
            {
                return;
            }
            // Only a parsable, non-zero ticket number is sent; leading and trailing spaces are
            // trimmed first.
            if (int.TryParse(_txtTicketNo.text.Trim(), out int CliamID) && CliamID != 0)
            {
                StartCoroutine(ClaimTicket(CliamID));
                _txtTicketNo.text = "";
            }
            else
            {
                _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_ClaimNotFound, Utility.ErrorSeverity.Warning);
                _txtTicketNo.text = "";
            }
        }

        /// <summary>
        /// Works as a toggle: when the advance panel is already active its selection is reset,
        /// otherwise it is shown and its data refreshed.
        /// </summary>
        public void ButtonClick_Advance()
        {
            if (Static_RuntimeVariable.LockUserInput)
            {
                return;
            }

            if (advanceController == null)
            {
                return;
            }

            if (advanceController.gameObject.activeInHierarchy)
            {
                advanceController.ResetAdvance();
                return;
            }
            else
            {
                advanceController.gameObject.SetActive(true);
                advanceController.RefreshData();
            }
        }

        /// <summary>
        /// Posts the board as a manual spin. It does not check the HealthBar's bet window or
        /// advance draws, and it locks input until the result round ends.
        /// </summary>
        public void ButtonClick_ManualSpin()
        {
            if (!ManualSpinGame)
            {
                return;
            }

            if (Static_RuntimeVariable.LockUserInput)
            {
                return;
            }

            #region -- Check before Send--
            int TotalAmount = _CardList.Where(x => x.Quantity > 0).Sum(s => s.Quantity);

            if (TotalAmount < 1)
            {
                _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_PlaceYourBetPlz, Utility.ErrorSeverity.Warning);
                return;
            }

            // The single-item rule is read from the first card in the list and applies to the
            // whole board.
            if (_CardList.FirstOrDefault().RestrictToSingleItem)
            {
                if (_CardList.Where(x => x.Quantity > 0).ToList().Count > 1)
                {
                    _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_SingleItemAllowed, Utility.ErrorSeverity.Warning);
                    return;
                }
            }

            if (_CardList.Where(d => d.Quantity > 0).ToList().Exists(x => x.Quantity < Static_SettingsVariable.MinBetQuantiy(x.ChanceType)))
            {
                _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_LimitLow, Utility.ErrorSeverity.Warning);
                return;
            }

            // The balance is compared with the plain board total, since manual spins never include
            // advance draws.
            if (TotalAmount > Static_RuntimeVariable.Retailer_Data.Balance)
            {
                _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_LowBalance, Utility.ErrorSeverity.Warning);
                return;
            }

            if (_CardList.Where(d => d.Quantity > 0).ToList().Exists(x => x.Quantity > Static_SettingsVariable.MaxBetQuantiy(x.ChanceType)))
            {
                _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_LimitExceeded, Utility.ErrorSeverity.Warning);
                return;
            }
            #endregion

            //Build Json Post
            var poObj = new TicketPost_Request
            {
                AccessCode = Static_RuntimeVariable.Common_Request.AccessCode,
                AuthToken = Static_RuntimeVariable.Common_Request.AuthToken,
                AutoClaim = true, // Always get Auto Claim for manual spin
                GameTypeID = Static_RuntimeVariable.Draw_Data.GameTypeID,
                RetailerID = Static_RuntimeVariable.Retailer_Data.ID,
                Details = _CardList
                        .Where(x => x.Quantity > 0)
                        .ToList()
                        .Select(y => new TicketPost_Request.TicketDetails
                        { ChanceID = y.ChanceType, Item = y.Item, Point = y.Quantity })
                        .ToList(),

                TotalAmount = TotalAmount,

                //This is for Advance
                GameIDLists = null

            };

            // As in ButtonClick_Bet, the stored repeat data is a separate copy of the details.
            Static_RuntimeVariable.RepeatCardData.Clear();
            Static_RuntimeVariable.RepeatCardData.AddRange(
                poObj.Details
                    .Select(p => new TicketPost_Request.TicketDetails
                    {
                        Item = p.Item,
                        ChanceID = p.ChanceID,
                        Point = p.Point
                    })
                    .ToList());

            // A second request while a post is running is refused before input is locked or the
            // spin starts.
            if (_BetInProgress)
            {
                _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_BetInProgress, Utility.ErrorSeverity.Danger);
                return;
            }
            _BetInProgress = true;
            // Locked here, and unlocked by the next draw fetch after the spin completes, or
            // straight away for LCard when the spin fails.
            Static_RuntimeVariable.LockUserInput = true;
            // LCard starts its pre-spin in PostBetDetails only after a successful reply; every
            // other game starts its spin visuals now, before the reply arrives.
            if (Static_RuntimeVariable.SelectedGameType != GameType.LCard)
            {
                Event_OnTimer_StartSpin();
            }

            // Cleared so the result from this spin's reply is the only one the round reads.
            Static_RuntimeVariable.Result_Data = null;
            StartCoroutine(PostBetDetails(poObj, false));
        }

        /// <summary>
        /// Used only for LCard: a successful reply's Message is handed to the deal window as the
        /// centre card shown before the result.
        /// </summary>
        private IEnumerator GetTempResult(Common_Request Common_Request)
        {
            //Transforming to Byte Code
            var jsonPO = JsonConvert.SerializeObject(Common_Request);
            byte[] postData = new UTF8Encoding().GetBytes(jsonPO);

            //sending request
            string PostString = string.Format(Static_ServiceVariable.ServiceURL_GetTempResult);
            using (UnityWebRequest www = UnityWebRequest.Get(PostString))
            {
                www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
                www.downloadHandler = new DownloadHandlerBuffer();
                www.uploadHandler = new UploadHandlerRaw(postData);
                www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
                yield return www.SendWebRequest();
                if (www.error == null)
                {
                    // The reply is read only as a ResponseBase; a failed Status is ignored and
                    // shows no message.
                    var checkTept = JsonConvert.DeserializeObject<ResponseBase>(www.downloadHandler.text);
                    if (checkTept.Status)
                    {
                        if (ABOnlySpinWindow != null)
                        {
                            ABOnlySpinWindow.CenterDealBeforeResult(checkTept.Message);
                        }
                    }
                }
                else if (www.result == UnityWebRequest.Result.ConnectionError)
                {
                    _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Danger, "Login", Utility.ErrorCategory.Ethernet);
                }
                else
                {
                    // A non-network failure here uses the Warning category, which only closes the
                    // dialog instead of reloading.
                    _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_InternalSystemError, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Warning, "Reload", Utility.ErrorCategory.Warning);
                }
            }
        }

        /// <summary>
        /// Sends the claim with the ticket ID and the retailer's AutoClaim setting in the URL; on
        /// success the returned balance replaces the local one.
        /// </summary>
        private IEnumerator ClaimTicket(int TicketID)
        {
            //Transforming to Byte Code
            var jsonPO = JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request);
            byte[] postData = new UTF8Encoding().GetBytes(jsonPO);

            //sending request
            string PostString = string.Format(Static_ServiceVariable.ServiceURL_TicketClaim, TicketID.ToString(), Static_RuntimeVariable.Retailer_Data.AutoClaim);
            using (UnityWebRequest www = UnityWebRequest.Get(PostString))
            {
                www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
                www.downloadHandler = new DownloadHandlerBuffer();
                www.uploadHandler = new UploadHandlerRaw(postData);
                www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
                yield return www.SendWebRequest();
                if (www.error == null)
                {
                    var postResult = JsonConvert.DeserializeObject<TicketClaim_Response>(www.downloadHandler.text);
                    // Both outcomes show the server's message, as success or as a warning.
                    if (postResult.Status)
                    {
                        Static_RuntimeVariable.Retailer_Data.Balance = postResult.Balance;
                        _HealthBar.RefreshBalance(0);
                        _PopupMessageBox.ShowPopup(postResult.Message, Utility.ErrorSeverity.Success);
                    }
                    else
                    {
                        _PopupMessageBox.ShowPopup(postResult.Message, Utility.ErrorSeverity.Warning);
                    }
                }
                else if (www.result == UnityWebRequest.Result.ConnectionError)
                {
                    _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Danger, "Login", Utility.ErrorCategory.Ethernet);
                }
                else
                {
                    _ErrorDialog.ShowError(Static_FixedVariable.Message_TicketClaimError, Static_Function.TruncateLongString(www.error, 100), Utility.ErrorSeverity.Warning, "Reload", Utility.ErrorCategory.Warning);
                }
            }
        }

        /// <summary>
        /// Maps the four button states onto the play buttons; it does nothing unless the bet,
        /// clear, double and repeat buttons are all assigned.
        /// </summary>
        private void PlayButtonVisibility(Static_Function.PlayButtonVisibility btnState)
        {
            if (BetButton == null || ClearButton == null || DoubleUpButton == null || RepeatButton == null)
            {
                return;
            }

            // Card_12Twist shows either Repeat or DoubleUp in the same place, switching them on
            // and off with the state.
            if (Static_RuntimeVariable.SelectedGameType == GameType.Card_12Twist)
            {
                switch (btnState)
                {
                    case Static_Function.PlayButtonVisibility.AllDisableWithDouble:
                        BetButton.interactable = false;
                        ClearButton.interactable = false;
                        DoubleUpButton.interactable = false;
                        RepeatButton.interactable = false;
                        RepeatButton.gameObject.SetActive(false);
                        DoubleUpButton.gameObject.SetActive(true);
                        break;
                    case Static_Function.PlayButtonVisibility.AllDisableWithRepeat:
                        BetButton.interactable = false;
                        ClearButton.interactable = false;
                        DoubleUpButton.interactable = false;
                        RepeatButton.interactable = false;
                        RepeatButton.gameObject.SetActive(true);
                        DoubleUpButton.gameObject.SetActive(false);
                        break;
                    case Static_Function.PlayButtonVisibility.AllEnableWithDouble:
                        BetButton.interactable = true;
                        ClearButton.interactable = true;
                        DoubleUpButton.interactable = true;
                        RepeatButton.interactable = false;
                        RepeatButton.gameObject.SetActive(false);
                        DoubleUpButton.gameObject.SetActive(true);
                        break;
                    case Static_Function.PlayButtonVisibility.OnlyRepeatEnable:
                        BetButton.interactable = false;
                        ClearButton.interactable = false;
                        DoubleUpButton.interactable = false;
                        RepeatButton.interactable = true;
                        RepeatButton.gameObject.SetActive(true);
                        DoubleUpButton.gameObject.SetActive(false);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Other games keep both buttons and mostly change only interactability;
                // AllDisableWithRepeat also makes sure Repeat is active.
                switch (btnState)
                {
                    case Static_Function.PlayButtonVisibility.AllDisableWithDouble:
                        BetButton.interactable = false;
                        ClearButton.interactable = false;
                        DoubleUpButton.interactable = false;
                        RepeatButton.interactable = false;
                        break;
                    case Static_Function.PlayButtonVisibility.AllDisableWithRepeat:
                        BetButton.interactable = false;
                        ClearButton.interactable = false;
                        DoubleUpButton.interactable = false;
                        RepeatButton.interactable = false;
                        RepeatButton.gameObject.SetActive(true);
                        break;
                    case Static_Function.PlayButtonVisibility.AllEnableWithDouble:
                        BetButton.interactable = true;
                        ClearButton.interactable = true;
                        DoubleUpButton.interactable = true;
                        RepeatButton.interactable = false;
                        break;
                    case Static_Function.PlayButtonVisibility.OnlyRepeatEnable:
                        BetButton.interactable = false;
                        ClearButton.interactable = false;
                        DoubleUpButton.interactable = false;
                        RepeatButton.interactable = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the win amount into the label and colours both labels.
        /// </summary>
        void WinMsgChanging(string msg)
        {
            // Null, empty and "0" all count as no win: the amount is blanked and both labels are
            // set back to black.
            if (msg == null || msg == "" || msg == "0")
            {
                txtWinPoint.text = string.Empty;
                txtWinPoint.color = Color.black;
                lblWintext.color = Color.black;
            }
            else
            {
                txtWinPoint.text = msg;
                if (!string.IsNullOrEmpty(msg) || msg != "" || msg != "0")
                {
                    txtWinPoint.color = Color.green;
                    lblWintext.color = Color.green;
                }
                else
                {
                    txtWinPoint.color = Color.black;
                    lblWintext.color = Color.black;
                }
            }
        }
    }
}
