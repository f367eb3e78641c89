using Com.TheFallenGames.OSA.Core;
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using Com.TheFallenGames.OSA.DataHelpers;
using System.Collections.Generic;
using UnityEngine;
using static Models.PointLogList_Response;

/// <summary>
/// OSA grid that shows point log rows, recycling cells and filling them from Data.
/// </summary>
public class PointLogGridAdapter : GridAdapter<GridParams, PointLogViewsHolder>
{
    public SimpleDataHelper<RetailerPointLogList> Data { get; private set; }


    #region GridAdapter overrides
    protected override void Start()
    {
        // Data is created in Start, so BindDataToGrid does nothing until this has run; data that
        // arrives earlier is dropped.
        Data = new SimpleDataHelper<RetailerPointLogList>(this,true);

        base.Start();
    }

    // This is called anytime a previously invisible item become visible,
    // or after it's created, or when anything that requires a refresh happens
    // Here you bind the data from the model to the item's views
    // *For the method's full description check the base implementation
    protected override void UpdateCellViewsHolder(PointLogViewsHolder newOrRecycled)
    {
        RetailerPointLogList logData = Data[newOrRecycled.ItemIndex];

        // Update views holder's views as you would in any adapter. Don't call the base implementation!

        newOrRecycled.TicketID.text = logData.TicketID.ToString();
        newOrRecycled.GameName.text = logData.GameName;
        newOrRecycled.PrevBal.text = logData.PrevBal.ToString();
        newOrRecycled.AddPoint.text = logData.AddPoint.ToString();
        newOrRecycled.MinusPoint.text = logData.MinusPoint.ToString();
        newOrRecycled.NewBal.text = logData.NewBal.ToString();
        newOrRecycled.DnT.text = logData.DnT.ToString("hh:mm tt");
        newOrRecycled.TicketAdjType.text = logData.TicketAdjType;
        // A row is green only when points were added; zero or deductions show as red.
        if (logData.AddPoint > 0)
        {
            newOrRecycled.BackgroundImage.color = new Color32(30,157,68,255);
        }
        else
        {
            newOrRecycled.BackgroundImage.color = new Color32(197, 35, 39, 255);
        }
    }
    #endregion

    //to bind new point data to log screen
    public void BindDataToGrid(List<RetailerPointLogList> newItems)
    {
        if (Data == null)
        {
            return;
        }
        // Replaces the whole list rather than merging it, so each load shows exactly one day's
        // data.
        Data.List.Clear();
        Data.List.AddRange(newItems);

        // Must ALWAYS end with calling this method if you're not using the Insert/Remove methods
        // correctly! This notifies the adapter that a change occured in the list, but doesn't
        // update the ENTIRE content as a call to RefreshList() would with its flaws.
        // The adapter will then decide to refresh only the visible items if the change doesn't
        // affect the other item, or, if it does, to schedule a call to RefreshAllShownItem()
        // once.
        Data.NotifyListChangedExternally(false);
    }
}
