/*
 * Shows recent draw results in an OSA grid. BindDataToGrid replaces the list in Data and notifies
 * the adapter, which then calls UpdateCellViewsHolder for each visible or recycled cell. The draw
 * time and multiplier text depend on global state read at bind time: the selected game type and
 * the jackpot flag.
 */
using Com.TheFallenGames.OSA.DataHelpers;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using Static;
using static Models.GetRecentResult_Response;
using static Static.Static_RuntimeVariable;

public class ResultHistGridAdapter : GridAdapter<GridParams, ResultHistViewsHolder>
{
    public SimpleDataHelper<RecentResultList> Data { get; private set; }

    #region OSA overrides
    protected override void Start()
    {
        // BindDataToGrid calls made before this runs are dropped by its null check.
        Data = new SimpleDataHelper<RecentResultList>(this);
        // Calling this initializes internal data and prepares the adapter to handle item count changes
        base.Start();
    }

    
    protected override void UpdateCellViewsHolder(ResultHistViewsHolder newOrRecycled)
    {


        var model = Data[newOrRecycled.ItemIndex];
        newOrRecycled.Result.text = model.Result.ToString();

        // Roulette spin leaves the time blank; other games show a 12-hour clock, e.g. 14:05:09 as
        // 02:05:09 PM.
        if (SelectedGameType == GameType.RouletteSpin)
        {
            newOrRecycled.DrawTime.text = string.Empty;
        }
        else
        {
            newOrRecycled.DrawTime.text = Convert.ToDateTime(model.DrawTime).ToString("dd-MM-yyyy hh:mm:ss tt");
        }

        // Clearing matters because a recycled cell may still hold an earlier row's multiplier.
        if(!Retailer_Data.ShowJackpot)
        {
            newOrRecycled.Multiply.text = string.Empty;
            return;
        }
        else
        {
            newOrRecycled.Multiply.text = model.Multiply.ToString();
        }

        // With ShowJackpot the multiplier shows after a dash; "N" is shown as "1X".
        if (model.Multiply == "N")
        {
            newOrRecycled.Multiply.text = "-  " + "1X";
        }
        else
        {
            newOrRecycled.Multiply.text = "-  " + model.Multiply.ToString();
        }

    }
    #endregion

    public void BindDataToGrid(List<RecentResultList> newItems)
    {
        if (Data == null)
        {
            return;
        }

        Data.List.Clear();
        Data.List.AddRange(newItems);
        Data.NotifyListChangedExternally();
    }
}
