/*
 * Shows the items of one ticket in an OSA grid, with each row showing its item name, point count
 * and play type. BindDataToGrid replaces the whole list and notifies the adapter.
 */
using Com.TheFallenGames.OSA.DataHelpers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using static Models.RetailerTicketDetails_Response;


public class TicketItemGridAdapter : GridAdapter<GridParams, TicketChildItemViewsHolder>
{

    public SimpleDataHelper<RetailerTicketDetails> Data { get; private set; }

    #region OSA overrides
    protected override void Start()
    {
        Data = new SimpleDataHelper<RetailerTicketDetails>(this);
        base.Start();
    }
    protected override void UpdateCellViewsHolder(TicketChildItemViewsHolder newOrRecycled)
    {


        var model = Data[newOrRecycled.ItemIndex];
        newOrRecycled.Item.text = model.Item;
        // The Count label shows the row's Point value.
        newOrRecycled.Count.text = model.Point.ToString();
        newOrRecycled.ChanceType.text = model.PlayType;
    }
    #endregion
    public void BindDataToGrid(List<RetailerTicketDetails> newItems)
    {
        // Calls made before Start has created Data are dropped, not queued.
        if (Data == null)
        {
            return;
        }

        Data.List.Clear();
        Data.List.AddRange(newItems);
        Data.NotifyListChangedExternally();
    }
}
