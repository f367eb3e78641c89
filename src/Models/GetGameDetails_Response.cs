using System;
using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// The current draw of a game type, with the server's time and the last results.
    /// </summary>
    public class GetGameDetails_Response : ResponseBase
    {
        public int GameID { get; set; }
        public int GameTypeID { get; set; }
        public string GameName { get; set; }
        public DateTime DrawTime { get; set; }
        public DateTime CurrentTime { get; set; }
        public int TimeSpan { get; set; }
        public List<OldResult> OldResultList { get; set; }

        public class OldResult
        {
            public string Result { get; set; }
            public DateTime DrawTime { get; set; }
            public string Multiply { get; set; }
        }
    }
}
