/*
 * Keeps session state in static properties, so every screen reads and writes the same values for
 * as long as the app runs. Everything except Retailer_Data starts non-null; Retailer_Data stays
 * null until something sets it. The two clear methods reset login and result data between
 * sessions.
 */
using System.Collections.Generic;
using Models;
using DrawTimeList = Models.DrawTimeList_Response.DrawTimeList;

namespace Static
{
    /// <summary>
    /// The session state that the screens share.
    /// </summary>
    public static class Static_RuntimeVariable
    {
        public const int DefaultChip = 10;

        public static bool LockUserInput { get; set; }

        public static GameType SelectedGameType { get; set; }

        /// <summary>
        /// Starts at DefaultChip (10); nothing shown here resets it.
        /// </summary>
        public static int SelectedChip { get; set; } = DefaultChip;

        public static bool EraseModeEnabled { get; set; }

        public static Common_Request Common_Request { get; set; } = new Common_Request();

        public static RetailerLogin_Response Retailer_Data { get; set; }

        public static GetGameDetails_Response Draw_Data { get; set; } = new GetGameDetails_Response();

        /// <summary>
        /// Result starts as an empty string rather than null, and Result_Data_clear restores this
        /// same state, so readers of Result should never see null.
        /// </summary>
        public static GetResult_Response Result_Data { get; set; } = new GetResult_Response { Result = string.Empty };

        /// <summary>
        /// Static_SettingsVariable looks up its MinBet_ and MaxBet_ keys in this list, so while it
        /// is empty every bet limit falls back to its default.
        /// </summary>
        public static List<Sett_CommonKeyVal_Response.Sett_CommonKeyVal> CommonSettings { get; set; } = new List<Sett_CommonKeyVal_Response.Sett_CommonKeyVal>();

        public static List<TicketPost_Request.TicketDetails> RepeatCardData { get; set; } = new List<TicketPost_Request.TicketDetails>();

        public static int AdvanceSelectedCount { get; set; }

        public static List<DrawTimeList> AdvanceDrawData { get; set; } = new List<DrawTimeList>();

        public static bool SettingsFromLobby { get; set; }

        public static bool ChangePassFromLobby { get; set; }

        public static int LastOpenedGame { get; set; }

        /// <summary>
        /// Loading starts true and Popup starts false, so the two first-startup flags begin in
        /// opposite states.
        /// </summary>
        public static bool FirstStartup_Loading { get; set; } = true;

        public static bool FirstStartup_Popup { get; set; }

        public static void Retailer_Data_clear()
        {
            // After this, Retailer_Data is null, so readers must check it before using it.
            Retailer_Data = null;
        }

        public static void Result_Data_clear()
        {
            Result_Data = new GetResult_Response { Result = string.Empty };
        }
    }
}
