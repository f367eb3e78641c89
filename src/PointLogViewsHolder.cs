/*
 * Holds the text and image parts of one point-log grid cell, which PointLogGridAdapter fills and
 * colours green or red by AddPoint.
 */
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using frame8.Logic.Misc.Other.Extensions;
using UnityEngine;
using UnityEngine.UI;

public class PointLogViewsHolder : CellViewsHolder
{
    #region Views Holder
    public Text TicketID, GameName, PrevBal, AddPoint, MinusPoint, NewBal, DnT, TicketAdjType;

    public Image BackgroundImage;
    #endregion

    // Retrieving the views from the item's root GameObject
    public override void CollectViews()
    {
        // The base call runs first so the holder is set up before its children are looked up.
        base.CollectViews();

        // Each path is a child name in the cell prefab, so renaming a child breaks its lookup.
        views.GetComponentAtPath("TicketID", out TicketID);
        views.GetComponentAtPath("GameName", out GameName);
        views.GetComponentAtPath("PrevBal", out PrevBal);
        views.GetComponentAtPath("AddPoint", out AddPoint);
        views.GetComponentAtPath("MinusPoint", out MinusPoint);
        views.GetComponentAtPath("NewBal", out NewBal);
        views.GetComponentAtPath("DnT", out DnT);
        views.GetComponentAtPath("TicketAdjType", out TicketAdjType);
        views.GetComponentAtPath("BackgroundImage", out BackgroundImage);
    }
}
