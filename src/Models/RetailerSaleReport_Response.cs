/*
 * Rows of the retailer's sale report, one per Date. Each row holds the sale, win and claim points,
 * the sale and claim commissions, and NTP, all as decimals.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    public class RetailerSaleReport_Response : ResponseBase
    {
        public List<RetailerSaleReport> datalist { get; set; }

        public class RetailerSaleReport
        {
            public DateTime Date { get; set; }
            public decimal SalePoint { get; set; }
            public decimal WinPoint { get; set; }
            public decimal ClaimPoint { get; set; }
            public decimal Commi { get; set; }
            public decimal ClaimCommi { get; set; }
            public decimal NTP { get; set; }
        }
    }
}
