/*
 * A bet posted to the server. It carries the access code and token, the retailer, game and game
 * type IDs, and the auto-claim flag. Each line has a chance ID, an item and decimal points, while
 * TotalAmount is a whole number.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// A bet: its lines, and for advance play the draws it is placed on.
    /// </summary>
    public class TicketPost_Request
    {
        public string AccessCode { get; set; }
        public string AuthToken { get; set; }
        public bool AutoClaim { get; set; }
        public int GameID { get; set; }
        public int GameTypeID { get; set; }
        public int RetailerID { get; set; }
        public List<TicketDetails> Details { get; set; }
        public int TotalAmount { get; set; }
        public List<GameIDList> GameIDLists { get; set; }

        public class TicketDetails
        {
            public int ChanceID { get; set; }
            public string Item { get; set; }
            public decimal Point { get; set; }
        }

        public class GameIDList
        {
            public int ID { get; set; }
            public DateTime DrawTime { get; set; }
        }
    }
}
