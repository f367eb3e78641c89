// Plays the Unity editor's part for the game scenes (see SceneBuilder): every scene that
// SceneNameByGameTypeID names holds a GameController with its timer, buttons, texts, dialogs,
// old-result slots, claim window, advance panel, keyboard control, printer, chips, a board of
// PlayCards and the result window of its game type.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.Common;
using Assets.scripts.Games;
using Assets.scripts.Print;
using Assets.scripts.Wheel;
using Static;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class SceneBuilder
    {
        private static readonly int[] ChipValues = { 1, 5, 10, 50, 100, 500 };

        private static void GameScene()
        {
            var gameType = Static_RuntimeVariable.SelectedGameType;
            bool triple = gameType == GameType.Triple_Chance || gameType == GameType.TripleTwist;
            bool roulette = gameType == GameType.Amerikan_Roulette || gameType == GameType.European_Roulette || gameType == GameType.Mini_Roulette;
            bool slot = gameType == GameType.LC10 || gameType == GameType.LC12;
            bool wheel = gameType != GameType.LCHorse && gameType != GameType.LCAB && gameType != GameType.LCard;
            bool ball = wheel && !roulette && !slot && !Digits(gameType);

            var leaveEmpty = new List<string> { "_CardList", "_OldResultList" };
            void Without(bool condition, string field)
            {
                if (!condition)
                {
                    leaveEmpty.Add(field);
                }
            }
            Without(wheel, "_ResultWheel");
            Without(ball, "_BallSphere");
            Without(roulette || slot || gameType == GameType.LCHorse, "LastResultPreview");
            Without(gameType == GameType.LCAB, "FunABResultWindow");
            Without(gameType == GameType.LCard, "ABOnlySpinWindow");
            Without(triple, "tabControl");

            Script<PrintHandler>();
            // The race window runs its Start before the game hides it.
            var race = gameType == GameType.LCHorse ? Script<HorseRace>() : null;
            leaveEmpty.Add("HorseRaceWindow");
            var game = Script<GameController>(true, leaveEmpty.ToArray());
            if (race != null)
            {
                SetField(game, "HorseRaceWindow", race);
                SetField(race, "EventCompleteListener", game);
                HorseRace(race);
            }
            game.ManualSpinGame = gameType == GameType.LCard;
            if (game.ManualSpinGame)
            {
                // The manual game runs no draw timer.
                game._HealthBar.enabled = false;
            }
            Script<GameKeyboardController>();
            Script<FlashMsgBox>(false);
            ErrorTo(game.OnSystemError_Handler);

            foreach (var value in ChipValues)
            {
                var chip = Script<CasinoChip>();
                chip.name = "Chip" + value;
                chip.ChipValue = value;
            }

            game._OldResultList = Enumerable.Range(0, 5).Select(i =>
            {
                var card = Child(game.transform, "OldResult" + i).AddComponent<OldResultCard>();
                Fill(card);
                card.gameType = gameType;
                return card;
            }).ToArray();

            game._EraseButton.gameObject.AddComponent<Image>();
            game._EraseButton.OnCheck_CHange.AddListener(game.ButtonClick_Erase);
            game._WinMsgBox.gameObject.SetActive(false);
            Field<QRCode.QRCodeDecodeController>(game._claimWindow, "e_qrController").onQRScanFinished += game._claimWindow.CameraCaptureFinished;

            var advance = Field<AdvanceController>(game, "advanceController");
            var dates = Field<AdvanceDrawDataAdapter>(advance, "dataGrid");
            Grid(dates, "DrawTime", "Selected:Toggle", "background:Image");
            dates.SelectionChanged.AddListener(advance.CountChanged);
            advance.gameObject.SetActive(false);

            if (triple)
            {
                game.tabControl.TabPanels = Enumerable.Range(0, 10).Select(i => Child(game.tabControl.transform, "Tab" + i)).ToList();
            }

            var preview = Field<RoulettePreview>(game, "LastResultPreview");
            if (preview != null)
            {
                SetField(preview, "gameType", gameType);
            }
            if (wheel)
            {
                ResultWheel(game._ResultWheel, gameType, roulette ? preview : null);
            }
            if (game._BallSphere != null)
            {
                game._BallSphere.gameObject.AddComponent<Animator>();
                if (gameType == GameType.CrownAnchor)
                {
                    // Three names show as text, not as one picture.
                    SetField(game._BallSphere, "CenterImage", null);
                }
            }
            Field<AndarBaharResult>(game, "FunABResultWindow")?.gameObject.AddComponent<AudioSource>();
            Field<ABOnlySpin>(game, "ABOnlySpinWindow")?.gameObject.AddComponent<AudioSource>();

            game._CardList = Board(game, gameType);
        }

        private static bool Digits(GameType gameType) =>
            gameType == GameType.Andar_Bahar || gameType == GameType.DoubleTwist || gameType == GameType.Triple_Chance || gameType == GameType.TripleTwist;

        private static void ResultWheel(SpinWheel wheel, GameType gameType, RoulettePreview preview)
        {
            wheel.WheelType = gameType;
            wheel.wheelStyle =
                gameType == GameType.Andar_Bahar || gameType == GameType.DoubleTwist ? SpinWheel.WheelStyle.DoubleWheel
                : gameType == GameType.Triple_Chance || gameType == GameType.TripleTwist ? SpinWheel.WheelStyle.TripleWheel
                : gameType == GameType.LC10 || gameType == GameType.LC12 ? SpinWheel.WheelStyle.IndividualSlot
                : preview != null ? SpinWheel.WheelStyle.RouletteWheel
                : SpinWheel.WheelStyle.SingleWheel;
            SetField(wheel, "RltPreviewBoard", preview);
        }

        private static void HorseRace(HorseRace race)
        {
            var horses = Enumerable.Range(1, 12).Select(i =>
            {
                var horse = Child(race.transform, "Horse" + i).AddComponent<Horses>();
                Fill(horse);
                horse.HorseID = i.ToString();
                horse.HorseName = Static_Function.GetHorseNameByResult(horse.HorseID);
                horse.transform.localPosition = new Vector3(625, i * 40, 0);
                return horse;
            }).ToList();
            SetField(race, "HorseList", horses);
            SetField(race, "HorseList_Front", horses.Select(h => Child(h.transform, "Front").AddComponent<Animator>()).ToList());
            var board = Child(race.transform, "ScoreCards");
            SetField(race, "ScoreCards", Enumerable.Range(1, 12).Select(i =>
            {
                var card = Child(board.transform, "ScoreCard" + i).AddComponent<HorseScoreCard>();
                Fill(card);
                card.HorseCode = i.ToString();
                return card;
            }).ToList());
            Field<Animator>(race, "EntryWindow").gameObject.AddComponent<CanvasGroup>();
            Field<HorseFinishCapture>(race, "horseFinishCapture").gameObject.AddComponent<BoxCollider2D>();
        }

        /// <summary>
        /// One PlayCards per cell of each of the game's boards, under a board object, each with its
        /// CardsKeyboardHandler; roulette cells are tagged with their colour.
        /// </summary>
        private static List<PlayCards> Board(GameController game, GameType gameType)
        {
            var boardTypes = new List<Static_Keyboard.BoardType> { Static_Keyboard.BoardType.SingleBoard };
            if (Digits(gameType))
            {
                boardTypes.Add(Static_Keyboard.BoardType.DoubleBoard);
            }
            if (gameType == GameType.Triple_Chance || gameType == GameType.TripleTwist)
            {
                boardTypes.AddRange(Enumerable.Range(0, 10).Select(i => Static_Keyboard.BoardType.TripleBoard_0 + i));
            }
            bool colours = Field<RoulettePreview>(game, "LastResultPreview") != null;
            var board = new GameObject("Board");
            board.SetActive(false);
            roots.Add((board, true));
            var cards = new List<PlayCards>();
            foreach (var boardType in boardTypes)
            {
                for (int row = 0; Static_Keyboard.MovementGridItem(gameType, boardType, Tuple.Create(row, 0)) != null; row++)
                {
                    string name;
                    for (int col = 0; (name = Static_Keyboard.MovementGridItem(gameType, boardType, Tuple.Create(row, col))) != null; col++)
                    {
                        var card = Child(board.transform, name).AddComponent<PlayCards>();
                        Fill(card, "PopupMultiplyObject");
                        var parts = name.Split('/');
                        card.Item = parts[0];
                        card.ChanceType = int.Parse(parts[1]);
                        card.RowPosition = row;
                        card.ColPosition = col;
                        card.TabLocation = boardType >= Static_Keyboard.BoardType.TripleBoard_0 ? boardType - Static_Keyboard.BoardType.TripleBoard_0 : 0;
                        card.RestrictToSingleItem = game.ManualSpinGame;
                        var colour = Static_Function.RouletteColorByResult(card.Item, gameType == GameType.Mini_Roulette);
                        card.customTag = !colours ? "" : colour == Color.red ? "r" : colour == Color.black ? "b" : "";
                        card.Quantity_Changed.AddListener(game.UpdateTotalText);
                        card.gameObject.AddComponent<CardsKeyboardHandler>();
                        cards.Add(card);
                    }
                }
            }
            return cards;
        }
    }
}
