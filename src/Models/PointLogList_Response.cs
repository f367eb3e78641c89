/*
 * The retailer's point log. Each row holds the ticket, the game, the balance before, the points
 * added and subtracted, the balance after, the time and the adjustment type. The field names match
 * the point log grid's columns in SceneBuilder.TicketScene.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    public class PointLogList_Response : ResponseBase
    {
        public List<RetailerPointLogList> datalist { get; set; }

        public class RetailerPointLogList
        {
            public int TicketID { get; set; }
            public string GameName { get; set; }
            public decimal PrevBal { get; set; }
            public decimal AddPoint { get; set; }
            public decimal MinusPoint { get; set; }
            public decimal NewBal { get; set; }
            public DateTime DnT { get; set; }
            public string TicketAdjType { get; set; }
        }
    }
}
