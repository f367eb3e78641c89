using Com.TheFallenGames.OSA.DataHelpers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Com.TheFallenGames.OSA.Core;
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using static Models.RetailerSaleReport_Response;


/// <summary>
/// Grid of daily sales report rows; one cell per RetailerSaleReport, views filled by
/// RetailerSaleReportViewsHolder.
/// </summary>
public class ReportGridAdapter : GridAdapter<GridParams, RetailerSaleReportViewsHolder>
{

    public SimpleDataHelper<RetailerSaleReport> Data { get; private set; }

    #region OSA overrides
    protected override void Start()
    {
        // Data must exist before base.Start, because the helper is bound to this adapter and
        // BindDataToGrid returns early while it is null.
        Data = new SimpleDataHelper<RetailerSaleReport>(this);
        // Calling this initializes internal data and prepares the adapter to handle item count changes
        base.Start();
    }

    // This is called anytime a previously invisible item become visible, or after it's created,
    // or when anything that requires a refresh happens
    // Here you bind the data from the model to the item's views
    // *For the method's full description check the base implementation
    protected override void UpdateCellViewsHolder(RetailerSaleReportViewsHolder newOrRecycled)
    {
        var model = Data[newOrRecycled.ItemIndex];

        // SaleDate and ToDate both come from model.Date, so the two columns always show the same
        // day.
        newOrRecycled.SaleDate.text = model.Date.ToString("dd-MM-yyyy");
        newOrRecycled.ToDate.text = model.Date.ToString("dd-MM-yyyy");
        newOrRecycled.SalePoint.text = model.SalePoint.ToString();
        newOrRecycled.WinPoint.text = model.WinPoint.ToString();
        newOrRecycled.ClaimPoint.text = model.ClaimPoint.ToString();
        newOrRecycled.Commi.text = model.Commi.ToString();
        newOrRecycled.ClaimCommi.text = model.ClaimCommi.ToString();
        newOrRecycled.NTP.text = model.NTP.ToString();
    }
    #endregion

    public void BindDataToGrid(List<RetailerSaleReport> newItems)
    {
        // A bind that arrives before Start has run is dropped, not queued; the grid stays empty
        // until the next bind.
        if (Data == null)
        {
            return;
        }

        // Replaces the whole list rather than merging, so duplicates in newItems are shown as
        // given.
        Data.List.Clear();
        Data.List.AddRange(newItems);
        Data.NotifyListChangedExternally();
    }
}
