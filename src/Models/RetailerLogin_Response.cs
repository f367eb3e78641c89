/*
 * The logged-in retailer's token, code, name and balance. It also carries switches for showing all
 * draws and the jackpot, for auto-claim and auto-bet, and for printing tickets, cancels and
 * claims.
 */
namespace Models
{
    /// <summary>
    /// The logged-in retailer; ID is the retailer ID.
    /// </summary>
    public class RetailerLogin_Response : ResponseBase
    {
        public string AuthToken { get; set; }
        public string Code { get; set; }
        public string UserName { get; set; }
        public decimal Balance { get; set; }
        public bool ShowAllDraw { get; set; }
        public bool ShowJackpot { get; set; }
        public bool AutoClaim { get; set; }
        public bool AutoBet { get; set; }
        public bool IsPrintTicket { get; set; }
        public bool IsPrintCancel { get; set; }
        public bool IsPrintClaim { get; set; }
    }
}
