/*
 * Holds the views of one ticket row: twelve Text labels found by child name, the win-coin image,
 * and the Button on the cell root that the adapter wires for row clicks.
 */
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using static Models.RetailerTicketList_Response;
using frame8.Logic.Misc.Other.Extensions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;


public class TicketViewsHolder : CellViewsHolder
{

    public Text TicketID;
    public Text GameID;
    public Text StartPoint;
    public Text PlayPoint;
    public Text WinPoint;
    public Text EndPoint;
    public Text ClaimYN;
    public Text Result;
    public Text Multiply;
    public Text DrawTime;
    public Text TicketTime;
    public Text ClaimPoint;
    public Image WinCoin;
    public Button RowClick;
    public Image MultiplyCoin;

    public override void CollectViews()
    {
        base.CollectViews();
        views.GetComponentAtPath("TicketID", out TicketID);
        views.GetComponentAtPath("GameID", out GameID);
        views.GetComponentAtPath("StartPoint", out StartPoint);
        // PlayPoint is looked up under its own name here, while the adapter fills it from the
        // model's SalePoint.
        views.GetComponentAtPath("PlayPoint", out PlayPoint);
        views.GetComponentAtPath("WinPoint", out WinPoint);
        views.GetComponentAtPath("EndPoint", out EndPoint);
        views.GetComponentAtPath("ClaimYN", out ClaimYN);
        views.GetComponentAtPath("Result", out Result);
        views.GetComponentAtPath("Multiply", out Multiply);
        views.GetComponentAtPath("DrawTime", out DrawTime);
        views.GetComponentAtPath("TicketTime", out TicketTime);
        views.GetComponentAtPath("ClaimPoint", out ClaimPoint);
        views.GetComponentAtPath("WinCoin", out WinCoin);
        // RowClick is taken from the views root itself rather than from a child, so the cell's
        // root object must carry the Button.
        RowClick = views.GetComponent<Button>();
    }
}
