// Stand-in for the game's server: answers every URL of Static_ServiceVariable with the Models JSON
// its caller reads. A GET carries the caller's Common_Request as its body, a POST the request
// object. Everything is computed from ServerState.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Models;
using Newtonsoft.Json;
using Static;

namespace GameServer
{
    public static class GameServerApp
    {
        public static Seed LoadSeed(string path) => JsonConvert.DeserializeObject<Seed>(File.ReadAllText(path));

        public static WebApplication Create(Seed seed, string url)
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls(url);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var state = new ServerState(seed);
            builder.Services.AddSingleton(state);
            var app = builder.Build();
            Map(app, state);
            return app;
        }

        private static async Task<T> Body<T>(HttpRequest request)
        {
            using (var reader = new StreamReader(request.Body))
            {
                return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync()) ?? Activator.CreateInstance<T>();
            }
        }

        private static IResult Json(object value) => Results.Text(JsonConvert.SerializeObject(value), "application/json");

        private static IResult Refuse(string message) => Json(new TicketClaim_Response { Status = false, Message = message });

        private static DateTime Day(string date) => DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>
        /// The password change's body: the Common_Request with the old and new password.
        /// </summary>
        private class PasswordChange_Request : Common_Request
        {
            public string OldPassword { get; set; }
            public string NewPassword { get; set; }
        }

        private static void Session(WebApplication app, ServerState state, string pattern, Func<HttpContext, Common_Request, Retailer, IResult> handler) =>
            Session<Common_Request>(app, state, pattern, handler);

        /// <summary>
        /// Maps a GET that carries the Common_Request (or T, which extends it): the handler gets
        /// the retailer of its auth token, or the call is refused.
        /// </summary>
        private static void Session<T>(WebApplication app, ServerState state, string pattern, Func<HttpContext, T, Retailer, IResult> handler) where T : Common_Request
        {
            app.MapGet(pattern, async (HttpContext context) =>
            {
                var request = await Body<T>(context.Request);
                lock (state)
                {
                    if (request.AuthToken == null || !state.Tokens.TryGetValue(request.AuthToken, out var retailer))
                    {
                        return Refuse("Session expired, login again");
                    }
                    return handler(context, request, retailer);
                }
            });
        }

        private static void Map(WebApplication app, ServerState state)
        {
            var seed = state.Seed;

            app.MapGet("/api/App/UpdateCheck/{version}", () => Json(new ResponseBase { Status = seed.ForceUpdate, ID = seed.AppVersion }));

            app.MapGet("/api/Settings/KeyValList", () => Json(new Sett_CommonKeyVal_Response { Status = true, datalist = seed.Settings }));

            app.MapPost("/api/Retailer/Login", async (HttpContext context) =>
            {
                var login = await Body<RetailerLogin_Request>(context.Request);
                lock (state)
                {
                    var r = seed.Retailers.FirstOrDefault(x => x.Code == login.Code);
                    if (r == null || r.Password != login.Password)
                    {
                        return Json(new RetailerLogin_Response { Status = false, Message = Static_FixedVariable.Error_Code_InvalidCredential });
                    }
                    if (r.Blocked)
                    {
                        return Json(new RetailerLogin_Response { Status = false, Message = Static_FixedVariable.Message_Authentication });
                    }
                    string token = Guid.NewGuid().ToString("N");
                    state.Tokens[token] = r;
                    return Json(new RetailerLogin_Response
                    {
                        Status = true,
                        ID = r.ID,
                        AuthToken = token,
                        Code = r.Code,
                        UserName = r.UserName,
                        Balance = r.Balance,
                        ShowAllDraw = r.ShowAllDraw,
                        ShowJackpot = r.ShowJackpot,
                        AutoClaim = r.AutoClaim,
                        AutoBet = r.AutoBet,
                        IsPrintTicket = r.IsPrintTicket,
                        IsPrintCancel = r.IsPrintCancel,
                        IsPrintClaim = r.IsPrintClaim
                    });
                }
            });

            Session(app, state, "/api/Retailer/VersionUpdate/{version}", (c, q, r) =>
            {
                r.AppVersion = int.Parse((string)c.Request.RouteValues["version"]);
                return Json(new ResponseBase { Status = true, Message = Static_FixedVariable.Message_Saved });
            });

            Session(app, state, "/api/Retailer/Balance", (c, q, r) => Json(new ResponseBase { Status = true, Common_Balance = r.Balance }));

            Session(app, state, "/api/Retailer/TestPrint", (c, q, r) =>
            {
                r.TestPrinted = true;
                return Json(new ResponseBase { Status = true });
            });

            Session(app, state, "/api/Retailer/SettingsUpdate/{ticket}/{cancel}/{claim}/{autoClaim}/{autoBet}", (c, q, r) =>
            {
                bool Flag(string name) => bool.Parse((string)c.Request.RouteValues[name]);
                r.IsPrintTicket = Flag("ticket");
                r.IsPrintCancel = Flag("cancel");
                r.IsPrintClaim = Flag("claim");
                r.AutoClaim = Flag("autoClaim");
                r.AutoBet = Flag("autoBet");
                r.ShowAllDraw = q.ShowAllDraw;
                return Json(new ResponseBase { Status = true, Message = Static_FixedVariable.Message_Saved });
            });

            Session<PasswordChange_Request>(app, state, "/api/Retailer/PasswordChange", (c, q, r) =>
            {
                if (q.OldPassword != r.Password)
                {
                    return Json(new ResponseBase { Status = false, Message = "Old password not matched" });
                }
                r.Password = q.NewPassword;
                return Json(new ResponseBase { Status = true, Message = "Password changed" });
            });

            Session(app, state, "/api/Game/Details/{firstTime}", (c, q, r) =>
            {
                var gameType = (GameType)q.GameTypeID;
                if (Static_ResultList.ResultListByGameType(gameType) == null)
                {
                    return Json(new GetGameDetails_Response { Status = false, Message = "Game not available" });
                }
                var draw = state.CurrentDraw(gameType);
                return Json(new GetGameDetails_Response
                {
                    Status = true,
                    GameID = draw.GameID,
                    GameTypeID = q.GameTypeID,
                    GameName = ServerState.GameName(gameType),
                    DrawTime = draw.DrawTime,
                    CurrentTime = state.Now,
                    TimeSpan = seed.DrawSeconds,
                    OldResultList = state.PastDraws(gameType).Take(10)
                        .Select(d => new GetGameDetails_Response.OldResult { Result = d.Result, DrawTime = d.DrawTime, Multiply = d.Multiply })
                        .ToList()
                });
            });

            Session(app, state, "/api/Game/PreResult/{showJackpot}", (c, q, r) =>
            {
                var draw = state.Draws.FirstOrDefault(d => d.GameID == q.GameID);
                if (draw == null)
                {
                    return Json(new GetResult_Response { Status = false, Message = "Draw not found" });
                }
                bool showJackpot = bool.Parse((string)c.Request.RouteValues["showJackpot"]);
                return Json(new GetResult_Response
                {
                    Status = true,
                    GameID = draw.GameID,
                    Result = draw.Result,
                    JackpotMultiply = showJackpot ? draw.Multiply : "N",
                    Balance = (double)r.Balance
                });
            });

            Session(app, state, "/api/Game/Result", (c, q, r) =>
            {
                var draw = state.Draws.FirstOrDefault(d => d.GameID == q.GameID);
                if (draw == null || !state.IsDrawn(draw))
                {
                    return Json(new GetResult_Response { Status = false, Message = "Result not declared" });
                }
                var tickets = state.Tickets.Where(t => t.Draw == draw && t.Retailer == r && !t.Cancelled).ToList();
                if (r.AutoClaim)
                {
                    tickets.ForEach(t => state.Claim(t));
                }
                return Json(new GetResult_Response
                {
                    Status = true,
                    GameID = draw.GameID,
                    Result = draw.Result,
                    JackpotMultiply = draw.Multiply,
                    Balance = (double)r.Balance,
                    WinPoint = tickets.Sum(t => state.WinOf(t))
                });
            });

            Session(app, state, "/api/Game/TempResult", (c, q, r) =>
            {
                var draw = state.ManualDraw(r, (GameType)q.GameTypeID);
                return Json(new ResponseBase { Status = true, Message = draw.Result.Split('-')[0] });
            });

            Session(app, state, "/api/Game/DrawTimeList", (c, q, r) => Json(new DrawTimeList_Response
            {
                Status = true,
                Datalist = state.ComingDraws((GameType)q.GameTypeID, 20)
                    .Select(d => new DrawTimeList_Response.DrawTimeList { GameID = d.GameID, GameTypeID = (int)d.GameType, DrawTime = d.DrawTime })
                    .ToList()
            }));

            Session(app, state, "/api/Game/ResultList/{date}", (c, q, r) =>
            {
                var day = Day((string)c.Request.RouteValues["date"]);
                return Json(new GetRecentResult_Response
                {
                    Status = true,
                    datalist = state.PastDraws((GameType)q.GameTypeID).Where(d => d.DrawTime.Date == day)
                        .Select(d => new GetRecentResult_Response.RecentResultList { Result = d.Result, DrawTime = d.DrawTime.ToString("s"), Multiply = d.Multiply })
                        .ToList()
                });
            });

            MapTickets(app, state);
            MapReports(app, state);
        }

        private static void MapTickets(WebApplication app, ServerState state)
        {
            Func<HttpContext, Task<(TicketPost_Request, Retailer)>> post = async context =>
            {
                var request = await Body<TicketPost_Request>(context.Request);
                state.Tokens.TryGetValue(request.AuthToken ?? "", out var retailer);
                return (request, retailer);
            };

            app.MapPost("/api/Ticket/Post", async (HttpContext context) =>
            {
                var (request, r) = await post(context);
                lock (state)
                {
                    var draw = state.Draws.FirstOrDefault(d => d.GameID == request.GameID && d.GameType == (GameType)request.GameTypeID);
                    string refusal = r == null ? "Session expired, login again"
                        : draw == null || !state.IsOpen(draw) ? Static_FixedVariable.Message_BetTimeOver
                        : request.Details == null || request.Details.Count == 0 ? Static_FixedVariable.Message_PlaceYourBetPlz
                        : request.Details.Sum(x => x.Point) > r.Balance ? Static_FixedVariable.Message_LowBalance
                        : null;
                    if (refusal != null)
                    {
                        return Json(new TicketPost_Response { Status = false, Message = refusal });
                    }
                    var ticket = state.Sell(r, draw, request.Details);
                    return Json(new TicketPost_Response { Status = true, TicketID = ticket.TicketID, Balance = r.Balance, TicketTime = ticket.TicketTime });
                }
            });

            app.MapPost("/api/Ticket/PostAdvance", async (HttpContext context) =>
            {
                var (request, r) = await post(context);
                lock (state)
                {
                    var draws = (request.GameIDLists ?? new List<TicketPost_Request.GameIDList>())
                        .Select(g => state.Draws.FirstOrDefault(d => d.GameID == g.ID && d.GameType == (GameType)request.GameTypeID)).ToList();
                    decimal total = (request.Details ?? new List<TicketPost_Request.TicketDetails>()).Sum(x => x.Point) * draws.Count;
                    string refusal = r == null ? "Session expired, login again"
                        : draws.Count == 0 || draws.Any(d => d == null || !state.IsOpen(d)) ? Static_FixedVariable.Message_BetTimeOver
                        : total <= 0 ? Static_FixedVariable.Message_PlaceYourBetPlz
                        : total > r.Balance ? Static_FixedVariable.Message_LowBalance
                        : null;
                    if (refusal != null)
                    {
                        return Json(new TicketPost_Response { Status = false, Message = refusal });
                    }
                    var tickets = draws.Select(d => state.Sell(r, d, request.Details.Select(x => new TicketPost_Request.TicketDetails { ChanceID = x.ChanceID, Item = x.Item, Point = x.Point }).ToList())).ToList();
                    return Json(new TicketPost_Response { Status = true, TicketIDList = tickets.Select(t => t.TicketID).ToList(), TicketID = tickets[0].TicketID, Balance = r.Balance, TicketTime = tickets[0].TicketTime });
                }
            });

            app.MapPost("/api/Ticket/ManualSpin", async (HttpContext context) =>
            {
                var (request, r) = await post(context);
                lock (state)
                {
                    string refusal = r == null ? "Session expired, login again"
                        : request.Details == null || request.Details.Count == 0 ? Static_FixedVariable.Message_PlaceYourBetPlz
                        : request.Details.Sum(x => x.Point) > r.Balance ? Static_FixedVariable.Message_LowBalance
                        : null;
                    if (refusal != null)
                    {
                        return Json(new ManualSpin_Response { Status = false, Message = refusal });
                    }
                    var draw = state.ManualDraw(r, (GameType)request.GameTypeID);
                    state.PendingManual.Remove(r.ID);
                    var ticket = state.Sell(r, draw, request.Details);
                    decimal win = state.WinOf(ticket);
                    state.Claim(ticket);
                    return Json(new ManualSpin_Response { Status = true, Result = draw.Result, GameID = draw.GameID, JackpotMultiply = draw.Multiply, Balance = r.Balance, WinPoint = win });
                }
            });

            Session(app, state, "/api/Ticket/Claim/{ticketID}/{autoClaim}", (c, q, r) =>
            {
                var ticket = state.Tickets.FirstOrDefault(t => t.TicketID == int.Parse((string)c.Request.RouteValues["ticketID"]) && t.Retailer == r);
                string refusal = ticket == null || ticket.Cancelled ? Static_FixedVariable.Message_ClaimNotFound
                    : !state.IsDrawn(ticket.Draw) ? "Result not declared"
                    : ticket.Claimed ? "Ticket already claimed"
                    : state.WinOf(ticket) <= 0 ? "No winning on this ticket"
                    : null;
                if (refusal != null)
                {
                    return Refuse(refusal);
                }
                var answer = TicketAnswer(ticket, Static_FixedVariable.Message_ClaimSuccedded);
                answer.ClaimAmt = state.Claim(ticket);
                answer.Balance = r.Balance;
                answer.ClaimTime = state.Now.ToString("s");
                return Json(answer);
            });

            Session(app, state, "/api/Ticket/ClaimAll", (c, q, r) =>
            {
                var paid = state.Tickets.Where(t => t.Retailer == r && !t.Claimed).ToList().Select(t => state.Claim(t)).Where(x => x > 0).ToList();
                return Json(new TicketClaim_Response
                {
                    Status = paid.Count > 0,
                    Message = paid.Count + " tickets claimed, " + paid.Sum() + " points",
                    Balance = r.Balance,
                    ClaimAmt = paid.Sum(),
                    ClaimTime = state.Now.ToString("s")
                });
            });

            Session(app, state, "/api/Ticket/Cancel/{ticketID}", (c, q, r) =>
            {
                var ticket = state.Tickets.FirstOrDefault(t => t.TicketID == int.Parse((string)c.Request.RouteValues["ticketID"]) && t.Retailer == r);
                if (ticket == null || ticket.Cancelled || !state.IsOpen(ticket.Draw))
                {
                    return Refuse(Static_FixedVariable.Message_CancelNotAllowed);
                }
                ticket.Cancelled = true;
                state.Change(r, ticket.SalePoint, ticket.TicketID, ServerState.GameName(ticket.Draw.GameType), "Cancel");
                var answer = TicketAnswer(ticket, Static_FixedVariable.Message_CancelSuccedded);
                answer.Balance = r.Balance;
                answer.CancelTime = state.Now.ToString("s");
                return Json(answer);
            });
        }

        private static TicketClaim_Response TicketAnswer(Ticket ticket, string message) => new TicketClaim_Response
        {
            Status = true,
            Message = message,
            DrawName = ServerState.GameName(ticket.Draw.GameType),
            GameID = ticket.Draw.GameID,
            DrawTime = ticket.Draw.DrawTime.ToString("s"),
            PlayAmt = ticket.SalePoint
        };

        private static void MapReports(WebApplication app, ServerState state)
        {
            Session(app, state, "/api/Retailer/TicketList/{date}/{unclaimOnly}", (c, q, r) =>
            {
                var day = Day((string)c.Request.RouteValues["date"]);
                bool unclaimOnly = bool.Parse((string)c.Request.RouteValues["unclaimOnly"]);
                var tickets = state.Tickets.Where(t => t.Retailer == r && t.TicketTime.Date == day && !t.Cancelled)
                    .Where(t => !unclaimOnly || (!t.Claimed && state.WinOf(t) > 0));
                return Json(new RetailerTicketList_Response
                {
                    Status = true,
                    datalist = tickets.Select(t => new RetailerTicketList_Response.RetailerTicketList
                    {
                        TicketID = t.TicketID,
                        GameID = t.Draw.GameID,
                        GameTypeID = (int)t.Draw.GameType,
                        GameName = ServerState.GameName(t.Draw.GameType),
                        StartPoint = t.StartPoint,
                        SalePoint = t.SalePoint,
                        EndPoint = t.EndPoint,
                        WinPoint = state.WinOf(t),
                        ClaimPoint = t.ClaimPoint,
                        ClaimYN = state.WinOf(t) > 0 ? (t.Claimed ? "Y" : "N") : null,
                        Result = state.IsDrawn(t.Draw) ? t.Draw.Result : "",
                        JackpotMultiply = state.IsDrawn(t.Draw) ? t.Draw.Multiply : null,
                        DrawTime = t.Draw.DrawTime,
                        TicketTime = t.TicketTime
                    }).ToList()
                });
            });

            Session(app, state, "/api/Retailer/TicketDetails/{ticketID}", (c, q, r) =>
            {
                var ticket = state.Tickets.FirstOrDefault(t => t.TicketID == int.Parse((string)c.Request.RouteValues["ticketID"]) && t.Retailer == r);
                if (ticket == null)
                {
                    return Json(new RetailerTicketDetails_Response { Status = false, Message = Static_FixedVariable.Message_TicketDetailsError });
                }
                return Json(new RetailerTicketDetails_Response
                {
                    Status = true,
                    datalist = ticket.Lines.Select(l => new RetailerTicketDetails_Response.RetailerTicketDetails { Item = l.Item, Point = l.Point, PlayType = "Chance " + l.ChanceID }).ToList()
                });
            });

            Session(app, state, "/api/Retailer/PointLog/{date}", (c, q, r) =>
            {
                var day = Day((string)c.Request.RouteValues["date"]);
                return Json(new PointLogList_Response
                {
                    Status = true,
                    datalist = state.Log.Where(l => l.Retailer == r && l.DnT.Date == day).Select(l => new PointLogList_Response.RetailerPointLogList
                    {
                        TicketID = l.TicketID,
                        GameName = l.GameName,
                        PrevBal = l.PrevBal,
                        AddPoint = l.AddPoint,
                        MinusPoint = l.MinusPoint,
                        NewBal = l.NewBal,
                        DnT = l.DnT,
                        TicketAdjType = l.Type
                    }).ToList()
                });
            });

            Session(app, state, "/api/Retailer/SaleReport/{from}/{to}", (c, q, r) =>
            {
                var from = Day((string)c.Request.RouteValues["from"]);
                var to = Day((string)c.Request.RouteValues["to"]);
                var rows = state.Tickets.Where(t => t.Retailer == r && !t.Cancelled && t.TicketTime.Date >= from && t.TicketTime.Date <= to)
                    .GroupBy(t => t.TicketTime.Date).OrderBy(g => g.Key)
                    .Select(g =>
                    {
                        decimal sale = g.Sum(t => t.SalePoint);
                        decimal claim = g.Sum(t => t.ClaimPoint);
                        decimal commi = sale * r.Commission / 100;
                        return new RetailerSaleReport_Response.RetailerSaleReport
                        {
                            Date = g.Key,
                            SalePoint = sale,
                            WinPoint = g.Sum(t => state.WinOf(t)),
                            ClaimPoint = claim,
                            Commi = commi,
                            ClaimCommi = 0,
                            NTP = sale - claim - commi
                        };
                    }).ToList();
                return Json(new RetailerSaleReport_Response { Status = true, datalist = rows });
            });
        }
    }
}
