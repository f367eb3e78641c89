// Stand-in for the Windows receipt printer library: each slip is appended as plain text, one line
// per value it was given, to prints.txt under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace WinPrinting
{
    public class PrintItems
    {
        public string Item { get; set; }
        public string Point { get; set; }
    }

    public class WinPrint
    {
        public static string PrintFile => Path.Combine(Application.persistentDataPath, "prints.txt");

        /// <summary>
        /// Appends lines to the printed paper, which the Android printer plugins share.
        /// </summary>
        internal static void Append(IEnumerable<string> lines)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.AppendAllLines(PrintFile, lines);
        }

        private static void Slip(string kind, params object[] values)
        {
            var lines = new List<string> { "==== " + kind };
            foreach (var v in values)
            {
                if (v is IEnumerable<PrintItems> items)
                {
                    lines.AddRange(items.Select(x => x.Item + "-" + x.Point));
                }
                else
                {
                    lines.Add(v is DateTime d ? d.ToString("dd-MM-yyyy hh:mm tt") : Convert.ToString(v));
                }
            }
            Append(lines);
        }

        public void PrintTicket(string brandName, string terminalName, int gameID, string drawName, DateTime drawTime, DateTime ticketTime,
            decimal totalPoint, List<PrintItems> details, string barcode, string logo, bool duplicate, bool doubleRow)
        {
            Slip(duplicate ? "TICKET (DUPLICATE)" : "TICKET", brandName, terminalName, gameID, drawName, drawTime, ticketTime, totalPoint, details, barcode);
        }

        public void PrintCancel(string brandName, string terminalName, string drawName, int ticketID, int gameID, DateTime drawTime,
            decimal playPoint, DateTime cancelTime, string logo)
        {
            Slip("CANCEL", brandName, terminalName, drawName, ticketID, gameID, drawTime, playPoint, cancelTime);
        }

        public void PrintClaim(string brandName, string terminalName, string drawName, int ticketID, int gameID, DateTime drawTime,
            decimal playPoint, decimal claimPoint, DateTime claimTime, string logo)
        {
            Slip("CLAIM", brandName, terminalName, drawName, ticketID, gameID, drawTime, playPoint, claimPoint, claimTime);
        }

        public void PrintSaleReport(string brandName, string terminalName, string retailerName, DateTime from, DateTime to,
            decimal totalSale, decimal totalWin, decimal totalClaim, decimal totalCommi, decimal totalBonus, decimal totalNTP,
            DateTime reportTime, string logo, bool summary, decimal balance)
        {
            Slip("SALE REPORT", brandName, terminalName, retailerName, from, to, totalSale, totalWin, totalClaim, totalCommi, totalBonus, totalNTP, reportTime);
        }
    }
}
