/*
 * A list of draws. Each draw pairs a GameID and a GameTypeID with its DrawTime and an IsSelected
 * flag.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    public class DrawTimeList_Response : ResponseBase
    {
        public List<DrawTimeList> Datalist { get; set; }

        public class DrawTimeList
        {
            public int GameID { get; set; }
            public int GameTypeID { get; set; }
            public DateTime DrawTime { get; set; }
            public bool IsSelected { get; set; }
        }
    }
}
