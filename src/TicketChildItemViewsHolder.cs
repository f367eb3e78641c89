/*
 * Holds one ticket-detail cell's item, point-count and play-type labels plus its background image.
 * They are found by child name once per cell, so the detail adapter can refill them on rebind.
 */
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using static Models.RetailerTicketDetails_Response;
using frame8.Logic.Misc.Other.Extensions;
using UnityEngine;
using UnityEngine.UI;


public class TicketChildItemViewsHolder : CellViewsHolder
{
    public Text Item;
    public Text Count;
    public Text ChanceType;
    public Image backgroundImage;

    #region CellViewsHolder overrides

    public override void CollectViews()
    {
        base.CollectViews();
        views.GetComponentAtPath("Item", out Item);
        views.GetComponentAtPath("Count", out Count);
        views.GetComponentAtPath("ChanceType", out ChanceType);
        views.GetComponentAtPath("BackgroundImage", out backgroundImage);

    }
    #endregion
}
