/*
 * Recent results as a list. The draw time and the multiplier arrive as strings.
 */
using System.Collections.Generic;

namespace Models
{
    public class GetRecentResult_Response : ResponseBase
    {
        public List<RecentResultList> datalist { get; set; }

        public class RecentResultList
        {
            public string Result { get; set; }
            public string DrawTime { get; set; }
            public string Multiply { get; set; }
        }
    }
}
