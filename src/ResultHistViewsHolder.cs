/*
 * Holds the result, draw-time and multiplier labels of one result-history cell. They are looked up
 * by child name once in CollectViews, so rebinding needs no hierarchy search.
 */
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using static Models.GetRecentResult_Response;
using frame8.Logic.Misc.Other.Extensions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;


public class ResultHistViewsHolder : CellViewsHolder
{
    public Text DrawTime, Multiply, Result;


    #region CellViewsHolder overrides

    public override void CollectViews()
    {
        base.CollectViews();
        views.GetComponentAtPath("Result", out Result);
        views.GetComponentAtPath("DrawTime", out DrawTime);
        views.GetComponentAtPath("Multiply", out Multiply);

    }
    #endregion
}
