/*
 * Status, message, an ID and a balance, shared by the response models that derive from it.
 */
namespace Models
{
    public class ResponseBase
    {
        public bool Status { get; set; }
        public string Message { get; set; }
        public int ID { get; set; }
        public decimal Common_Balance { get; set; }
    }
}
