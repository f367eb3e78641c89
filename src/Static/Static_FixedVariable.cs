/*
 * Central table of fixed values shared by the app: the client version and its server counterpart,
 * Unity scene names, user-facing error and status texts, and identifier strings. Apart from the
 * three version members, every property is get-only with an initializer, so those values cannot be
 * changed at runtime. SceneNameByGameTypeID connects a numeric game type to one of the scene-name
 * properties, so callers can load a game scene from an ID without knowing its string.
 */
using UnityEngine;

namespace Static
{ 
    public static class Static_FixedVariable
    {
        /// <summary>
        /// Local client version number; it has a setter, so code elsewhere can replace it at
        /// runtime, and the initializer 5 applies until then.
        /// </summary>
        public static int AppVersionID { get; set; } = 5;

        /// <summary>
        /// Has no initializer, so it reads 0 until something assigns it; nothing in this class
        /// compares it with AppVersionID.
        /// </summary>
        public static int AppVersionIDServer { get; set; }

        /// <summary>
        /// Starts as false and, like the two version numbers, stays writable at runtime.
        /// </summary>
        public static bool AppVersionForceRequired { get; set; } = false;

        /// <summary>
        /// Scene names are passed to SceneManager.LoadScene as strings, and loading by name only
        /// finds scenes included in the build settings, so each value must match a scene asset name
        /// exactly.
        /// </summary>
        public static string SceneName_Home { get; } = "sceneStartPage";
        public static string SceneName_Login { get; } = "sceneLogin";

        public static string SceneName_GM_9 { get; } = "sceneGameNumb9";

        public static string SceneName_GM_12 { get; } = "sceneGameCard12";

        public static string SceneName_GM_16 { get; } = "sceneGameCard16";
        public static string SceneName_GM_52 { get; } = "sceneGameCard52";
        public static string SceneName_GM_DC { get; } = "sceneGameDC";

        public static string SceneTerms_Condition { get; } = "sceneTermsConditions";

        public static string SceneName_GameSelection { get; } = "sceneGameSelectionnew";
        public static string SceneName_GM_9T { get; } = "sceneGameNumb9Twist";
        public static string SceneName_GM_TCA { get; } = "sceneGameNumbTC";
        public static string SceneName_GM_TCTwist { get; } = "sceneGameNumbTCTwist";
        public static string SceneName_GM_16T { get; } = "sceneGameCard16T";
        public static string SceneName_GM_12Twist { get; } = "sceneGameCard12Timer";
        public static string SceneName_GM_24 { get; } = "sceneGameCard24";
        public static string SceneName_GM_20 { get; } = "sceneGameCard20";
        public static string SceneName_CA { get; } = "sceneGameCA";

        public static string SceneName_GM_DCT { get; } = "sceneGameDCTwist";
        /// <summary>
        /// Holds the same string as SceneName_GM_TCTwist, so both open the same scene;
        /// SceneNameByGameTypeID uses this one for ID 12.
        /// </summary>
        public static string SceneName_GM_TCT { get; } = "sceneGameNumbTCTwist";

        public static string SceneName_GM_AR { get; } = "sceneGameRltAR";
        public static string SceneName_GM_ER { get; } = "sceneGameRltER";
        public static string SceneName_GM_MR { get; } = "sceneGameRltMR";

        public static string SceneName_GM_120 { get; } = "sceneGameCard120";

        public static string SceneName_GM_LC10 { get; } = "sceneGameLC10";
        public static string SceneName_GM_LC12 { get; } = "sceneGameLC12";

        public static string SceneName_GM_LCHR { get; } = "sceneGameHorseRace";

        public static string SceneName_GM_LCCard { get; } = "sceneGameLCard";

        public static string SceneName_GM_LCAB { get; } = "sceneGameAndarBahar";

        public static string SceneName_GM_Rashi { get; } = "sceneGameRashi";

        public static string SceneName_ErrorDialog { get; } = "sceneErrorDialog";

        public static string SceneName_TicketDetails { get; } = "sceneTicketDetailsNew";

        public static string SceneName_Settings { get; } = "sceneSettings";

        public static string SceneName_LogReport { get; } = "sceneLogData";

        public static string SceneName_Updater { get; } = "sceneUpdater";

        public static string SceneName_ChangePassword { get; } = "scenePassword";

        public static string SceneName_Message { get; } = "sceneMessage";

        public static string SceneName_MigrationWindow { get; } = "SceneMigrationWindow";

        /// <summary>
        /// Error_Code_ members hold readable message text, not numeric codes.
        /// </summary>
        public static string Error_Code_NetworkIssue { get; } = "Network related issue.";

        public static string Error_Code_LoginProblem { get; } = "Login not succedded.";

        public static string Error_Code_InvalidCredential { get; } = "Invalid login credential.";

        public static string Error_Code_ServerDisconnected { get; } = "Unable to connect to server.";
        
        public static string Error_Code_ServerError { get; } = "Server not responding.";

        public static string Error_Code_UnableToGetDrawDetails { get; } = "Unable to collect draw details.";

        public static string Error_Code_InternalSystemError { get; } = "Internal system error.";

        public static string Error_Code_System_Bug { get; } = "An unknown error has occurred. Please contact Administrator.";

        public static string Error_Code_RequiredInput { get; } = "Required field.";

        public static string Error_Code_UpdaterMissing { get; } = "Update system missing.";

        /// <summary>
        /// Message_ members are the status and popup texts shown to the user.
        /// </summary>
        public static string Message_NewVersion { get; } = "New version available.";

        public static string Message_BetTimeOver { get; } = "Time over. Wait for next draw.";
        
        /// <summary>
        /// The text ends in a colon with no trailing space, and it carries no ticket ID of its own.
        /// </summary>
        public static string Message_TicketPostSucceded { get; } = "YOUR BET HAS BEEN ACCEPTED WITH ID:";

        public static string Message_TicketPostError { get; } = "Unable to post bet details.";

        public static string Message_PlaceYourBetPlz { get; } = "Place your bets please";

        public static string Message_NoMoreBet { get; } = "No more play";

        public static string Message_LastChance { get; } = "Last chance";

        public static string Message_BoardCleared { get; } = "Board Cleared";

        public static string Message_BoardMultiplied { get; } = "Board Multiplied";

        public static string Message_BoardRepeated { get; } = "Board Repeated";
        
        /// <summary>
        /// Both start-page and terms scripts show this text in their popup just before they load
        /// the next scene.
        /// </summary>
        public static string Message_PleaseWait { get; } = "Please wait...";

        public static string Message_Saved { get; } = "Successfully saved.";

        public static string Message_LimitExceeded { get; } = "NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT";

        public static string Message_LimitExceededPopup { get; } = "PLEASE TOP UP YOUR ACCOUNT";

        public static string Message_ClaimSuccedded { get; } = "TICKET CLAIM SUCCESSFULL";

        public static string Message_ClaimNotFound { get; } = "INVALID CLAIM";

        public static string Message_TicketClaimError { get; } = "Claim not succedded";

        public static string Message_CancelSuccedded { get; } = "Successfuly cancelled";

        public static string Message_CancelNotAllowed { get; } = "Cancellation not allowed";

        public static string Message_TicketCancelError { get; } = "Error on ticket cancellation";

        public static string Message_TicketDetailsError { get; } = "Unable to collect ticket details";

        public static string Message_TicketDataLoad { get; } = "Unable to fetch ticket list";

        public static string Message_PasswordBlank { get; } = "Password cannot be blank";

        public static string Message_PasswordNotMatch { get; } = "Password not matched";

        public static string Message_PasswordMinRequire { get; } = "Minimum 5 character required";

        public static string Message_UnableToCollectReport { get; } = "Unable to show retailer report";

        /// <summary>
        /// The leading space is part of the value, so it is kept wherever the text is shown or
        /// joined.
        /// </summary>
        public static string Message_UpdateToContinue { get; } = " Please update the game to continue";

        public static string Message_DownloadCompleted { get; } = "Installing...";

        /// <summary>
        /// Key_ and key_ members hold identifier strings rather than display text; the two prefixes
        /// differ only in letter case. Changing a value changes the identifier every caller
        /// receives.
        /// </summary>
        public static string Key_UserName { get; } = "UsernameSecured";

        public static string Key_Password { get; } = "PasswordSecured";

        public static string key_PrinterAddress { get; } = "PrinterAddress";

        public static string key_PrinterName { get; } = "PrinterName";

        public static string key_FavList { get; } = "favGameList";

        public static string key_TicketViewPrefab { get; } = "TicketViewPrefab";

        public static string Key_SystemID { get; } = "Key_SystemID";

        public static string key_PrinterMode { get; } = "key_PrinterMode";

        public static string Message_PointLogLoad { get; } = "Unable to fetch point log data.";

        public static string Message_PrinterNotSelected { get; } = "Printer not selected.";

        public static string Message_BluetoothNotReady { get; } = "Bluetooth not read.";

        public static string Message_LimitLow { get; } = "Min 1 or 10 chip required each.";
        
        public static string Message_LowBalance { get; } = "Retailer limit point low";

        public static string Message_InputBarcode { get; } = "Enter barcode";

        public static string Message_Removed { get; } = "Successfully removed";

        public static string Message_BetInProgress { get; } = "Previous bet not completed yet";

        public static string Message_BalanceUpdated { get; } = "Retailer balance changed";

        public static string Message_SingleItemAllowed { get; } = "Only 1 item allowed for bet";

        public static string Message_Authentication { get; } = "Contact Back Office";
        
       


        /// <summary>
        /// Maps a numeric game type to a scene name through a switch on literal IDs. Mapped IDs are
        /// 1 to 15, 18, 19 and 26 to 32. The cases are not in numeric order, which makes no
        /// difference in a switch. Every other value, including 16, 17, 20 to 25, zero and
        /// negatives, reaches default and returns an empty string, so callers can test for that to
        /// detect an unmapped type.
        /// </summary>
        public static string SceneNameByGameTypeID(int GameTypeID)
        {
            switch (GameTypeID)
            {
                // Example: ID 1 returns SceneName_GM_9, so the caller receives "sceneGameNumb9".
                case 1:
                    return SceneName_GM_9;

                case 2:
                    return SceneName_GM_DC;

                case 3:
                    return SceneName_GM_TCA;

                case 4:
                    return SceneName_GM_AR;

                case 5:
                    return SceneName_GM_ER;

                case 6:
                    return SceneName_GM_MR;

                case 7:
                    return SceneName_GM_12;

                case 8:
                    return SceneName_GM_16;

                case 9:
                    return SceneName_GM_24;

                // ID 10 returns SceneName_GM_12Twist, whose value is "sceneGameCard12Timer", while
                // ID 7 returns the plain "sceneGameCard12".
                case 10:
                    return SceneName_GM_12Twist;

                case 11:
                    return SceneName_GM_DCT;

                // ID 12 returns "sceneGameNumbTCTwist", but ID 3 returns SceneName_GM_TCA, a
                // different scene.
                case 12:
                    return SceneName_GM_TCT;

                case 13:
                    return SceneName_GM_52;

                case 14:
                    return SceneName_GM_16T;

                case 15:
                    return SceneName_GM_9T;

                case 26:
                    return SceneName_GM_LC10;

                case 27:
                    return SceneName_GM_LC12;

                // IDs 18 and 19 sit between 15 and 26 in the numbering. A new game type needs its
                // own case here, or it quietly falls through to the empty default.
                case 18:
                    return SceneName_GM_LCHR;
                case 19:
                    return SceneName_GM_120;
                case 28:
                    return SceneName_GM_LCAB;
                case 29:
                    return SceneName_GM_Rashi;
                case 30:
                    return SceneName_CA;
                case 31:
                    return SceneName_GM_20;
                case 32:
                    return SceneName_GM_LCCard;
                // Covers every unmapped ID; the method returns here instead of throwing.
                default:
                    return "";
            }
        }
    }
}
