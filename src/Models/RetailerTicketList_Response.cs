/*
 * The retailer's tickets. Each ticket carries its ticket, game and game type IDs, the game name,
 * and the start, sale, win, end and claim points. It also has the claim flag, the result and the
 * jackpot multiplier as strings, and its draw and ticket times.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    public class RetailerTicketList_Response : ResponseBase
    {
        public List<RetailerTicketList> datalist { get; set; }

        public class RetailerTicketList
        {
            public int TicketID { get; set; }
            public int GameID { get; set; }
            public int GameTypeID { get; set; }
            public string GameName { get; set; }
            public decimal StartPoint { get; set; }
            public decimal SalePoint { get; set; }
            public decimal WinPoint { get; set; }
            public decimal EndPoint { get; set; }
            public decimal ClaimPoint { get; set; }
            public string ClaimYN { get; set; }
            public string Result { get; set; }
            public string JackpotMultiply { get; set; }
            public DateTime DrawTime { get; set; }
            public DateTime TicketTime { get; set; }
        }
    }
}
