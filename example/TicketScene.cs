// Plays the Unity editor's part for the ticket details scene (see SceneBuilder): TicketDetails with
// its tabs, ticket grid, ticket lines window, result history, sale report, point log grid, one
// rules panel per game type and the printer.
using System;
using System.Linq;
using Assets.scripts.Print;
using Static;
using UnityEngine;

namespace Example
{
    public static partial class SceneBuilder
    {
        /// <summary>
        /// Sets up the printer script, then TicketDetails, whose fields are fetched by name and
        /// configured with child objects and grid columns.
        /// </summary>
        private static void TicketScene()
        {
            Script<PrintHandler>();
            var details = Script<TicketDetails>(true, "RulePanelList");
            ErrorTo(details.OnSystemError_Handler);

            var tabs = Field<TabController>(details, "_tabController");
            // Four panels named Tab0 to Tab3, taken in that order from the tab controller's
            // children.
            tabs.TabPanels = Enumerable.Range(0, 4).Select(i => Child(tabs.transform, "Tab" + i)).ToList();
            tabs.OnTabChanged.AddListener(details.TabLoad);

            var tickets = Field<TicketGridAdapter>(details, "_TicketGrid");
            Grid(tickets, ":Button", "TicketID", "GameID", "StartPoint", "PlayPoint", "WinPoint", "EndPoint", "ClaimYN", "Result", "Multiply", "DrawTime", "TicketTime", "ClaimPoint", "WinCoin:Image");
            Grid(Field<PointLogGridAdapter>(details, "grid"), "TicketID", "GameName", "PrevBal", "AddPoint", "MinusPoint", "NewBal", "DnT", "TicketAdjType", "BackgroundImage:Image");

            var lines = Field<TicketItemDetails>(details, "_DetailsWindow");
            Grid(Field<TicketItemGridAdapter>(lines, "grid"), "Item", "Count", "ChanceType", "BackgroundImage:Image");
            var results = Field<ResultHistory>(details, "_ResultWindow");
            Grid(Field<ResultHistGridAdapter>(results, "grid"), "Result", "DrawTime", "Multiply");
            var report = Field<RetailerReport>(details, "_ReportWindow");
            Grid(report.grid, "SaleDate", "ToDate", "SalePoint", "WinPoint", "ClaimPoint", "Commi", "ClaimCommi", "NTP");
            // The ticket lines, result history and sale report windows start inactive once their
            // grids are configured.
            foreach (var window in new Component[] { lines, results, report })
            {
                window.gameObject.SetActive(false);
            }

            // Adds one Rules component per GameType name, 25 in all, in the order Enum.GetValues
            // returns them. Each sits on a child named Rules plus the enum name, such as
            // RulesSpin_to_Win, has its rulesTabType set, and the list becomes RulePanelList.
            SetField(details, "RulePanelList", Enum.GetValues(typeof(GameType)).Cast<GameType>().Select(gameType =>
            {
                var rules = Child(details.transform, "Rules" + gameType).AddComponent<Rules>();
                rules.rulesTabType = gameType;
                return rules;
            }).ToList());
        }
    }
}
