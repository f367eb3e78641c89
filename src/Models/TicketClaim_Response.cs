namespace Models
{
    /// <summary>
    /// The answer to a claim, a claim-all and a cancel; times are strings.
    /// </summary>
    public class TicketClaim_Response : ResponseBase
    {
        public decimal Balance { get; set; }
        public string DrawName { get; set; }
        public int GameID { get; set; }
        public string DrawTime { get; set; }
        public decimal PlayAmt { get; set; }
        public decimal ClaimAmt { get; set; }
        public string ClaimTime { get; set; }
        public string CancelTime { get; set; }
    }
}
