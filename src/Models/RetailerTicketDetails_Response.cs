/*
 * The lines of one ticket: the item played, the points on it and the play type as text.
 */
using System.Collections.Generic;

namespace Models
{
    public class RetailerTicketDetails_Response : ResponseBase
    {
        public List<RetailerTicketDetails> datalist { get; set; }

        public class RetailerTicketDetails
        {
            public string Item { get; set; }
            public decimal Point { get; set; }
            public string PlayType { get; set; }
        }
    }
}
