/*
 * Settings sent back as a list of key and value pairs, both held as strings.
 */
using System.Collections.Generic;

namespace Models
{
    public class Sett_CommonKeyVal_Response : ResponseBase
    {
        public List<Sett_CommonKeyVal> datalist { get; set; }

        public class Sett_CommonKeyVal
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }
    }
}
