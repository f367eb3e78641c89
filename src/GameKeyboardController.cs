/*
 * Turns keyboard presses into board actions on each frame in which a key goes down. Arrow keys
 * move a focus cursor over CardsKeyboardHandler items, digit keys type quantities into the focused
 * item, and shortcut keys call GameController actions or switch the board. The cursor is a tuple
 * that Static_Keyboard maps to an item name for the current game type and board type, so focus
 * must be cleared before either the position or the board type changes. Each handler returns early
 * while user input is locked, while the claim window is showing, or when no controller is
 * assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.Common;
using Assets.scripts.Games;
using Static;
using UnityEngine;
using static Static.Static_Function;

public class GameKeyboardController : MonoBehaviour
{
    [SerializeField] private GameController controller;
    private ClaimWindow                     _claimWindow;

    /// <summary>
    /// Grid cursor, starting at (0, 0). Its two values are interpreted by Static_Keyboard, not
    /// here, and nothing is focused until the first arrow press or board change.
    /// </summary>
    private Tuple<int, int>      _CurrentKeyboardPosition = new Tuple<int, int>(0, 0);
    private Tuple<int, int>      _LastKeyboardPosition;
    /// <summary>
    /// Holds the enum's zero value until the board-change key switches it.
    /// </summary>
    private Static_Keyboard.BoardType _selectedBoardType;

    /// <summary>
    /// Filled once in Start. FindObjectsOfType returns only active objects, so handlers that become
    /// active later are never focused or typed into.
    /// </summary>
    List<CardsKeyboardHandler> _KeyboardItemList;
    /// <summary>
    /// True after a digit or delete key has been applied, so the next digit is appended to the
    /// current quantity. Any key press that is neither a digit nor delete clears it.
    /// </summary>
    private bool               _KeyInputContinue;

    void Start()
    {
        _KeyboardItemList = FindObjectsOfType<CardsKeyboardHandler>().ToList();

        // Takes the claim window from the controller only when none is already set, so the guard
        // checks below can see it.
        if (_claimWindow == null && controller != null)
        {
            _claimWindow = controller._claimWindow;
        }
    }

    void Update()
    {
        // All three handlers run on every key-down frame and each reads Input itself, so a single
        // press can reach more than one of them.
        if (Input.anyKeyDown)
        {
            KeyboardMovement();
            ItemKeyInput();
            ShortcutKeyControl();
        }
    }

    void KeyboardMovement()
    {
        if (Static_RuntimeVariable.LockUserInput) return;
        if (_claimWindow != null && _claimWindow.gameObject.activeInHierarchy) return;
        if (controller == null) return;

        bool Key_Posive = false;
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.UpArrow) ||
            Input.GetKeyDown(KeyCode.DownArrow))
        {
            Key_Posive = true;
        }

        if (!Key_Posive) return;
        if (_KeyboardItemList == null || _KeyboardItemList.Count == 0) return;

        // When several arrows go down in the same frame, the later checks win: Down beats Up,
        // which beats Right, which beats Left.
        KeyCode tempKey = KeyCode.LeftArrow;
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            tempKey = KeyCode.LeftArrow;
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            tempKey = KeyCode.RightArrow;
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            tempKey = KeyCode.UpArrow;
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            tempKey = KeyCode.DownArrow;
        }

        // The old item is unfocused before the position is overwritten, and the next position is
        // computed from the old one together with the current board and game type.
        _LastKeyboardPosition = _CurrentKeyboardPosition;
        SetItemFocusByPosition(_LastKeyboardPosition, false);
        _CurrentKeyboardPosition = Static_Keyboard.GetNextPosition(tempKey,
                                                                   _LastKeyboardPosition,
                                                                   _selectedBoardType, Static_RuntimeVariable.SelectedGameType);
        SetItemFocusByPosition(_CurrentKeyboardPosition, true);
    }

    /// <summary>
    /// Turns a grid position into an item name through Static_Keyboard.MovementGridItem and sets
    /// focus on the first handler whose RowColName matches. A position with no matching handler
    /// changes nothing.
    /// </summary>
    void SetItemFocusByPosition(Tuple<int, int> position, bool value)
    {
        var selectItem = Static_Keyboard.MovementGridItem(Static_RuntimeVariable.SelectedGameType, _selectedBoardType, position);

        var itemKeyboardHandler = _KeyboardItemList.Where(x => x.RowColName == selectItem).FirstOrDefault();
        if (itemKeyboardHandler != null)
        {
            itemKeyboardHandler.gameObject.GetComponent<CardsKeyboardHandler>().SetFocus(value);
        }
    }

    void ItemKeyInput()
    {
        if (Static_RuntimeVariable.LockUserInput) return;
        if (_claimWindow != null && _claimWindow.gameObject.activeInHierarchy) return;
        if (controller == null) return;

        bool Key_Posive = false;
        // Later checks override earlier ones, so if several digits go down in one frame the
        // highest wins, and Backspace or Delete forces 0.
        int  num        = 0;
        if (Input.GetKeyDown(KeyCode.Alpha0) || Input.GetKeyDown(KeyCode.Keypad0))
        {
            Key_Posive = true;
            num        = 0;
        }

        if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
        {
            Key_Posive = true;
            num        = 1;
        }

        if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
        {
            Key_Posive = true;
            num        = 2;
        }

        if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
        {
            Key_Posive = true;
            num        = 3;
        }

        if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4))
        {
            Key_Posive = true;
            num        = 4;
        }

        if (Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5))
        {
            Key_Posive = true;
            num        = 5;
        }

        if (Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Keypad6))
        {
            Key_Posive = true;
            num        = 6;
        }

        if (Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7))
        {
            Key_Posive = true;
            num        = 7;
        }

        if (Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Keypad8))
        {
            Key_Posive = true;
            num        = 8;
        }

        if (Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad9))
        {
            Key_Posive = true;
            num        = 9;
        }

        if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Delete))
        {
            Key_Posive = true;
            num        = 0;
        }

        // Clears append mode, so pressing an arrow between digits starts a fresh number.
        if (!Key_Posive)
        {
            if (_KeyInputContinue) _KeyInputContinue = false;
            return;
        }

        // Only the first focused handler is edited. Nothing happens when no item has focus, as
        // before the first arrow press.
        var focusedItem = _KeyboardItemList.Where(x => x.IsFocused).FirstOrDefault();
        if (focusedItem == null) return;

        if (focusedItem.IsRowOrCol)
        {
            // Row and column items keep no quantity of their own. The value goes to the controller
            // with MathAction.Fixed, and TempQnty keeps a local copy so the next digit can be
            // appended.
            string rowOrColName = focusedItem.gameObject.name;
            if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Delete))
            {
                focusedItem.TempQnty = 0;
                controller.RowColMultiValueChange(rowOrColName, focusedItem.TempQnty, MathAction.Fixed);
            }
            else if (_KeyInputContinue && focusedItem.TempQnty > 0)
            {
                // Appends the digit as text: TempQnty 12 and key 5 give "125", which becomes 125.
                // Convert.ToInt32 throws OverflowException once the joined digits pass
                // int.MaxValue.
                int tempValue = Convert.ToInt32(focusedItem.TempQnty.ToString() + num.ToString());
                controller.RowColMultiValueChange(rowOrColName, tempValue, MathAction.Fixed);
                focusedItem.TempQnty = tempValue;
            }
            else
            {
                // Replaces the value when not continuing or when the stored value is 0, so typing
                // 0 then 7 gives 7, not 07.
                controller.RowColMultiValueChange(rowOrColName, num, MathAction.Fixed);
                focusedItem.TempQnty = num;
            }
        }
        else
        {
            // Other items must carry PlayCards. The quantity lives on the card, and the
            // controller's total text is refreshed after each change.
            var playCard = focusedItem.gameObject.GetComponent<PlayCards>();
            if (playCard == null) return;

            if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Delete))
            {
                playCard.SetQuantity(0);
                controller.UpdateTotalText();
            }
            else if (_KeyInputContinue && playCard.Quantity > 0)
            {
                // Same text append as above, here built from the card's own Quantity: 3 followed
                // by 0 gives 30.
                int tempValue = Convert.ToInt32(playCard.Quantity.ToString() + num.ToString());
                playCard.SetQuantityExclMin(tempValue);
                controller.UpdateTotalText();
            }
            else
            {
                playCard.SetQuantityExclMin(num);
                controller.UpdateTotalText();
            }
        }

        // Also set after delete, but the stored value is then 0, so the next digit still replaces
        // it rather than appending.
        _KeyInputContinue = true;
    }

    void ShortcutKeyControl()
    {
        if (Static_RuntimeVariable.LockUserInput) return;
        if (_claimWindow != null && _claimWindow.gameObject.activeInHierarchy) return;
        if (controller == null) return;

        bool Key_Posive = false;

        if (Input.GetKeyDown(Static_Keyboard.Key_Bet) ||
            Input.GetKeyDown(Static_Keyboard.Key_Clear) ||
            Input.GetKeyDown(Static_Keyboard.Key_Repeat) ||
            Input.GetKeyDown(Static_Keyboard.Key_Double) ||
            Input.GetKeyDown(Static_Keyboard.Key_Claim) ||
            Input.GetKeyDown(Static_Keyboard.Key_Barcode) ||
            Input.GetKeyDown(Static_Keyboard.Key_Ticket) ||
            Input.GetKeyDown(Static_Keyboard.Key_Log) ||
            Input.GetKeyDown(Static_Keyboard.Key_Close) ||
            Input.GetKeyDown(Static_Keyboard.Key_Minimize) ||
            Input.GetKeyDown(Static_Keyboard.Key_BoardChange)
           )
        {
            Key_Posive = true;
        }

        if (!Key_Posive) return;

        if (Input.GetKeyDown(Static_Keyboard.Key_Bet))
        {
            // Manual bet is skipped while the retailer has AutoBet on.
            if(!Static_RuntimeVariable.Retailer_Data.AutoBet)
                controller.ButtonClick_Bet();
        }

        if (Input.GetKeyDown(Static_Keyboard.Key_Clear))
        {
            controller.ButtonClick_Clear();
        }

        if (Input.GetKeyDown(Static_Keyboard.Key_Repeat))
        {
            controller.ButtonClick_Repeat();
        }

        if (Input.GetKeyDown(Static_Keyboard.Key_Double))
        {
            controller.ButtonClick_Double();
        }

        if (Input.GetKeyDown(Static_Keyboard.Key_Barcode))
        {
            // The barcode key opens the claim tool. While the claim window is active, the guards
            // at the top of each handler block all keyboard handling.
            controller.ToolsBtnClick_Claim();
        }

        if (Input.GetKeyDown(Static_Keyboard.Key_Ticket))
        {
            controller.ToolsBtnClick_Ticket();
        }

        if (Input.GetKeyDown(Static_Keyboard.Key_Log))
        {
            controller.ToolsBtnClick_Log();
        }

        if (Input.GetKeyDown(Static_Keyboard.Key_Close))
        {
            controller.Event_BackToSelectionScene();
        }

        if (Input.GetKeyDown(Static_Keyboard.Key_Minimize))
        {
            // Looks up MinimizeApp at the moment of the press and replays its pointer click with
            // no event data.
            var MinimizeApp = FindObjectOfType<MinimizeApp>();
            if(MinimizeApp!=null)
               MinimizeApp.OnPointerClick(null);
        }

        if (Input.GetKeyDown(Static_Keyboard.Key_BoardChange))
        {
            GameType gameType = Static_RuntimeVariable.SelectedGameType;
            switch (gameType)
            {
                case GameType.Andar_Bahar:
                {
                    // Focus is cleared at the old position before the board type changes, because
                    // the position-to-item mapping depends on the board type. The cursor then
                    // restarts at (0, 0) on the new board.
                    SetItemFocusByPosition(_CurrentKeyboardPosition, false);
                    _CurrentKeyboardPosition = new Tuple<int, int>(0, 0);

                    // Andar_Bahar toggles between SingleBoard and DoubleBoard.
                    switch (_selectedBoardType)
                    {
                        case Static_Keyboard.BoardType.SingleBoard:
                            _selectedBoardType = Static_Keyboard.BoardType.DoubleBoard;
                            break;
                        case Static_Keyboard.BoardType.DoubleBoard:
                            _selectedBoardType = Static_Keyboard.BoardType.SingleBoard;
                            break;

                    }
                    SetItemFocusByPosition(_CurrentKeyboardPosition, true);
                }
                    break;
                case GameType.Triple_Chance:
                {
                    SetItemFocusByPosition(_CurrentKeyboardPosition, false);
                    _CurrentKeyboardPosition = new Tuple<int, int>(0, 0);

                    // Cycles SingleBoard, DoubleBoard, TripleBoard_0 through TripleBoard_9, then
                    // back to SingleBoard. Entering TripleBoard_n also clicks tab n on the
                    // controller's tab control; entering SingleBoard or DoubleBoard clicks no tab.
                    switch (_selectedBoardType)
                    {
                        case Static_Keyboard.BoardType.SingleBoard:
                            _selectedBoardType = Static_Keyboard.BoardType.DoubleBoard;
                            break;
                        case Static_Keyboard.BoardType.DoubleBoard:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_0;
                            controller.tabControl.ButtonMouseClick(0);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_0:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_1;
                            controller.tabControl.ButtonMouseClick(1);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_1:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_2;
                            controller.tabControl.ButtonMouseClick(2);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_2:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_3;
                            controller.tabControl.ButtonMouseClick(3);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_3:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_4;
                            controller.tabControl.ButtonMouseClick(4);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_4:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_5;
                            controller.tabControl.ButtonMouseClick(5);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_5:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_6;
                            controller.tabControl.ButtonMouseClick(6);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_6:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_7;
                            controller.tabControl.ButtonMouseClick(7);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_7:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_8;
                            controller.tabControl.ButtonMouseClick(8);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_8:
                            _selectedBoardType = Static_Keyboard.BoardType.TripleBoard_9;
                            controller.tabControl.ButtonMouseClick(9);
                            break;
                        case Static_Keyboard.BoardType.TripleBoard_9:
                            _selectedBoardType = Static_Keyboard.BoardType.SingleBoard;
                            break;
                    }
                    SetItemFocusByPosition(_CurrentKeyboardPosition, true);
                }
                    break;
                default:
                {
                    // Other game types keep their board type. The cursor jumps to (0, 0) and is
                    // focused without clearing focus at the old position.
                    _CurrentKeyboardPosition = new Tuple<int, int>(0, 0);
                    SetItemFocusByPosition(_CurrentKeyboardPosition, true);
                }
                    break;
            }
        }
        
    }

}
