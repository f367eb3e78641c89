// Stand-in for the game's server: its state, held in memory and seeded from seed.json. Draws of
// each game type follow one another on a fixed cycle of real time, each with a result drawn at
// random from the game's Static_ResultList list when the draw is made; tickets, wins, claims,
// cancels and every balance change are kept here and the answers are computed from them.
using System;
using System.Collections.Generic;
using System.Linq;
using Static;

namespace GameServer
{
    public class Seed
    {
        public int AppVersion { get; set; }
        public bool ForceUpdate { get; set; }
        public int DrawSeconds { get; set; } = 30;
        public List<string> Multipliers { get; set; } = new List<string> { "N" };
        public List<Models.Sett_CommonKeyVal_Response.Sett_CommonKeyVal> Settings { get; set; } = new List<Models.Sett_CommonKeyVal_Response.Sett_CommonKeyVal>();
        public List<Retailer> Retailers { get; set; } = new List<Retailer>();
    }

    public class Retailer
    {
        public int ID { get; set; }
        public string Code { get; set; }
        public string Password { get; set; }
        public string UserName { get; set; }
        public decimal Balance { get; set; }
        public decimal Commission { get; set; }
        public bool Blocked { get; set; }
        public bool ShowAllDraw { get; set; }
        public bool ShowJackpot { get; set; }
        public bool AutoClaim { get; set; }
        public bool AutoBet { get; set; }
        public bool IsPrintTicket { get; set; }
        public bool IsPrintCancel { get; set; }
        public bool IsPrintClaim { get; set; }
        public int AppVersion { get; set; }
        public bool TestPrinted { get; set; }
    }

    public class Draw
    {
        public int GameID;
        public GameType GameType;
        public DateTime DrawTime;
        public string Result;
        public string Multiply;
        public int? ManualRetailerID;
    }

    public class Ticket
    {
        public int TicketID;
        public Retailer Retailer;
        public Draw Draw;
        public List<Models.TicketPost_Request.TicketDetails> Lines;
        public decimal SalePoint;
        public decimal StartPoint;
        public decimal EndPoint;
        public DateTime TicketTime;
        public bool Claimed;
        public decimal ClaimPoint;
        public bool Cancelled;
    }

    public class LogEntry
    {
        public Retailer Retailer;
        public int TicketID;
        public string GameName;
        public decimal PrevBal;
        public decimal AddPoint;
        public decimal MinusPoint;
        public decimal NewBal;
        public DateTime DnT;
        public string Type;
    }

    public class ServerState
    {
        private static readonly DateTime Epoch = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Local);
        private readonly System.Random random = new System.Random();
        private int nextGameID = 1000;
        private int nextTicketID = 5000;

        public ServerState(Seed seed)
        {
            Seed = seed;
        }

        public Seed Seed { get; }
        public Dictionary<string, Retailer> Tokens { get; } = new Dictionary<string, Retailer>();
        public List<Draw> Draws { get; } = new List<Draw>();
        public List<Ticket> Tickets { get; } = new List<Ticket>();
        public List<LogEntry> Log { get; } = new List<LogEntry>();
        public Dictionary<int, Draw> PendingManual { get; } = new Dictionary<int, Draw>();

        public DateTime Now => DateTime.Now;

        public static string GameName(GameType gameType) => gameType.ToString().Replace('_', ' ');

        /// <summary>
        /// Bets on a draw close this many seconds before its draw time.
        /// </summary>
        public bool IsOpen(Draw draw) => draw.ManualRetailerID == null && Now < draw.DrawTime.AddSeconds(-Static_SettingsVariable.LastBetBeforeDrawTime);

        public bool IsDrawn(Draw draw) => draw.ManualRetailerID != null || Now >= draw.DrawTime;

        private Draw MakeDraw(GameType gameType, DateTime drawTime, int? manualRetailer = null)
        {
            var results = Static_ResultList.ResultListByGameType(gameType);
            var draw = new Draw
            {
                GameID = nextGameID++,
                GameType = gameType,
                DrawTime = drawTime,
                Result = results[random.Next(results.Count)],
                Multiply = Seed.Multipliers[random.Next(Seed.Multipliers.Count)],
                ManualRetailerID = manualRetailer
            };
            Draws.Add(draw);
            return draw;
        }

        private Draw DrawAt(GameType gameType, long cycle)
        {
            var time = Epoch.AddSeconds(cycle * Seed.DrawSeconds);
            return Draws.FirstOrDefault(d => d.GameType == gameType && d.ManualRetailerID == null && d.DrawTime == time)
                ?? MakeDraw(gameType, time);
        }

        private long CurrentCycle => (long)Math.Floor((Now - Epoch).TotalSeconds / Seed.DrawSeconds) + 1;

        /// <summary>
        /// The draw now taking bets, or about to be drawn; on a game's first call the five draws
        /// before it are made too, so that it has a history.
        /// </summary>
        public Draw CurrentDraw(GameType gameType)
        {
            long cycle = CurrentCycle;
            if (!Draws.Any(d => d.GameType == gameType))
            {
                for (long c = cycle - 5; c < cycle; c++)
                {
                    DrawAt(gameType, c);
                }
            }
            return DrawAt(gameType, cycle);
        }

        public List<Draw> ComingDraws(GameType gameType, int count)
        {
            long cycle = CurrentCycle;
            return Enumerable.Range(0, count + 1).Select(i => DrawAt(gameType, cycle + i)).Where(IsOpen).ToList();
        }

        public List<Draw> PastDraws(GameType gameType) =>
            Draws.Where(d => d.GameType == gameType && d.ManualRetailerID == null && d.DrawTime <= Now).OrderByDescending(d => d.DrawTime).ToList();

        public Draw ManualDraw(Retailer retailer, GameType gameType)
        {
            if (!PendingManual.TryGetValue(retailer.ID, out var draw) || draw.GameType != gameType)
            {
                draw = MakeDraw(gameType, Now, retailer.ID);
                PendingManual[retailer.ID] = draw;
            }
            return draw;
        }

        /// <summary>
        /// What a line pays when it wins: points times the number of results its chance can take,
        /// times the jackpot multiplier.
        /// </summary>
        public decimal WinOf(Ticket ticket)
        {
            if (ticket.Cancelled || !IsDrawn(ticket.Draw))
            {
                return 0;
            }
            var gameType = ticket.Draw.GameType;
            decimal multiply = decimal.TryParse(ticket.Draw.Multiply.TrimEnd('X', 'K'), out var m) ? m : 1;
            return ticket.Lines
                .Where(l => Static_ResultList.IsWinningItem(gameType, l.ChanceID, l.Item, ticket.Draw.Result))
                .Sum(l => l.Point * Odds(gameType, l.Item) * multiply);
        }

        private static int Odds(GameType gameType, string item)
        {
            switch (gameType)
            {
                case GameType.Andar_Bahar:
                case GameType.DoubleTwist:
                case GameType.Triple_Chance:
                case GameType.TripleTwist:
                    return (int)Math.Pow(10, item.Length);
                case GameType.CrownAnchor:
                    return Static_ResultList.ResultList_CrownAnchor.Count / 3;
                default:
                    return Static_ResultList.ResultListByGameType(gameType).Count;
            }
        }

        public void Change(Retailer retailer, decimal amount, int ticketID, string gameName, string type)
        {
            Log.Add(new LogEntry
            {
                Retailer = retailer,
                TicketID = ticketID,
                GameName = gameName,
                PrevBal = retailer.Balance,
                AddPoint = amount > 0 ? amount : 0,
                MinusPoint = amount < 0 ? -amount : 0,
                NewBal = retailer.Balance + amount,
                DnT = Now,
                Type = type
            });
            retailer.Balance += amount;
        }

        public Ticket Sell(Retailer retailer, Draw draw, List<Models.TicketPost_Request.TicketDetails> lines)
        {
            decimal total = lines.Sum(l => l.Point);
            var ticket = new Ticket
            {
                TicketID = nextTicketID++,
                Retailer = retailer,
                Draw = draw,
                Lines = lines,
                SalePoint = total,
                StartPoint = retailer.Balance,
                EndPoint = retailer.Balance - total,
                TicketTime = Now
            };
            Tickets.Add(ticket);
            Change(retailer, -total, ticket.TicketID, GameName(draw.GameType), "Play");
            return ticket;
        }

        /// <summary>
        /// Pays the win of a drawn, unclaimed ticket; returns what was paid.
        /// </summary>
        public decimal Claim(Ticket ticket)
        {
            decimal win = WinOf(ticket);
            if (win <= 0 || ticket.Claimed)
            {
                return 0;
            }
            ticket.Claimed = true;
            ticket.ClaimPoint = win;
            Change(ticket.Retailer, win, ticket.TicketID, GameName(ticket.Draw.GameType), "Claim");
            return win;
        }
    }
}
