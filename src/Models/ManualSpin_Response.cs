/*
 * A manual spin's result, with the same field names as GetResult_Response but a decimal Balance.
 */
namespace Models
{
    public class ManualSpin_Response : ResponseBase
    {
        public string Result { get; set; }
        public int GameID { get; set; }
        public string JackpotMultiply { get; set; }
        public decimal Balance { get; set; }
        public decimal WinPoint { get; set; }
    }
}
