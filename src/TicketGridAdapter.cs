/*
 * Lists a retailer's tickets in an OSA grid. BindDataToGrid swaps the full list and notifies the
 * adapter, and UpdateCellViewsHolder fills each visible cell from its row. Clicking a row writes
 * that row's TicketID into the linked TicketDetails component.
 */
using Com.TheFallenGames.OSA.DataHelpers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Com.TheFallenGames.OSA.Core;
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using static Models.RetailerTicketList_Response;


public class TicketGridAdapter : GridAdapter<GridParams, TicketViewsHolder>
{

    public SimpleDataHelper<RetailerTicketList> Data { get; private set; }

    /// <summary>
    /// Receives the selected ticket ID when a row is clicked, so it must be assigned in the
    /// inspector.
    /// </summary>
    [SerializeField] public TicketDetails GameScript;

    #region OSA overrides
    protected override void Start()
    {
        Data = new SimpleDataHelper<RetailerTicketList>(this);
        base.Start();
    }

    protected override void UpdateCellViewsHolder(TicketViewsHolder newOrRecycled)
    {

        var model = Data[newOrRecycled.ItemIndex];

        newOrRecycled.TicketID.text = model.TicketID.ToString();
        newOrRecycled.GameID.text = model.GameID.ToString();
        newOrRecycled.StartPoint.text = model.StartPoint.ToString();
        newOrRecycled.PlayPoint.text = model.SalePoint.ToString();
        newOrRecycled.WinPoint.text = model.WinPoint.ToString();
        newOrRecycled.EndPoint.text = model.EndPoint.ToString();

        // Null claim or jackpot values show as empty text, so a recycled cell does not keep the
        // previous row's value.
        if (model.ClaimYN != null)
        {
            newOrRecycled.ClaimYN.text = model.ClaimYN.ToString();
        }
        else
        {
            newOrRecycled.ClaimYN.text = string.Empty;
        }

        newOrRecycled.Result.text = model.Result.ToString();

        if (model.JackpotMultiply != null)
        {
            newOrRecycled.Multiply.text = "- " + model.JackpotMultiply.ToString();
        }
        else
        {
            newOrRecycled.Multiply.text = string.Empty;
        }

        newOrRecycled.DrawTime.text = model.DrawTime.ToString("dd-MM-yyyy hh:mm:ss tt");
        newOrRecycled.TicketTime.text = model.TicketTime.ToString("dd-MM-yyyy hh:mm:ss tt");
        newOrRecycled.ClaimPoint.text = model.ClaimPoint.ToString();

        // The win coin shows only when WinPoint is above zero.
        newOrRecycled.WinCoin.gameObject.SetActive(model.WinPoint > 0);

        // Runs on every rebind of a recycled cell, so the earlier row's listener is removed first.
        newOrRecycled.RowClick.onClick.RemoveAllListeners();
        // The lambda captures this row's model, so the click reports the ticket bound at the last
        // rebind.
        newOrRecycled.RowClick.onClick.AddListener(() =>
        {
            GameScript.SelectedTicketID = model.TicketID;
        });

    }
    #endregion

    public void BindDataToGrid(List<RetailerTicketList> newItems)
    {
        // Data is created in Start, so this must not run before Start.
        Data.List.Clear();
        Data.List.AddRange(newItems);
        Data.NotifyListChangedExternally();
    }
}
