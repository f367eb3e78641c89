/*
 * The new balance, the ticket's ID, a list of ticket IDs and the ticket time.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    public class TicketPost_Response : ResponseBase
    {
        public decimal Balance { get; set; }
        public int TicketID { get; set; }
        public List<int> TicketIDList { get; set; }
        public DateTime TicketTime { get; set; }
    }
}
