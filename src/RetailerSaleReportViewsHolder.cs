/*
 * Holds the eight Text views of one sale-report row. They are looked up by child name when the
 * cell is created, so the report adapter can write each column on every rebind.
 */
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using static Models.RetailerSaleReport_Response;
using frame8.Logic.Misc.Other.Extensions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;



public class RetailerSaleReportViewsHolder : CellViewsHolder
{

    public Text SaleDate;
    public Text ToDate;
    public Text SalePoint;
    public Text WinPoint;
    public Text ClaimPoint;
    public Text Commi;
    public Text ClaimCommi;
    public Text NTP;

    #region CellViewsHolder overrides
    public override void CollectViews()
    {
        base.CollectViews();
        // Each string is matched against child names under views, so each field's name must stay
        // in step with the prefab's hierarchy.
        views.GetComponentAtPath("SaleDate", out SaleDate);
        views.GetComponentAtPath("ToDate", out ToDate);
        views.GetComponentAtPath("SalePoint", out SalePoint);
        views.GetComponentAtPath("WinPoint", out WinPoint);
        views.GetComponentAtPath("ClaimPoint", out ClaimPoint);
        views.GetComponentAtPath("Commi", out Commi);
        views.GetComponentAtPath("ClaimCommi", out ClaimCommi);
        views.GetComponentAtPath("NTP", out NTP);

    }
    #endregion
}
