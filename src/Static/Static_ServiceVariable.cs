/*
 * Builds each service address by appending a relative path to ServiceURL every time the property
 * is read, so changing ServiceURL at run time moves every address at once. Addresses with numbered
 * slots are format strings whose values fill the path segments. The timeout, access code and
 * content header values are get-only and stay fixed.
 */
namespace Static
{
    /// <summary>
    /// Service addresses, all built on the settable ServiceURL; {n} placeholders take the values in
    /// the order their callers pass them.
    /// </summary>
    public static class Static_ServiceVariable
    {
        /// <summary>
        /// Must end with a slash, because each path is appended with no separator: a base of "X"
        /// with "api/Game/Result" gives "Xapi/Game/Result", while "X/" gives "X/api/Game/Result".
        /// </summary>
        public static string ServiceURL { get; set; } = "http://localhost:5080/";

        /// <summary>
        /// Get-only, unlike ServiceURL, so this value and the ones below it cannot be reassigned at
        /// run time.
        /// </summary>
        public static string AccessCode { get; } = "TERMINAL";

        public static int ServiceRequestTimeout { get; } = 30;

        public static string ServiceRequestContentHeader { get; } = "Content-Type";

        public static string ServiceRequestContentType { get; } = "application/json";

        public static string CetfiticatePublicKey { get; } = "";

        /// <summary>
        /// Expression-bodied, so it follows ServiceURL: a base of "X/" gives "X/download/".
        /// </summary>
        public static string DownloadURL_APK => ServiceURL + "download/";

        /// <summary>
        /// Has one slot, {0}, which becomes the last path segment.
        /// </summary>
        public static string ServiceURL_UpdateCheck => ServiceURL + "api/App/UpdateCheck/{0}";

        public static string ServiceURL_RetailerVersionIDUpdate => ServiceURL + "api/Retailer/VersionUpdate/{0}";

        public static string ServiceURL_SettKeyValList => ServiceURL + "api/Settings/KeyValList";

        public static string ServiceURL_RetailerLogin => ServiceURL + "api/Retailer/Login";

        public static string ServiceURL_AuthTokenHit => ServiceURL + "api/Retailer/Balance";

        /// <summary>
        /// Has five slots, {0} to {4}, the most of any address here; a caller that passes fewer
        /// than five values makes string formatting fail.
        /// </summary>
        public static string ServiceURL_RetailerSettUpdate => ServiceURL + "api/Retailer/SettingsUpdate/{0}/{1}/{2}/{3}/{4}";

        public static string ServiceURL_RetailerPasswordChange => ServiceURL + "api/Retailer/PasswordChange";

        public static string ServiceURL_TestPrintStatusUpdate => ServiceURL + "api/Retailer/TestPrint";

        public static string ServiceURL_PointLogList => ServiceURL + "api/Retailer/PointLog/{0}";

        /// <summary>
        /// Has two slots; the first value goes into the segment before the second.
        /// </summary>
        public static string ServiceURL_RetailerTicketList => ServiceURL + "api/Retailer/TicketList/{0}/{1}";

        public static string ServiceURL_RetailerTicketDetails => ServiceURL + "api/Retailer/TicketDetails/{0}";

        /// <summary>
        /// Has two slots, filled in the order the caller passes them.
        /// </summary>
        public static string ServiceURL_RetailerSaleReport => ServiceURL + "api/Retailer/SaleReport/{0}/{1}";

        public static string ServiceURL_GetGameDetails => ServiceURL + "api/Game/Details/{0}";

        public static string ServiceURL_GetPreResult => ServiceURL + "api/Game/PreResult/{0}";

        public static string ServiceURL_GetResult => ServiceURL + "api/Game/Result";

        public static string ServiceURL_GetTempResult => ServiceURL + "api/Game/TempResult";

        public static string ServiceURL_DrawTimeList => ServiceURL + "api/Game/DrawTimeList";

        public static string ServiceURL_ResultList => ServiceURL + "api/Game/ResultList/{0}";

        public static string ServiceURL_TicketPost => ServiceURL + "api/Ticket/Post";

        public static string ServiceURL_TicketPostAdvance => ServiceURL + "api/Ticket/PostAdvance";

        public static string ServiceURL_ManualSpin => ServiceURL + "api/Ticket/ManualSpin";

        /// <summary>
        /// Has two slots in sequence; swapping the values swaps their path segments.
        /// </summary>
        public static string ServiceURL_TicketClaim => ServiceURL + "api/Ticket/Claim/{0}/{1}";

        public static string ServiceURL_TicketClaimAll => ServiceURL + "api/Ticket/ClaimAll";

        public static string ServiceURL_TicketCancel => ServiceURL + "api/Ticket/Cancel/{0}";
    }
}
