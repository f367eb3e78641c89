/*
 * Drives whole screens through a Session: Open loads a scene, and Run carries out text commands
 * (click, type, toggle, choose, open, key, wait) and returns their output, in which the asserts
 * look for "popup:", "error:" and "printed:" lines. Expect and Until wait for a line or a
 * condition and report whether it came. Session.Scene and Session.Find give the current scene and
 * a component in it, and State.Seed holds the retailer records the server answers from. Most tests
 * first log in to the lobby, then walk from screen to screen and check both what is shown and what
 * the server side stored. Each Session is disposed at the end of its test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Static;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The screens around the games, run through the example's scenes against the server stand-in.
    /// </summary>
    public class ScreenTests
    {
        /// <summary>
        /// From the home scene, Play leads to the terms scene and Agree then leads to login. The
        /// login scene must also carry an ExceptionManager.
        /// </summary>
        [Fact]
        public void StartPageAndTermsLeadToLogin()
        {
            using (var s = new Session())
            {
                s.Open(Static_FixedVariable.SceneName_Home);
                s.Run("click PlayButtonClick");
                Assert.Equal(Static_FixedVariable.SceneTerms_Condition, Session.Scene);
                s.Run("click AgreeButtonClick");
                Assert.Equal(Static_FixedVariable.SceneName_Login, Session.Scene);
                Assert.NotNull(Session.Find<Assets.scripts.Utility.ExceptionManager>());
            }
        }

        /// <summary>
        /// The seed reports app version 6 while login shows "V 5.0.9", so the screen offers an
        /// update. It also loads six common settings from the server, and the dialog's button leads
        /// to the updater scene.
        /// </summary>
        [Fact]
        public void LoginShowsItsVersionAndOffersANewerOne()
        {
            using (var s = new Session(seed => seed.AppVersion = 6))
            {
                s.Open(Static_FixedVariable.SceneName_Login);
                // The dialog only appears after the settings request returns, so the test waits
                // for it before reading the version label.
                Assert.True(s.Until(() => Session.Find<ErrorMessageBox>() != null));
                Assert.Equal("V 5.0.9", Session.Find<LoginScript>().lblVersionInfo.text);
                Assert.True(s.Expect("error: New version available. - New version available. : 6 [Update]"));
                Assert.Equal(6, Static_RuntimeVariable.CommonSettings.Count);

                s.Run("click ErrorMessageBox.Button_CLick");
                Assert.Equal(Static_FixedVariable.SceneName_Updater, Session.Scene);
            }
        }

        /// <summary>
        /// Each step types into the fields and then clicks. Fields that are not typed again keep
        /// their earlier text, which is why the last step retypes only the password.
        /// </summary>
        [Fact]
        public void LoginChecksTheFieldsAndThePassword()
        {
            using (var s = new Session())
            {
                s.Open(Static_FixedVariable.SceneName_Login);
                // Waits until user input is unlocked, so the first click is not made while it is
                // still locked.
                s.Until(() => !Static_RuntimeVariable.LockUserInput);
                // With both fields empty the screen shows the invalid-credential popup.
                Assert.Contains("popup: " + Static_FixedVariable.Error_Code_InvalidCredential, s.Run("click LoginValidate"));

                // R1003 with its own password gets Message_Authentication instead of a login.
                s.Run("type LoginScript.TextEmail R1003", "type LoginScript.TextPassword pass789", "click LoginValidate");
                Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_Authentication));

                // A wrong password leaves Retailer_Data unset.
                s.Run("type LoginScript.TextEmail R1001", "type LoginScript.TextPassword wrong", "click LoginValidate");
                Assert.True(s.Expect("popup: " + Static_FixedVariable.Error_Code_InvalidCredential));
                Assert.Null(Static_RuntimeVariable.Retailer_Data);

                // The right password leads to game selection, fills Retailer_Data (balance 10000)
                // and adds an AuthTokenHit component.
                s.Run("type LoginScript.TextPassword pass123", "click LoginValidate");
                Assert.True(s.Until(() => Session.Scene == Static_FixedVariable.SceneName_GameSelection));
                Assert.Equal(10000m, Static_RuntimeVariable.Retailer_Data.Balance);
                Assert.NotNull(Session.Find<AuthTokenHit>());
            }
        }

        [Fact]
        public void RememberedCredentialsAreEncryptedAndShownAtTheNextStart()
        {
            using (var s = new Session())
            {
                s.Open(Static_FixedVariable.SceneName_Home);
                s.Open(Static_FixedVariable.SceneName_Login);
                // Turning the remember toggle on shows the saved popup. The stored preferences
                // file must not contain the password in plain text.
                Assert.Contains("popup: " + Static_FixedVariable.Message_Saved,
                    s.Run("type LoginScript.TextEmail R1001", "type LoginScript.TextPassword pass123", "toggle LoginScript.toggle on"));
                Assert.DoesNotContain("pass123", File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerprefs.json")));

                // Reopening login fills in the remembered ID and turns the toggle on. After the
                // toggle is turned off, the next login screen starts with an empty ID.
                s.Open(Static_FixedVariable.SceneName_Login);
                Assert.Equal("R1001", Session.Find<LoginScript>().TextEmail.text);
                Assert.True(Session.Find<LoginScript>().toggle.isOn);

                s.Run("toggle LoginScript.toggle off");
                s.Open(Static_FixedVariable.SceneName_Login);
                Assert.Equal("", Session.Find<LoginScript>().TextEmail.text);
            }
        }

        [Fact]
        public void LobbyOpensAGameTheSettingsAndThePasswordScreen()
        {
            using (var s = new Session())
            {
                s.LoginToLobby();
                // Game 17 opens nothing and leaves the lobby in place. Game 4 opens the American
                // roulette scene and records the game both as SelectedGameType and as GameTypeID 4
                // in the shared request.
                s.Run("click GameSelect 17");
                Assert.Equal(Static_FixedVariable.SceneName_GameSelection, Session.Scene);

                s.Run("click GameSelect 4");
                Assert.Equal(Static_FixedVariable.SceneName_GM_AR, Session.Scene);
                Assert.Equal(GameType.Amerikan_Roulette, Static_RuntimeVariable.SelectedGameType);
                Assert.Equal(4, Static_RuntimeVariable.Common_Request.GameTypeID);

                // Settings and change-password each return to the lobby through their own back
                // buttons.
                s.Run("open " + Static_FixedVariable.SceneName_GameSelection, "click SettingsButtonClick");
                Assert.Equal(Static_FixedVariable.SceneName_Settings, Session.Scene);
                s.Run("click ButtonClick_BackToGame");
                Assert.Equal(Static_FixedVariable.SceneName_GameSelection, Session.Scene);

                s.Run("click ChangePasswordButtonClick");
                Assert.Equal(Static_FixedVariable.SceneName_ChangePassword, Session.Scene);
                s.Run("click ButtonClickClose_BackToGame");
                Assert.Equal(Static_FixedVariable.SceneName_GameSelection, Session.Scene);
            }
        }

        [Fact]
        public void SettingsShowTheRetailersFlagsAndSaveThem()
        {
            using (var s = new Session())
            {
                s.LoginToLobby();
                s.Run("click SettingsButtonClick");
                var settings = Session.Find<GameSett>();
                // The toggles are private fields of GameSett, so they are read by name through
                // SceneBuilder.Field.
                bool Flag(string name) => Example.SceneBuilder.Field<ToggleButton>(settings, name).IsOn;
                // The first three switches start on and the fourth starts off, as they come from
                // the logged-in retailer.
                Assert.True(Flag("CheckPrintTicket") && Flag("CheckAutoClaim") && Flag("checkAutoBet"));
                Assert.False(Flag("checkAutoBetLocal"));

                // Saving must change both the runtime retailer data and the seed record the server
                // keeps, so both are checked.
                s.Run("toggle GameSett.CheckPrintTicket off", "toggle GameSett.checkAutoBetLocal on", "click SaveSettings");
                Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_Saved));
                Assert.False(Static_RuntimeVariable.Retailer_Data.IsPrintTicket);
                Assert.True(Static_RuntimeVariable.Retailer_Data.AutoBet);
                var stored = s.State.Seed.Retailers[0];
                Assert.False(stored.IsPrintTicket);
                Assert.True(stored.AutoBet);
            }
        }

        /// <summary>
        /// Bluetooth (0) lists the paired printer by name and keeps its address; USB (1) lists it
        /// by name and number, which is what it keeps and connects with.
        /// </summary>
        [Theory]
        [InlineData(0, "TP80", "00:11:22:33:44:55", "Bluetooth connected")]
        [InlineData(1, "TP80#1", "TP80#1", "00:11:22:33:44:55 printer connected.")]
        public void SettingsSaveTheFoundPrinterWhichTheNextScreenConnectsAndTestPrints(int mode, string listed, string address, string connected)
        {
            using (var s = new Session())
            {
                // The paired printer is registered before login, so the printer search in settings
                // finds it.
                AndroidJavaObject.Printers.Add(new KeyValuePair<string, string>("TP80", "00:11:22:33:44:55"));
                s.LoginToLobby();
                TMPro.TMP_Dropdown Dropdown(string name) => Example.SceneBuilder.Field<TMPro.TMP_Dropdown>(Session.Find<GameSett>(), name);
                s.Run("click SettingsButtonClick", "choose GameSett.dropdownMode " + mode, "click SearchPrinterList");
                Assert.Equal(new[] { listed }, Dropdown("printerDropdown").options.Select(o => o.text));
                s.Run("click SavePrinter");
                // Saving keeps the address and the listed name under separate preference keys. In
                // USB mode both hold "TP80#1".
                Assert.Equal(address, ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterAddress));
                Assert.Equal(listed, ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterName));

                // Closing and reopening settings connects to the saved printer, shows the
                // mode-specific popup and restores the chosen mode.
                Assert.Contains("popup: " + connected, s.Run("click CloseSettings", "click SettingsButtonClick"));
                Assert.Equal(mode, Dropdown("dropdownMode").value);
                // Saving the printer that the reopened screen shows keeps it.
                Assert.DoesNotContain("Exception", s.Run("click SavePrinter"));
                // The printer stays connected after being saved again, and a test print sends the
                // brand name to the printer.
                Assert.Contains("popup: " + connected, s.Run("click CloseSettings", "click SettingsButtonClick"));
                Assert.Contains("printed: " + Static_BrandVariable.BrandName, s.Run("click TestPrintCheck"));
            }
        }

        [Fact]
        public void TheBluetoothSwitchOpensBluetoothAndShowsItsStateOnReturn()
        {
            using (var s = new Session())
            {
                s.LoginToLobby();
                // Turning the switch on and releasing it, then closing and reopening settings,
                // must land back on settings with the switch shown on.
                s.Run("click SettingsButtonClick", "toggle BluetoothToggle.ToggleControl on", "click BluetoothToggle.OnPointerUp", "click CloseSettings", "click SettingsButtonClick");
                Assert.Equal(Static_FixedVariable.SceneName_Settings, Session.Scene);
                Assert.True(Session.Find<BluetoothToggle>().GetComponent<ToggleButton>().IsOn);
                s.Run("toggle BluetoothToggle.ToggleControl off", "click BluetoothToggle.OnPointerUp");
                // Turning it off again is read back from the Bluetooth wrapper's state, not from
                // the switch.
                Assert.False(AndroidWrapper.MonoSingleton<AndroidWrapper.BluetoothWrapper>.Instance.getBlueToothState());
            }
        }

        /// <summary>
        /// The same checks run on both screens, whose scripts use the same field names. The scene
        /// names are constants so they can be attribute arguments.
        /// </summary>
        [Theory]
        [InlineData(Static_FixedVariable_Scene.Settings, "GameSett")]
        [InlineData(Static_FixedVariable_Scene.Password, "PasswordChangeScript")]
        public void PasswordChangeChecksItsFieldsAndTheOldPassword(string scene, string script)
        {
            using (var s = new Session())
            {
                s.LoginToLobby();
                s.Open(scene);
                // The checks run in order: all fields blank, then new passwords that differ, then
                // matching new passwords that are too short ("abc").
                Assert.Contains("popup: " + Static_FixedVariable.Message_PasswordBlank, s.Run("click " + script + ".ChangePassword"));
                s.Run("type " + script + ".txtOldPassword pass123", "type " + script + ".txtNewPassword abcdef", "type " + script + ".txtNewPasswordRe abcdeg");
                Assert.Contains("popup: " + Static_FixedVariable.Message_PasswordNotMatch, s.Run("click " + script + ".ChangePassword"));
                s.Run("type " + script + ".txtNewPassword abc", "type " + script + ".txtNewPasswordRe abc");
                Assert.Contains("popup: " + Static_FixedVariable.Message_PasswordMinRequire, s.Run("click " + script + ".ChangePassword"));
                // The server's answer shows and hides within the wait, which still reports it.
                Assert.Contains("popup: Old password not matched", s.Run("type " + script + ".txtOldPassword nope", "type " + script + ".txtNewPassword abcdef", "type " + script + ".txtNewPasswordRe abcdef", "click " + script + ".ChangePassword", "wait 4"));
                // The new-password fields still hold "abcdef", so only the old password is
                // retyped. Success shows up as the seed's stored password changing.
                s.Run("type " + script + ".txtOldPassword pass123", "click " + script + ".ChangePassword");
                Assert.True(s.Until(() => s.State.Seed.Retailers[0].Password == "abcdef"));
            }
        }

        [Fact]
        public void PointLogListsTheDaysBalanceChangesAndClosesToTheGame()
        {
            using (var s = new Session())
            {
                s.LoginToLobby();
                Static_RuntimeVariable.SelectedGameType = GameType.Spin_to_Win;
                // A 20-point ticket is sold on the current Spin_to_Win draw straight into the
                // state, under a lock on it. The log screen then has one change to list.
                lock (s.State)
                {
                    var draw = s.State.CurrentDraw(GameType.Spin_to_Win);
                    s.State.Sell(s.State.Seed.Retailers[0], draw, new System.Collections.Generic.List<Models.TicketPost_Request.TicketDetails>
                    {
                        new Models.TicketPost_Request.TicketDetails { ChanceID = 1, Item = "3", Point = 20 }
                    });
                }
                s.Open(Static_FixedVariable.SceneName_LogReport);
                Assert.True(s.Until(() => Session.Find<PointLogGridAdapter>().transform.childCount == 1));
                var cell = Session.Find<PointLogGridAdapter>().transform.GetChild(0);
                Assert.Equal("20.0", cell.Find("MinusPoint").GetComponent<Text>().text);
                // The row shows the 20 points taken and the new balance, 10000 - 20 = 9980, each
                // with one decimal place.
                Assert.Equal("9980.0", cell.Find("NewBal").GetComponent<Text>().text);

                // With Spin_to_Win selected, Escape leaves the log for the SceneName_GM_9 scene.
                s.Run("key Escape");
                Assert.Equal(Static_FixedVariable.SceneName_GM_9, Session.Scene);
            }
        }

        [Fact]
        public void UpdaterMessageAndMigrationScreensDoTheirOneJob()
        {
            using (var s = new Session())
            {
                s.LoginToLobby();
                s.Open(Static_FixedVariable.SceneName_Updater);
                // The updater scene shows the updater-missing message in its info text.
                Assert.Equal(Static_FixedVariable.Error_Code_UpdaterMissing, Session.Find<UpdateScript>().textInfo.text);

                s.Open(Static_FixedVariable.SceneName_Message);
                s.Run("click CloseButtonClick_BackToGameSelection");
                Assert.Equal(Static_FixedVariable.SceneName_GameSelection, Session.Scene);

                s.Open(Static_FixedVariable.SceneName_MigrationWindow);
                // The migration screen's sample print sends "TEST" to the printer and marks the
                // seed retailer as test-printed.
                Assert.Contains("printed: TEST", s.Run("click PrintSample"));
                Assert.True(s.Until(() => s.State.Seed.Retailers[0].TestPrinted));
            }
        }

        [Fact]
        public void AFailedRequestShowsTheErrorDialogWhoseButtonRunsTheScreensHandler()
        {
            using (var s = new Session())
            {
                s.Open(Static_FixedVariable.SceneName_Login);
                s.Until(() => !Static_RuntimeVariable.LockUserInput);
                // The server stops only after login has finished starting up, so it is the login
                // request itself that fails.
                s.Server.StopAsync().GetAwaiter().GetResult();
                s.Run("type LoginScript.TextEmail R1001", "type LoginScript.TextPassword pass123", "click LoginValidate");
                Assert.True(s.Until(() => Session.Find<ErrorMessageBox>() != null));
                // The failure shows the network-issue error in the dialog.
                Assert.True(s.Expect("error: " + Static_FixedVariable.Error_Code_NetworkIssue));

                // For the login screen, the dialog's button asks the player to quit and removes
                // the dialog.
                s.Run("click ErrorMessageBox.Button_CLick");
                Assert.True(StandInPlayer.QuitRequested);
                Assert.Null(Session.Find<ErrorMessageBox>());
            }
        }
    }

    /// <summary>
    /// Scene names passed to the password theory. They must be constants because attribute
    /// arguments have to be constants.
    /// </summary>
    internal static class Static_FixedVariable_Scene
    {
        public const string Settings = "sceneSettings";
        public const string Password = "scenePassword";
    }
}
