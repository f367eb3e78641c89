/*
 * A draw's result with the jackpot multiplier, the win and the new balance.
 */
namespace Models
{
    public class GetResult_Response : ResponseBase
    {
        public string Result { get; set; }
        public int GameID { get; set; }
        public string JackpotMultiply { get; set; }
        public double Balance { get; set; }
        public decimal WinPoint { get; set; }
    }
}
