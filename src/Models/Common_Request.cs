namespace Models
{
    /// <summary>
    /// The session values sent as the JSON body of every service call.
    /// </summary>
    public class Common_Request
    {
        public string AccessCode { get; set; }
        public string AuthToken { get; set; }
        public int RetailerID { get; set; }
        public bool ShowAllDraw { get; set; }
        public int GameTypeID { get; set; }
        public int GameID { get; set; }
    }
}
